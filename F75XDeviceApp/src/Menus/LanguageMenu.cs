using Core.Hardware;
using Core.Utils;
using Core.Text;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	/// <summary>
	/// Lists five languages and switches the device language when one is chosen with Right. Menu
	/// items are 1-based and follow the order of the Phrases.Language values, so item = language
	/// value + 1. The choice is stored in OldSettings.Language, written to the "Device.Language"
	/// setting, saved, and applied through Language.Phrases.Set before DeviceOptionsMenu opens.
	/// Item 5 is refused with a beep and a message.
	/// </summary>
	internal class LanguageMenu : IMenu
	{
		private string[] mMenuItems;
		private static int CurrentSelectedItem = 1;

		public LanguageMenu()
		{
			this.mMenuItems = new string[]
			{
				Phrases.ENGLISH,
				Phrases.SPANISH,
				Phrases.PORTUGUESE,
				Phrases.CHINESE,
				Phrases.HEBREW
			};
			// For example, a stored language value of 2 highlights item 3.
			CurrentSelectedItem = (int)OldSettings.Language + 1;
		}

		public int DefaultItem() { return LanguageMenu.CurrentSelectedItem; }

		public string[] MenuItems() { return this.mMenuItems; }

		public void OnKeyDown(int aKeyCode, System.DateTime aTimestamp)
		{
			if (aKeyCode == KeyPad.KeyCode.Left)
			{
				// This reset only lasts until the next constructor call, which sets the highlight
				// from the stored language again.
				CurrentSelectedItem = 1;
				MenuController.Setup(new DeviceOptionsMenu());
				MenuController.Draw();
			}
			else if (aKeyCode == KeyPad.KeyCode.Right)
			{
				// Beeps for 250, shows a message, and redraws this menu without changing the
				// language.
				if (MenuController.CurrentMenuItem == 5) // Menu item #5 is Hebrew
				{	// Not supported, yet!

					Core.Hardware.Beeper.On(250);
					Core.Screens.GenericMessage.DrawCentered("חסר טקסט בשפה", true, "הקש על מקש כלשהו כדי להמשיך");
					MenuController.Draw();
					return;
				}

				// For example, item 2 minus 1 gives language value 1.
				OldSettings.Language = (Phrases.Language)((byte)(MenuController.CurrentMenuItem - 1));
				// Stored as a float of the language's integer value under the device-wide key, not
				// an app-specific one.
				Core.Utils.Settings.Write("Device.Language", (float)(int)OldSettings.Language);
				Core.Utils.Settings.Save();
				Language.Phrases.Set(OldSettings.Language);
				MenuController.Setup(new DeviceOptionsMenu());
				MenuController.Draw();
			}
			else if (aKeyCode == KeyPad.KeyCode.Up)
			{
				MenuController.ScrollUp();
			}
			else if (aKeyCode == KeyPad.KeyCode.Down)
			{
				MenuController.ScrollDown();
			}
		}
	}
}
