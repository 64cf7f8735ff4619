/*
 * Shows a list of apps to switch to, either only the current group's apps or all apps, with the
 * running app preselected. Right loads the chosen app; if the running app itself was picked, it
 * returns to that app's AppMenu instead. Left goes to the main menu.
 */
using System;
using F75XDeviceApp.Utils;
using Core.Display;
using Core.Display.Icons;
using Core.Screens;
using Core.TextBoxes;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	class ChangeAppMenu : ExtendedMenuBaseClass
	{
		public ChangeAppMenu(bool aOnlyGroupApps)
		{
			CurrentSelectedVisibleItem = DefaultVisibleItem;
			CurrentPage = DefaultPage;
			CurrentSelectedItem = DefaultPage*8 + DefaultVisibleItem;
			
			if(aOnlyGroupApps)
			{
				allItems = AppUtils.GroupsApps;
				// Group entries leave out the group prefix and underscore, so the current filename
				// is stripped the same way before the lookup. A missing name gives -1 + 1 = 0,
				// which Math.Max raises to 1.
				CurrentSelectedItem = Math.Max(1, System.Array.IndexOf(allItems, Core.Environment.CurrentAppFilename.Substring((AppUtils.AppGroupPrefix + "_").Length)) + 1);
			}
			else
			{
				allItems = AppUtils.AllApps;
				CurrentSelectedItem = Math.Max(1, System.Array.IndexOf(allItems, Core.Environment.CurrentApp.Name) + 1);
			}
			
			// Page and row are recomputed from the selected item, replacing the defaults set
			// above: item 10 gives page 1, row 2.
			CurrentPage = CurrentSelectedItem / 8;
			CurrentSelectedVisibleItem = CurrentSelectedItem % 8;
		}
		
		public override void OnLeft (string aCurrentMenuItemText)
		{
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = 0;
			MenuController.Setup(new UI.Menus.MainMenu());
			MenuController.Draw();
		}
		
		public override void OnRight (string aCurrentMenuItemText)
		{
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = CurrentPage;
			
			if (AppUtils.IsGroupAppRunning())
			{
				if (Core.Environment.CurrentAppFilename.Substring((AppUtils.AppGroupPrefix + "_").Length) == aCurrentMenuItemText)
				{
					MenuController.Setup(new AppMenu());
					MenuController.Draw();
				}
				else
				{
					GenericMessage.DrawCentered(SDKAppCode.TextPhrases.LOADING);
					bool bootOnce = true;

					// For an entry in the group list, the prefix and underscore are added back to
					// form the filename. Other names are loaded as shown.
					if (System.Array.IndexOf(AppUtils.GroupsApps, aCurrentMenuItemText) != -1)
					{
						Core.Environment.LoadApp(AppUtils.AppGroupPrefix + "_" + aCurrentMenuItemText, bootOnce);
						return;
					}
					else
					{
						Core.Environment.LoadApp(aCurrentMenuItemText, bootOnce);
						return;
					}
				}
			}
			else
			{
				GenericMessage.DrawCentered(SDKAppCode.TextPhrases.LOADING);
				bool bootOnce = true;
				Core.Environment.LoadApp(aCurrentMenuItemText, bootOnce);
				return;
			}
		}
		
		static int DefaultVisibleItem = 1;
		static int DefaultPage = 0;
	}
}
