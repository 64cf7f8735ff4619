/*
 * Portuguese temperature-sensor texts: status labels, calibration titles, a three-line
 * explanation, and a prompt that names the Celsius unit.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced.TemperatureSensors
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			TEMPERATURE_SENSOR_ENABLED = "Correção de temperatura (habilitada)";
			TEMPERATURE_SENSOR_DISABLED = "Correção de temperatura (desativado)";
			
			CALIBRATE_TEMPERATURE_SENSOR = "Calibrar a temperatura";
			TEMP_SENSOR_CALIBRATION = "Calibração do sensor de temperatura";
			
			// The explanation runs across these three members in order.
			TEMP_SENSOR_CALIBRATION_LINE_1 = "The next time this device is powered on the temperature";
			TEMP_SENSOR_CALIBRATION_LINE_2 = "sensors we be calibrate based on the value entered and";
			TEMP_SENSOR_CALIBRATION_LINE_3 = "the device temperature.";
			
			// Contains a line break, so the prompt spans two lines.
			TEMP_SENSOR_CALIBRATION_WARNING = "Enter the temperature (celsius) the device\nwill be at when it powers on next.";
			
		}
	}
}
