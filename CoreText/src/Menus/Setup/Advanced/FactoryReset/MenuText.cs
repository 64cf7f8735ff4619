/*
 * Factory-reset confirmation and completion texts, declared on an abstract base and assigned by
 * the Spanish constructor.
 */
namespace Core.Text.Menus.Setup.Advanced.FactoryReset {
    public abstract class AbstractBaseClass {        
        public string FACTORY_RESET_COMPLETE;
        public string CONFIRM_FACTORY_RESET_LINE_1;
        public string CONFIRM_FACTORY_RESET_LINE_2;
        public string CONFIRM_FACTORY_RESET_LINE_3;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.FACTORY_RESET_COMPLETE = "Restablecer completo!";            
            this.CONFIRM_FACTORY_RESET_LINE_1 = "¿Le gustaría realizar un\n";
            this.CONFIRM_FACTORY_RESET_LINE_2 = "restablecimiento de fábrica?";
            this.CONFIRM_FACTORY_RESET_LINE_3 = "";
        }
    }

}
