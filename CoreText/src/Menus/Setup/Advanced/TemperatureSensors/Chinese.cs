/*
 * Chinese temperature-sensor texts: enabled and disabled labels, calibration titles, a three-line
 * explanation whose third line is empty, and an entry prompt.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced.TemperatureSensors
{	
	public class Chinese : AbstractBaseClass
	{
		public Chinese()
		{
			TEMPERATURE_SENSOR_ENABLED = "温度修正 (启用)";
			TEMPERATURE_SENSOR_DISABLED = "温度修正 (禁用)";
			
			CALIBRATE_TEMPERATURE_SENSOR = "校准温度";
			TEMP_SENSOR_CALIBRATION = "温度传感器的校准";
			
			TEMP_SENSOR_CALIBRATION_LINE_1 = "下一次该设备上电的温度传感器，我们";
			TEMP_SENSOR_CALIBRATION_LINE_2 = "可以校正根据输入的值和元件温度";
			TEMP_SENSOR_CALIBRATION_LINE_3 = "";
			
			TEMP_SENSOR_CALIBRATION_WARNING = "输入温度 (摄氏度) 的设备将在明年当权力在";			
		}
	}
}
