/*
 * English watchdog restart notice, with the same title and body as the English power-savings set.
 */
using System.Runtime.CompilerServices;
using Core;

namespace Core.Text.Menus.Setup.Advanced.Watchdog
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			RESET_WARNING_TITLE = "Reset required to apply change.";
			RESET_WARNING_LINE_1 = "This setting will not take effect until the device has been";
			RESET_WARNING_LINE_2 = "restarted.";
		}
	}
}
