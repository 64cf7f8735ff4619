/*
 * Main-menu item labels. The abstract base declares one public string per item, and the Spanish
 * constructor assigns all six in an order that differs from the declaration order but writes each
 * field once.
 */
namespace Core.Text.Menus {
    public abstract class AbstractBaseClass {
        public string MEASUREMENT_OPTIONS;
        public string BROWSE_RECORDS;
        public string UPLOAD_TO_FRUITMAPS;
        public string DEFAULT_LOT;
        public string SETUP;
        public string LOAD_APP;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {            
            this.MEASUREMENT_OPTIONS = "Opciones de medición";
            this.BROWSE_RECORDS = "Explorar mediciones";
            this.SETUP = "Configuración del equipo";
            this.LOAD_APP = "Aplicación de carga";
            this.DEFAULT_LOT = "Lote para nuevas mediciones";
            this.UPLOAD_TO_FRUITMAPS = "Subir a FruitMaps.com";
        }
    }

}
