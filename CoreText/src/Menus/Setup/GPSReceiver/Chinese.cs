/*
 * Chinese GPS receiver texts: state labels, progress messages, and status captions that each end
 * in a space.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.GPSReceiver
{	
	public class Chinese : AbstractBaseClass
	{
		public Chinese()
		{
			ENABLED = "启用";
			DISABLED = "残疾人";
			
			GPS_STATE_ENABLED = "GPS状态 (启用)";
			GPS_STATE_DISABLED = "GPS状态 (禁用)";
			
			GPS_STATE = "GPS状态";
			
			VIEW_STATUS = "查看状态";
			
			TURNING_ON_GPS = "开启GPS...";
			TURNING_OFF_GPS = "关闭GPS...";
			
			LATITUDE = "纬度 ";
			LONGITUDE = "经度 ";
			
			SATELLITES_IN_VIEW = "视野中卫星的 ";
			
			ACCURACY = "准确度 ";
			
			FIX_AQUIRED = "修正获得性 ";
			
			UPDATED = "更新 ";
			
			CURRENT = "当前 ";
			 
		}
	}
}
