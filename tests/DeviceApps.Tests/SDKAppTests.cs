using System.IO;
using F75XDeviceApp;
using Xunit;

namespace DeviceApps.Tests
{
    /// <summary>The SDK app's jobs, from the firmware's start with scripted keys.</summary>
    public class SDKAppTests
    {
        // Splash -> main menu -> Measurement Options (the app menu)
        static readonly string[] ToAppMenu = { "Right", "Right" };
        // Select Bin -> Create New Bin -> bin ID 0 made 1 -> fruit count 10 kept
        static readonly string[] NewBin = { "Right", "Right", "Up", "Right", "Right", "Right", "Right", "Right" };
        const string Side1 = Device.Data + "BIN001/FRUIT001/SIDE001/";

        static string[] Keys(params string[][] parts)
        {
            System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();
            foreach (string[] p in parts) keys.AddRange(p);
            return keys.ToArray();
        }

        [Fact]
        public void BootShowsTheAppsSplashThenItsAppMenu()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                Assert.Equal("F75XDeviceApp.Menus.Splash", d.Boot().Menu);
                Assert.Equal("F75XDeviceApp.Menus.AppMenu", d.Boot(ToAppMenu).Menu);
            }
        }

        [Fact]
        public void CreatingABinKeepsItsBinFile()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                Assert.Equal("F75XDeviceApp.Menus.BrowseFruit", d.Boot(Keys(ToAppMenu, NewBin)).Menu);

                // u16 target 10, u16 incomplete 10, sides 2, scans 2, then fruit 1..10
                byte[] bin = File.ReadAllBytes(Device.Data + "BIN001/bin.appdat");
                Assert.Equal(26, bin.Length);
                Assert.Equal(new byte[] { 10, 0, 10, 0, 2, 2, 1, 0, 2, 0 }, new System.ArraySegment<byte>(bin, 0, 10));
            }
        }

        [Fact]
        public void SaveKeyMeasuresPredictsAndSavesEachScanOfTheSide()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                d.Boot(Keys(ToAppMenu, NewBin, new[] { "Save" }));

                // two scans a side by default: the second is taken without a key
                string[] files = Directory.GetFiles(Side1, "*.f750dat");
                Assert.Equal(2, files.Length);
                AppMeasurement m = new AppMeasurement();
                m.FromBytes(File.ReadAllBytes(Side1 + "M_002.f750dat"));
                Assert.Equal("\\BIN001\\FRUIT001\\SIDE001", m.Lot);
                Assert.Equal(new[] { "Untitled Model" }, m.PredictionNames);
                Assert.Equal(256, m.LightSpecimenSpectra.Length);
                Assert.True(m.LightSpecimenSpectra[10] < m.LightReferenceSpectra[10]);

                string[] log = File.ReadAllLines(Device.SD + "/UntitledApp_AppLog.txt");
                Assert.Equal(3, log.Length);
                Assert.EndsWith("\tBIN001\t1\t1\t2\t#User1\t0.00000\t0.00000\t0.00", log[2]);
                Assert.Equal(2, File.ReadAllLines(Side1 + "Stats0.txt").Length);
                // a bin's figures take in its fruit's sides
                Assert.Equal(2, Core.Utils.LotUtils.GetStats(Device.Data + "BIN001", 0, false).RecordCount);
                // the side is done: the next fruit scan goes to side 2
                Assert.Equal(new byte[] { 10, 0 }, new System.ArraySegment<byte>(File.ReadAllBytes(Device.Data + "BIN001/bin.appdat"), 2, 2));
            }
        }

        [Fact]
        public void BrowsingFromTheMainMenuShowsTheMeasurement()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                d.Boot(Keys(ToAppMenu, NewBin, new[] { "Save" }));

                // Splash -> main menu -> Browse Measurements -> BIN001 -> FRUIT001 -> SIDE001 -> the second file
                Run r = d.Boot("Right", "Down", "Right", "Right", "Right", "Right", "Down");

                Assert.Equal("UI.Menus.Lots.Browse", r.Menu);
                Assert.EndsWith("M_001.f750dat", r.CurrentFile);
                // the measurement is drawn black on white (an error would be a black message screen)
                Assert.True(r.White > 0.8, "white share " + r.White);

                // an empty lot shows no measurements, and Down there only beeps
                Directory.CreateDirectory(Device.Data + "BIN002");
                Assert.Equal("UI.Menus.Lots.Browse", d.Boot("Right", "Down", "Right", "Down", "Right", "Down").Menu);
            }
        }

        [Fact]
        public void DeletingAFruitRemovesItsMeasurementsAndStats()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                // after the scans: the fruit's screen -> Edit -> Delete Fruit
                Run r = d.Boot(Keys(ToAppMenu, NewBin, new[] { "Save", "Right", "Right" }));

                Assert.Equal("F75XDeviceApp.Menus.BrowseFruit", r.Menu);
                // the measurements go, and the lots left empty with them
                Assert.Empty(Directory.GetFileSystemEntries(Device.Data));
            }
        }

        [Fact]
        public void OptionsAreSavedAndReloadedAfterAReboot()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                // Options -> Sides Per Fruit: 2 made 3
                d.Boot(Keys(ToAppMenu, new[] { "Down", "Right", "Down", "Down", "Down", "Right", "Up", "Right", "Right" }));
                Assert.Equal("3", d.Stored("UntitledApp.SidesPerFruit"));

                // after a reboot a new bin takes 3 sides a fruit
                d.Boot(Keys(ToAppMenu, NewBin));
                Assert.Equal(3, File.ReadAllBytes(Device.Data + "BIN001/bin.appdat")[4]);
            }
        }

        [Fact]
        public void ArchiveWithoutWifiMovesTheMeasurementsAndLog()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                // measure, back to the app menu, Archive Data, Right to continue
                d.Boot(Keys(ToAppMenu, NewBin, new[] { "Save", "Left", "Left", "Left", "Down", "Down", "Right", "Right" }));

                string[] archives = Directory.GetDirectories(Device.SD + "/Apps/UntitledApp/Archive");
                Assert.Single(archives);
                Assert.Equal(2, Directory.GetFiles(archives[0] + "/BIN001/FRUIT001/SIDE001", "*.f750dat").Length);
                Assert.True(File.Exists(archives[0] + "/UntitledApp_AppLog.txt"));
                Assert.False(File.Exists(Device.SD + "/UntitledApp_AppLog.txt"));
                Assert.False(Directory.Exists(Device.Data + "BIN001"));
            }
        }

        [Fact]
        public void MeasurementOptionsASecondTimeOpensTheAppMenuAgain()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                // app menu, back to the main menu, Measurement Options again, Down; then Power
                Assert.Equal("F75XDeviceApp.Menus.AppMenu", d.Boot(Keys(ToAppMenu, new[] { "Left", "Right", "Down" })).Menu);
            }
        }

        [Fact]
        public void ChangeAppInAGroupLoadsTheChosenApp()
        {
            using (Device d = new Device("Demo_CustomAppCode", "Demo_SDKAppCode"))
            {
                // main menu -> Load App -> Demo_SDKAppCode -> Left: the group's apps -> CustomAppCode:
                // the Kiwi app's splash, then its own main menu
                Assert.Equal("F75XDeviceApp.Menus.MainMenu", d.Boot("Right", "Right", "Down", "Right", "Left", "Up", "Right", "Right").Menu);

                // the Kiwi app boots once: its splash, then its own main menu
                Assert.Equal("F75XDeviceApp.Menus.MainMenu", d.Boot("Right").Menu);
            }
        }

        [Fact]
        public void MeasurementOffsetHoldsAfterARebootAndLeftReturnsToTheOptions()
        {
            using (Device d = new Device("SDKAppCode"))
            {
                // Options -> Measurement Offsets -> the model: 0.00 made 7.00 -> Left
                string[] offset = { "Down", "Right", "Down", "Down", "Down", "Down", "Down", "Down", "Right", "Right", "Up", "Up", "Up", "Up", "Up", "Up", "Up", "Right", "Right", "Right", "Right", "Right", "Left" };
                Assert.Equal("F75XDeviceApp.Menus.AppOptionsMenu", d.Boot(Keys(ToAppMenu, offset)).Menu);

                // after a reboot the prediction takes the offset
                d.Boot(Keys(ToAppMenu, NewBin, new[] { "Save" }));
                Assert.EndsWith("\t7.00", File.ReadAllLines(Device.SD + "/UntitledApp_AppLog.txt")[2]);
            }
        }

        [Fact]
        public void LoadAppBootsTheChosenAppFromThenOn()
        {
            using (Device d = new Device("CustomAppCode", "SDKAppCode"))
            {
                // two apps and none chosen: main menu -> Load App -> the second app
                Run r = d.Boot("Right", "Right", "Down", "Right");
                Assert.Equal("F75XDeviceApp.Menus.AppMenu", r.Menu);
                Assert.True(File.Exists(Device.SD + "/Apps/SDKAppCode.boot"));

                Assert.Equal("F75XDeviceApp.Menus.AppMenu", d.Boot(ToAppMenu).Menu);
                Assert.True(File.Exists(Device.SD + "/Apps/SDKAppCode.boot"));
            }
        }
    }
}
