/*
 * Firmware entry point for a battery-powered instrument on the .NET Micro Framework. Main powers
 * the device on, records boot time and version, sets the pin layout and calls Boot. Boot returns
 * only after Core.Environment.shutDown is signaled, and Main then turns off GPS, radio, lamp,
 * shutter and display in order before cutting power. Boot brings up hardware and runs self tests
 * unless a flag in external memory skips them; it loads settings, language and an app assembly,
 * then loops on safety checks, watchdog resets and sleep. keyPad_OnKeyDown coordinates with that
 * loop through shared Core.Environment flags such as handlingKeyDown, ignoreKeys, AllowSleep and
 * lastKeypress.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Core;
using Core.Hardware;
using UI.Menus;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using Core.Utils;
using PixelColor = Core.Utils.DrawingUtils.PixelColor;
using Core.Text;
using UI;
using GHI.OSHW.Hardware;
using GHI.OSHW.Hardware.LowLevel;
using Core.Screens;
using Core.Hardware.MCU;

namespace Controller
{
  public class Program
  {
    public Program()
    {
    }

    public static void LoadCustomApp()
    {
    }

    public static void Main()
    {
      // power on the device
      Device.PowerOn();

      // save boot time
      Core.Environment.BootTime = DateTime.Now.Ticks;

      // set the firmware version number
      Version myVersion = Assembly.GetExecutingAssembly().GetName().Version;
      Core.Environment.Version = "v" + myVersion.Major + "." + myVersion.Minor + "." + myVersion.Build + " build " + myVersion.Revision;

      if (System.Diagnostics.Debugger.IsAttached)
      {
        Debug.EnableGCMessages(true);
      }

      Common.Runtime.IsNETMF = true;

      Core.Hardware.AnalogVoltage.Enable();

      Core.Hardware.MCU.Pins p = new Core.Hardware.MCU.Pins();
      p.SetLayout();
      p = null;

      // call the boot sequence which sets up essential hardware
      // and initializes the device
      Boot();

      // shutdown the GPS
      GenericMessage.DrawCentered(Phrases.Common.SHUTTING_DOWN_GPS);
      GPS.TurnOff();

      GenericMessage.DrawCentered(Phrases.Common.SHUTTING_DOWN);

      // disable esp32
      if (Core.Environment.BoardVersion >= 5 || !Core.Environment.IsF750)
      {
        // The radio is deinitialised on board version 5 or later, and whenever IsF750 is false.
        // Boot uses the same test.
        Esp32 esp = new Esp32();
        esp.Deinit();
        esp = null;
      }

      Lamp.Off();
      Beeper.Off();
      Shutter.Close();
      Shutter.Stop();

      AnalogVoltage.Disable();
      Display.Clear();
      Thread.Sleep(10);
      Display.Off();

      Device.PowerOff();
    }

    private static void SetupRTC()
    {
      // set the date of the real time clock to .NET
      Utility.SetLocalTime(RTC.GetTime());
    }

    /// <summary>
    /// Core.Environment.SkipPost decides, stage by stage, whether self tests and the progress
    /// screen run. It is cleared near the end, so it only affects this boot.
    /// </summary>
    public static void Boot()
    {
      byte[] uninstallFlag = new byte[6];
      // Six bytes are read from a fixed external-memory address before any other hardware work.
      // They are checked below for a fixed alternating pattern.
      AddressSpace.Read(0x6000D0F2, uninstallFlag, 0, uninstallFlag.Length);

      // An unrecognized board layout gets an error beep code and a power-off request before the
      // display is touched.
      if (PCB.PCBVersion == PCB.Version.None)
      {
        Beeper.ErrorCode(Beeper.ERROR_UNKNOWN_BOARD_LAYOUT);
        Device.PowerOff();
      }

      Display.On();
      if (PCB.PCBVersion == PCB.Version.Rev10)
      {
        Backlight.On(Backlight.IntensityLevel.High);
      }

      if (uninstallFlag[0] == 0x0F &&
          uninstallFlag[1] == 0xF0 &&
          uninstallFlag[2] == 0x0F &&
          uninstallFlag[3] == 0xF0 &&
          uninstallFlag[4] == 0x0F &&
          uninstallFlag[5] == 0xF0)
      {
        // Zeroing the bytes in place means the skip applies to this boot only. The next boot sees
        // no pattern unless something writes it again.
        uninstallFlag = new byte[6] { 0, 0, 0, 0, 0, 0 };
        AddressSpace.Write(0x6000D0F2, uninstallFlag, 0, uninstallFlag.Length);

        // With the pattern present, self tests and the progress screen are skipped and only the
        // display interface is initialised. Otherwise the display is cleared and two short beeps
        // follow.
        Core.Environment.SkipPost = true;
        Beeper.On(10);
        Display.InitSPI();
      }
      else
      {
        // clear the display
        Display.Clear();
        Display.Update(0x00);
        Beeper.On(5);
        Thread.Sleep(10);
        Beeper.On(5);
      }

      ExternalFlash.Init();

      if (!Core.Environment.SkipPost)
      {
        // Constructed only for the work its constructor does. No reference is kept, and a full
        // garbage collection follows.
        new POST.SRAM();

        Debug.GC(true);
      }

      SetupRTC();

      if (!Core.Environment.SkipPost)
      {
        // Display.Buffer is used as scratch. It is cleared with true and copied into one fixed
        // external-memory region, then cleared with false and copied into a second.
        DrawingUtils.ClearScreenBufferSlow(true);
        AddressSpace.Write(0x60006C4E, Display.Buffer, 0, Display.Buffer.Length);
        
        DrawingUtils.ClearScreenBufferSlow(false);
        AddressSpace.Write(0x60009EA0, Display.Buffer, 0, Display.Buffer.Length);
        Debug.GC(true);
      }

      // setup internal flash file system
      InternalFlash.Init();

      // Old settings are loaded first because they supply the language. Phrases.Set therefore runs
      // before any Phrases.Common text is drawn below.
      Core.Utils.OldSettings.Load(false);
      Phrases.Set(Core.Utils.OldSettings.Language);

      float progressIncrement = 0;

      // display boot screen
      if (!Core.Environment.SkipPost)
      {
        DrawingUtils.ClearScreenBuffer(true);

        // Each boot stage widens the gray bar at y 140 by 48.75 pixels, truncated to int. Stage 2
        // is 97 wide, stage 5 is 243, stage 6 is 292, and the last step at 7.5 is 365. With
        // SkipPost the value stays 0 and no bar is drawn.
        progressIncrement = 48.75f;

        DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
        SmallFont.DrawString(ref global::Core.Hardware.Display.Buffer, Phrases.Common.INITIALIZING, 5, 205);
        DrawingUtils.DrawRectangle(0, 140, (int)progressIncrement, 54, true, PixelColor.Gray);

        DrawingUtils.DrawBattery();
        Display.Update(Display.Buffer);

        Debug.GC(true);
      }

      if (!Core.Environment.SkipPost)
      {
        // draw the large text and version text
        LargeFont.DrawString(ref Display.Buffer, Core.Environment.InstrumentTitle, 5, 8);
        TinyFont.DrawString(ref Display.Buffer, "Firmware " + Core.Environment.Version, 10, 72);

        Display.Update(Display.Buffer);

        DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
        // The C# literal is one backslash, so the line reads, for example, "PCB: Rev10\5...".
        SmallFont.DrawString(ref Core.Hardware.Display.Buffer, "PCB: " + PCB.PCBVersion + "\\" + Core.Environment.BoardVersion + "...", 5, 205);
        Display.Update(Display.Buffer);

        Thread.Sleep(500);
      }

      // hardware keys
      Core.Environment.KeyPad = new KeyPad();

      if (!Core.Environment.SkipPost)
      {
        DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
        SmallFont.DrawString(ref Core.Hardware.Display.Buffer, Phrases.Common.CHECKING_SD_CARD, 5, 205);
        DrawingUtils.DrawRectangle(0, 140, (int)(progressIncrement * 2), 54, true, PixelColor.Gray);
        Display.Update(Display.Buffer);
      }

      SDCard.Init();

      Debug.GC(true);

      // init sd card languages
      FlashUtils fu = new FlashUtils();
      // A languages file on the SD card is loaded after blanking the top 200 rows. Without it,
      // languages already in flash are enough. With neither, the device beeps an error code and
      // calls SDCard.EmergencyShutdown.
      if (fu.HasLanguagesFile())
      {
        DrawingUtils.DrawRectangle(0, 0, 400, 200, true, PixelColor.Black);
        Display.Update(Display.Buffer);

        fu.LoadLanguagesFile();
      }
      else if (!fu.HasLanguagesInFlash())
      {
        Beeper.ErrorCode(Beeper.ERROR_LANGUAGES_MISSING);
        SDCard.EmergencyShutdown(false);
      }
      fu = null;

      if (!Core.Environment.SkipPost)
      {
        DrawingUtils.DrawRectangle(0, 140, (int)(progressIncrement * 3), 54, true, PixelColor.Gray);
        // A normal boot runs the full external-flash self test. A skipped boot only checks the
        // chip identification.
        new POST.ExternalFlash();

        Debug.GC(true);
      }
      else
      {
        Core.Hardware.ExternalFlash.VerifyIdentification();
      }

      if (!Core.Environment.SkipPost)
      {
        DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
        SmallFont.DrawString(ref global::Core.Hardware.Display.Buffer, Phrases.Common.LOADING_SETTINGS, 5, 205);
        DrawingUtils.DrawRectangle(0, 140, (int)(progressIncrement * 4), 54, true, PixelColor.Gray);
      }

      // Settings are loaded, applied and saved back, in that order, before the backlight is
      // restored at its stored intensity.
      Core.Utils.Settings.Load();
      Core.Utils.Settings.Apply();
      Core.Utils.Settings.Save();

      if (Backlight.Intensity != Backlight.IntensityLevel.Off)
        Backlight.On(Backlight.Intensity);

      Shutter.Close();

      bool showAppMenu = false;

      // load apps
      LoadCustomApp();

      // set default app
      if (Core.Environment.CurrentApp != null)
      {
        // An app already set in CurrentApp is used as is. Otherwise a single listed app, or a
        // .boot marker under \SD\Apps, picks the assembly to load.
        Core.Environment.CurrentApp.Init();
        Core.Environment.CurrentApp.LoadOptions();
      }
      else if (Core.Environment.Apps.Length == 1)
      {
        Core.Environment.CurrentAppFilename = Core.Environment.Apps[0];
        // CurrentApp is cleared before loading, and the calls right after rely on LoadAssembly
        // having set it. A file named Foo is read from \SD\Foo.app.
        Core.Environment.CurrentApp = null;

        byte[] file = File.ReadAllBytes(@"\SD\" + Core.Environment.CurrentAppFilename + ".app");
        MemoryUtils.LoadAssembly(ref file);
        file = null;

        Core.Environment.CurrentApp.Init();
        Core.Environment.CurrentApp.LoadOptions();
      }
      else if (Directory.Exists(@"\SD\Apps"))
      {
        // default app approach
        string appToBoot = null;

        string[] allFiles = Directory.GetFiles(@"\SD\Apps\");
        foreach (string file in allFiles)
        {
          string ext = Path.GetExtension(file).ToLower();

          // IndexOf matches both .boot and .bootonce. The first marker whose \SD\<name>.app exists
          // is chosen, in GetFiles order.
          if (ext.IndexOf(".boot") > -1)
          {
            if (appToBoot == null)
            {
              string app = @"\SD\" + Path.GetFileNameWithoutExtension(file) + ".app";
              if (File.Exists(app))
                appToBoot = app;
            }

            // Markers for other apps, or for apps without a file, are deleted, and a .bootonce
            // marker is deleted even when chosen. A .boot marker for the chosen app stays for
            // later boots. With A.boot and B.bootonce both valid and A listed first, A boots,
            // A.boot stays and B.bootonce goes.
            if (appToBoot != @"\SD\" + Path.GetFileNameWithoutExtension(file) + ".app" || ext.Equals(".bootonce"))
              File.Delete(file);
          }
        }

        if (appToBoot != null)
        {
          Core.Environment.CurrentAppFilename = Path.GetFileNameWithoutExtension(appToBoot);
          byte[] file = File.ReadAllBytes(appToBoot);
          MemoryUtils.LoadAssembly(ref file);
          file = null;

          Core.Environment.CurrentApp.Init();
          Core.Environment.CurrentApp.LoadOptions();

          // The app menu replaces the splash screen only when a marker chose the app on a boot
          // that skipped self tests.
          showAppMenu = Core.Environment.SkipPost;
        }
      }

      Shutter.Stop();

      if (!Core.Environment.SkipPost)
      {
               
        // Where IsF750 is false, the title is replaced by a fixed string. The loaded app's
        // BootText is appended when there is an app.
        if (Core.Environment.IsF750)
        {
            LargeFont.DrawString(ref Display.Buffer, Core.Environment.InstrumentTitle, 5, 8);
        }
        else
        {
            // F75X-specific approach
        Core.Environment.InstrumentTitle = "F-751";
        if (Core.Environment.CurrentApp != null)
        LargeFont.DrawString(ref global::Core.Hardware.Display.Buffer, Core.Environment.InstrumentTitle + " " + Core.Environment.CurrentApp.BootText, 5, 8);
        else LargeFont.DrawString(ref global::Core.Hardware.Display.Buffer, Core.Environment.InstrumentTitle, 5, 8);
        }
        TinyFont.DrawString(ref Display.Buffer, "Firmware " + Core.Environment.Version, 10, 72);
      }

      global::Core.Hardware.Watchdog.Reset();

            if (!Core.Environment.SkipPost)
            {
              DrawingUtils.DrawRectangle(0, 140, (int)(progressIncrement * 5), 54, true, PixelColor.Gray);
              DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
              SmallFont.DrawString(ref Core.Hardware.Display.Buffer, Phrases.Common.INITIALIZING_GPS, 5, 205);
              Display.Update(Display.Buffer);

              GPS.Init();
              if (GPS.Enabled)
              {
                GPS.TurnOnSequence();
              }

              if (Core.Environment.BoardVersion >= 5 || !Core.Environment.IsF750)
              {
                Esp32 esp = new Esp32();
                esp.Deinit();
                esp = null;
              }
            }

            Debug.GC(true);

            if (Core.Environment.BoardVersion >= 5 || !Core.Environment.IsF750)
            {
              if (!Core.Environment.SkipPost)
              {
                DrawingUtils.DrawRectangle(0, 140, (int)(progressIncrement * 5), 54, true, PixelColor.Gray);
                DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
                SmallFont.DrawString(ref Core.Hardware.Display.Buffer, "Initializing Wifi...", 5, 205);
                Display.Update(Display.Buffer);

                Esp32 esp = new Esp32();
                // A failed Init gets one FactoryReset attempt. The Wi-Fi error code sounds only if
                // that also fails, and the radio is deinitialised either way.
                if (!esp.Init())
                  if (!esp.FactoryReset())
                  {
                    Beeper.SoundCode(Beeper.ERROR_WIFI);
                  }

                esp.Deinit();
                esp = null;

              }
            }

            // Key presses are routed to keyPad_OnKeyDown only from this point of the boot.
            Core.Environment.KeyPad.OnKeyDown += new NativeEventHandler(keyPad_OnKeyDown);

            if (Core.Hardware.Temperature.CalibrationCoefficient == 0)
            {
                Core.Environment.KeyPad.OnlyAllowPower = false;
                double currentTemp = Core.Hardware.Temperature.Read();

                float userTempInput = UI.Utils.DecimalInput("Enter device temperature", (float)currentTemp, 1.0f, 65f, 1);

                currentTemp = Core.Hardware.Temperature.Read();

                // The coefficient is the entered value divided by a reading taken after input, so
                // entering 25 against a reading of 20 stores 1.25. The sensor is then saved as
                // enabled, together with the coefficient.
                Core.Hardware.Temperature.CalibrationCoefficient = (float)(userTempInput / currentTemp);

                Core.Utils.Settings.Write("Device.TemperatureSensor0.Enabled", true);
                Core.Utils.Settings.Write("Device.TemperatureSensor0.CalibrationCoefficient", Core.Hardware.Temperature.CalibrationCoefficient);
                Core.Utils.Settings.Save();

                Core.Environment.KeyPad.OnlyAllowPower = true;
            }

            if (!Core.Environment.SkipPost)
            {
              DrawingUtils.DrawRectangle(0, 140, (int)(progressIncrement * 6), 54, true, PixelColor.Gray);
              DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
              SmallFont.DrawString(ref Core.Hardware.Display.Buffer, Phrases.Common.VERIFYING_BATTERY, 5, 205);
              Display.Update(Display.Buffer);

              LowBatteryCheck();
            }
            else
            {
              Beeper.On(5);
            }

            while (KeyPad.HandlingKeypress)
                Thread.Sleep(10);

            if (!Core.Environment.SkipPost)
            {
              DrawingUtils.DrawRectangle(0, 140, (int)(progressIncrement * 7.5f), 54, true, PixelColor.Gray);
              DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
              SmallFont.DrawString(ref global::Core.Hardware.Display.Buffer, Phrases.Common.LOADING_APP, 5, 205);
              Display.Update(global::Core.Hardware.Display.Buffer);
            }

            // enable all keys
            Core.Environment.KeyPad.OnlyAllowPower = false;

            // Ticks are 100 ns, so this dates the last press 10 seconds back. The idle-sleep test
            // passes at once, while the 300-second backlight timeout does not.
            Core.Environment.lastKeypress = DateTime.Now.Ticks - 100000000;

            Core.Environment.AllowSleep = true;

            Core.Environment.SkipPost = false;

            if (Core.Environment.CurrentApp != null)
            {
              if (showAppMenu)
                Core.Environment.CurrentApp.ShowAppMenu();
              else
                Core.Environment.CurrentApp.ShowSplashScreen();
            }
            else
            {
              Utils.ShowSplash();
            }


            // usb mode
            if (File.Exists(@"\SD\USBMode.flag") || Core.Hardware.KeyPad.LastUnhandledKeyCode == Core.Hardware.KeyPad.KeyCode.Left)
            {
              // USB mode starts when \SD\USBMode.flag exists, or when the last key no handler
              // consumed was Left.
              Core.Environment.USBMode = true;

              GenericMessage.DrawMultiline("USB Mode", "Initializing...", new string[] { ".", ".", "." });

              USBCompositeDevice composite = new USBCompositeDevice();
              USBWand wand = new USBWand(composite);
              USBKeyboard keyboard = new USBKeyboard(composite);
              composite.SetUp();

              while (true)
              {
                try
                {
                  GenericMessage.DrawMultiline("USB Mode", "Start the PC App...", new string[] { ".", ".", "." });

                  // Exceptions are swallowed and the call is retried until it returns normally,
                  // which counts as connected. Lamp and temperature checks and the watchdog keep
                  // running between attempts.
                  wand.HandleRequests();
                  break;
                }
                catch
                {
                }

                global::Core.Hardware.Lamp.LampSafetyCheck();

                if (!Core.Environment.handlingKeyDown)
                  Core.Hardware.Temperature.SafetyCheck();

                if (Core.Hardware.Watchdog.Enabled)
                  global::Core.Hardware.Watchdog.Reset();
              }

              GenericMessage.DrawMultiline("USB Mode", "Connected!", new string[] { ".", ".", "." });

              while (true)
              {
                // Once connected, requests are served until HandleRequests throws. USB mode then
                // falls through to the normal wait loops below.
                try { wand.HandleRequests(); }
                catch { break; }

                global::Core.Hardware.Lamp.LampSafetyCheck();

                if (!Core.Environment.handlingKeyDown)
                  Core.Hardware.Temperature.SafetyCheck();

                if (Core.Hardware.Watchdog.Enabled)
                  global::Core.Hardware.Watchdog.Reset();
              }
            }

            // Both wait loops wake every 500 ms and end Boot once shutDown is signaled; Main then
            // performs the shutdown. The temperature check is skipped while a key is being
            // handled.
            if (!Core.Hardware.Device.PowerSavingsEnabled)
            {
              // shutdown check
              while (!Core.Environment.shutDown.WaitOne(500, false))
              {
                // Idle time is counted in whole seconds by integer division. The backlight goes
                // off once more than 300 full seconds have passed.
                if ((DateTime.Now.Ticks - Core.Environment.lastKeypress) / TimeSpan.TicksPerSecond > 300)
                  Backlight.Off();

                global::Core.Hardware.Lamp.LampSafetyCheck();

                if (!Core.Environment.handlingKeyDown)
                  Core.Hardware.Temperature.SafetyCheck();

                global::Core.Hardware.Watchdog.Reset();
              }

              return;
            }

            while (!Core.Environment.shutDown.WaitOne(500, false))
            {
              global::Core.Hardware.Lamp.LampSafetyCheck();

              if (!Core.Environment.handlingKeyDown)
                Core.Hardware.Temperature.SafetyCheck();

              global::Core.Hardware.Watchdog.Reset();

              // The GPS status screen disables sleep. AllowSleep stays false until the key handler
              // sets it back.
              if (MenuController.CurrentMenu is UI.Menus.Setup.GPSReceiver.ViewStatus.Menu)
              {
                Core.Environment.AllowSleep = false;
              }

              if (Core.Environment.AllowSleep)
              {
                if (Core.Environment.lastKeypress != 0 && !Core.Environment.handlingKeyDown)
                {
                  // The left side is whole seconds, so the test against 0.5 really means at least
                  // one full second. 0.9 s gives 0 and no sleep; 1.2 s gives 1 and sleep.
                  if ((DateTime.Now.Ticks - Core.Environment.lastKeypress) / TimeSpan.TicksPerSecond > 0.5f)
                  {
                    // SleepStateChanging stays set for the whole transition. The key interrupt is
                    // re-enabled immediately before PowerState.Sleep is called.
                    Core.Environment.SleepStateChanging = true;

                    global::Core.Hardware.Watchdog.Reset();

                    while (KeyPad.HandlingKeypress)
                    {
                      Thread.Sleep(50);
                    }

                    if ((DateTime.Now.Ticks - Core.Environment.lastKeypress) / TimeSpan.TicksPerSecond > 300f)
                      Backlight.Off();

                    Thread.Sleep(30);

                    Core.Environment.KeyPad.ReEnableKeyInterrupt();

                    // 30000 ticks is 3 ms.
                    PowerState.MaximumTimeToActive = new TimeSpan(30000);

                    PowerState.Sleep(SleepLevel.Sleep, (HardwareEvent)0x08000010);

                    global::Core.Hardware.Watchdog.Reset();

                    Core.Environment.SleepStateChanging = false;
                  }
                }
              }

            }
    }

    /// <summary>
    /// Presses are ignored while ignoreKeys or handlingKeyDown is set, and for key code 0.
    /// Otherwise the handler marks a key as being handled, blocks sleep and records the press time.
    /// The Boot loop then skips temperature checks and sleep until the flags are released at the
    /// end.
    /// </summary>
    public static void keyPad_OnKeyDown(uint data1, uint data2, DateTime time)
    {
      if (Core.Environment.ignoreKeys || data1 == 0 || Core.Environment.handlingKeyDown) return;

      // turn on the backlight
      Backlight.On();

      global::Core.Environment.handlingKeyDown = true;
      global::Core.Environment.AllowSleep = false;
      Core.Environment.lastKeypress = DateTime.Now.Ticks;
      Core.Environment.ignoreKeys = true;

      // A pending refresh request consumes the press. The screen is redrawn and the key is not
      // passed to the menu.
      if (global::Core.Environment.RefreshOnAnyKey)
      {
        global::Core.Environment.RefreshOnAnyKey = false;
        global::Core.Hardware.KeyPad.PlaySound();
        MenuController.Draw();
      }
      else if ((int)data1 == global::Core.Hardware.KeyPad.KeyCode.Power)
      {
        Core.Environment.Shutdown();
      }
      else if ((int)data1 == global::Core.Hardware.KeyPad.KeyCode.Save)
      {
        if (Core.Environment.CurrentApp == null)
        {
          Beeper.On();
          Core.Screens.GenericMessage.DrawCentered("No app has been loaded.", false);
          Thread.Sleep(300);
          MenuController.Setup(new MainMenu());
          MenuController.Draw();
          Beeper.Off();
        }
        else
        {
          // With an app loaded, Save runs a measurement loop. ExitMenu is set and the menu
          // selection is set to "<-" first, and a running GPS status thread is aborted.
          Utils.ExitMenu = true;
          GenericMenu.Selection = "<-";

          if (UI.Menus.Setup.GPSReceiver.ViewStatus.Menu.gpsThread != null)
          {
            UI.Menus.Setup.GPSReceiver.ViewStatus.Menu.AbortGPS();
          }

          bool saveCanceled;

          Debug.GC(false);

          do
          {
            Common.Measurement m = Core.Environment.CurrentApp.CreateMeasurement();

            Core.Environment.CurrentLot = "\\";
            m.Lot = Core.Environment.CurrentLot;
            m.FirmwareVersion = Core.Environment.Version;
            m.DeviceID = Core.Hardware.Device.SerialNumber;

            // A false result cancels, and the loop ends with nothing saved. Otherwise the battery
            // is checked before the measurement is saved, and the loop repeats while
            // RepeatMeasurement is true.
            if (!Core.Environment.CurrentApp.CollectRawSpectra(m))
            {
              saveCanceled = true;
              break;
            }

            saveCanceled = false;

            // do a battery check
            LowBatteryCheck();

            Core.Environment.CurrentApp.SaveMeasurement(m);

            Core.Environment.AddRecentLot(m.Lot);
          }
          while (Core.Environment.CurrentApp.RepeatMeasurement);

          // ExitMenu is restored only after a completed save, while Render is set either way.
          if (!saveCanceled)
          {
            Utils.ExitMenu = false;
            MenuController.Render = true;
          }

          MenuController.Render = true;

          // This branch releases the flags and re-enables the key interrupt itself, then resets
          // the key handler. The common release at the end still runs as well.
          Core.Environment.ignoreKeys = false;
          Core.Environment.handlingKeyDown = false;
          Core.Environment.KeyPad.ReEnableKeyInterrupt();

          Core.Environment.ResetKeyHandler();
        }
      }
      else
      {
        Core.Hardware.KeyPad.PlaySound();

        if (MenuController.CurrentMenu != null)
          MenuController.CurrentMenu.OnKeyDown((int)data1, time);

        // Browse flags a measurement picked with Right: the app's measurement menu opens for it.
        if (Core.Environment.LoadMeasurementMenu && Core.Environment.CurrentApp != null)
        {
          Core.Environment.LoadMeasurementMenu = false;
          Core.Environment.CurrentApp.ShowMeasurementMenu();
        }
      }

      global::Core.Environment.AllowSleep = true;
      Core.Environment.ignoreKeys = false;
      Core.Environment.handlingKeyDown = false;
    }

    /// <summary>
    /// Battery.Update is called three times 100 ms apart before the thresholds are read. Each
    /// threshold test calls Update again, so the two tests can see different readings. Below 5, the
    /// low-battery screen shows, the error code sounds and the device powers off. Below 10, the
    /// display buffer is stashed in external memory around the warning and copied back afterwards,
    /// so a reading of 7 warns and returns.
    /// </summary>
    private static void LowBatteryCheck()
    {
      for (int i = 0; i < 3; i++)
      {
        Core.Hardware.Battery.Update();
        global::System.Threading.Thread.Sleep(100);
      }

      // battery is low, shutdown the device
      if (Core.Hardware.Battery.Update() < 5)
      {
        BatteryLow bl = new BatteryLow();
        bl.Draw(false);
        Beeper.ErrorCode(Beeper.ERROR_BATTERY_LOW);
        Display.Off();
        Device.PowerOff();
      }

      if (Core.Hardware.Battery.Update() < 10)
      {
        AddressSpace.Write(0x6000D0F2, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);

        BatteryLow bl = new BatteryLow();
        bl.Draw(false);
        Beeper.ErrorCode(Beeper.ERROR_BATTERY_LOW);

        AddressSpace.Read(0x6000D0F2, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);

        return;
      }
    }

    /// <summary>
    /// On release of the power key, further keys are ignored and three beeps sound 100 ms apart.
    /// shutDown is then signaled, which ends the wait loop in Boot.
    /// </summary>
    private static void keyPad_OnKeyUp(uint data1, uint data2, DateTime time)
    {
      if ((int)data1 == Core.Hardware.KeyPad.KeyCode.Power)
      {
        global::Core.Environment.ShutingDown = true;

        Core.Environment.KeyPad.IgnoreKeys = true;

        Beeper.On(100);
        Thread.Sleep(100);
        Beeper.On(100);
        Thread.Sleep(100);
        Beeper.On(100);
        Thread.Sleep(100);

        Core.Environment.shutDown.Set();
      }
    }
  }
}
