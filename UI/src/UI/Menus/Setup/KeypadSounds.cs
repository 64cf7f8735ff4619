/*
 * Shows the four keypad volume levels with the current level highlighted and lets the user pick
 * one. Up and Down only move the highlight through MenuController. Right applies the chosen level
 * to the keypad, writes it under "Device.Keypad.Sounds", saves the settings and returns to the
 * parent setup menu. Left returns without changing or saving anything.
 */
using System;
using Core.Hardware;
using Core.Screens;
using Phrases = Core.Text.Phrases;
using Core.Text.Menus.Setup.KeypadSounds;
using Core.Utils;
using Microsoft.SPOT;

namespace UI.Menus.Setup
{
    /// <summary>
    /// Keypad volume menu; item n stores volume level n - 1.
    /// </summary>
    internal class KeypadSounds : IMenu
    {
        /// <summary>
        /// Shared by all instances, but the constructor resets it from the live volume, so the
        /// highlight follows the device rather than the last visit.
        /// </summary>
        private static Int32 CurrentSelectedItem = 1;
        private string[] mMenuItems;

        public KeypadSounds()
        {
            // Level 0..3 maps to item 1..4, so level 2 highlights item 3.
            CurrentSelectedItem = (byte)Core.Environment.KeyPad.SoundVolumeLevel + 1;
            AbstractBaseClass language = null;
            // If the language matches none of the four branches, language stays null and building the
            // item list fails.
            if (OldSettings.Language == Phrases.Language.ENGLISH)
                language = new Core.Text.Menus.Setup.KeypadSounds.English();
            else if (OldSettings.Language == Phrases.Language.PORTUGUESE)
                language = new Core.Text.Menus.Setup.KeypadSounds.Portuguese();
            else if (OldSettings.Language == Phrases.Language.CHINESE)
                language = new Core.Text.Menus.Setup.KeypadSounds.Chinese();
            else if (OldSettings.Language == Phrases.Language.SPANISH)
                language = new Core.Text.Menus.Setup.KeypadSounds.Spanish();
            this.mMenuItems = new string[] { language.DISABLED, language.QUIET, language.DEFAULT, language.LOUD };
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
                // No setting is restored here because scrolling never changed the volume.
                MenuController.Setup(new Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                GenericMessage.DrawCentered(Phrases.Common.SAVING);
                Beeper.SoundCode(Beeper.SOUND_SAVING);
                // The volume is changed in memory before it is saved, so the new level is used at
                // once.
                Core.Environment.KeyPad.SoundVolumeLevel = (KeyPad.SoundVolume)((byte)MenuController.CurrentMenuItem - 1);
                // Stored as the level's byte value: item 4 becomes level 3 and is written as 3,
                // then Save persists it.
                Settings.Write("Device.Keypad.Sounds", (byte)Core.Environment.KeyPad.SoundVolumeLevel);
                Settings.Save();
                // Kept for DefaultItem, although the next constructor recomputes it from the saved
                // volume.
                CurrentSelectedItem = MenuController.CurrentMenuItem;
                MenuController.Setup(new Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Up)
            {
                // Only the highlight moves; the keypad volume changes only when Right confirms.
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
