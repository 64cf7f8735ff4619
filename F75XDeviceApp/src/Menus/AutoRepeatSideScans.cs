/*
 * Offers a two-item options screen that chooses whether side scans are collected automatically or
 * with the Measure button. The constructor highlights the item that matches
 * SDKAppCode.AutoCollectSideScans. Choosing an item with Right updates that flag, writes and saves
 * it as a setting, and returns to AppOptionsMenu. Left returns to AppOptionsMenu without changing
 * anything. The static highlight fields outlive each instance, so reopening the menu starts from
 * the last saved position.
 */
using Core.Hardware;
using Core.Utils;
using F75XDeviceApp.Language;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	internal class AutoRepeatSideScans : ExtendedMenuBaseClass
	{
		/// <summary>
		/// Static fields, so the remembered position is shared by every instance of this menu.
		/// </summary>
		private static int DefaultVisibleItem = 1;
		private static int DefaultPage = 0;

		public AutoRepeatSideScans()
		{
			// Set default menu item
			ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
			ExtendedMenuBaseClass.CurrentPage = DefaultPage;
			// Set item to highlight
			ExtendedMenuBaseClass.CurrentSelectedItem = (DefaultPage * 8) + DefaultVisibleItem;

			allItems = new string[] {
				"Automatically collect scans",
				"Use Measure button to collect scans"
			};

			// Overrides the remembered highlight: item 1 ("Automatically collect scans") when the
			// flag is true, otherwise item 2.
			if (SDKAppCode.AutoCollectSideScans)
				ExtendedMenuBaseClass.CurrentSelectedItem = 1;
			else
				ExtendedMenuBaseClass.CurrentSelectedItem = 2;
		}

		public override void OnLeft(string aCurrentMenuItemText)
		{
			DefaultVisibleItem = ExtendedMenuBaseClass.CurrentSelectedVisibleItem;
			// Keeps the visible item but always resets to the first page when leaving with Left.
			DefaultPage = 0; // First page

			// Exit to Options Menu
			UI.Menus.MenuController.Setup(new AppOptionsMenu());
			UI.Menus.MenuController.Draw();
		}

		public override void OnRight(string aCurrentMenuItemText)
		{
			// Save the highlighted item
			DefaultVisibleItem = ExtendedMenuBaseClass.CurrentSelectedVisibleItem;
			DefaultPage = ExtendedMenuBaseClass.CurrentPage;

			// Matches on the exact item text, so these literals must stay identical to the strings
			// in allItems.
			if (aCurrentMenuItemText == "Automatically collect scans")
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);
				
				SDKAppCode.AutoCollectSideScans = true;
				// The key is the app name plus ".AutoCollectSideScans". Save follows Write so the
				// change is persisted.
				Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + ".AutoCollectSideScans", true);
				Core.Utils.Settings.Save();

				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
			}
			else if (aCurrentMenuItemText == "Use Measure button to collect scans")
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);

				SDKAppCode.AutoCollectSideScans = false;
				Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + ".AutoCollectSideScans", false);
				Core.Utils.Settings.Save();

				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
			}
		}
	}
}
