/*
 * Factory-reset texts for the Portuguese set. The first confirmation line ends in a line break,
 * and the third holds no text.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced.FactoryReset
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			FACTORY_RESET_COMPLETE = "Restablecer completo!";			
			
			CONFIRM_FACTORY_RESET_LINE_1 = "¿Le gustaría realizar un\n";
			CONFIRM_FACTORY_RESET_LINE_2 = "restablecimiento de fábrica?";
			CONFIRM_FACTORY_RESET_LINE_3 = "";
		}
	}
}
