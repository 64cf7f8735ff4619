/*
 * Setup menu that lists the localized setup entries and opens the chosen sub-screen. The static
 * DefaultVisibleItem and DefaultPage carry the highlighted position from one Menu instance to the
 * next, so leaving and coming back restores it; each page holds eight items. OnRight dispatches by
 * comparing the chosen text with the current language's labels. The passcode flag set by
 * UpdateSetupPassword controls access to the factory setup entry. Choosing date and time seeds
 * SetDate's static state and draws its screen through DatePrompt.
 */
using System;
using UI.Input;
using Core.Utils;

using Microsoft.SPOT;

namespace UI.Menus.Setup
{
    public class Menu : ExtendedMenuBaseClass
    {
        /// <summary>
        /// Position restored by the constructor; OnLeft and OnRight write it before switching
        /// menus.
        /// </summary>
        public static int DefaultVisibleItem = 1;
        public static int DefaultPage = 0;
        public static bool enteredPasscode = false;
        private Core.Text.Menus.Setup.AbstractBaseClass language = null;
        public Menu()
        {
            #region Set Default Menu Page
            CurrentSelectedVisibleItem = DefaultVisibleItem;
            CurrentPage = DefaultPage;
            // Absolute index from page and visible slot at eight items per page; for example, page
            // 0, slot 3 gives 3.
            CurrentSelectedItem = (DefaultPage * 8) + DefaultVisibleItem;
            #endregion

            if (OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) language = new Core.Text.Menus.Setup.English();
            else if (OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) language = new Core.Text.Menus.Setup.Portuguese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.CHINESE) language = new Core.Text.Menus.Setup.Chinese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.SPANISH) language = new Core.Text.Menus.Setup.Spanish();

            // Boards of version 5 or later, and any unit that is not an F750, get the wireless
            // network entry, making eight items instead of seven.
            if (Core.Environment.BoardVersion >= 5 || !Core.Environment.IsF750)
            {
                this.allItems = new string[] 
                                { 
                                    language.GPS_RECEIVER, 
                                    language.WIRELESSNETWORK,
                                    language.DATE_AND_TIME, 
                                    language.KEYPAD_SOUNDS, 
                                    language.NOTIFICATION_SOUNDS, 
                                    language.BACKLIGHT_INTENSITY, 
                                    language.LANGUAGE, 
                                    language.FACTORY_SETUP
                                };
            }
            else
            {
                this.allItems = new string[] 
                                { 
                                    language.GPS_RECEIVER, 
                                    language.DATE_AND_TIME, 
                                    language.KEYPAD_SOUNDS, 
                                    language.NOTIFICATION_SOUNDS, 
                                    language.BACKLIGHT_INTENSITY, 
                                    language.LANGUAGE, 
                                    language.FACTORY_SETUP
                                }; 
            }
            
            #region Check on Page Swaps
            //This fixes page errors

