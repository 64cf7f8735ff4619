using System;
using System.IO;
using System.Threading;
using UI.Menus;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Firmware.Tests
{
  /// <summary>What a run left: the menu on the screen at shutdown and the device's clock.</summary>
  [Serializable]
  public class Run
  {
    public bool Done;
    public string Menu;
    public DateTime Clock;
    public string Ready;
    public float GpsLatitude;
  }

  /// <summary>Runs Controller.Program.Main in the application domain it lives in.</summary>
  public class Runner : MarshalByRefObject
  {
    public Run Start(string keys)
    {
      Console.SetIn(new StringReader(keys));
      Thread t = new Thread(() => { try { Controller.Program.Main(); } catch (Microsoft.SPOT.Hardware.DeviceHaltedException) { } });
      t.Start();
      Run r = new Run();
      r.Done = t.Join(TimeSpan.FromSeconds(120));
      r.Menu = MenuController.CurrentMenu == null ? null : MenuController.CurrentMenu.GetType().FullName;
      r.Clock = Core.Hardware.RTC.GetTime();
      r.Ready = Core.Text.Phrases.Common == null ? null : Core.Text.Phrases.Common.READY;
      r.GpsLatitude = Core.Hardware.GPS.LastLatitude;
      return r;
    }
  }

  /// <summary>
  /// Runs the firmware from its start (Controller.Program.Main) with scripted keys on an SD card
  /// folder the test sets up. \SD is /SD (MONO_IOMAP=all); the card is held under a lock file
  /// (/tmp/F75X-SD.lock) so test runs that share it take turns, and what a test made there is
  /// removed afterwards.
  /// </summary>
  public sealed class Device : IDisposable
  {
    public const string SD = "/SD";
    /// <summary>The settings store on the card.</summary>
    public const string Store = SD + "/System/Settings.txt";
    readonly FileStream sdLock;
    readonly bool madeSD;
    public readonly string Screens = Path.Combine(Path.GetTempPath(), "f75x-screens-" + Guid.NewGuid().ToString("N"));

    public Device()
    {
      sdLock = Lock();
      madeSD = !Directory.Exists(SD);
      Directory.CreateDirectory(SD);
      if (Directory.GetFileSystemEntries(SD).Length > 0)
      {
        sdLock.Dispose();
        throw new InvalidOperationException("/SD is not empty; the firmware tests need an empty card");
      }
      System.Environment.SetEnvironmentVariable("F75X_SCREEN_DIR", Screens);
      System.Environment.SetEnvironmentVariable("F75X_KEY_DELAY_MS", "20");
    }

    /// <summary>Takes the card: creates the lock file (another test run's lock older than 10 minutes is stale).</summary>
    static FileStream Lock()
    {
      string path = Path.Combine(Path.GetTempPath(), "F75X-SD.lock");
      for (int i = 0; ; i++)
      {
        try { return new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose); }
        catch (IOException) when (i < 6000)
        {
          if (File.Exists(path) && File.GetLastWriteTimeUtc(path) < DateTime.UtcNow.AddMinutes(-10)) File.Delete(path);
          Thread.Sleep(100);
        }
      }
    }

    /// <summary>
    /// Powers the device on with the keys (one name a line) on its keypad and runs until it shuts
    /// down. Each power-on runs in a new application domain, so nothing in memory survives it.
    /// </summary>
    public Run Boot(params string[] keys)
    {
      AppDomain domain = AppDomain.CreateDomain("device", null, AppDomain.CurrentDomain.SetupInformation);
      try
      {
        Runner runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
        Run run = runner.Start(string.Join("\n", keys) + "\n");
        Xunit.Assert.True(run.Done, "the firmware did not shut down");
        return run;
      }
      finally
      {
        AppDomain.Unload(domain);
      }
    }

    /// <summary>A card whose settings hold these "key&lt;TAB&gt;value" lines (a calibrated device: no temperature prompt).</summary>
    public void Calibrated(params string[] lines)
    {
      Directory.CreateDirectory(SD + "/System");
      File.WriteAllLines(Store, lines);
      File.AppendAllText(Store, "Device.TemperatureSensor0.CalibrationCoefficient\t1\n");
    }

    public string Stored(string key)
    {
      foreach (string line in File.ReadAllLines(Store))
        if (line.StartsWith(key + "\t"))
          return line.Substring(key.Length + 1);
      return null;
    }

    public void Dispose()
    {
      foreach (string e in Directory.GetFileSystemEntries(SD))
      {
        if (Directory.Exists(e)) Directory.Delete(e, true); else File.Delete(e);
      }
      if (madeSD) Directory.Delete(SD);
      if (Directory.Exists(Screens)) Directory.Delete(Screens, true);
      sdLock.Dispose();
    }
  }
}
