/*
 * Portuguese watchdog restart notice. Its title is longer than the power-savings one, and its body
 * lines match it.
 */
using System.Runtime.CompilerServices;
using Core;

namespace Core.Text.Menus.Setup.Advanced.Watchdog
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			RESET_WARNING_TITLE = "Redefinir necessário para aplicar a alteração.";
			RESET_WARNING_LINE_1 = "Esta configuração não terá efeito até que o";
			RESET_WARNING_LINE_2 = "dispositivo tenha sido reiniciado.";
		}
	}
}
