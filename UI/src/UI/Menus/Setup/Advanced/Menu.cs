/*
 * Builds the advanced setup menu in the device language. A Right press on an entry leads to a
 * sub-menu, a confirmation screen, a text prompt or a blocking USB session, and Left goes back to
 * the setup menu. Entries are matched by their display text, so the optional load-from-SD entry,
 * listed only when the settings file is on the card, can shift positions without breaking
 * dispatch. The static DefaultVisibleItem and DefaultPage are saved just before leaving and read
 * by the constructor, so a new Menu reopens on the last highlighted entry. The two static
 * callbacks are handed to text prompts and report whether the entered value was stored.
 */
using System;
using Microsoft.SPOT;
using System.IO;

namespace UI.Menus.Setup.Advanced
{
    class Menu : ExtendedMenuBaseClass
    {
        /// <summary>
        /// Static so the highlight survives between instances; OnLeft and OnRight write it just
        /// before a new menu is set up.
        /// </summary>
        public static int DefaultVisibleItem = 1;
        public static int DefaultPage = 0;

        /// <summary>
        /// Chosen from the language setting in SetMenuItems and used both to fill the list and to
        /// match the pressed entry's text in OnRight.
        /// </summary>
        private Core.Text.Menus.Setup.Advanced.AbstractBaseClass language;        

        public Menu()
        {
            CurrentSelectedVisibleItem = DefaultVisibleItem;
            CurrentPage = DefaultPage;
            // Flattens page and row into an overall index, e.g. page 1, row 3 gives 8 + 3 = 11.
            CurrentSelectedItem = (DefaultPage * 8) + DefaultVisibleItem; //Page size of visible items - hardcoded at 8 on the menu side 
            SetMenuItems();

            // The remembered position can lie past the end when the list shrank to 10 entries. For
            // example, page 1, row 3 gives 11 > 10, so the row falls back to 1 and the index
            // becomes 9.
            if ( (CurrentPage * 8) + CurrentSelectedVisibleItem > allItems.Length)
            {
                CurrentSelectedVisibleItem = 1;
                CurrentSelectedItem = (CurrentPage * 8) + CurrentSelectedVisibleItem;
            }
        }
        /// <summary>
        /// Rebuilds allItems from scratch, so it is called again whenever the SD settings file may
        /// have appeared.
        /// </summary>
        private void SetMenuItems()
        {
            // Cleared each time allItems is replaced, so the visible subset is not taken from the
            // old list.
            hasSetVisibleItems = false;

            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) { language = new Core.Text.Menus.Setup.Advanced.English(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) { language = new Core.Text.Menus.Setup.Advanced.Portuguese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) { language = new Core.Text.Menus.Setup.Advanced.Chinese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) { language = new Core.Text.Menus.Setup.Advanced.Spanish(); }

            // Any exception while probing the card, such as no card mounted, counts as no settings
            // file, and the load entry is left out.
            bool settingsFileOnCard = false;
            try
            {
                string settingsFilePath = @"\SD\F75XSettings.txt";

                if (File.Exists(settingsFilePath))
                {
                    settingsFileOnCard = true;
                }

            }
            catch
            {
                settingsFileOnCard = false;
            }
            
            // With the file present there are 11 entries, the extra one being the load entry at
            // index 8. Without it there are 10, and the later entries move up one place.
            if (settingsFileOnCard)
            {
                allItems = new string[11];
            }
            else
            {
                allItems = new string[10];
            }
            
            allItems[0] = language.SPECTROMETER;
            allItems[1] = language.TEMPERATURE_SENSORS;
            allItems[2] = language.REFERENCE_VOLTAGE;
            allItems[3] = language.POWER_SAVINGS;
            allItems[4] = language.WATCHDOG;
            allItems[5] = language.SET_SERIAL_NUMBER;
            allItems[6] = language.FACTORY_RESET;
            allItems[7] = language.SAVE_SETTINGS_TO_SD;
            if (settingsFileOnCard)
            {
                allItems[8] = language.LOAD_SETTINGS_FROM_SD;
                allItems[9] = language.SET_FACTORY_DEFAULTS;
                allItems[10] = language.USB_MODE;
            }
            else
            {
                allItems[8] = language.SET_FACTORY_DEFAULTS;
                allItems[9] = language.USB_MODE;
            }
        }
        /// <summary>
        /// Prompt callback for the serial number. Setting the device value, writing it and saving
        /// all sit inside one try, so a non-string value or any failure in those steps returns
        /// false.
        /// </summary>
        public static bool UpdateSerialNumber(Object value)
        {
            bool valid = false;

            try
            {
                Core.Hardware.Device.SerialNumber = (string)value;
                // The value written back is the one read from Device after assignment, not the raw
                // prompt input.
                Core.Utils.Settings.Write("Device.SerialNumber", Core.Hardware.Device.SerialNumber);
                Core.Utils.Settings.Save();

                valid = true;
            }
            catch
            {
                valid = false;
            }

            return valid;                        
        }

