/*
 * Chinese date and time entry texts: a prompt ending in a line break, a format error message, and
 * scroll hints.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.SetDateTime
{
	public class Chinese : AbstractBaseClass
	{
		public Chinese()
		{
			SET_DATE_TIME_PROMPT = "输入当前日期和时间如下\n";
			INVALID_DATE_TIME = "无效的日期或时间\n使用以下格式: 月/日/年 时:分";
			
			SCROLL_UP_AND_DOWN_TO_CHANGE_VALUES = "向上和向下滚动更改值";
			SCROLL_RIGHT_PAST_THE_DATE_ENTERED_TO_CONTINUE = "滚动右侧以前输入的日期继续";			
			SCROLL_LEFT_PAST_THE_DATE_ENTERED_TO_ABORT = "向左滚动过去的日期进入中止";
		}
	}
}
