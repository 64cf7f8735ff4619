/*
 * Confirmation step for restoring factory defaults. It has no list entries and only reacts to
 * Left, which cancels back to the advanced menu, and Right, which applies the defaults.
 */
using System;
using Microsoft.SPOT;
using System.Threading;

namespace UI.Menus.Setup.Advanced
{
    class SetFactoryDefaults : IMenu
    {
        /// <summary>
        /// Empty because the screen shown before this handler takes over is the confirmation
        /// screen, not a list.
        /// </summary>
        private string[] mMenuItems = new string[] { };
        public int DefaultItem()
        {
            return 1;
        }

        public string[] MenuItems()
        {
            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Left)
            {
                MenuController.Setup(new Menu());
                MenuController.Draw();
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Right)
            {
                // Applies and saves the defaults, then gives three short beeps as feedback.
                Core.Screens.GenericMessage.DrawCentered("Processing...");

                Core.Utils.Settings.SaveFactoryDefaults();

                Core.Hardware.Beeper.On(250);
                Thread.Sleep(100);
                Core.Hardware.Beeper.On(250);
                Thread.Sleep(100);
                Core.Hardware.Beeper.On(250);
                Thread.Sleep(100);
            
                Core.Screens.GenericMessage.DrawCentered("Factory defaults have been set.", true);

                // Resets the remembered highlight to the first entry before the advanced menu is
                // rebuilt, so it opens at the top after the reset.
                Menu.DefaultVisibleItem = 1;
                ExtendedMenuBaseClass.CurrentSelectedItem = 1;
                MenuController.Setup(new Menu()); 
                MenuController.Draw();
            }
        }
    }    
}
