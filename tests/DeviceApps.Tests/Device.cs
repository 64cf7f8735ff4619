using System;
using System.IO;
using System.Threading;
using UI.Menus;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DeviceApps.Tests
{
    /// <summary>What a run left: the menu on the screen at shutdown, the file browsed, the share of white pixels.</summary>
    [Serializable]
    public class Run
    {
        public bool Done;
        public string Menu;
        public string CurrentFile;
        public double White;
    }

    /// <summary>Runs Controller.Program.Main (the firmware's start) in the application domain it lives in.</summary>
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
            r.CurrentFile = Core.Environment.CurrentFile;
            byte[] b = Core.Hardware.Display.Buffer;
            int white = 0;
            foreach (byte x in b) for (int i = 0; i < 8; i++) white += (x >> i) & 1;
            r.White = white / (b.Length * 8.0);
            return r;
        }
    }

    /// <summary>
    /// A device whose SD card (/SD, as MONO_IOMAP=all maps \SD) holds the device apps as
    /// \SD\&lt;AppClass&gt;.app and a calibrated temperature sensor. The card is taken under the lock
    /// file the firmware tests use (/tmp/F75X-SD.lock); what a test made there is removed after it.
    /// </summary>
    public sealed class Device : IDisposable
    {
        public const string SD = "/SD";
        /// <summary>The settings store on the card.</summary>
        public const string Store = SD + "/System/Settings.txt";
        public const string Data = SD + "/Apps/UntitledApp/Data/";
        readonly FileStream sdLock;
        readonly bool madeSD;
        public readonly string Screens = Path.Combine(Path.GetTempPath(), "f75x-apps-" + Guid.NewGuid().ToString("N"));

        public Device(params string[] apps)
        {
            sdLock = Lock();
            madeSD = !Directory.Exists(SD);
            Directory.CreateDirectory(SD);
            if (Directory.GetFileSystemEntries(SD).Length > 0)
                throw new InvalidOperationException("/SD is not empty; the device app tests need an empty card");
            Directory.CreateDirectory(SD + "/System");
            File.WriteAllText(Store, "Device.TemperatureSensor0.CalibrationCoefficient\t1\n");
            foreach (string app in apps)
                File.Copy(typeof(F75XDeviceApp.SDKAppCode).Assembly.Location, SD + "/" + app + ".app");
            Directory.CreateDirectory(Screens);
            Environment.SetEnvironmentVariable("F75X_SCREEN_DIR", Screens);
            Environment.SetEnvironmentVariable("F75X_KEY_DELAY_MS", "20");
            Environment.SetEnvironmentVariable("F75X_SPECTRUM", Spectrum("specimen.txt", 30000, 8000));
            Environment.SetEnvironmentVariable("F75X_REFERENCE", Spectrum("reference.txt", 60000, 0));
        }

        string Spectrum(string aName, int aLevel, int aSwing)
        {
            string[] counts = new string[256];
            for (int i = 0; i < counts.Length; i++) counts[i] = ((int)(aLevel + aSwing * Math.Sin(i / 20.0))).ToString();
            string path = Path.Combine(Screens, aName);
            Directory.CreateDirectory(Screens);
            File.WriteAllLines(path, counts);
            return path;
        }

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

        /// <summary>How long the screen must stay still before the next key is pressed.</summary>
        public int KeyDelayMs { set { Environment.SetEnvironmentVariable("F75X_KEY_DELAY_MS", value.ToString()); } }

        /// <summary>Powers the device on with the keys on its keypad until it shuts down (a new application domain each time).</summary>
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
