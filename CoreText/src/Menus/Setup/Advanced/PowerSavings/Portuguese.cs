/*
 * Portuguese power-savings restart notice: a short title and a body sentence split across two
 * members.
 */
using System.Runtime.CompilerServices;
using Core;

namespace Core.Text.Menus.Setup.Advanced.PowerSavings
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			RESET_WARNING_TITLE = "Redefinir necessário.";
			RESET_WARNING_LINE_1 = "Esta configuração não terá efeito até que o";
			RESET_WARNING_LINE_2 = "dispositivo tenha sido reiniciado.";
		}
	}
}
