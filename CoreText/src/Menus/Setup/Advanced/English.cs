/*
 * English texts for the advanced setup menu, assigned once per instance by the constructor.
 * Members left unassigned keep their base values.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			USB_MODE = "USB Mode";
			
			SPECTROMETER = "Spectrometer";
			LAMP = "Lamp";
			SHUTTER = "Shutter";
			
			AUTO_INTEGRATION_TIME = "Auto Integration Time";
			TEMPERATURE_SENSORS = "Temperature Sensors";
			REFERENCE_VOLTAGE = "Reference Voltage";
			
			POWER_SAVINGS = "Power Savings";
			WATCHDOG = "Watchdog";
			
			FACTORY_RESET = "Factory Reset";
			SET_SERIAL_NUMBER = "Set Serial Number";
			
			MENU_MODE = "Menu Mode";
			
			DIAGNOSTICS = "Diagnostics";
			
			LOAD_SETTINGS_FROM_SD = "Load Settings from SD Card";
			SAVE_SETTINGS_TO_SD = "Save Settings to SD Card";
			SET_FACTORY_DEFAULTS = "Set Factory Defaults";
			
			// The three warning lines form one sentence when shown in order.
			CONFIRM_ADVANCED_SETUP_LINE_1 = "WARNING: This advanced setup";
			CONFIRM_ADVANCED_SETUP_LINE_2 = "menu is intended for authorized";
			CONFIRM_ADVANCED_SETUP_LINE_3 = "users only.";
			
			// Contains a line break, so the prompt spans two lines.
			ENTER_REFERENCE_VOLTAGE = "Enter the measured device\nreference voltage below.";
		}
	}
}
