/*
 * Placeholder menu for screens drawn elsewhere. Creating it turns MenuController.Render off; its
 * single empty item and its key handler do nothing.
 */
using System;
using static Core.Text.Phrases;
using Core.Screens;

using Microsoft.SPOT;

namespace UI.Menus
{
    public class UserDrawnMenu : IMenu
    {
        public UserDrawnMenu()
        {
            MenuController.Render = false;
        }


        public int DefaultItem()
        {
            return 1;
        }

        public string[] MenuItems()
        {
            return new string[] { "" };
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        { }

        /// <summary>
        /// Reverses the constructor's change by setting MenuController.Render back to true.
        /// </summary>
        public void Close()
        {
            MenuController.Render = true;
        }
    }
}
