/*
 * Chinese setup menu texts: archive messages, labels for the setup submenus, and a prompt for
 * naming a new archive folder.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup
{
    public class Chinese : AbstractBaseClass
    {
        public Chinese()
		{
			NO_RECORDS_TO_ARCHIVE = "无要存档的记录。";
			ARCHIVE_MEASUREMENTS = "存档测量";
			
			DATE_AND_TIME = "日期和时间";
			
			TRAINING_SETS = "培训集";
			
			GPS_RECEIVER = "全球定位系统接收器";
			
			KEYPAD_SOUNDS = "键盘声音";
			NOTIFICATION_SOUNDS = "通知声音";			
			
			BACKLIGHT_INTENSITY = "背光强度";
			
			// USBMODE belongs to this set and is a different member from USB_MODE in the advanced
			// set.
			USBMODE = "USB 模式";
			
			LANGUAGE = "语言";
			
			FACTORY_SETUP = "工厂设置";
			
			PASSCODE = "密码";
			
			WIRELESSNETWORK	= "无线网络";
			
			LOT_AND_SAMPLE_NO = "批次 + 样本#";
			RECORD_PREFIX = "记录前缀";
			ENTER_FOLDER_NAME_PROMPT = "输入用于此新存档文件夹的名称";        
		}
	}
}
