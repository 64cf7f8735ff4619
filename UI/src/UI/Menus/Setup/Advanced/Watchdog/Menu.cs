/*
 * Offers enabling or disabling the hardware watchdog. Confirming applies and persists the choice,
 * shows a localized warning that the device will reset, and then asks PowerState to reboot. The
 * constructor picks the warning text for the current language once, and only the confirm path
 * reads it. Left returns to the advanced setup menu without saving.
 */
using Core.Hardware;
using Core.Screens;
using Phrases = Core.Text.Phrases;
using Core.Text.Menus.Setup.Advanced.Watchdog;
using Core.Utils;
using Microsoft.SPOT.Hardware;
using System;
using System.Threading;

namespace UI.Menus.Setup.Advanced.Watchdog
{
    internal class Menu : IMenu
    {
        AbstractBaseClass language;

        private string[] mMenuItems = new string[] { Phrases.Common.ENABLED, Phrases.Common.DISABLED };

        public Menu()
        {
            if (OldSettings.Language == Phrases.Language.ENGLISH)
                this.language = new English();
            else if (OldSettings.Language == Phrases.Language.PORTUGUESE)
                this.language = new Portuguese();
            else if (OldSettings.Language == Phrases.Language.CHINESE)
                this.language = new Chinese();
            else if (OldSettings.Language == Phrases.Language.SPANISH)
                this.language = new Spanish();
        }

        public int DefaultItem()
        {
            // A disabled watchdog preselects item 2, the disabled entry; otherwise item 1 is
            // preselected.
            if (!Core.Hardware.Watchdog.Enabled)
                return 2;
            return 1;
        }
        public string[] MenuItems()
        {
            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                MenuController.Setup(new UI.Menus.Setup.Advanced.Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                Beeper.On(50);
                GenericMessage.DrawCentered(Phrases.Common.SAVING);
                // Item 1 means enabled. The value is applied to the watchdog before being written
                // and saved, so the stored setting mirrors the live state.
                Core.Hardware.Watchdog.Enabled = MenuController.CurrentMenuItem == 1;
                Settings.Write("Device.Watchdog.Enabled", Core.Hardware.Watchdog.Enabled);
                Settings.Save();
                GenericMessage.DrawMultiline(Phrases.Common.INFORMATION, language.RESET_WARNING_TITLE, new String[] { language.RESET_WARNING_LINE_1, language.RESET_WARNING_LINE_2 }, true);
                PowerState.RebootDevice(true);
                // These lines run only if RebootDevice returns. After a one-second pause the menu
                // is shown again with the new value preselected.
                Thread.Sleep(1000);
                MenuController.Setup(this);
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Up)
            {
                MenuController.ScrollUp();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Down)
            {
                MenuController.ScrollDown();
            }
        }
    }
}
