using System;
using System.IO;
using System.Threading;
using Core.Hardware;
using Core.Utils;

namespace Core
{
  /// <summary>
  /// The firmware's shared state: boot flags, the key handler's state, the loaded app, the current
  /// lot and file, and the shutdown signal the main loop waits on.
  /// </summary>
  public static class Environment
  {
    public static bool SkipPost = false;
    public static int BoardVersion = 5;
    public static bool IsF750 = false;
    public static string InstrumentTitle = "F-751";
    public static string Version = "";
    public static long BootTime = 0;

    public static KeyPad KeyPad;
    public static long lastKeypress = 0;
    public static bool ignoreKeys = false;
    public static bool handlingKeyDown = false;
    public static bool AllowSleep = false;
    public static bool SleepStateChanging = false;
    public static bool RefreshOnAnyKey = false;
    public static bool USBMode = false;
    public static bool LoadMeasurementMenu = false;
    public static bool ExecutingScript = false;
    public static string DataEntryBuffer = "";

    public static bool ShutingDown = false;
    public static ManualResetEvent shutDown = new ManualResetEvent(false);

    public static Common.App CurrentApp = null;
    public static string CurrentAppFilename = "";
    public static string ArchiveFolder = @"\SD\Archive\";
    public static string SettingsFolder = @"\SD\Settings\";
    public static string CurrentLot = "\\";
    public static string CurrentFile = "";
    public static string[] RecentLots = new string[0];

    /// <summary>Names (without ".app") of the apps on the SD card.</summary>
    public static string[] Apps
    {
      get
      {
        if (!Directory.Exists(@"\SD\"))
          return new string[0];

        string[] files = Directory.GetFiles(@"\SD\", "*.app");
        string[] names = new string[files.Length];
        for (int i = 0; i < files.Length; i++)
          names[i] = Path.GetFileNameWithoutExtension(files[i]);
        Array.Sort(names);
        return names;
      }
    }

    /// <summary>Lets keys through again after a handler that opens a dialog of its own.</summary>
    public static void ResetKeyHandler()
    {
      handlingKeyDown = false;
      ignoreKeys = false;
      AllowSleep = true;
    }

    /// <summary>Begins the shutdown the main loop waits for (as releasing Power does).</summary>
    public static void Shutdown()
    {
      ShutingDown = true;
      if (KeyPad != null)
        KeyPad.IgnoreKeys = true;

      Beeper.On(100);
      Thread.Sleep(100);
      Beeper.On(100);

      shutDown.Set();
    }

    /// <summary>
    /// Loads the app \SD\aName.app, marks it to boot next time (\SD\Apps\aName.boot, or .bootonce
    /// when aBootOnce) and opens its menu, as the quick boot after choosing an app does.
    /// </summary>
    public static void LoadApp(string aName, bool aBootOnce)
    {
      byte[] file = File.ReadAllBytes(@"\SD\" + aName + ".app");

      if (!Directory.Exists(@"\SD\Apps"))
        Directory.CreateDirectory(@"\SD\Apps");
      File.WriteAllText(@"\SD\Apps\" + aName + (aBootOnce ? ".bootonce" : ".boot"), "");

      CurrentAppFilename = aName;
      MemoryUtils.LoadAssembly(ref file);
      file = null;

      CurrentApp.Init();
      CurrentApp.LoadOptions();
      CurrentApp.ShowAppMenu();
    }

    /// <summary>Puts a lot at the top of the recent lots list (at most 8, no repeats).</summary>
    public static void AddRecentLot(string aLot)
    {
      int max = 8;
      string[] lots = new string[Math.Min(max, RecentLots.Length + 1)];
      lots[0] = aLot;
      int n = 1;
      for (int i = 0; i < RecentLots.Length && n < lots.Length; i++)
      {
        if (RecentLots[i] != aLot)
          lots[n++] = RecentLots[i];
      }

      if (n < lots.Length)
      {
        string[] shorter = new string[n];
        Array.Copy(lots, shorter, n);
        lots = shorter;
      }
      RecentLots = lots;
    }
  }
}
