/*
 * Portuguese notification sound labels for the disabled and enabled states.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.NotificationSounds
{
	public class Portuguese : AbstractBaseClass
	{
		public Portuguese()
		{
			DISABLED = "Desativado";			
			ENABLED = "Beeper";			
		}
	}
}
