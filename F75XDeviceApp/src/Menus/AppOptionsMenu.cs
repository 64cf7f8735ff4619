/*
 * Lists the app's seven settings, opens the matching editor when Right is pressed, and returns to
 * AppMenu on Left. Each editor class builds its own input screen through Show. The editors in this
 * document then set up a fresh AppOptionsMenu when they finish or are cancelled. That new menu's
 * constructor restores the row remembered in the static defaults.
 */
using System;
using Core.Display;
using Core.Display.Icons;
using Core.Screens;
using Core.TextBoxes;
using Core.Utils;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	class AppOptionsMenu : ExtendedMenuBaseClass
	{
		public AppOptionsMenu()
		{
			CurrentSelectedVisibleItem = DefaultVisibleItem;
			CurrentPage = DefaultPage;
			// The item index is the page times eight plus the visible row, so row 2 on page 0 is
			// item 2.
			CurrentSelectedItem = DefaultPage*8 + DefaultVisibleItem;
			allItems = new string[]
			{
				SDKAppCode.TextPhrases.SET_BIN_PREFIX,
				SDKAppCode.TextPhrases.SET_TAGS,
				SDKAppCode.TextPhrases.SET_FRUIT_PER_BIN,
				SDKAppCode.TextPhrases.SET_SIDES_PER_FRUIT,
				SDKAppCode.TextPhrases.SET_SCANS_PER_SIDE,
				SDKAppCode.TextPhrases.SET_MATURITY_CRITERIA,
				SDKAppCode.TextPhrases.SET_MEASUREMENT_OFFSETS
			};
		}
		
		public override void OnLeft (string aCurrentMenuItemText)
		{
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			// Leaving resets the page to 0 but keeps the visible row for the next visit.
			DefaultPage = 0;
			MenuController.Setup(new AppMenu());
			MenuController.Draw();
		}
		
		public override void OnRight (string aCurrentMenuItemText)
		{
			DefaultVisibleItem = CurrentSelectedVisibleItem;
			DefaultPage = CurrentPage;

			// Labels are matched by exact text against the current language's phrases. Each match
			// returns, so no later branch runs.
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SET_BIN_PREFIX)
			{
				new EditBinPrefix().Show();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SET_TAGS)
			{
				new EditTags().Show();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SET_MATURITY_CRITERIA)
			{
				new EditMaturityCriteria().Show();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SET_MEASUREMENT_OFFSETS)
			{
				// Measurement offsets open as a submenu rather than as a text prompt.
				MenuController.Setup(new MeasurementOffsetsMenu());
				ResetDefaultItem();
				MenuController.Draw();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SET_FRUIT_PER_BIN)
			{
				new FruitPerBin().Show();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SET_SIDES_PER_FRUIT)
			{
				new SidesPerFruit().Show();
				return;
			}
			
			if (aCurrentMenuItemText == SDKAppCode.TextPhrases.SET_SCANS_PER_SIDE)
			{
				new ScansPerSide().Show();
				return;
			}
			
			if (aCurrentMenuItemText.IndexOf("Show Side Details") > -1)
			{
				GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);
				SDKAppCode.ShowSideDetails = !SDKAppCode.ShowSideDetails;
				allItems[allItems.Length - 1] = "Show Side Details (" + (SDKAppCode.ShowSideDetails ? "Enabled" : "Disabled") + ")";
				Settings.Write("ShowSideDetails", SDKAppCode.ShowSideDetails);
				Settings.Save();
				MenuController.Draw();
				return;
			}
		}
		
		static int DefaultVisibleItem = 1;
		static int DefaultPage = 0;
	}
}
