/*
 * Chinese notification sound labels for the disabled and enabled states.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.NotificationSounds
{	
	public class Chinese : AbstractBaseClass
	{
		public Chinese()
		{
			DISABLED = "残疾人";	
			ENABLED = "宁静的";	
		}
	}
}
