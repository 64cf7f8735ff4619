/*
 * Builds the device's menu screens, each a subclass of ExtendedMenuBaseClass that fills allItems
 * in its constructor and reacts to OnLeft (back) and OnRight (select) by handing a new menu or
 * prompt to MenuController. Cursor position lives in shared static fields on the base class, so
 * each constructor first restores its own remembered cursor into them. Each menu class keeps its
 * own static DefaultVisibleItem and DefaultPage, written just before leaving, so reopening that
 * menu lands on the entry last chosen. Data server settings are written to the current F75XApp and
 * persisted through Settings, while choosing a variety runs generated code found by reflection and
 * reinitializes the app.
 */
using System;
using System.Collections;
using System.Reflection;

using Microsoft.SPOT;
using Microsoft.SPOT.Presentation;
using Microsoft.SPOT.Presentation.Controls;
using Microsoft.SPOT.Presentation.Media;
using Microsoft.SPOT.Presentation.Shapes;
using Microsoft.SPOT.Touch;
using Microsoft.SPOT.Hardware;
using Microsoft.SPOT.IO;

using F75XDeviceApp.Menus;

using Core.Hardware;
using Core.Utils;
using Core.Screens;
using Core.Geo;

using UI.IO.Devices;
using UI.Menus;
using UI.Menus.Setup.Wifi;
using UI.Menus.Setup.GPSReceiver;
using UI.Measurements;
using UI.Input;

namespace F75XDeviceApp.Menus
{
    /// <summary>
    /// Lists the upload toggle and the server address; the toggle's label depends on whether
    /// ArchiveAction contains "Data Server".
    /// </summary>
    class DataServerMenu : ExtendedMenuBaseClass
    {
        /// <summary>
        /// Static, so the remembered cursor survives between instances of this menu; it starts on
        /// visible item 1 of page 0.
        /// </summary>
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        public DataServerMenu()
        {
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            // The flat index is the page times 8 plus the visible item, so page 1 with visible
            // item 2 gives 10.
            ExtendedMenuBaseClass.CurrentSelectedItem = ExtendedMenuBaseClass.CurrentPage * 8 + ExtendedMenuBaseClass.CurrentSelectedVisibleItem;

            F75XApp f75app = (F75XApp)Core.Environment.CurrentApp;
            if (f75app.Options.ArchiveAction.IndexOf("Data Server") > -1)
                allItems = new String[] { "Upload on Archive (Enabled)", "Server Address" };
            else
                allItems = new String[] { "Upload on Archive (Disabled)", "Server Address" };
        }

        /// <summary>
        /// Going back keeps the visible item but resets the page to 0, then reopens
        /// DeviceOptionsMenu.
        /// </summary>
        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            MenuController.Setup(new DeviceOptionsMenu());
            MenuController.Draw();
        }

        /// <summary>
        /// Saves both item and page before leaving, so coming back here restores the same position.
        /// </summary>
        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            // Matched by substring because the label ends in either "(Enabled)" or "(Disabled)".
            if (aCurrentMenuItemText.IndexOf("Upload on Archive") > -1)
            {
                MenuController.Setup(new DataServerUploadMenu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "Server Address")
            {
                F75XApp f75app = (F75XApp)Core.Environment.CurrentApp;

                // InputDialogValueChanged is the callback that receives the text entered in the
                // prompt.
                TextPromptValue.ValueChanged valChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
                TextPromptValue textPromptVal = new TextPromptValue(valChanged);
                textPromptVal.Type = TextPromptValueType.String;

                // Prefills the prompt with "server:port"; with an empty port it shows the server
                // followed by a lone colon. Only uppercase letters, digits, '-', '.', ':' and
                // space can be entered.
                GenericTextInput nameInput = new GenericTextInput("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-.: ".ToCharArray(), "Enter the address of the data server\nused to archive measurements.", (f75app.Options.DataServer + ":" + f75app.Options.DataServerPort).ToCharArray(), textPromptVal, new DataServerMenu(), new DataServerMenu(), true);
                MenuController.Setup(nameInput);
                nameInput.Draw(GenericDataInput.TextPromptDataType.AlphaNumeric);
            }
        }

