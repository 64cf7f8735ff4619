/*
 * Builds the app's top menu: bin selection, options, and a data action. It sends Right and Left
 * presses on to the next screen. The third item is labelled as an upload to FruitMaps.com only
 * when Wifi is usable and the archive action names FruitMaps, but either label calls the same
 * ArchiveData. Static defaults remember the last selected row across instances.
 */
using System;
using Core.Display;
using Core.Display.Icons;
using Core.TextBoxes;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	class AppMenu : ExtendedMenuBaseClass
	{
		public AppMenu ()
		{
			CurrentSelectedVisibleItem = DefaultVisibleItem;
			CurrentPage = DefaultPage;
			// There are eight rows per page, so page 1 with row 3 selected gives item 11.
			CurrentSelectedItem = DefaultPage*8 + DefaultVisibleItem;
			
			allItems = new string[]
			{
				SDKAppCode.TextPhrases.SELECT_BIN,
				SDKAppCode.TextPhrases.OPTIONS,
				""
			};
			
			// Wifi counts as usable only if the ESP32 is enabled, the board is version 5 or later,
			// and the SSID is neither "NotSet" nor empty.
			bool hasWifi = Core.Hardware.Esp32.Enabled && Core.Environment.BoardVersion >= 5 && !Core.Hardware.Esp32.SSID.Equals("NotSet") && !Core.Hardware.Esp32.SSID.Equals("");
			
			if (hasWifi && ((F75XApp)Core.Environment.CurrentApp).Options.ArchiveAction.IndexOf("FruitMaps") > -1)
			{
				allItems[2] = SDKAppCode.TextPhrases.UPLOAD_TO_FRUITMAPS;
				return;
			}
			
			allItems[2] = SDKAppCode.TextPhrases.ARCHIVE_DATA;
		}
		
		public override void OnLeft (string aCurrentMenuItemText)
		{
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = 0;
			
			// Inside an app group, Left opens the group's app list instead of the main menu.
			if (Utils.AppUtils.IsGroupAppRunning())
			{
				MenuController.Setup(new ChangeAppMenu(true));
				MenuController.Draw();
			}
			else
			{
				MenuController.Setup(new UI.Menus.MainMenu());
				MenuController.Draw();
			}
		}
		
		public override void OnRight (string aCurrentMenuItemText)
		{
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = CurrentPage;
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SELECT_BIN)
			{
				MenuController.Setup(new SelectBin());
				MenuController.Draw();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.OPTIONS)
			{
				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.ARCHIVE_DATA || aCurrentMenuItemText == SDKAppCode.TextPhrases.UPLOAD_TO_FRUITMAPS)
			{
				((SDKAppCode)Core.Environment.CurrentApp).ArchiveData();
			}
		}
		
		static int DefaultVisibleItem = 1;
		static int DefaultPage = 0;
	}
}
