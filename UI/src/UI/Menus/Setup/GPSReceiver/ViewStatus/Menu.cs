/*
 * Live GPS status screen. A background thread started by the GPS receiver menu runs gpsMonitor,
 * which polls the receiver, resets the watchdog and redraws a GPSStatus view about every 250 ms.
 * Pressing Left stops the thread through AbortGPS and waits for it to end before going back to the
 * GPS receiver menu. The abort flag, thread handle and busy flag are static and shared between the
 * UI and the monitor thread.
 */
using System;
using Core.Hardware;
using Core.Screens;
using Core.Text;
using System.Threading;

namespace UI.Menus.Setup.GPSReceiver.ViewStatus
{
    public class Menu : IMenu
    {
        public static ManualResetEvent GPSMonitorResetEvent = new ManualResetEvent(false);
        private string[] mMenuItems = new string[] { " " };
        private static UInt16 GPSMonitorRefreshDelay = 250;
        public static bool IsUpdatingGPS = false;

        public static Thread gpsThread = null;
        public static bool AbortGPSThread = false;
        public Menu()
        {
            // Clearing the flag lets a newly started monitor run. It must happen before the thread
            // starts, or a true value left from the last abort would end the loop immediately.
            Menu.AbortGPSThread = false;
            
        }

        public int DefaultItem()
        {
            return 1;
        }
        public string[] MenuItems()
        {
            return this.mMenuItems;
        }

        public static void gpsMonitor()
        {
            GPSStatus gpsStatus = new GPSStatus();
            gpsStatus.Draw();
            Core.Hardware.GPS.UpdateStatus(true);

            while (!AbortGPSThread)
            {
                // Any exception in a pass is swallowed by the empty catch, and the loop goes on to
                // the next pass.
                try
                {
                    IsUpdatingGPS = true;
                    Core.Hardware.Watchdog.Reset();

                    if (Core.Hardware.GPS.Enabled)
                    {
                        Core.Hardware.GPS.UpdateStatus(false);

                        // Checks again after the update, so a Left press during a slow update
                        // skips the redraw.
                        if (AbortGPSThread)
                            break;
                        gpsStatus.Draw();
                    }

                    IsUpdatingGPS = false;

                    Thread.Sleep(GPSMonitorRefreshDelay);
                }
                catch { }
            }
        }

        public static void AbortGPS()
        {
            try
            {
                AbortGPSThread = true;

                // Polls every 150 ms until the monitor sees the flag and exits. If gpsThread is
                // null, the exception is caught and the wait is skipped.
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
                Core.Environment.ignoreKeys = true;
                GenericMessage.DrawCentered("Standby...", false);
                AbortGPS();
                Core.Environment.ignoreKeys = false;
                MenuController.Setup(new UI.Menus.Setup.GPSReceiver.Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                Beeper.On(250);
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Up)
            {
                return;
            }

            if (aKeyCode == KeyPad.KeyCode.Down)
            {
                return;
            }
        }
    }
}