        /// <summary>
        /// Prompt callback for the reference voltage. Only values strictly between 2 and 4 are
        /// stored, so 3.3 is accepted while 2.0 and 4.0 are rejected. The cast sits outside any
        /// try, so a non-double value throws to the caller.
        /// </summary>
        public static bool UpdateReferenceVoltage( Object value)
        {
            bool valid = false; 

            double vref = (double)value;

            if (vref > 2f && vref < 4f) //check if valid
            {
                #region ADC & Voltage Reference Warning

                Core.Hardware.Device.ReferenceVoltage = Core.Utils.Settings.Read("Device.ReferenceVoltage", 3.3f, 0.01f, 4.0f);

                // The setting is persisted before the live device value at the end of the block is
                // changed to the new voltage.
                Core.Utils.Settings.Write("Device.ReferenceVoltage", (float)vref);
                Core.Utils.Settings.Save();

                Core.Hardware.Device.ReferenceVoltage = (float)vref;
                
                #endregion

                valid = true;
            }

            return valid; 
        }
        /// <summary>
        /// Saves the highlight for the next visit, then returns to the parent setup menu.
        /// </summary>
        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;
            MenuController.Setup(new Menus.Setup.Menu());

            MenuController.Draw();
        }

        /// <summary>
        /// The position is saved before branching because several branches create fresh Menu
        /// instances whose constructor reads it.
        /// </summary>
        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            DefaultPage = CurrentPage;
            
