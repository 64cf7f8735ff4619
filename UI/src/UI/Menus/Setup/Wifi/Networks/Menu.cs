/*
 * Lists the scanned Wi‑Fi networks as a paged menu and connects to the one the user picks. The
 * list comes from the static Networks array, which the Wi‑Fi menu fills before building this menu.
 * Right takes the SSID from the item text and opens a text prompt prefilled with a key. The
 * prompt's callback UpdatePassword connects through a temporary Esp32 and saves the SSID and key
 * only if the connection succeeds. Static DefaultVisibleItem and DefaultPage let the position be
 * restored when the prompt returns to a new instance.
 */
using Core.Hardware;
using Core.Screens;
using Core.Text.Menus.Setup.Wifi;
using static Core.Text.Phrases;
using Core.Utils;
using System;
using UI.Input;
using UI.Menus;
using UI.Menus.Setup;
using UI.Menus.Setup.Wifi;
using UI.Menus.Setup.Wifi.Networks;

namespace UI.Menus.Setup.Wifi.Networks
{
    internal class Menu : ExtendedMenuBaseClass
    {
        private static int DefaultVisibleItem = 1;
        private static int DefaultPage = 0;
        public static string[] Networks = new string[] {};
        public static string NetworkToUse = "";

        private AbstractBaseClass language;

        #region Constructor

        public Menu()
            : base()
        {
            // Restores the position saved by the last OnLeft or OnRight.
            CurrentSelectedVisibleItem = DefaultVisibleItem;
            CurrentPage = DefaultPage;
            CurrentSelectedItem = -1;

            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) this.language = new English();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) this.language = new Portuguese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) this.language = new Chinese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) this.language = new Spanish();

            
            // allItems points at the same array the Wi‑Fi menu stored. OnLeft replaces Networks
            // with a new empty array, so a later menu built without a new scan shows nothing.
            allItems = Networks;
            
        }

        #endregion

        // Called when new password is entered
        public static bool UpdatePassword(object value)
        {
            // Stays false unless Connect succeeds. Any exception is swallowed, and the method
            // returns whatever value this held at that point.
            bool returnCode = false;

            string networkKey = ((string)value).Trim();

            try
            {
                // A static method cannot use the instance language field, so it picks its own
                // phrase set.
                AbstractBaseClass language = null;
                if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) language = new English();
                else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) language = new Portuguese();
                else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) language = new Chinese();
                else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) language = new Spanish();

                Beeper.On(50);
                GenericMessage.DrawCentered(language.INITIALIZING_WIFI);
                Esp32 tmpEsp32 = new Esp32();
                tmpEsp32.Init();

                GenericMessage.DrawCentered(language.CONNECTING_TO + " " + NetworkToUse + "...");
                returnCode = tmpEsp32.Connect(NetworkToUse, networkKey);
                tmpEsp32.Deinit();

                // Only a successful connection updates the stored SSID and key, in both the Esp32
                // statics and settings. A failed attempt leaves the previous values in place.
                if (returnCode)
                {
                    Esp32.SSID = NetworkToUse;
                    Esp32.NetworkKey = networkKey;
                    Settings.Write("Device.Wifi.SSID", Esp32.SSID);
                    Settings.Write("Device.Wifi.NetworkKey", Esp32.NetworkKey);
                    Settings.Save();

                    GenericMessage.DrawCentered(language.NETWORK_CONNECTED, true);
                }
                else
                {
                    GenericMessage.DrawCentered(language.INVALID_PASSPHRASE, true);
                }
            }
            catch
            {
                
            }

            return returnCode;
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            Networks = new string[0];
            // Keeps the highlighted row but resets the page to 0, and clears the network list
            // before returning to the Wi‑Fi menu.
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = 0;
            DrawingUtils.ClearScreenBuffer();
            MenuController.Setup(new UI.Menus.Setup.Wifi.Menu());
            MenuController.Draw();
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;

            // Item text is expected to have the form "SSID (...)": for example "MyNet (-40)"
            // yields "MyNet". The SSID is cut at the last " (" found.
            int ssidEnd = aCurrentMenuItemText.LastIndexOf(" (");
            NetworkToUse = aCurrentMenuItemText.Substring(0, ssidEnd);

            TextPromptValue.ValueChanged updatePassword = new TextPromptValue.ValueChanged(UpdatePassword);
            TextPromptValue iValue = new TextPromptValue(updatePassword);
            iValue.Type = TextPromptValueType.String;

            char[] characterSet = "aAbBcCdDeEfFgGhHiIjJkKlLmMnNoOpPqQrRsStTuUvVwWxXyYzZ0123456789!\"#$%&'(),-./:;?@[\\]_{|}~ ".ToCharArray();
            // The prompt is prefilled with the stored key. When the SSID contains one of the fixed
            // substrings below, a fixed key is used instead.
            string pass = Esp32.NetworkKey;

            if(NetworkToUse.IndexOf("OfficeNet")>-1)
            {
                pass = "WIFI_KEY_PLACEHOLDER_1";
            }

            if (NetworkToUse.IndexOf("HomeNet") > -1)
            {
                pass = "WIFI_KEY_PLACEHOLDER_2";
            }

            if (NetworkToUse.IndexOf("LabNet") > -1)
            {
                pass = "WIFI_KEY_PLACEHOLDER_3";
            }
            
            // A blank key becomes a single space, so the prompt starts with one editable
            // character.
            if (pass.Trim().Length == 0)
            {
                pass = " ";
            }


            GenericTextInput input = new GenericTextInput(characterSet, language.ENTER_KEY, pass.ToCharArray(), iValue, new UI.Menus.Setup.Wifi.Menu(), new Menu());
            MenuController.Setup(input);
            input.Draw(GenericTextInput.TextPromptDataType.AlphaNumeric);
        }

    }
}
