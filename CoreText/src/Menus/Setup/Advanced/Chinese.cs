/*
 * Chinese texts for the advanced setup menu. The constructor assigns each label, the three-line
 * access warning and the reference-voltage prompt.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced {	
    public class Chinese : AbstractBaseClass
    {
        public Chinese()
        {        
			USB_MODE = "USB 模式";
			
			SPECTROMETER = "光谱仪";
			LAMP = "灯";
			SHUTTER = "百叶窗";
			
			AUTO_INTEGRATION_TIME = "自动积分时间";
			TEMPERATURE_SENSORS = "温度校正";
			REFERENCE_VOLTAGE = "参考电压";
			
			POWER_SAVINGS = "节电";
			WATCHDOG = "看家狗";
			
			FACTORY_RESET = "恢复出厂设置";
			SET_SERIAL_NUMBER = "设置序列号";
			
			MENU_MODE = "菜单模式";
			
			DIAGNOSTICS = "诊断";
			
			LOAD_SETTINGS_FROM_SD = "从SD卡加载设置";
			SAVE_SETTINGS_TO_SD = "将设置保存到 SD 卡";
			SET_FACTORY_DEFAULTS = "设置出厂默认值";
			
			// The warning fits in the first two lines, and the third is assigned no text.
			CONFIRM_ADVANCED_SETUP_LINE_1 = "警告: 这种先进的设置";
			CONFIRM_ADVANCED_SETUP_LINE_2 = "菜单是为授权用户只";
			CONFIRM_ADVANCED_SETUP_LINE_3 = "";
			
			ENTER_REFERENCE_VOLTAGE = "在下面输入被测器件的参考电压";
		}
	}
}
