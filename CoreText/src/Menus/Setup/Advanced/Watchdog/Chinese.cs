/*
 * Chinese watchdog restart notice: a title and one body line, with the second line left without
 * text.
 */
using System.Runtime.CompilerServices;
using Core;

namespace Core.Text.Menus.Setup.Advanced.Watchdog
{	
	public class Chinese : AbstractBaseClass
	{
		public Chinese()
		{
			RESET_WARNING_TITLE = "复位需要申请变更";
			RESET_WARNING_LINE_1 = "该设置将不会生效,直到设备重启";			
			RESET_WARNING_LINE_2 = "";
		}
	}
}
