/*
 * Chinese backlight intensity labels: one for disabled and three for the low, medium and high
 * levels.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.BacklightIntensity
{
    public class Chinese : AbstractBaseClass
    {
        public Chinese()
        {
            DISABLED = "残疾人";
			
			LOW = "宁静的";
			MEDIUM = "高声";
			HIGH = "缺省";
        }
	}
}
