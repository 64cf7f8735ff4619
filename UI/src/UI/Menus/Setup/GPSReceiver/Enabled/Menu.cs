/*
 * Turns the GPS receiver on or off. On Right, the new state is applied to GPS.Enabled and
 * persisted. The hardware is then started or stopped only when the state actually changed, judged
 * against the value captured before the write. Both outcomes return to the GPS receiver menu,
 * which rebuilds its items from the new state.
 */
using System;
using Core.Hardware;
using Core.Screens;
using Phrases = Core.Text.Phrases;
using Core.Text.Menus.Setup.GPSReceiver;
using Core.Utils;
using Microsoft.SPOT.Hardware;
using UI.Menus.Setup.GPSReceiver;

namespace UI.Menus.Setup.GPSReceiver.Enabled
{
    internal class Menu : IMenu
    {
        AbstractBaseClass language;
        /// <summary>
        /// Built once in the constructor from the localized text: item 1 is enabled and item 2 is
        /// disabled.
        /// </summary>
        private string[] mMenuItems;

        public Menu()
        {
            if (OldSettings.Language == Phrases.Language.ENGLISH)
                this.language = new Core.Text.Menus.Setup.GPSReceiver.English();
            else if (OldSettings.Language == Phrases.Language.PORTUGUESE)
                this.language = new Core.Text.Menus.Setup.GPSReceiver.Portuguese();
            else if (OldSettings.Language == Phrases.Language.CHINESE)
                this.language = new Core.Text.Menus.Setup.GPSReceiver.Chinese();
            else if (OldSettings.Language == Phrases.Language.SPANISH)
                this.language = new Core.Text.Menus.Setup.GPSReceiver.Spanish();

            this.mMenuItems = new String[] { language.ENABLED, language.DISABLED };
        }

        public int DefaultItem()
        {
            if(GPS.Enabled)
                return 1;
            return 2;
        }
        public string[] MenuItems()
        {
            return this.mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                MenuController.Setup(new UI.Menus.Setup.GPSReceiver.Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                Beeper.On(50);
                GenericMessage.DrawCentered(Phrases.Common.SAVING);
                // Captured before the assignment so the transition can be detected. Choosing
                // enabled while already enabled still shows the message but skips initialization.
                Boolean oldValue = GPS.Enabled;
                GPS.Enabled = MenuController.CurrentMenuItem == 1;
                Settings.Write("Device.GPS.Enabled", GPS.Enabled);
                Settings.Save();

                if (GPS.Enabled)
                {
                    GenericMessage.DrawCentered(language.TURNING_ON_GPS);
                    if (!oldValue)
                    {
                        // Initialization precedes the power-on sequence, and both run only on an
                        // off-to-on transition.
                        GPS.Init();
                        GPS.TurnOnSequence();
                    }
                }
                else
                {
                    GenericMessage.DrawCentered(language.TURNING_OFF_GPS);
                    if (oldValue)
                    {
                        GPS.TurnOff();

                        // The ESP32 is also deinitialized on boards at version 5 or later and on
                        // any board that is not an F750. An F750 below version 5 only gets
                        // TurnOff.
                        if ((Core.Environment.BoardVersion >= 5) ||
                            (!Core.Environment.IsF750))
                        {
                            // The instance is created just for this call and dropped immediately
                            // afterwards.
                            Esp32 esp = new Esp32();
                            esp.Deinit();
                            esp = null;

                        }
                        
                    }
                }
                
                MenuController.Setup(new UI.Menus.Setup.GPSReceiver.Menu());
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
