/*
 * Presents a two-item choice for the temperature sensor flag in Battery, and on confirmation
 * stores it in memory and in persisted settings before returning to the temperature adjustment
 * menu. Left leaves without changing anything, Up and Down move the highlight through
 * MenuController, and Right commits the choice.
 */
using System;
using Core.Hardware;
using Core.Screens;
using Core.Text;
using Core.Text.Menus.Setup.Advanced.TemperatureSensors;
using Core.Utils;
using Microsoft.SPOT.Hardware;
using UI.Menus.Setup.Advanced;
using UI.Menus.Setup.Advanced.TempAdjustment;

namespace Menus.Setup.Advanced.TempAdjustment
{
    internal class TemperatureAdjustment : UI.Menus.IMenu
    {
        private string[] mMenuItems = new string[] { Phrases.Common.ENABLED, Phrases.Common.DISABLED };

        public int DefaultItem()
        {
            // Items are 1-based and ordered enabled then disabled, so a disabled sensor preselects
            // item 2.
            if (!Battery.TemperatureSensorEnabled)
            {
                return 2;
            }
            else return 1;
        }
        public string[] MenuItems()
        {
            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                UI.Menus.MenuController.Setup(new UI.Menus.Setup.Advanced.TempAdjustment.Menu());
                UI.Menus.MenuController.CurrentMenu.MenuItems();
                UI.Menus.MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                GenericMessage.DrawCentered(Phrases.Common.SAVING);
                Beeper.SoundCode(Beeper.SOUND_SAVING);
                // Item 1 is the enabled entry; any other selection, here item 2, turns the sensor
                // off.
                Battery.TemperatureSensorEnabled = UI.Menus.MenuController.CurrentMenuItem == 1;
                // The value is applied to Battery first and then written and saved, so the stored
                // setting mirrors the live flag.
                Settings.Write("Device.TemperatureSensor0.Enabled", Battery.TemperatureSensorEnabled);
                Settings.Save();
                UI.Menus.MenuController.Setup(new UI.Menus.Setup.Advanced.TempAdjustment.Menu());
                UI.Menus.MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Up)
            {
                UI.Menus.MenuController.ScrollUp();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Down)
            {
                UI.Menus.MenuController.ScrollDown();
            }
        }
    }
}