            if ((CurrentPage * 8) + CurrentSelectedVisibleItem > allItems.Length)
            {
                // A remembered slot beyond the list is moved back to the first item. For example,
                // slot 8 on the seven-item list gives 0·8 + 8 > 7.
                CurrentSelectedVisibleItem = 1;
            }
            #endregion
        }

        /// <summary>
        /// Going back always resets the remembered page to 0 but keeps the slot.
        /// </summary>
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

            // Matching is by displayed text, so the labels within one language must differ. Text
            // that matches none of them does nothing beyond saving the position.
            if (aCurrentMenuItemText.Equals(language.WIRELESSNETWORK))
            {
                MenuController.Setup(new Wifi.Menu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.GPS_RECEIVER))
            {
                MenuController.Setup(new GPSReceiver.Menu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.KEYPAD_SOUNDS))
            {
                MenuController.Setup(new UI.Menus.Setup.KeypadSounds());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.NOTIFICATION_SOUNDS))
            {
                MenuController.Setup(new UI.Menus.Setup.NotificationSounds());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.BACKLIGHT_INTENSITY))
            {
                MenuController.Setup(new UI.Menus.Setup.BacklightIntensity());
                MenuController.Draw();
            }             
            else if (aCurrentMenuItemText.Equals(language.LANGUAGE))
            {
                MenuController.Setup(new Language.Menu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.FACTORY_SETUP))
            {
                // Because enteredPasscode is static, once the passcode is accepted, later visits
                // from any Menu instance go straight to the advanced menu.
                if (enteredPasscode)
                {
                    MenuController.Setup(new UI.Menus.Setup.Advanced.Menu());
                    CurrentSelectedVisibleItem = 1;
                    MenuController.Draw();
                }
                else
                {
                    //We do not have the right to change the password
                    TextPromptValue.ValueChanged updateValue = new TextPromptValue.ValueChanged(UpdateSetupPassword);
                    TextPromptValue newPrompt = new TextPromptValue(updateValue);
                    newPrompt.Type = TextPromptValueType.String;

                    // Keypad entry over the digits 0–9, starting from "0000". The entered text
                    // reaches UpdateSetupPassword through the prompt, and the two menus passed
                    // after it are a new advanced menu and a new setup menu.
                    GenericTextInput keypad = new GenericTextInput(Core.Utils.FontUtils.FontSize.Large, "0123456789".ToCharArray(),
                        language.PASSCODE, "0000".ToCharArray(), newPrompt, new UI.Menus.Setup.Advanced.Menu(), new UI.Menus.Setup.Menu(), true);
                    
                    MenuController.Setup(keypad);
                    keypad.Draw(Input.GenericDataInput.TextPromptDataType.AlphaNumeric);
                }
            }
            else if (aCurrentMenuItemText.Equals(language.DATE_AND_TIME))
            {
                //Run Set Date Interface
                SetDate.Value = DateTime.Now.ToString("MMddyyyyHHmm").ToCharArray();
                // Value was just seeded from the clock as MMddyyyyHHmm. The cursor starts on the
                // first month digit, and CursorY is that digit's index in Characterset, so Up and
                // Down step from the digit shown.
                SetDate.CursorX = 0;
                SetDate.CursorY = Array.IndexOf(SetDate.Characterset, SetDate.Value[0]);
                MenuController.Setup(new SetDate());
                Core.Utils.DrawingUtils.ClearScreenBuffer(false);

                Core.Text.Menus.Setup.SetDateTime.AbstractBaseClass dateTimeLanguage = null;
                if (OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) dateTimeLanguage = new Core.Text.Menus.Setup.SetDateTime.English();
                else if (OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) dateTimeLanguage = new Core.Text.Menus.Setup.SetDateTime.Portuguese();
                else if (OldSettings.Language == Core.Text.Phrases.Language.CHINESE) dateTimeLanguage = new Core.Text.Menus.Setup.SetDateTime.Chinese();
                else if (OldSettings.Language == Core.Text.Phrases.Language.SPANISH) dateTimeLanguage = new Core.Text.Menus.Setup.SetDateTime.Spanish();

                Core.Screens.DatePrompt p = new Core.Screens.DatePrompt();
                // DrawText lays out the whole screen without refreshing; the Draw that follows
                // highlights digit 0 and updates the panel.
                p.DrawText(dateTimeLanguage.SET_DATE_TIME_PROMPT);
                this.language = null;
                p.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.USBMODE))
            {
                // Shows a connecting message and raises the USB mode flag.
                Core.Screens.GenericMessage.DrawMultiline("USB Mode", "Connecting...", new string[] { ".", ".", "." });
                Core.Environment.USBMode = true;
            }
        }

        /// <summary>
        /// Passcode callback: trims the value and compares it with a fixed passcode. On a match it
        /// sets enteredPasscode, resets the selection to item 1 and returns true. A null or
        /// non-string value throws inside the try and, like a mismatch, yields false.
        /// </summary>
        public static bool UpdateSetupPassword(object value)
        {
            bool result = false;

            try
            {
                if (((string)value).Trim().Equals("1111"))
                {
                    enteredPasscode = true;
                    CurrentSelectedVisibleItem = CurrentSelectedItem = 1;
                    result = true;
                }
            }
            catch
            {
            }

            return result;
        }
    }
}
