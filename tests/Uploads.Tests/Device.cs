using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Uploads.Tests
{
    /// <summary>Runs Controller.Program.Main (the firmware's start) in the application domain it lives in.</summary>
    public class Runner : MarshalByRefObject
    {
        public bool Start(string keys)
        {
            Console.SetIn(new StringReader(keys));
            Thread t = new Thread(() => { try { Controller.Program.Main(); } catch (Microsoft.SPOT.Hardware.DeviceHaltedException) { } });
            t.Start();
            return t.Join(TimeSpan.FromSeconds(180));
        }
    }

    /// <summary>
    /// A device with one app on its SD card (/SD, as MONO_IOMAP=all maps \SD), Wi-Fi enabled and
    /// set to the network "Orchard", and the app's data server option set to the stand-in server
    /// (stubs/DataServer) on a free loopback port; fruitmaps.com is mapped to the same server.
    /// With the server down nothing listens on that port. The card is taken under the lock file
    /// the other device tests use (/tmp/F75X-SD.lock); what a test made is removed after it.
    /// </summary>
    public sealed class Device : IDisposable
    {
        public const string SD = "/SD";
        readonly FileStream sdLock;
        readonly bool madeSD;
        readonly Process server;
        public readonly string Temp = Path.Combine(Path.GetTempPath(), "f75x-uploads-" + Guid.NewGuid().ToString("N"));
        public readonly string Received;

        public Device(string aApp, string aAppName, string aArchiveAction, bool aServerUp)
        {
            sdLock = Lock();
            madeSD = !Directory.Exists(SD);
            Directory.CreateDirectory(SD);
            if (Directory.GetFileSystemEntries(SD).Length > 0)
                throw new InvalidOperationException("/SD is not empty; the upload tests need an empty card");
            Received = Path.Combine(Temp, "server");
            int port;
            if (aServerUp)
            {
                string dll = typeof(Device).Assembly.GetCustomAttribute<AssemblyMetadataAttribute>().Value;
                ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + dll + "\" 0 \"" + Received + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                server = Process.Start(psi);
                // "Listening on http://127.0.0.1:<port>/ ..."
                string line = server.StandardOutput.ReadLine();
                port = int.Parse(line.Split(':')[2].Split('/')[0]);
            }
            else
            {
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                port = ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();
            }
            Directory.CreateDirectory(SD + "/System");
            File.WriteAllLines(SD + "/System/Settings.txt", new[] {
                "Device.TemperatureSensor0.CalibrationCoefficient\t1",
                "Device.Wifi.Enabled\tTrue", "Device.Wifi.SSID\tOrchard", "Device.Wifi.NetworkKey\tkiwi1234",
                aAppName + ".Options.DataServer\t127.0.0.1", aAppName + ".Options.DataServerPort\t" + port,
                aAppName + ".Options.ArchiveAction\t" + aArchiveAction });
            File.Copy(typeof(F75XDeviceApp.SDKAppCode).Assembly.Location, SD + "/" + aApp + ".app");
            Directory.CreateDirectory(Temp);
            Environment.SetEnvironmentVariable("F75X_SCREEN_DIR", Temp);
            // the uploads keep the screen still a while: a key waits longer than in the other tests
            Environment.SetEnvironmentVariable("F75X_KEY_DELAY_MS", "250");
            Environment.SetEnvironmentVariable("F75X_WIFI_NETWORKS", "Orchard=kiwi1234");
            Environment.SetEnvironmentVariable("F75X_HOSTS", "fruitmaps.com=127.0.0.1:" + port);
            Environment.SetEnvironmentVariable("F75X_SPECTRUM", Spectrum("specimen.txt", 30000, 8000));
            Environment.SetEnvironmentVariable("F75X_REFERENCE", Spectrum("reference.txt", 60000, 0));
        }

        string Spectrum(string aName, int aLevel, int aSwing)
        {
            string[] counts = new string[256];
            for (int i = 0; i < counts.Length; i++) counts[i] = ((int)(aLevel + aSwing * Math.Sin(i / 20.0))).ToString();
            string path = Path.Combine(Temp, aName);
            Directory.CreateDirectory(Temp);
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

        /// <summary>Powers the device on with the keys on its keypad until it shuts down (a new application domain each time).</summary>
        public void Boot(params string[] keys)
        {
            AppDomain domain = AppDomain.CreateDomain("device", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                Runner runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                Xunit.Assert.True(runner.Start(string.Join("\n", keys) + "\n"), "the firmware did not shut down");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        public void Dispose()
        {
            if (server != null) { server.Kill(); server.WaitForExit(); server.Dispose(); }
            foreach (string e in Directory.GetFileSystemEntries(SD))
            {
                if (Directory.Exists(e)) Directory.Delete(e, true); else File.Delete(e);
            }
            if (madeSD) Directory.Delete(SD);
            if (Directory.Exists(Temp)) Directory.Delete(Temp, true);
            sdLock.Dispose();
        }
    }
}
