/*
 * Switch for notification sounds held in Device.NotificationSoundsEnabled, with the disabled entry
 * first and the enabled entry second. The constructor preselects the entry matching the current
 * flag and builds the localized item text. Right applies, writes and saves the new flag and then
 * returns to the setup menu. Left returns without changing anything.
 */
using System;
using Core.Hardware;
using Core.Screens;
using Phrases = Core.Text.Phrases;
using Core.Text.Menus.Setup.NotificationSounds;
using Core.Utils;

namespace UI.Menus.Setup
{
    internal class NotificationSounds : IMenu
    {
        private static Int32 CurrentSelectedItem = 1;

        private string[] mMenuItems;

        public NotificationSounds()
        {
            // Enabled preselects item 2 and disabled item 1, matching the order of the list built
            // below.
            CurrentSelectedItem = Device.NotificationSoundsEnabled ? 2 : 1;
            AbstractBaseClass language = null;
            // If the language matches none of the four branches, language stays null and building the
            // item list fails.
            if (OldSettings.Language == Phrases.Language.ENGLISH)
                language = new Core.Text.Menus.Setup.NotificationSounds.English();
            else if (OldSettings.Language == Phrases.Language.PORTUGUESE)
                language = new Core.Text.Menus.Setup.NotificationSounds.Portuguese();
            else if (OldSettings.Language == Phrases.Language.CHINESE)
                language = new Core.Text.Menus.Setup.NotificationSounds.Chinese();
            else if (OldSettings.Language == Phrases.Language.SPANISH)
                language = new Core.Text.Menus.Setup.NotificationSounds.Spanish();
            this.mMenuItems = new string[] { language.DISABLED, language.ENABLED };
            language = null;
        }

        public int DefaultItem()
        {
            return CurrentSelectedItem;
        }

        public string[] MenuItems()
        {
            return this.mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                // Within this namespace, Menu resolves to the setup menu.
                MenuController.Setup(new Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                GenericMessage.DrawCentered(Phrases.Common.SAVING);
                Beeper.SoundCode(Beeper.SOUND_SAVING);
                // Converts the 1-based item to a 0-based index and tests for 1. Item 2 gives 1, so
                // sounds are on; item 1 gives 0, so sounds are off.
                Device.NotificationSoundsEnabled = MenuController.CurrentMenuItem - 1 == 1 ? true : false;
                Settings.Write("Device.Notifications.Sounds", Device.NotificationSoundsEnabled);
                Settings.Save();
                // Remembers the confirmed position, although the next constructor recomputes it
                // from the flag.
                CurrentSelectedItem = MenuController.CurrentMenuItem;
                MenuController.Setup(new Menu());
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
