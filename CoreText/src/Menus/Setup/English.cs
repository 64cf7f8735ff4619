/*
 * English setup menu texts: archive messages, labels for the setup submenus, and a prompt for
 * naming a new archive folder.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			NO_RECORDS_TO_ARCHIVE = "No records to archive.";
			ARCHIVE_MEASUREMENTS = "Archive Measurements";
			
			DATE_AND_TIME = "Date and time";
			
			TRAINING_SETS = "Training Sets";
			
			GPS_RECEIVER = "GPS Receiver";
			
			KEYPAD_SOUNDS = "Keypad Sounds";
			NOTIFICATION_SOUNDS = "Notification Sounds";
			
			BACKLIGHT_INTENSITY = "Backlight Intensity";
			
			// USBMODE, without an underscore, is separate from USB_MODE in the advanced set.
			USBMODE = "USB Mode";
			
			LANGUAGE = "Language";
			
			FACTORY_SETUP = "Factory Setup";
			
			WIRELESSNETWORK	= "Wireless Network";
			
			PASSCODE = "Passcode";
			LOT_AND_SAMPLE_NO= "Lot & Sample #";
			RECORD_PREFIX = "Record Prefix";			
			// The line break splits this prompt over two lines.
			ENTER_FOLDER_NAME_PROMPT = "Enter the name to use for this\nnew archive folder.";
		}
	}
}
