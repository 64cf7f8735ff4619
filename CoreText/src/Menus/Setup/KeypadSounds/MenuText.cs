/*
 * Four keypad sound level labels, from off to loud, on an abstract base. The Spanish constructor
 * assigns them the same texts the backlight levels use.
 */
namespace Core.Text.Menus.Setup.KeypadSounds {
    public abstract class AbstractBaseClass {        
        public string DISABLED;
        public string QUIET;
        public string DEFAULT;
        public string LOUD;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.DISABLED = "Dishabilitado";            
            this.QUIET = "Bajo";
            this.DEFAULT = "Medio";
            this.LOUD = "Alto";
        }
    }

}
