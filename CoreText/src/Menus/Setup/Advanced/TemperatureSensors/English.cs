/*
 * English temperature-sensor texts: status labels, calibration titles, a three-line explanation
 * and an entry prompt.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced.TemperatureSensors
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			TEMPERATURE_SENSOR_ENABLED = "Temperature Sensor (Enabled)";
			TEMPERATURE_SENSOR_DISABLED = "Temperature Sensor (Disabled)";
			
			CALIBRATE_TEMPERATURE_SENSOR = "Calibrate Temperature Sensor";
			TEMP_SENSOR_CALIBRATION = "Temp Sensor Calibration";
			
			// One sentence split across three members, so the members must be displayed in order.
			TEMP_SENSOR_CALIBRATION_LINE_1 = "The next time this device is powered on the temperature";
			TEMP_SENSOR_CALIBRATION_LINE_2 = "sensors will be calibrated based on the value entered";
			TEMP_SENSOR_CALIBRATION_LINE_3 = "and the device temperature.";
			
			// The line break splits the prompt into two display lines.
			TEMP_SENSOR_CALIBRATION_WARNING = "Enter the temperature the device\nwill be at when it powers on next.";
		}
	}
}
