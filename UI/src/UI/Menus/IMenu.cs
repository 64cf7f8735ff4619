using System;
using Microsoft.SPOT.Hardware;

namespace UI.Menus
{
    /// <summary>
    /// Stores a menu structure
    /// </summary>
    public interface IMenu
    {
        int DefaultItem();

        string[] MenuItems();

        void OnKeyDown(int aKeyCode, DateTime aTimestamp);
    }
}
