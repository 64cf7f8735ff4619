/*
 * Shows a live GPS status screen as a one-item menu whose display is drawn by a background loop.
 * gpsMonitor is the loop body: until AbortGPSThread is set, it resets the watchdog, refreshes GPS
 * status and redraws, sleeping 250 ms between passes. AbortGPS sets the flag, waits for gpsThread
 * to finish, then drops the reference. Left stops the loop this way before returning to the GPS
 * receiver menu.
 */
using Core.Hardware;
using Core.Screens;
using System;
using System.Threading;
using UI.Menus;

namespace UI.Menus.Setup.Wifi.ViewStatus
{
    public class Menu : IMenu
    {
        private static ushort GPSMonitorRefreshDelay = 250;

        /// <summary>
        /// A single blank item gives MenuController one entry to track while the status screen
        /// fills the display.
        /// </summary>
        private string[] mMenuItems = new string[] { " " };

        public static ManualResetEvent GPSMonitorResetEvent = new ManualResetEvent(false);
        public static bool IsUpdatingGPS = false;
        public static Thread gpsThread = null;
        public static bool AbortGPSThread = false;

        #region Constructor
        
        /// <summary>
        /// Initialises a new instance of the <see cref="Menu"/> class.
        /// </summary>
        public Menu()
        {
            // Clears any earlier abort request, so a loop started after this menu is built keeps
            // running.
            AbortGPSThread = false;
        }
        #endregion

        public int DefaultItem()
        {
            return 1;
        }

        public string[] MenuItems()
        {
            return mMenuItems;
        }

        public static void gpsMonitor()
        {
            GPSStatus updater = new GPSStatus();
            updater.Draw();
            while (!AbortGPSThread)
            {
                try
                {
                    // Need to update one of the static key pad variables as loop may be executed only once (stopping app
                    // receiving key events).

                    IsUpdatingGPS = true;
                    Watchdog.Reset();

                    if (GPS.Enabled)
                    {
                        GPS.UpdateStatus(true);
                        updater.Draw();
                    }
                    
                }
                catch { }
                finally
                {
                    IsUpdatingGPS = false;
                    // The sleep sits in finally, so each pass waits the refresh delay even when
                    // the update throws.
                    Thread.Sleep(GPSMonitorRefreshDelay);
                }
            }
        }

        public static void AbortGPS()
        {
            try
            {
                AbortGPSThread = true;
                // Polls every 150 ms until the loop notices the flag. If gpsThread is null, the
                // NullReferenceException is swallowed by the catch below.
                while (gpsThread.IsAlive)
                {
                    Thread.Sleep(150);
                }
                gpsThread = null;
            }
            catch { }
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                // Key events are ignored while AbortGPS blocks, and accepted again before the GPS
                // receiver menu is shown.
                Core.Environment.ignoreKeys = true;
                AbortGPS();
                Core.Environment.ignoreKeys = false;
                MenuController.Setup(new UI.Menus.Setup.GPSReceiver.Menu());
                MenuController.Draw();
            }
            else if (aKeyCode == KeyPad.KeyCode.Right)
            {
                Beeper.On(250);
            }
        }
    }
}
