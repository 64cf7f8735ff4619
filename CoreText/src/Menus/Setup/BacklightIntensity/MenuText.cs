/*
 * Four backlight level labels, from off through high, declared on an abstract base and assigned by
 * the Spanish constructor.
 */
namespace Core.Text.Menus.Setup.BacklightIntensity {
    public abstract class AbstractBaseClass {        
        public string DISABLED;
        public string LOW;
        public string MEDIUM;
        public string HIGH;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.DISABLED = "Dishabilitado";            
            this.LOW = "Bajo";
            this.MEDIUM = "Medio";
            this.HIGH = "Alto";
        }
    }

}
