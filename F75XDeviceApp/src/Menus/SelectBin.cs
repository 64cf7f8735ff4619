/*
 * Lists the existing bins behind a Create New Bin entry, highlights the current bin and routes the
 * choice. Left returns to the app or variety menu. Right either starts the two-step create prompts
 * or loads the chosen bin and opens it, with SDK-app and custom-app versions of each step.
 */
using Common.Math;
using Core.Config;
using Core.Hardware;
using Core.Imaging;
using Core.Interactions;
using Core.Screens;
using Core.Text;
using Core.Utils;
using Microsoft.SPOT;
using Microsoft.SPOT.Presentation.Media;
using UI.Menus;
using F75XDeviceApp.Prompts;

namespace F75XDeviceApp.Menus
{
    class SelectBin : ExtendedMenuBaseClass
    {
        public static int DefaultVisibleItem = 1;
        static int DefaultPage = 0;
        public SelectBin()
        {
            MenuController.Render = true;
            allItems = new string[CustomAppCode.ExistingBins.Length + 1];
            allItems[0] = "Create New Bin";
            for (int i = 1; i < allItems.Length; i++)
            {
                allItems[i] = CustomAppCode.ExistingBins[i - 1];
                if (allItems[i] == CustomAppCode.Bin)
                {
                    // Item i is selected as i + 1, so the first existing bin gives 2; if several
                    // entries equal Bin, the last one wins.
                    CurrentSelectedItem = i + 1;
                }
            }
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;
            MenuController.Setup(Core.Environment.CurrentApp is SDKAppCode ? (IMenu)new AppMenu() : new VarietyMenu());
            MenuController.Draw();
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;
            // Creation is chosen by the item's text, so the entry is recognised only by its exact
            // label.
            if (aCurrentMenuItemText == "Create New Bin")
            {
                // clear out the current configuration
                CustomAppCode.BinNumber = 0;
                if (Core.Environment.CurrentApp is SDKAppCode) new CreateNewBin().Show("0");
                else new Prompts.CreateNewBin().Show("0");
            }
            else
            {
                // A chosen bin restarts at fruit 1 before its data loads.
                CustomAppCode.FruitNumber = 1;
                CustomAppCode.Bin = aCurrentMenuItemText;
                if (Core.Environment.CurrentApp is SDKAppCode) SDKAppCode.LoadBinAppData(); else CustomAppCode.LoadBinAppData();

                MenuController.Setup(new BrowseBin());

            }
        }
    }
}
