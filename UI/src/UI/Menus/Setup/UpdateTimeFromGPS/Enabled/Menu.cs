/*
 * Lets the user turn GPS clock syncing on or off. When it is turned on, the user enters a time
 * zone offset, which is saved and then checked with a fresh GPS read. DefaultItem highlights the
 * current setting: 1 for Enabled, 2 for Disabled. Right stores the choice in settings. If the
 * choice is Enabled, it opens a numeric text prompt whose callback is UpdateTimeZoneOffset.
 * Otherwise it returns to the GPS receiver menu.
 */
using Core.Hardware;
using Core.Screens;
using Core.Text.Menus.Setup.GPSReceiver;
using static Core.Text.Phrases;
using Core.Utils;
using System;
using UI.Input;
using UI.Menus;
using UI.Menus.Setup.GPSReceiver;

namespace UI.Menus.Setup.UpdateTimeFromGPS.Enabled
{
    internal class Menu : IMenu
    {
        private AbstractBaseClass language;
        private string[] mMenuItems;

        
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="Menu" /> class.</summary>

        public Menu()
        {
            // Picks the phrase set for the saved language, which supplies the two entry labels.
            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) this.language = new English();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) this.language = new Portuguese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) this.language = new Chinese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) this.language = new Spanish();
            this.mMenuItems = new string[2];
            this.mMenuItems[0] = language.ENABLED;
            this.mMenuItems[1] = language.DISABLED;
        }

        #endregion

        public int DefaultItem()
        {
            if (GPS.SyncSystemClock) return 1;
            return 2;
        }
        
        public string[] MenuItems()
        {
            return mMenuItems;
        }

        /// <summary>
        /// Called by the text prompt with the entered text. It returns false for text that does not
        /// parse or lies outside -12 to 14 inclusive. Example: "5.5" is saved and returns true,
        /// while "15" returns false with nothing saved.
        /// </summary>
        public static bool UpdateTimeZoneOffset(object value)
        {
            bool returnCode = false;

            double val = 0;
            string strVal = (string)value;

            if (Double.TryParse(strVal, out val))
            {
                if (val >= -12 && val <= 14)
                {
                    GenericMessage.DrawCentered(Core.Text.Phrases.Common.SAVING);

                    GPS.TimeZoneOffset = (float)val;
                    Settings.Write("Device.GPS.TimeZoneOffset", GPS.TimeZoneOffset);
                    Settings.Save();
                    // DateTime.MinValue serves as a marker: if the three status reads below leave
                    // it unchanged, no GPS time was received.
                    GPS.GPSTime = DateTime.MinValue;

                    GenericMessage.DrawCentered("Reading GPS...");

                    GPS.UpdateStatus(true);
                    GPS.UpdateStatus(true);
                    GPS.UpdateStatus(true);

                    // Having no fix does not fail the call. The offset stays saved and the user is
                    // only told that the time will update later.
                    if (GPS.GPSTime == DateTime.MinValue)
                    {
                        string line1 = "Update Date\\Time using GPS";
                        string line2 = "GPS fix unavailable";
                        string[] lines = { "The GPS signal was too weak to sync the date\\time.  The",
                                           "date\\time will be updated automatically when GPS data",
                                           "is received (e.g. during measurements)."};
                        GenericMessage.DrawMultiline(line1, line2, lines, true);
                    }

                    returnCode = true; // Time set successfully
                }
            }

            return returnCode;
        }

        /// <summary>
        /// Tasks to execute when a button is pressed
        /// </summary>
        /// <param name="aKeyCode"></param>
        /// <param name="aTimestamp"></param>
        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                MenuController.Setup(new UI.Menus.Setup.GPSReceiver.Menu());
                MenuController.Draw();
            }
            else
            {
                if (aKeyCode == KeyPad.KeyCode.Right)
                {
                    Beeper.On(50);
                    // Update value based on this menu item
                    GPS.SyncSystemClock = (MenuController.CurrentMenuItem == 1);
                    Settings.Write("Device.GPS.SyncSystemClock", GPS.SyncSystemClock);
                    Settings.Save();

                    if (GPS.SyncSystemClock)
                    {
                        TextPromptValue iValue = new TextPromptValue(new TextPromptValue.ValueChanged(UpdateTimeZoneOffset));
                        iValue.Type = TextPromptValueType.String;

                        // The prompt allows only digits, minus and a decimal point. It is
                        // prefilled with the stored offset, clamped to -12..14 and formatted to
                        // one decimal place. It is handed the GPS receiver menu and a new instance
                        // of this menu.
                        GenericTextInput input = new GenericTextInput("0123456789-.".ToCharArray(), "Enter Timezone Offset", StringUtils.Format((double)Settings.Read("Device.GPS.TimeZoneOffset", GPS.TimeZoneOffset, -12f, 14f), 1).ToCharArray(), iValue, new UI.Menus.Setup.GPSReceiver.Menu(), new Menu());
                        MenuController.Setup(input);
                        input.Draw(GenericTextInput.TextPromptDataType.Numeric);
                    }
                    else
                    {
                        GenericMessage.DrawCentered(Core.Text.Phrases.Common.SAVING);
                        MenuController.Setup(new UI.Menus.Setup.GPSReceiver.Menu());
                        MenuController.Draw();
                    }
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
}