            if (aCurrentMenuItemText.Equals(language.FACTORY_RESET))
            {
                MenuController.Setup(new FactoryReset(false));

                Core.Screens.ConfirmReset screen = new Core.Screens.ConfirmReset();
                screen.Draw(false);
            }
            else if (aCurrentMenuItemText.Equals(language.SAVE_SETTINGS_TO_SD))
            {
                // Once the export completes, the list is rebuilt because the settings file now
                // exists, which adds the load entry and grows the list from 10 to 11.
                Utils.SaveSettingsToSDCard();

                Core.Screens.GenericMessage.DrawCentered("Settings Exported.", true);

                SetMenuItems();

                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.SET_FACTORY_DEFAULTS))
            {
                MenuController.Setup(new SetFactoryDefaults());

                Core.Screens.ConfirmSetFactoryDefaults confirm = new Core.Screens.ConfirmSetFactoryDefaults();
                confirm.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.SET_SERIAL_NUMBER))
            {
                // Serial numbers may use digits, the hyphen and upper-case letters. The current
                // serial is prefilled, and the two new Menu instances open at the entry just
                // saved.
                UI.Input.TextPromptValue.ValueChanged delg = null;
                delg = new UI.Input.TextPromptValue.ValueChanged(UpdateSerialNumber);

                UI.Input.TextPromptValue tpv = new UI.Input.TextPromptValue(delg);
                tpv.Type = UI.Input.TextPromptValueType.String;

                UI.Input.GenericTextInput gti = new UI.Input.GenericTextInput("0123456789-XABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray(), language.SET_SERIAL_NUMBER, Core.Hardware.Device.SerialNumber.ToCharArray(), tpv, new Menu(), new Menu());                
                MenuController.Setup(gti);
                gti.Draw( UI.Input.GenericDataInput.TextPromptDataType.Numeric);
            }
            else if (aCurrentMenuItemText.Equals(language.LOAD_SETTINGS_FROM_SD))
            {
                Core.Screens.GenericMessage.DrawCentered("Processing...");
                // Once settings are reloaded, the running app, if any, rereads its options so it
                // picks up the loaded values.
                Utils.LoadSettingsFromSDCard();
                if (Core.Environment.CurrentApp != null) { Core.Environment.CurrentApp.LoadOptions(); }
                Core.Screens.GenericMessage.DrawCentered("Settings Loaded.", true);

                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.SPECTROMETER))
            {
                MenuController.Setup(new UI.Menus.Setup.Advanced.Spectrometer.Menu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.TEMPERATURE_SENSORS))
            {
                MenuController.Setup(new UI.Menus.Setup.Advanced.TempAdjustment.Menu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.POWER_SAVINGS))
            {
                MenuController.Setup(new UI.Menus.Setup.Advanced.PowerSavings.Menu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.WATCHDOG))
            {
                MenuController.Setup(new UI.Menus.Setup.Advanced.Watchdog.Menu());
                MenuController.Draw();
            }
            else if (aCurrentMenuItemText.Equals(language.REFERENCE_VOLTAGE))
            {
                // The prompt accepts digits and a point and is prefilled with the live reference
                // voltage to 3 decimals. UpdateReferenceVoltage decides whether the entry is kept.
                UI.Input.TextPromptValue.ValueChanged delg = null;
                delg = new UI.Input.TextPromptValue.ValueChanged(UpdateReferenceVoltage);

                UI.Input.TextPromptValue tpv = new UI.Input.TextPromptValue(delg);
                tpv.Type = UI.Input.TextPromptValueType.Decimal_3;

                UI.Input.GenericTextInput gti = new UI.Input.GenericTextInput("0123456789.".ToCharArray(), language.ENTER_REFERENCE_VOLTAGE, Core.Utils.StringUtils.Format(Core.Hardware.Device.ReferenceVoltage, 3).ToCharArray(), tpv, new Menu(), new Menu());
                MenuController.Setup(gti);
                gti.Draw(UI.Input.GenericDataInput.TextPromptDataType.Numeric);
            }
            else if (aCurrentMenuItemText.Equals(language.USB_MODE))
            {
                // The outer catch swallows any failure of the USB session, and the menu is redrawn
                // after it in every case.
                try
                {
                    Core.Screens.GenericMessage.DrawMultiline("USB Mode", "Starting...", new string[] { "", "", "" });

                    bool error = false;

                    Core.Hardware.USBCompositeDevice usbDevice = null;
                    Core.Hardware.USBWand usbWandDevice = null;
                    
                    try
                    {
                        // The wand and keyboard interfaces are attached to the composite device
                        // before SetUp is called. A false return from SetUp or any exception while
                        // building them takes the error path.
                        usbDevice = new Core.Hardware.USBCompositeDevice();
                        usbWandDevice = new Core.Hardware.USBWand(usbDevice);
                        Core.Hardware.USBKeyboard usbKeyboardDevice = new Core.Hardware.USBKeyboard(usbDevice); //not used, just enabled in case we implement keyboard handling in the PC

                        error = !usbDevice.SetUp();
                    }
                    catch
                    {
                        error = true;
                    }
                    if (!error)
                    {
                        // The key interrupt is disabled and keys are ignored, so the keypad is
                        // polled through SetKeyCode inside the loops instead. lastKeypress is
                        // cleared so that only a new press ends the wait.
                        Core.Environment.KeyPad.DisableKeyInterrupt();
                        Core.Environment.KeyPad.IgnoreKeys = true;
                        Core.Environment.KeyPad.SetKeyCode();
                        Core.Environment.lastKeypress = 0;
                        string dots = "...";
                        
                        // Waits for the PC side. The first successful HandleRequests call leaves
                        // the loop for the connected phase, and an exception means nothing has
                        // answered yet, so the loop tries again.
                        while(Core.Environment.lastKeypress == 0)
                        {
                            Core.Screens.GenericMessage.DrawMultiline("USB Mode", "Start the PC App" + dots, new string[] { "Press and hold any key to exit.", "", "" });
                            
                            try
                            {
                                usbWandDevice.HandleRequests();
                                break;
                            }
                            catch
                            {
                            }
                            // These safety checks and the watchdog reset run on each pass, because
                            // the loop can last as long as the user waits. The temperature check
                            // is skipped while a key-down is being handled.
                            Core.Hardware.Lamp.LampSafetyCheck();
                            if (!Core.Environment.handlingKeyDown) { Core.Hardware.Temperature.SafetyCheck(); }
                            if (Core.Hardware.Watchdog.Enabled) { Core.Hardware.Watchdog.Reset(); }

                            Core.Environment.KeyPad.SetKeyCode();

                            // Animates the trailing dots: "..." grows to "...." and "....." and
                            // then restarts at ".".
                            if(dots.Length < 5)
                            {
                                dots += ".";
                            }
                            else
                            {
                                dots = ".";
                            }
                        }
                                                
                        Core.Screens.GenericMessage.DrawMultiline("USB Mode", "Connected!", new string[] { "Press and hold any key to exit.", "", "" });

                        Core.Environment.KeyPad.SetKeyCode();
                        Core.Environment.lastKeypress = 0;
                        // Serves requests until a key press sets lastKeypress or HandleRequests
                        // throws, for example when the host stops.
                        while (Core.Environment.lastKeypress == 0)
                        {
                            try
                            {
                                usbWandDevice.HandleRequests();
                            }
                            catch
                            {
                                break;
                            }
                            Core.Hardware.Lamp.LampSafetyCheck();
                            if (!Core.Environment.handlingKeyDown) { Core.Hardware.Temperature.SafetyCheck(); }
                            if (Core.Hardware.Watchdog.Enabled) { Core.Hardware.Watchdog.Reset(); }
                            
                            Core.Environment.KeyPad.SetKeyCode();
                        }

                        // Gives the keypad back to normal handling once either loop has ended.
                        Core.Environment.KeyPad.IgnoreKeys = false;
                        Core.Environment.KeyPad.Reset(true);
                    }
                    else
                    {
                        // The error is shown with a 3-second beep and a matching sleep before the
                        // menu is redrawn.
                        Core.Screens.GenericMessage.DrawMultiline("USB Mode", "Error!", new string[] { "Verify the PC is attached and F75X software is running." });
                        Core.Hardware.Beeper.On(3000);
                        System.Threading.Thread.Sleep(3000);
                        MenuController.Draw();
                    }
                }
                catch
                {

                }

                MenuController.Draw();
            }
        }
    }
}
