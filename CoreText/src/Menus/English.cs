/*
 * English menu texts for Core.Text.Menus, assigning the same six labels as the Chinese and
 * Portuguese sets.
 */
using System.Runtime.CompilerServices;

namespace Core.Text.Menus
{
	public class English : AbstractBaseClass
	{
		public English()
		{
			MEASUREMENT_OPTIONS = "Measurement Options";
			BROWSE_RECORDS = "Browse Measurements";
			
			SETUP = "Device Setup";
			LOAD_APP = "Load App";
			
			DEFAULT_LOT = "Default Lot for New Measurements";
			
			UPLOAD_TO_FRUITMAPS = "Upload to FruitMaps.com";
		}
	}	
}
