/*
 * Temperature sensor sub-menu whose entries are rebuilt on every MenuItems call from whether the
 * sensor is enabled. When it is enabled, the second entry shows a live reading and starts a
 * calibration. That entry enables sensor 0, zeroes both sensors' calibration coefficients, saves,
 * shows instructions and then calls the SD card emergency shutdown. The first entry opens the
 * temperature adjustment screen; Left returns to the advanced menu.
 */
using System;
using Microsoft.SPOT;
using System.Threading;

namespace UI.Menus.Setup.Advanced.TempAdjustment
{
    class Menu : IMenu
    {
        private string[] mMenuItems = new string[]{};
        private Core.Text.Menus.Setup.Advanced.TemperatureSensors.AbstractBaseClass language;
        /// <summary>
        /// Static 1-based highlight kept across instances, written before leaving to another
        /// screen.
        /// </summary>
        private static int CurrentSelectedItem = 1;
        public Menu()
        {
            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) { language = new Core.Text.Menus.Setup.Advanced.TemperatureSensors.English(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) { language = new Core.Text.Menus.Setup.Advanced.TemperatureSensors.Portuguese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) { language = new Core.Text.Menus.Setup.Advanced.TemperatureSensors.Chinese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) { language = new Core.Text.Menus.Setup.Advanced.TemperatureSensors.Spanish(); }
        }
        public int DefaultItem()
        {
            return CurrentSelectedItem;
        }

        /// <summary>
        /// The list is rebuilt and the temperature read on each call, so the reading in the
        /// calibrate entry is current whenever the list is fetched.
        /// </summary>
        public string[] MenuItems()
        {
            if (Core.Hardware.Battery.TemperatureSensorEnabled)
            {
                // The calibrate label ends with the current temperature to 1 decimal, such as "
                // (24.5C)".
                mMenuItems = new string[]{ language.TEMPERATURE_SENSOR_ENABLED, language.CALIBRATE_TEMPERATURE_SENSOR + " (" + Core.Utils.StringUtils.Format(Core.Hardware.Temperature.Read(1f, true), 1) + "C)" }; 

            }
            else 
            {
                mMenuItems = new string[] { language.TEMPERATURE_SENSOR_DISABLED };
            }
            
            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Left)
            {
                CurrentSelectedItem = MenuController.CurrentMenuItem;
                MenuController.Setup(new UI.Menus.Setup.Advanced.Menu());
                MenuController.Draw();
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Right)
            {
                // Row 1 opens the adjustment screen whichever label it carries. Row 2 exists only
                // when the sensor is enabled.
                if ((MenuController.CurrentMenuItem - 1) == 0)
                {
                    CurrentSelectedItem = MenuController.CurrentMenuItem;
                    MenuController.Setup(new global::Menus.Setup.Advanced.TempAdjustment.TemperatureAdjustment());
                    MenuController.Draw();
                }
                else if ((MenuController.CurrentMenuItem - 1) == 1)
                {
                    // Zeroing both coefficients before saving means the calibration starts from
                    // uncorrected readings. The 2-second pause leaves the instructions on screen
                    // before shutdown.
                    Core.Utils.Settings.Write("Device.TemperatureSensor0.Enabled", true);
                    Core.Utils.Settings.Write("Device.TemperatureSensor0.CalibrationCoefficient", 0.0f);
                    Core.Utils.Settings.Write("Device.TemperatureSensor1.CalibrationCoefficient", 0.0f);
                    Core.Utils.Settings.Save();

                    Core.Screens.GenericMessage.DrawMultiline(Core.Text.Phrases.Common.INFORMATION, language.TEMP_SENSOR_CALIBRATION, new string[] { language.TEMP_SENSOR_CALIBRATION_LINE_1, language.TEMP_SENSOR_CALIBRATION_LINE_2, language.TEMP_SENSOR_CALIBRATION_LINE_3 }, true);

                    Thread.Sleep(2000);
                    Core.Hardware.SDCard.EmergencyShutdown(true);
                }
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Up)
            {
                MenuController.ScrollUp();
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Down)
            {
                MenuController.ScrollDown();
            }

        }
    }
}
