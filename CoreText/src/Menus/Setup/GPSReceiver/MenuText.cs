/*
 * Texts for the GPS options menu and its status screen: state labels, on/off progress messages and
 * captions for the position readout. They are declared on an abstract base, and the Spanish
 * constructor assigns every field.
 */
namespace Core.Text.Menus.Setup.GPSReceiver {
    public abstract class AbstractBaseClass {
        public string ENABLED;
        public string DISABLED;
        /// <summary>
        /// As with the temperature-sensor labels, the state is built into two complete strings. A
        /// plain GPS_STATE label without a state sits alongside them.
        /// </summary>
        public string GPS_STATE_ENABLED;
        public string GPS_STATE_DISABLED;
        public string GPS_STATE;
        public string VIEW_STATUS;
        public string TURNING_ON_GPS;
        public string TURNING_OFF_GPS;
        public string LATITUDE;
        public string LONGITUDE;
        public string SATELLITES_IN_VIEW;
        public string ACCURACY;
        public string FIX_AQUIRED;
        public string UPDATED;
        public string CURRENT;
        
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.ENABLED = "Habilitado"; 
            this.DISABLED = "Deshabilitado";        
            this.GPS_STATE_ENABLED = "Estado de GPS (habilitado)"; 
            this.GPS_STATE_DISABLED = "Estado de GPS (Deshabilitado)";        
            this.GPS_STATE = "Estado de GPS";
            this.VIEW_STATUS = "Características de GPS";       
            this.TURNING_ON_GPS = "Activación de GPS...";        
            this.TURNING_OFF_GPS = "Desactivación del GPS...";
            // Each caption from here down ends with a colon and a space, so a value written
            // directly after it is already separated.
            this.LATITUDE = "Latitud: ";
            this.LONGITUDE = "Longitud: ";
            this.SATELLITES_IN_VIEW = "Satélites en vista: ";
            this.ACCURACY = "Exactitud: ";
            this.FIX_AQUIRED = "Adquisición de señal: ";
            this.UPDATED = "Actualizado: ";
            this.CURRENT = "Fecha Actual: ";
        }
    }
    
}
