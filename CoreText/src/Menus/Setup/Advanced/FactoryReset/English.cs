/*
 * English factory-reset texts: a completion message and a three-line confirmation prompt that
 * reads as one passage in order.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus.Setup.Advanced.FactoryReset
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			FACTORY_RESET_COMPLETE = "Factory Reset Complete!";			
			
			CONFIRM_FACTORY_RESET_LINE_1 = "Would you like to perform a factory";
			CONFIRM_FACTORY_RESET_LINE_2 = "reset? This instrument will turn off";
			CONFIRM_FACTORY_RESET_LINE_3 = "when the factory reset is complete.";					
		}
	}
}
