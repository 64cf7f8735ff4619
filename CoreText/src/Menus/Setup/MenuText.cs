/*
 * Labels and prompts for the setup menu, declared as public string fields on an abstract base and
 * assigned by the Spanish constructor, which writes every field once. Several items here match a
 * nested namespace, such as GPSReceiver or Wifi, whose own base class holds that submenu's texts.
 */
namespace Core.Text.Menus.Setup {
    public abstract class AbstractBaseClass {        
        public string NO_RECORDS_TO_ARCHIVE;    
        public string ARCHIVE_MEASUREMENTS;
        public string DATE_AND_TIME;
        public string TRAINING_SETS;
        public string GPS_RECEIVER;
        public string KEYPAD_SOUNDS;        
        public string NOTIFICATION_SOUNDS;
        public string BACKLIGHT_INTENSITY;
        /// <summary>
        /// USBMODE here and USB_MODE in the advanced setup namespace are separate fields on
        /// separate classes. Changing one label leaves the other as it is.
        /// </summary>
        public string USBMODE;
        public string LANGUAGE;
        public string FACTORY_SETUP;
        public string WIRELESSNETWORK;
        public string PASSCODE;
        public string LOT_AND_SAMPLE_NO;
        public string RECORD_PREFIX;
        public string ENTER_FOLDER_NAME_PROMPT;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {            
            this.NO_RECORDS_TO_ARCHIVE = "No hay registros para archivar.";
            this.ARCHIVE_MEASUREMENTS = "Archivar mediciones";
            this.DATE_AND_TIME = "Fecha y hora";
            this.TRAINING_SETS = "Conjuntos de entrenamiento";
            this.GPS_RECEIVER = "Opciones de GPS";
            this.KEYPAD_SOUNDS = "Sonido de botones";            
            this.NOTIFICATION_SOUNDS = "Sonido de notificación";
            this.BACKLIGHT_INTENSITY = "Intensidad de pantalla";
            this.USBMODE = "Modo de USB";
            this.LANGUAGE = "Lenguaje";
            this.FACTORY_SETUP = "Opciones de fábrica";
            this.PASSCODE = "Código";
            this.WIRELESSNETWORK = "Red inalámbrica";
            this.LOT_AND_SAMPLE_NO = "# de lote y muestra";
            this.RECORD_PREFIX = "Prefijo de grabación";            
            // The \n inside this single string splits the prompt over two rows.
            this.ENTER_FOLDER_NAME_PROMPT = "Escriba el nombre que se usará\npara esta nueva carpeta de archivo.";
        }
    }

}
