/*
 * Restart-warning texts with the same three-field shape as the power-savings set. They sit under
 * their own base class, so the two notices can be worded differently.
 */
namespace Core.Text.Menus.Setup.Advanced.Watchdog {
    public abstract class AbstractBaseClass {        
        public string RESET_WARNING_TITLE;
        public string RESET_WARNING_LINE_1;
        public string RESET_WARNING_LINE_2;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.RESET_WARNING_TITLE = "Restablecer para aplicar los cambios.";            
            this.RESET_WARNING_LINE_1 = "Esta configuración no surte efecto hasta que el";
            this.RESET_WARNING_LINE_2 = "dispositivo se haya reiniciado.";
        }
    }

}
