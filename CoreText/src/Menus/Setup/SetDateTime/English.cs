/*
 * English date and time entry texts: a prompt, an error naming the month/day/year hour:minute
 * format, and scroll hints.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.SetDateTime
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			// Ends in a line break character.
			SET_DATE_TIME_PROMPT = "Enter the current date and time below.\n";
			INVALID_DATE_TIME = "Invalid date or time. Use the following\nformat: month/day/year hour:minute";
			
			SCROLL_UP_AND_DOWN_TO_CHANGE_VALUES = "Scroll up and down to change values.";
			SCROLL_RIGHT_PAST_THE_DATE_ENTERED_TO_CONTINUE = "Scroll right past the date entered to continue.";			
			SCROLL_LEFT_PAST_THE_DATE_ENTERED_TO_ABORT = "Scroll left past the date entered to abort.";
		}
	}
}
