/*
 * Top-level GPS receiver screen. Its items depend on GPS.Enabled at the moment MenuItems is
 * called: a state entry, a status view and a time-update entry when enabled, and only the state
 * entry when disabled. Right dispatches on the text of the highlighted item to the enable/disable
 * screen, the GPS time update screen, or the live status view, whose background thread is started
 * here. Left normally returns to the setup menu, but static fields can redirect it.
 */
using System;
using System.Threading;
using Core.Hardware;
using Core.Screens;
using Phrases = Core.Text.Phrases;
using Core.Text.Menus.Setup.GPSReceiver;
using Core.Utils;
using UI.Menus.Setup.GPSReceiver.ViewStatus;

namespace UI.Menus.Setup.GPSReceiver
{
    public class Menu : IMenu
    {
        AbstractBaseClass language;
        /// <summary>
        /// Starts empty and is filled only by MenuItems; OnKeyDown fills it itself if a key arrives
        /// first.
        /// </summary>
        private string[] mMenuItems = new string[] { };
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
        }

        /// <summary>
        /// When set, Left goes here instead of the default parent. The field is cleared after use,
        /// so a redirect applies once.
        /// </summary>
        public static IMenu LeftMenu = null;
        /// <summary>
        /// Static so the highlighted entry is remembered across instances; each Right branch stores
        /// it before leaving.
        /// </summary>
        private static int CurrentSelectedItem = 1;
        /// <summary>
        /// Only changes Left's fallback from the setup menu to MainMenu, since LeftMenu still takes
        /// precedence. The flag is cleared on any Left press that finds it set.
        /// </summary>
        public static bool ReturnToMainMenu = false;
        public int DefaultItem()
        {
            return CurrentSelectedItem;
        }
        public string[] MenuItems()
        {
            if (GPS.Enabled)
                this.mMenuItems = new String[] { language.GPS_STATE_ENABLED, language.VIEW_STATUS
                    , "Update Date\\Time using GPS"
                };
            else
                this.mMenuItems = new String[] { language.GPS_STATE_DISABLED };
            return this.mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (this.mMenuItems.Length == 0)
            {
                this.mMenuItems = this.MenuItems();
            }
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                if (ReturnToMainMenu)
                {
                    ReturnToMainMenu = false;
                    if (LeftMenu != null)
                    {
                        MenuController.Setup(LeftMenu);
                        MenuController.Draw();
                        LeftMenu = null;
                        return;
                    }
                    MenuController.Setup(new MainMenu());
                    MenuController.Draw();
                    return;
                }
                else
                {
                    if (LeftMenu != null)
                    {
                        MenuController.Setup(LeftMenu);
                        MenuController.Draw();
                        LeftMenu = null;
                        return;
                    }
                    MenuController.Setup(new UI.Menus.Setup.Menu());
                    MenuController.Draw();
                    return;
                }
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                // Items are 1-based. Matching on a contained GPS_STATE substring covers both the
                // enabled and disabled variants of the state entry, and this check runs first.
                if (this.mMenuItems[MenuController.CurrentMenuItem - 1].IndexOf(language.GPS_STATE) > -1)
                {
                    CurrentSelectedItem = MenuController.CurrentMenuItem;
                    MenuController.Setup(new UI.Menus.Setup.GPSReceiver.Enabled.Menu());
                    MenuController.Draw();
                    return;
                }
                else if (this.mMenuItems[MenuController.CurrentMenuItem - 1].IndexOf("Update Date\\Time using GPS") > -1)
                {
                    CurrentSelectedItem = MenuController.CurrentMenuItem;
                    MenuController.Setup(new UI.Menus.Setup.UpdateTimeFromGPS.Enabled.Menu());
                    MenuController.Draw();
                    return;
                    
                }
                else if (this.mMenuItems[MenuController.CurrentMenuItem - 1].Equals(language.VIEW_STATUS))
                {
                    // Keys are ignored while the status thread is set up. Setup polls every 100 ms
                    // until any sleep-state change in progress has finished, and only then
                    // disallows sleep.
                    Core.Environment.ignoreKeys = true;
                    while (Core.Environment.SleepStateChanging)
                    {
                        Thread.Sleep(100);
                    }

                    Core.Environment.AllowSleep = false;
                    CurrentSelectedItem = MenuController.CurrentMenuItem;
                    // The status menu is installed but not drawn here, because the monitor thread
                    // does the drawing. Its constructor clears the abort flag before the thread
                    // below starts.
                    MenuController.Setup(new UI.Menus.Setup.GPSReceiver.ViewStatus.Menu());
                    GenericMessage.DrawCentered("Processing...");
                    
                    UI.Menus.Setup.GPSReceiver.ViewStatus.Menu.gpsThread = new Thread(new ThreadStart(UI.Menus.Setup.GPSReceiver.ViewStatus.Menu.gpsMonitor));
                    UI.Menus.Setup.GPSReceiver.ViewStatus.Menu.gpsThread.Priority = ThreadPriority.Lowest;
                    UI.Menus.Setup.GPSReceiver.ViewStatus.Menu.gpsThread.Start();
                    Core.Environment.ignoreKeys = false;
                    return;
                }
            }
            else
            {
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
}
