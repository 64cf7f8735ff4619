/*
 * Texts for entering the date and time: the prompt, an invalid-entry message and the arrow-key
 * hints for changing, saving or abandoning values. The Spanish constructor assigns them all.
 */
namespace Core.Text.Menus.Setup.SetDateTime {
    public abstract class AbstractBaseClass {        
        public string SET_DATE_TIME_PROMPT;        
        public string INVALID_DATE_TIME;        
        public string SCROLL_UP_AND_DOWN_TO_CHANGE_VALUES;        
        public string SCROLL_RIGHT_PAST_THE_DATE_ENTERED_TO_CONTINUE;    
        public string SCROLL_LEFT_PAST_THE_DATE_ENTERED_TO_ABORT;
    }

    public class Spanish : AbstractBaseClass {
        
        public Spanish() : base() {
            this.SET_DATE_TIME_PROMPT = "Introduzca la fecha y hora\n";            
            // The message spells out the expected entry order of month, day, year, hour and
            // minute. Nothing in this class checks input against it.
            this.INVALID_DATE_TIME = "Fecha y hora invalida. Use el \nformato: mes/dia/año hora:minuto";
            this.SCROLL_UP_AND_DOWN_TO_CHANGE_VALUES = "Utilice las flechas arriba o abajo cambiar el valor.";    
            this.SCROLL_RIGHT_PAST_THE_DATE_ENTERED_TO_CONTINUE = "Presione la flecha derecha para guardar cambios.";            
            this.SCROLL_LEFT_PAST_THE_DATE_ENTERED_TO_ABORT = "Presione la flecha izquierda para abortar cambios."; 
        }
    }

}
