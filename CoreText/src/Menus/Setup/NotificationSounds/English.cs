/*
 * English notification sound labels for the disabled and enabled states.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.NotificationSounds
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			DISABLED = "Disabled";			
			ENABLED = "Enabled";			
		}
	}
}
