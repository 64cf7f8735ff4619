/*
 * Portuguese keypad sound labels for disabled, quiet, loud and default.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.KeypadSounds
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			DISABLED = "Desativado";
			QUIET = "Tranquila";
			LOUD = "Alto";
			DEFAULT = "Padrão";
		}
	}
}
