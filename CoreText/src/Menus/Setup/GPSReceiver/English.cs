/*
 * English GPS receiver texts: enabled and disabled labels, state titles, on and off progress
 * messages, and status captions.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.GPSReceiver
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			ENABLED = "Enabled";
			DISABLED = "Disabled";
			
			GPS_STATE_ENABLED = "GPS State (Enabled)";
			GPS_STATE_DISABLED = "GPS State (Disabled)";
			
			GPS_STATE = "GPS State";
			
			VIEW_STATUS = "View Status";
			
			TURNING_ON_GPS = "Turning On GPS...";
			TURNING_OFF_GPS = "Turning Off GPS...";
			
			// These captions end with a colon and a space, so text appended to them follows
			// without an extra separator.
			LATITUDE = "Latitude: ";
			LONGITUDE = "Longitude: ";
			
			SATELLITES_IN_VIEW = "Satellites in view: ";
			
			ACCURACY = "Accuracy: ";
			
			FIX_AQUIRED = "Fix Acquired: ";
			
			UPDATED = "Updated: ";
			
			CURRENT = "Current: ";
		}
	}
}
