/*
 * Handles keys on the splash screen, which has one placeholder item and default item 1. Right
 * installs a new main menu in MenuController and draws it. Keys other than Left and Right do
 * nothing.
 */
using System;
using static Core.Text.Phrases;
using KeyCode = Core.Hardware.KeyPad.KeyCode;
using Core.Screens;

using Microsoft.SPOT;

namespace UI.Menus
{
    /// <summary>
    /// Splash screen handler: Right goes to the main menu and Left redraws the splash.
    /// </summary>
    public class Splash : IMenu
    {
        private string[] mMenuItems = new string[] { " " };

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
            if (aKeyCode == KeyCode.Right)
            {
                MenuController.Setup(new MainMenu());
                MenuController.Draw();
            }
            else if (aKeyCode == KeyCode.Left)
            {
                // Left redraws the splash screen but sets up no new menu, so this handler stays
                // active.
                Core.Screens.Splash s = new Core.Screens.Splash();
                s.Draw(true, true);
            }
        }
    }
}
