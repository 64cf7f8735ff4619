/*
 * Labels and prompts for the advanced setup menu. The abstract base declares the fields, and the
 * Spanish constructor assigns every one of them. The confirmation warning is split across three
 * line fields, while the reference-voltage prompt carries its line break inside a single string.
 */
namespace Core.Text.Menus.Setup.Advanced {
    public abstract class AbstractBaseClass {        
        /// <summary>
        /// Several of these items have a namespace of the same name nested under this one, such as
        /// Spectrometer, Watchdog or FactoryReset. Each of those holds its submenu's texts in its
        /// own base class.
        /// </summary>
        public string USB_MODE;
        public string SPECTROMETER;
        public string LAMP;
        public string SHUTTER;
        public string AUTO_INTEGRATION_TIME;
        public string TEMPERATURE_SENSORS;
        public string REFERENCE_VOLTAGE;
        public string POWER_SAVINGS;
        public string WATCHDOG;
        public string FACTORY_RESET;
        public string MENU_MODE;
        public string DIAGNOSTICS;
        public string SET_SERIAL_NUMBER;
        public string SAVE_SETTINGS_TO_SD;
        public string LOAD_SETTINGS_FROM_SD;
        public string SET_FACTORY_DEFAULTS;
        /// <summary>
        /// Three consecutive lines of one warning. None of them contains a newline, so each line's
        /// row break depends on how the lines are placed, unlike the reference-voltage prompt.
        /// </summary>
        public string CONFIRM_ADVANCED_SETUP_LINE_1;
        public string CONFIRM_ADVANCED_SETUP_LINE_2;
        public string CONFIRM_ADVANCED_SETUP_LINE_3;
        public string ENTER_REFERENCE_VOLTAGE;
    }

    public class Spanish : AbstractBaseClass {
        
        /// <summary>
        /// The assignment order differs from the declaration order. This is harmless because every
        /// field is written exactly once.
        /// </summary>
        public Spanish() : base() {
            this.USB_MODE = "Modo USB";            
            this.SPECTROMETER = "Espectrómetro";                        
            this.LAMP = "Lámpara";            
            this.SHUTTER = "Obturador";            
            this.AUTO_INTEGRATION_TIME = "Tiempo integración auto";            
            this.TEMPERATURE_SENSORS = "Corrección de temperatura";
            this.REFERENCE_VOLTAGE = "Voltaje de referencia";
            this.POWER_SAVINGS = "Ahorro de energía";
            this.WATCHDOG = "Perro guardián";
            this.FACTORY_RESET = "Restablecimiento de fábrica";
            this.SET_SERIAL_NUMBER = "Establezca el número de serie";
            this.MENU_MODE = "Modo de menú";
            this.DIAGNOSTICS = "Diagnóstico";        
            this.LOAD_SETTINGS_FROM_SD = "Cargue los ajustes de SD";            
            this.SAVE_SETTINGS_TO_SD = "Guardar la configuración en SD";            
            this.SET_FACTORY_DEFAULTS = "Establecer valores de fábrica";            
            this.CONFIRM_ADVANCED_SETUP_LINE_1 = "ADVERTENCIA: este menú de configuración";            
            this.CONFIRM_ADVANCED_SETUP_LINE_2 = "avanzada está dirigido únicamente a";            
            this.CONFIRM_ADVANCED_SETUP_LINE_3 = "usuarios autorizados.";          
            // The \n splits this prompt into two rows inside a single field.
            this.ENTER_REFERENCE_VOLTAGE = "Introduzca la tensión de referencia\ndel dispositivo medido a continuación.";
        }
    }

}
