/*
 * Lets the user pick one of four backlight levels while seeing each one live. Scrolling changes
 * the hardware intensity immediately, Right persists whatever level is active, and Left puts back
 * the level read when the menu was built. Item numbers map to intensity levels by an offset of
 * one, so item 1 is Off and item 4 is High. This relies on the enum values running from Off to
 * High in list order.
 */
using System;
using Core.Hardware;
using Core.Screens;
using Phrases = Core.Text.Phrases;
using Core.Text.Menus.Setup.BacklightIntensity;
using Core.Utils;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using UI.Menus.Setup;

namespace UI.Menus.Setup
{
    internal class BacklightIntensity : IMenu
    {
        /// <summary>
        /// Static, but every constructor overwrites it from the stored intensity.
        /// </summary>
        private static int CurrentSelectedItem = 1;
        /// <summary>
        /// Level in effect when the menu opened, kept so Left can undo a previewed level.
        /// </summary>
        private byte oldIntensity;
        private string[] mMenuItems;

        public BacklightIntensity()
        {
            // Reads the stored intensity with Off, Off and High as the remaining arguments and
            // narrows it to a byte. A stored value of 2 then preselects item 3.
            this.oldIntensity = (byte)Settings.Read("Device.Backlight.Intensity", (float)Backlight.IntensityLevel.Off, (float)Backlight.IntensityLevel.Off, (float)Backlight.IntensityLevel.High);
            CurrentSelectedItem = this.oldIntensity + 1;
            AbstractBaseClass language = null;
            if (OldSettings.Language == Phrases.Language.ENGLISH)
                language = new Core.Text.Menus.Setup.BacklightIntensity.English();
            else if (OldSettings.Language == Phrases.Language.PORTUGUESE)
                language = new Core.Text.Menus.Setup.BacklightIntensity.Portuguese();
            else if (OldSettings.Language == Phrases.Language.CHINESE)
                language = new Core.Text.Menus.Setup.BacklightIntensity.Chinese();
            else if (OldSettings.Language == Phrases.Language.SPANISH)
                language = new Core.Text.Menus.Setup.BacklightIntensity.Spanish();
            this.mMenuItems = new string[] { language.DISABLED, language.LOW, language.MEDIUM, language.HIGH };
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
                // Restores the entry level both in the settings store and on the hardware; no Save
                // is issued on this path.
                Settings.Write("Device.Backlight.Intensity", this.oldIntensity);
                Backlight.Intensity = (Backlight.IntensityLevel)this.oldIntensity;
                Backlight.On();
                MenuController.Setup(new Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                GenericMessage.DrawCentered(Phrases.Common.SAVING);
                Beeper.SoundCode(Beeper.SOUND_SAVING);
                // Persists Backlight.Intensity rather than the item number, relying on the last
                // scroll having already applied the highlighted level.
                Settings.Write("Device.Backlight.Intensity", (byte)Backlight.Intensity);
                Settings.Save();
                Backlight.On();
                CurrentSelectedItem = MenuController.CurrentMenuItem;
                MenuController.Setup(new Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Up)
            {
                MenuController.ScrollUp();
                // Live preview: item 3 becomes level 2 and is applied at once.
                Backlight.Intensity = (Backlight.IntensityLevel)((byte)MenuController.CurrentMenuItem - 1);
                Backlight.On();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Down)
            {
                MenuController.ScrollDown();
                Backlight.Intensity = (Backlight.IntensityLevel)((byte)MenuController.CurrentMenuItem - 1);
                Backlight.On();
            }
        }
    }
}
