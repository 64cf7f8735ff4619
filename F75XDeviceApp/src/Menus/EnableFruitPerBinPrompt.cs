using Core.Hardware;
using Core.Utils;
using F75XDeviceApp.Language;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	/// <summary>
	/// Offers a two-item options screen that chooses whether the fruit-per-bin count stays fixed or
	/// is asked for again for each new bin. The constructor highlights the item that matches
	/// SDKAppCode.PromptForNumberOfFruitInBin. Choosing an item sets that flag, stores it under the
	/// "PromptForBinSize" key and returns to AppOptionsMenu. FruitPerBin opens this screen after a
	/// valid count has been saved.
	/// </summary>
	internal class EnableFruitPerBinPrompt : ExtendedMenuBaseClass
	{
		private static int DefaultVisibleItem = 1;
		private static int DefaultPage = 0;

		public EnableFruitPerBinPrompt()
		{
			// Set default menu item
			ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
			ExtendedMenuBaseClass.CurrentPage = DefaultPage;
			// Set item to highlight
			ExtendedMenuBaseClass.CurrentSelectedItem = (DefaultPage * 8) + DefaultVisibleItem;

			allItems = new string[] {
				"Always use this bin size",
				"Allow changes for new bins"
			};

			// The mapping is inverted compared with the item order: prompting on (true) highlights
			// item 2 ("Allow changes for new bins"), and off highlights item 1.
			if (SDKAppCode.PromptForNumberOfFruitInBin)
				ExtendedMenuBaseClass.CurrentSelectedItem = 2;
			else
				ExtendedMenuBaseClass.CurrentSelectedItem = 1;
		}

		public override void OnLeft(string aCurrentMenuItemText)
		{
			DefaultVisibleItem = ExtendedMenuBaseClass.CurrentSelectedVisibleItem;
			// Leaving with Left keeps the visible item but resets to the first page.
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

			// Selection is by exact text, so these literals must match allItems word for word.
			if (aCurrentMenuItemText == "Always use this bin size")
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);

				SDKAppCode.PromptForNumberOfFruitInBin = false;
				// The setting key is "PromptForBinSize", not the flag's field name. Write then
				// Save persists it.
				Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + ".PromptForBinSize", false);
				Core.Utils.Settings.Save();

				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
			}
			else if (aCurrentMenuItemText == "Allow changes for new bins")
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);

				SDKAppCode.PromptForNumberOfFruitInBin = true;
				Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + ".PromptForBinSize", true);
				Core.Utils.Settings.Save();

				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
			}
		}
	}
}
