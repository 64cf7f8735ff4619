/*
 * Presents a two-item Enabled/Disabled choice for Wi-Fi, with the highlighted default taken from
 * Esp32.Enabled. Right saves the choice to the "Device.Wifi.Enabled" setting, switches Esp32 to
 * match, and then returns to the Wi-Fi setup menu. Left returns there without changing anything.
 * Up and Down only move the highlight through MenuController. The item order built in the
 * constructor must match the 1-based index test in OnKeyDown.
 */
using Core.Hardware;
using Core.Screens;
using Core.Text.Menus.Setup.Wifi;
using static Core.Text.Phrases;
using Core.Utils;
using System;
using UI.Menus;
using UI.Menus.Setup;
using UI.Menus.Setup.Wifi;

namespace UI.Menus.Setup.Wifi.Enabled
{
    /// <summary>
    /// Enabled/Disabled choice for Wi-Fi.
    /// </summary>
    internal class Menu : IMenu
    {
        private AbstractBaseClass language;
        private string[] mMenuItems;

        
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="Menu" /> class.</summary>

        public Menu()
        {
            // The phrase set is picked from the stored language. The item texts are built once
            // here and do not change while this menu is shown.
            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) this.language = new English();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) this.language = new Portuguese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) this.language = new Chinese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) this.language = new Spanish();
            // The order is fixed: index 0 is shown as item 1 and means Enabled, and index 1 is
            // item 2 and means Disabled. DefaultItem and OnKeyDown both rely on this.
            this.mMenuItems = new string[2];
            this.mMenuItems[0] = language.ENABLED;
            this.mMenuItems[1] = language.DISABLED;
        }

        #endregion

        public int DefaultItem()
        {
            // Highlights the current state: 1 is Enabled, 2 is Disabled.
            if (Esp32.Enabled) return 1;
            return 2;
        }
        
        public string[] MenuItems()
        {
            return mMenuItems;
        }

        /// <summary>
        /// Tasks to execute when a button is pressed
        /// </summary>
        /// <param name="aKeyCode"></param>
        /// <param name="aTimestamp"></param>
        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            // Left saves nothing. It rebuilds the Wi-Fi menu, so that menu's item text still shows
            // the current state.
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                MenuController.Setup(new UI.Menus.Setup.Wifi.Menu());
                MenuController.Draw();
            }
            else
            {
                if (aKeyCode == KeyPad.KeyCode.Right)
                {
                    Beeper.On(50);
                    // The saving text is drawn first and is then replaced by the initializing or
                    // deinitializing text below.
                    GenericMessage.DrawCentered(Core.Text.Phrases.Common.SAVING);

                    // Set new value based on menu item
                    bool newValue = (MenuController.CurrentMenuItem == 1);
                    // For example, with Disabled highlighted, CurrentMenuItem is 2, newValue is
                    // false, and the else branch writes false before turning the hardware off.
                    if (newValue)
                    {
                        GenericMessage.DrawCentered(language.INITIALIZING_WIFI);
                        // The setting is persisted before the hardware state is changed.
                        Settings.Write("Device.Wifi.Enabled", true);
                        Settings.Save();
                        Esp32.Enabled = true;
                    }
                    else
                    {
                        GenericMessage.DrawCentered(language.DEINITIALIZING_WIFI);
                        Settings.Write("Device.Wifi.Enabled", false);
                        Settings.Save();
                        Esp32.Enabled = false;
                    }

                    // Returning rebuilds the Wi-Fi menu, whose items follow Esp32.Enabled.
                    MenuController.Setup(new UI.Menus.Setup.Wifi.Menu());
                    MenuController.Draw();
                }
                else if (aKeyCode == KeyPad.KeyCode.Up)
                {
                    // Up and Down only move the highlight. Keys other than the four handled here
                    // are ignored.
                    MenuController.ScrollUp();
                }
                else if (aKeyCode == KeyPad.KeyCode.Down)
                {
                    MenuController.ScrollDown();
                }
            }
        }

    }
}
