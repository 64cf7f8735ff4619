/*
 * Texts for the temperature-correction submenu. They cover enabled and disabled variants of the
 * item label, a calibration title, a three-line explanation and an entry prompt, all assigned by
 * the Spanish constructor.
 */
namespace Core.Text.Menus.Setup.Advanced.TemperatureSensors {
    public abstract class AbstractBaseClass {        
        /// <summary>
        /// Each of these fields holds the whole item label for one state. Showing the other state
        /// therefore means picking the other field rather than joining a state word onto a shared
        /// label.
        /// </summary>
        public string TEMPERATURE_SENSOR_ENABLED;
        public string TEMPERATURE_SENSOR_DISABLED;       
        public string CALIBRATE_TEMPERATURE_SENSOR;
        public string TEMP_SENSOR_CALIBRATION;
        public string TEMP_SENSOR_CALIBRATION_LINE_1;
        public string TEMP_SENSOR_CALIBRATION_LINE_2;
        public string TEMP_SENSOR_CALIBRATION_LINE_3;
        public string TEMP_SENSOR_CALIBRATION_WARNING;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.TEMPERATURE_SENSOR_ENABLED = "Corrección de temperatura (activada)";
            this.TEMPERATURE_SENSOR_DISABLED = "Corrección de temperatura (desactivada)";
            this.CALIBRATE_TEMPERATURE_SENSOR = "Calibrar temperatura";
            this.TEMP_SENSOR_CALIBRATION = "Calibración del sensor Temp";
            // These three lines read as one sentence broken across fields. Rewording it means
            // changing all three together so the break points still fall between words.
            this.TEMP_SENSOR_CALIBRATION_LINE_1 = "La próxima vez que este dispositivo se encienda en los";
            this.TEMP_SENSOR_CALIBRATION_LINE_2 = "sensores de temperatura se calibrará en función del";
            this.TEMP_SENSOR_CALIBRATION_LINE_3 = "valor introducido y la temperatura del dispositivo.";
            this.TEMP_SENSOR_CALIBRATION_WARNING = "Introduzca la temperatura en la\nque se enciende el dispositivo.";
        }
    }

}
