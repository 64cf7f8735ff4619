/*
 * Lets the user switch power savings on or off. The first row means enabled and the second
 * disabled, and the opening highlight follows the current device flag. Right stores the choice,
 * shows a warning, and stays on the same menu; Left returns to the advanced menu.
 */
using System;
using Microsoft.SPOT;

namespace UI.Menus.Setup.Advanced.PowerSavings
{
    class Menu : IMenu
    {
        /// <summary>
        /// Order matters: item 1 maps to enabled in OnKeyDown and in DefaultItem.
        /// </summary>
        private string[] mMenuItems = { Core.Text.Phrases.Common.ENABLED, Core.Text.Phrases.Common.DISABLED };
        private Core.Text.Menus.Setup.Advanced.PowerSavings.AbstractBaseClass language;

        public Menu()
        {
            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) { language = new Core.Text.Menus.Setup.Advanced.PowerSavings.English(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) { language = new Core.Text.Menus.Setup.Advanced.PowerSavings.Portuguese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) { language = new Core.Text.Menus.Setup.Advanced.PowerSavings.Chinese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) { language = new Core.Text.Menus.Setup.Advanced.PowerSavings.Spanish(); }
        }
        /// <summary>
        /// Returns the 1-based row matching the current flag: 1 when enabled, 2 when disabled.
        /// </summary>
        public int DefaultItem()
        {
            if (Core.Hardware.Device.PowerSavingsEnabled == false)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        public string[] MenuItems()
        {
            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Left)
            {
                MenuController.Setup(new UI.Menus.Setup.Advanced.Menu());
                MenuController.Draw();
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Right)
            {
                Core.Hardware.Beeper.On(50);
                Core.Screens.GenericMessage.DrawCentered(Core.Text.Phrases.Common.SAVING);
                // Any highlighted row other than the first, that is Disabled, stores false.
                Core.Hardware.Device.PowerSavingsEnabled = (MenuController.CurrentMenuItem == 1);
                Core.Utils.Settings.Write("Device.PowerSavings.Enabled", Core.Hardware.Device.PowerSavingsEnabled);
                Core.Utils.Settings.Save();

                // Shows the reset warning after the setting is saved. The same instance is then
                // set up again so the list redraws with the new state.
                Core.Screens.GenericMessage.DrawMultiline(Core.Text.Phrases.Common.INFORMATION, language.RESET_WARNING_TITLE, new string[] { language.RESET_WARNING_LINE_1, language.RESET_WARNING_LINE_2 }, true);
                
                MenuController.Setup(this);
                MenuController.Draw();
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
