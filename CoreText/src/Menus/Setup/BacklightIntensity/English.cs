/*
 * English backlight intensity labels: disabled plus three levels, low, medium and high.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.BacklightIntensity
{
	public class English: AbstractBaseClass
	{
		public English()
		{
			DISABLED = "Disabled";
			
			LOW = "Low";
			MEDIUM = "Medium";
			HIGH = "High";
		}
	}
}
