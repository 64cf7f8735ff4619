/*
 * Chinese menu texts for Core.Text.Menus; the constructor assigns the menu's six labels.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus
{	
    public class Chinese : AbstractBaseClass
    {
        public Chinese()
        {
            MEASUREMENT_OPTIONS = "测量选项";
			BROWSE_RECORDS = "浏览测量";
			
			SETUP = "安装仪器";
			LOAD_APP = "加载应用程序";
			
			DEFAULT_LOT = "新测量的默认批次";
			
			UPLOAD_TO_FRUITMAPS = "上传至 fruitmaps.com";
        }
	}
}
