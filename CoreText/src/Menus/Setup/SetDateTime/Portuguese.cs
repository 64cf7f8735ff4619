/*
 * Portuguese date and time entry texts: a prompt, an error naming the mês/dia/ano hora:minuto
 * format, and scroll hints.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.SetDateTime
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			// Ends in a line break character, as in the English prompt.
			SET_DATE_TIME_PROMPT = "Digite a data e a hora atuais abaixo.\n";
			INVALID_DATE_TIME = "Data ou hora inválidos. Use o seguinte\nformato: mês/dia/ano hora:minuto";
			
			SCROLL_UP_AND_DOWN_TO_CHANGE_VALUES = "Role para cimapara baixo para alterar valores.";
			SCROLL_RIGHT_PAST_THE_DATE_ENTERED_TO_CONTINUE = "Role para a direita para continuar.";			
			SCROLL_LEFT_PAST_THE_DATE_ENTERED_TO_ABORT = "Role para a esquerda para abortar.";
		}
	}
}
