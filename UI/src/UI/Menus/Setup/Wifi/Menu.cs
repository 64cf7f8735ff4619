/*
 * Wi‑Fi setup menu. It shows whether the Esp32 module is enabled, and when it is, it offers a
 * network scan. MenuItems rebuilds its list from Esp32.Enabled on every call, so the entries
 * follow the module's state. A scan uses a temporary Esp32 that is initialised, queried and
 * deinitialised. The results reach the networks menu through its static Networks field. Left goes
 * to LeftMenu if one is set, then to the main menu if ReturnToMainMenu is set, and otherwise to
 * the setup menu.
 */
using Core.Hardware;
using Core.Screens;
using Core.Text.Menus.Setup.Wifi;
using static Core.Text.Phrases;
using Core.Utils;
using System;
using System.Threading;
using UI.Input;
using UI.Menus;
using UI.Menus.Setup;
using UI.Menus.Setup.Wifi;
using UI.Menus.Setup.Wifi.Enabled;

namespace UI.Menus.Setup.Wifi
{
    public class Menu : IMenu
    {
        /// <summary>
        /// When set, Left goes to this menu ahead of any other choice. It is not cleared here.
        /// </summary>
        public static IMenu LeftMenu = null;
        /// <summary>
        /// Static, so the highlighted entry is kept across new instances of this menu.
        /// </summary>
        private static int CurrentSelectedItem = 1;
        /// <summary>
        /// One-shot flag: it is cleared the first time Left uses it, so later Left presses go back
        /// to the setup menu.
        /// </summary>
        public static bool ReturnToMainMenu = false;
        private AbstractBaseClass language;
        private string[] mMenuItems = new string[] { };

        #region Constructor
        
        /// <summary>
        /// Initialises a new instance of the <see cref="Menu"/> class.
        /// </summary>
        public Menu()
        {
            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) this.language = new English();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) this.language = new Portuguese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) this.language = new Chinese();
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) this.language = new Spanish();
        }

        #endregion

        public int DefaultItem()
        {
            return CurrentSelectedItem;
        }

        public string[] MenuItems()
        {
            if (Esp32.Enabled)
            {
                // Enabled gives two entries, the state (with an enabled suffix) and the network
                // list. Disabled gives only the state entry.
                mMenuItems = new string[] { language.WIFI_STATE + " (" + language.ENABLED + ")", language.NETWORKS };
            }
            else
            {
                mMenuItems = new string[] { language.WIFI_STATE + " (" + language.DISABLED + ")" };
            }
            return mMenuItems;
        }

        /// <summary>
        /// Tasks to execute when a button is pressed
        /// </summary>
        /// <param name="aKeyCode"></param>
        /// <param name="aTimestamp"></param>
        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            // Fills the list when it is still the initial empty array, because the Right branch
            // indexes it directly.
            if (mMenuItems.Length == 0)
            {
                mMenuItems = MenuItems();
            }

            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                if (LeftMenu != null)
                {
                    MenuController.Setup(LeftMenu);
                    MenuController.Draw();
                }
                else if (ReturnToMainMenu)
                {
                    ReturnToMainMenu = false;
                    MenuController.Setup(new MainMenu());
                    MenuController.Draw();
                }
                else
                {
                    MenuController.Setup(new UI.Menus.Setup.Menu());
                    MenuController.Draw();
                }
            }
            else if (aKeyCode == KeyPad.KeyCode.Right)
            {
                // Substring tests are used because the state entry carries a suffix such as "
                // (enabled)", so an exact match would fail. The networks entry is checked first.
                if (mMenuItems[MenuController.CurrentMenuItem - 1].IndexOf(language.NETWORKS) > -1)
                {
                    CurrentSelectedItem = MenuController.CurrentMenuItem;

                    GenericMessage.DrawCentered("Processing...");
                    Esp32 tmpEsp32 = new Esp32();
                    tmpEsp32.Init();
                    string[] networks = tmpEsp32.GetNetworks();
                    tmpEsp32.Deinit();

                    // An empty scan gives three short beeps 100 ms apart, a message, and a redraw
                    // of this menu.
                    if (networks.Length == 0)
                    {
                        Beeper.On(50);
                        Thread.Sleep(100);
                        Beeper.On(50);
                        Thread.Sleep(100);
                        Beeper.On(50);
                        Thread.Sleep(100);
                        GenericMessage.DrawCentered(language.NO_NETWORKS_FOUND, true);
                        MenuController.Draw();
                    }
                    else
                    {
                        // Networks must be set before the networks menu is built, because its
                        // constructor copies the array into allItems.
                        Networks.Menu.Networks = networks;
                        DrawingUtils.ClearScreenBuffer();
                        CurrentSelectedItem = MenuController.CurrentMenuItem;
                        Menus.Setup.Wifi.Networks.Menu menu = new Menus.Setup.Wifi.Networks.Menu();
                        MenuController.Setup(menu);
                        MenuController.Draw();
                    }
                }
                else if (mMenuItems[MenuController.CurrentMenuItem - 1].IndexOf(language.WIFI_STATE) > -1)
                {
                    CurrentSelectedItem = MenuController.CurrentMenuItem;
                    // Opens the submenu that switches the Wi‑Fi state.
                    MenuController.Setup(new UI.Menus.Setup.Wifi.Enabled.Menu());
                    MenuController.Draw();
                }
            }
            else if (aKeyCode == KeyPad.KeyCode.Up)
            {
                MenuController.ScrollUp();
            }
            else if (aKeyCode == KeyPad.KeyCode.Down)
            {
                MenuController.ScrollDown();
            }
        }
    }
}
