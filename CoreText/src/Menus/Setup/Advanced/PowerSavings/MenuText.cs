/*
 * Restart-warning texts, a title plus two lines, for the power-savings setting. The Spanish
 * constructor assigns all three fields of the abstract base.
 */
namespace Core.Text.Menus.Setup.Advanced.PowerSavings {
    public abstract class AbstractBaseClass {        
        public string RESET_WARNING_TITLE;
        public string RESET_WARNING_LINE_1;
        public string RESET_WARNING_LINE_2;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.RESET_WARNING_TITLE = "Restablecer para aplicar.";            
            this.RESET_WARNING_LINE_1 = "El ajuste surte efecto después de reiniciar";
            this.RESET_WARNING_LINE_2 = "el dispositivo.";
        }
    }

}
