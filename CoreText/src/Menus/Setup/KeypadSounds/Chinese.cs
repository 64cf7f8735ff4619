/*
 * Chinese keypad sound labels: disabled, quiet, loud and default.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.KeypadSounds
{	
	public class Chinese : AbstractBaseClass
	{
		public Chinese()
		{
			DISABLED = "残疾人";
			QUIET = "宁静的";
			LOUD = "高声";
			DEFAULT = "缺省";
		}
	}
}
