/*
 * Off and on labels for notification sounds, declared on an abstract base and assigned by the
 * Spanish constructor.
 */
namespace Core.Text.Menus.Setup.NotificationSounds {
    public abstract class AbstractBaseClass {        
        public string DISABLED;
        public string ENABLED;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.DISABLED = "Dishabilitado";            
            this.ENABLED = "Bajo";
        }
    }

}