        /// <summary>
        /// Splits the entered text into server and port, stores both on the app options and
        /// persists them; returns false only when the value is not a string.
        /// </summary>
        private bool InputDialogValueChanged(object value)
        {
            String newValue = "";
            try
            {
                newValue = (String)value;
            }
            catch
            {
                // Returning false here leaves the stored server and port unchanged.
                return false;
            }

            F75XApp f75app = (F75XApp)Core.Environment.CurrentApp;

            if (newValue.IndexOf(":") > -1)
            {
                f75app.Options.DataServer = newValue.Split(':')[0].Trim();
                f75app.Options.DataServerPort = newValue.Split(':')[1].Trim();
            }
            else
            {
                // Without a colon the whole trimmed text becomes the server and the port is
                // cleared to empty.
                f75app.Options.DataServer = newValue.Trim();
                f75app.Options.DataServerPort = "";
            }

            // Keys are prefixed with the app name; Save runs after both writes so the pair is
            // persisted together.
            Settings.Write(f75app.Name + ".Options.DataServer", f75app.Options.DataServer);
            Settings.Write(f75app.Name + ".Options.DataServerPort", f75app.Options.DataServerPort);
            Settings.Save();

            return true;
        }
    }

    /// <summary>
    /// Single-entry menu for the FruitMaps.com upload toggle, labelled by whether ArchiveAction
    /// contains "FruitMaps.com".
    /// </summary>
    class FruitMapsMenu : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        public FruitMapsMenu()
        {
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            ExtendedMenuBaseClass.CurrentSelectedItem = ExtendedMenuBaseClass.CurrentPage * 8 + ExtendedMenuBaseClass.CurrentSelectedVisibleItem;

            F75XApp f75app = (F75XApp)Core.Environment.CurrentApp;
            if (f75app.Options.ArchiveAction.IndexOf("FruitMaps.com") > -1)
                allItems = new String[] { "Upload on Archive (Enabled)" };
            else
                allItems = new String[] { "Upload on Archive (Disabled)" };
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            MenuController.Setup(new DeviceOptionsMenu());
            MenuController.Draw();
        }

        /// <summary>
        /// Any selection opens the upload toggle menu, since the toggle is the only entry.
        /// </summary>
        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            MenuController.Setup(new FruitMapsUploadMenu());
            MenuController.Draw();
        }
    }

    /// <summary>
    /// Device settings menu, reached from MainMenu and returned to by the back action of each
    /// submenu it opens.
    /// </summary>
    class DeviceOptionsMenu : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        public DeviceOptionsMenu()
        {
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            ExtendedMenuBaseClass.CurrentSelectedItem = ExtendedMenuBaseClass.CurrentPage * 8 + ExtendedMenuBaseClass.CurrentSelectedVisibleItem;

            allItems = new String[] { "Date and Time", "GPS", "Wifi", "Data Server", "FruitMaps.com" };

        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            MenuController.Setup(new MainMenu());
            MenuController.Draw();
        }

        /// <summary>
        /// Dispatches on the exact label text, so renaming an entry in allItems requires renaming
        /// it here too.
        /// </summary>
        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            if (aCurrentMenuItemText == "Data Server")
            {
                MenuController.Setup(new DataServerMenu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "FruitMaps.com")
            {
                MenuController.Setup(new FruitMapsMenu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "Wifi")
            {
                // The Wifi menu's static LeftMenu is set to a fresh DeviceOptionsMenu so its back
                // action returns here.
                UI.Menus.Setup.Wifi.Menu wifiMenu = new UI.Menus.Setup.Wifi.Menu();
                UI.Menus.Setup.Wifi.Menu.LeftMenu = new DeviceOptionsMenu();

                MenuController.Setup(wifiMenu);
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "GPS")
            {
                // Both static settings are assigned before the GPS menu is installed, with
                // LeftMenu pointing back to this menu.
                UI.Menus.Setup.GPSReceiver.Menu gpsMenu = new UI.Menus.Setup.GPSReceiver.Menu();
                UI.Menus.Setup.GPSReceiver.Menu.ReturnToMainMenu = true;
                UI.Menus.Setup.GPSReceiver.Menu.LeftMenu = new DeviceOptionsMenu();

                MenuController.Setup(gpsMenu);
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "Date and Time")
            {
                // Seeds the date editor with the current time as twelve characters in month, day,
                // year, hour, minute order, with the cursor on the first character.
                UI.Menus.Setup.SetDate.Value = DateTime.Now.ToString("MMddyyyyHHmm").ToCharArray();
                UI.Menus.Setup.SetDate.CursorX = 0;
                // CursorY is the position of the first character within Characterset, so the
                // editor's vertical cursor starts on the current value.
                UI.Menus.Setup.SetDate.CursorY = Array.IndexOf(UI.Menus.Setup.SetDate.Characterset, UI.Menus.Setup.SetDate.Value[0]);
                UI.Menus.Setup.SetDate dateMenu = new UI.Menus.Setup.SetDate();
                dateMenu.LeftMenu = new DeviceOptionsMenu();
                MenuController.Setup(dateMenu);
                // The SetDate menu is installed to take input, but drawing is done by DatePrompt
                // rather than MenuController.Draw.
                Core.Screens.DatePrompt dp = new DatePrompt();
                dp.DrawText("Enter the current date and time below");
                dp.Draw();
            }
            else if (aCurrentMenuItemText == "Default Tags")
            {
                F75XDeviceApp.Prompts.EditTags et = new F75XDeviceApp.Prompts.EditTags();
                et.Show();
            }
            else if (aCurrentMenuItemText == "Maturity Criteria")
            {
                F75XDeviceApp.Prompts.EditMaturityCriteria emc = new F75XDeviceApp.Prompts.EditMaturityCriteria();
                emc.Show();
            }
        }
    }

    /// <summary>
    /// Per-variety settings menu opened from VarietyMenu; back returns to VarietyMenu.
    /// </summary>
    class VarietyOptionsMenu : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        public VarietyOptionsMenu()
        {
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            ExtendedMenuBaseClass.CurrentSelectedItem = ExtendedMenuBaseClass.CurrentPage * 8 + ExtendedMenuBaseClass.CurrentSelectedVisibleItem;

            allItems = new String[] { "Default Bin Prefix", "Default Tags", "Maturity Criteria", "Measurement Offsets" };
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            MenuController.Setup(new VarietyMenu());
            MenuController.Draw();
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            // The first three entries open prompts directly without installing a new menu.
            if (aCurrentMenuItemText == "Default Bin Prefix")
            {
                F75XDeviceApp.Prompts.EditBinPrefix ebp = new F75XDeviceApp.Prompts.EditBinPrefix();
                ebp.Show();
            }
            else if (aCurrentMenuItemText == "Default Tags")
            {
                F75XDeviceApp.Prompts.EditTags et = new F75XDeviceApp.Prompts.EditTags();
                et.Show();
            }
            else if (aCurrentMenuItemText == "Maturity Criteria")
            {
                F75XDeviceApp.Prompts.EditMaturityCriteria emc = new F75XDeviceApp.Prompts.EditMaturityCriteria();
                emc.Show();
            }
            else if (aCurrentMenuItemText == "Measurement Offsets")
            {
                MenuController.Setup(new MeasurementOffsetsMenu());
                // ResetDefaultItem is called after the offsets menu is installed and before it is
                // drawn.
                ResetDefaultItem();
                MenuController.Draw();
            }
        }
    }

    /// <summary>
    /// Lists varieties found as generated types in the running assembly; choosing one runs that
    /// variety's generated code and reinitializes the app.
    /// </summary>
    class SelectVariety : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        /// <summary>
        /// Static cache shared by all instances; an empty array means no varieties found yet, so
        /// the assembly is scanned again on each construction while it stays empty.
        /// </summary>
        private static String[] cultivars = new String[0];

        public SelectVariety()
        {
            MenuController.Render = true;

            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            ExtendedMenuBaseClass.CurrentSelectedItem = ExtendedMenuBaseClass.CurrentPage * 8 + ExtendedMenuBaseClass.CurrentSelectedVisibleItem;

            if (cultivars.Length == 0)
            {
                // Reflection returns object[], which is copied element by element into a String[]
                // for allItems.
                object[] cultivarsObjects = GetGeneratedCode();

                cultivars = new String[cultivarsObjects.Length];

                for (int i = 0; i < cultivarsObjects.Length; i++)
                {
                    cultivars[i] = (String)cultivarsObjects[i];
                }
                cultivarsObjects = null;
            }

            allItems = cultivars;
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            MenuController.Setup(new MainMenu());
            MenuController.Draw();
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            // An empty label is ignored, though the cursor position has already been saved.
            if (aCurrentMenuItemText == "")
                return;

            // Order matters: the variety is stored, its generated code run, then Init and
            // LoadOptions rebuild the app before VarietyMenu is shown.
            CustomAppCode.Variety = aCurrentMenuItemText;

            GenericMessage.DrawCentered("Processing...");

            LoadGeneratedCode(aCurrentMenuItemText);

            Core.Environment.CurrentApp.Init();
            Core.Environment.CurrentApp.LoadOptions();

            MenuController.Setup(new F75XDeviceApp.Menus.VarietyMenu());
            MenuController.Draw();
        }

        /// <summary>
        /// Instantiates "F75XDeviceApp.AppBuilderGeneratedCode.&lt;variety&gt;.GeneratedCode" and
        /// invokes the first method GetMethods reports on it, passing the current app as the only
        /// argument.
        /// </summary>
        private static void LoadGeneratedCode(String aAppName)
        {
            String classNamespace = "F75XDeviceApp.AppBuilderGeneratedCode." + aAppName + ".GeneratedCode";
            object obj = Activator.CreateInstance(Assembly.GetExecutingAssembly().GetType(classNamespace));

            Type t = Assembly.GetExecutingAssembly().GetType(classNamespace);

            MethodInfo mi = t.GetMethods()[0];
            mi.Invoke(obj, new object[] { Core.Environment.CurrentApp });

            // The generated code changes the name of the app so we need to change it back after the generated code has completed.
            Core.Environment.CurrentApp.Name = "KiwiApp";
        }

        /// <summary>
        /// Scans every type in the executing assembly and returns the variety segment of each whose
        /// full name contains the generated-code prefix;
        /// "F75XDeviceApp.AppBuilderGeneratedCode.Gala.GeneratedCode" yields "Gala".
        /// </summary>
        private static object[] GetGeneratedCode()
        {
            String classNamespace = "F75XDeviceApp.AppBuilderGeneratedCode.";

            Assembly a = Assembly.GetExecutingAssembly();

            ArrayList appNames = new ArrayList();

            // Each matching type adds one entry, in the order GetTypes returns them.
            foreach (Type t in a.GetTypes())
            {
                if (t.FullName.IndexOf(classNamespace) > -1)
                {
                    String appName = StringUtils.Replace(StringUtils.Replace(t.FullName, classNamespace, ""), ".GeneratedCode", "");

                    if (appName != null)
                        appNames.Add(appName);
                }
            }

            return appNames.ToArray();
        }
    }

    /// <summary>
    /// Root menu; the middle entry reads "Upload to FruitMaps.com" only when Wi-Fi is usable and
    /// ArchiveAction mentions FruitMaps, otherwise "Archive Data".
    /// </summary>
    class MainMenu : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        public MainMenu()
        {
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            ExtendedMenuBaseClass.CurrentSelectedItem = ExtendedMenuBaseClass.CurrentPage * 8 + ExtendedMenuBaseClass.CurrentSelectedVisibleItem;

            // Wi-Fi counts as usable only if the ESP32 is enabled, the board version is 5 or
            // higher, and the stored SSID is neither "NotSet" nor empty.
            bool wifiEnabled = Core.Hardware.Esp32.Enabled && Core.Environment.BoardVersion >= 5 && !Esp32.SSID.Equals("NotSet") && !Esp32.SSID.Equals("");
            F75XApp f75app = (F75XApp)Core.Environment.CurrentApp;

            if (wifiEnabled && f75app.Options.ArchiveAction.IndexOf("FruitMaps") > -1)
                allItems = new String[] { "Select Fruit Variety", "Upload to FruitMaps.com", "Device Options" };
            else
                allItems = new String[] { "Select Fruit Variety", "Archive Data", "Device Options" };
        }

        /// <summary>
        /// Back from the root installs the splash screen without calling Draw.
        /// </summary>
        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            MenuController.Setup(new Splash());
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            if (aCurrentMenuItemText == "Select Fruit Variety")
            {
                MenuController.Setup(new SelectVariety());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "Archive Data" || aCurrentMenuItemText == "Upload to FruitMaps.com")
            {
                F75XDeviceApp.CustomAppCode c = (F75XDeviceApp.CustomAppCode)Core.Environment.CurrentApp;
                c.ArchiveData();
            }
            else if (aCurrentMenuItemText == "Device Options")
            {
                MenuController.Setup(new DeviceOptionsMenu());
                MenuController.Draw();
            }
        }
    }

    /// <summary>
    /// Menu for a chosen variety: pick a bin or open variety options; back returns to the variety
    /// list.
    /// </summary>
    class VarietyMenu : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        public VarietyMenu()
        {
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            ExtendedMenuBaseClass.CurrentSelectedItem = ExtendedMenuBaseClass.CurrentPage * 8 + ExtendedMenuBaseClass.CurrentSelectedVisibleItem;

            allItems = new String[] { "Select Bin", "Options", };
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            MenuController.Setup(new SelectVariety());
            MenuController.Draw();
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            if (aCurrentMenuItemText == "Select Bin")
            {
                MenuController.Setup(new SelectBin());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "Options")
            {
                MenuController.Setup(new VarietyOptionsMenu());
                MenuController.Draw();
            }
        }
    }

    /// <summary>
    /// Delete actions for the current bin and fruit, reached from BrowseFruit and returning to it
    /// or to SelectBin.
    /// </summary>
    class EditFruit : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;

        public EditFruit()
        {
            Init();

            // "Delete Fruit" is offered only when FruitNumber is non-zero and that number is not
            // already in BinEmptyFruit.
            if (CustomAppCode.FruitNumber != 0 && Array.IndexOf(CustomAppCode.BinEmptyFruit, CustomAppCode.FruitNumber) == -1)
                allItems = new String[] { "Delete Fruit", "Delete Bin" };
            else
                allItems = new String[] { "Delete Bin" };
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;

            // Returns to BrowseFruit without calling Draw.
            MenuController.Setup(new BrowseFruit());
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            if (aCurrentMenuItemText == "Delete Bin")
            {
                // Steps run in order: delete the bin's lot, refresh the list of bins, remove the
                // bin data, then reset state through whichever app class is running.
                GenericMessage.DrawCentered("Deleting Bin...");

                F75XApp f75app = (F75XApp)Core.Environment.CurrentApp;
                f75app.DeleteLot(LotUtils.GetFullLotPath(CustomAppCode.Bin));

                CustomAppCode.RefreshListOfExistingBins();
                CustomAppCode.RemoveBinData();
                if (Core.Environment.CurrentApp is SDKAppCode) SDKAppCode.ResetState(); else CustomAppCode.ResetState();

                MenuController.Setup(new SelectBin());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText == "Delete Fruit")
            {
                GenericMessage.DrawCentered("Deleting Fruit...");

                F75XApp f75app = (F75XApp)Core.Environment.CurrentApp;
                // The fruit path is "\<bin>\FRUIT" plus the number zero-padded to three digits, so
                // bin "B1" and fruit 7 give "\B1\FRUIT007" before GetFullLotPath expands it.
                f75app.DeleteLot(LotUtils.GetFullLotPath("\\" + CustomAppCode.Bin + "\\FRUIT" + StringUtils.ZeroPadString(CustomAppCode.FruitNumber, 3)));
                // The deleted number then goes to AddFruitToIncompleteBin for an SDK app, or
                // AddFruitToEmptyBins otherwise.
                if (Core.Environment.CurrentApp is SDKAppCode) SDKAppCode.AddFruitToIncompleteBin(CustomAppCode.FruitNumber); else CustomAppCode.AddFruitToEmptyBins(CustomAppCode.FruitNumber);

                MenuController.Setup(new BrowseFruit());
            }
        }
    }
}
