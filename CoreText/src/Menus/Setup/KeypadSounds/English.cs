/*
 * English keypad sound labels: disabled, quiet, loud and default.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.KeypadSounds
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			DISABLED = "Disabled";
			QUIET = "Quiet";
			LOUD = "Loud";
			DEFAULT = "Default";
		}
	}
}
