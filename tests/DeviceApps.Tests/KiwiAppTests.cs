using System.IO;
using System.Linq;
using F75XDeviceApp;
using Xunit;

namespace DeviceApps.Tests
{
    /// <summary>The Kiwi app (CustomAppCode), from the firmware's start with scripted keys.</summary>
    public class KiwiAppTests
    {
        // Splash -> Kiwi main menu -> Select Fruit Variety -> the first variety listed -> Select Bin
        // -> Create New Bin -> ID 0 made 1 -> fruit count 10 kept
        static readonly string[] VarietyAndNewBin = { "Right", "Right", "Right", "Right", "Right", "Up", "Right", "Right", "Right", "Right", "Right" };
        // ... then a measurement
        static readonly string[] VarietyNewBinAndMeasure = VarietyAndNewBin.Concat(new[] { "Save" }).ToArray();
        const string FirstVariety = "Red19";

        [Fact]
        public void VarietyBinAndMeasurementWithItsLog()
        {
            using (Device d = new Device("CustomAppCode"))
            {
                Assert.Equal("F75XDeviceApp.Menus.BrowseFruit", d.Boot(VarietyNewBinAndMeasure).Menu);

                string variety = FirstVariety;
                string bin = Device.SD + "/Data/BIN001/";
                // Kiwi bin file: u16 target, u16 empty count, then the empty fruit (fruit 1 measured)
                byte[] appdat = File.ReadAllBytes(bin + "bin.appdat");
                Assert.Equal(24, appdat.Length);
                Assert.Equal(new byte[] { 10, 0, 9, 0, 2, 0, 3, 0 }, new System.ArraySegment<byte>(appdat, 0, 8));

                AppMeasurement m = new AppMeasurement();
                m.FromBytes(File.ReadAllBytes(bin + "FRUIT001/M_001.f750dat"));
                Assert.Equal(new[] { "Brix", "DM", "Hue" }, m.PredictionNames);
                Assert.Equal("#User1 #" + variety, m.Tags);

                string[] log = File.ReadAllLines(Device.SD + "/" + variety + ".txt");
                Assert.Equal(2, log.Length);
                Assert.EndsWith("\tBrix\tDM\tHue", log[0]);

                // after a reboot: the variety again, Select Bin, the bin made before
                Assert.Equal("F75XDeviceApp.Menus.BrowseBin", d.Boot("Right", "Right", "Right", "Right", "Down", "Right").Menu);
            }
        }

        [Fact]
        public void ArchiveMovesTheVarietiesMeasurementsAndLogs()
        {
            using (Device d = new Device("CustomAppCode"))
            {
                d.Boot(VarietyNewBinAndMeasure);
                // the second variety -> Select Bin -> Create New Bin -> ID 2 -> measure
                d.Boot("Right", "Right", "Down", "Right", "Right", "Right", "Up", "Up", "Right", "Right", "Right", "Right", "Right", "Save");

                // main menu -> Archive Data -> continue -> the message after it
                d.Boot("Right", "Down", "Right", "Right", "Right");

                string archive = Directory.GetDirectories(Device.SD + "/Archive")[0];
                Assert.Equal(2, Directory.GetFiles(archive, "M_001.f750dat", SearchOption.AllDirectories).Length);
                Assert.True(File.Exists(archive + "/Red19.txt") && File.Exists(archive + "/Hayward.txt"));
                Assert.False(Directory.Exists(Device.SD + "/Data"));

                // the settings stay: the next boot goes from the splash to the main menu, no temperature prompt
                Assert.Equal("F75XDeviceApp.Menus.MainMenu", d.Boot("Right").Menu);
            }
        }

        [Fact]
        public void MeasurementOffsetIsAddedToThatModelsPredictions()
        {
            using (Device d = new Device("CustomAppCode"))
            {
                // the variety -> Options -> Measurement Offsets -> Brix: 0.00 made 1.00
                d.Boot("Right", "Right", "Right", "Down", "Right", "Down", "Down", "Down", "Right", "Right", "Up", "Right", "Right", "Right", "Right", "Right");
                d.Boot(VarietyNewBinAndMeasure);

                string variety = FirstVariety;
                Assert.Equal("1", d.Stored("KiwiApp." + variety + ".Brix.BiasCorrectionIntercept"));
                // the three models are alike but for Brix's offset
                string[] row = File.ReadAllLines(Device.SD + "/" + variety + ".txt")[1].Split('\t');
                float brix = float.Parse(row[7], System.Globalization.CultureInfo.InvariantCulture);
                float dm = float.Parse(row[8], System.Globalization.CultureInfo.InvariantCulture);
                Assert.Equal(dm + 1f, brix, 2);
            }
        }

        [Fact]
        public void FullBinsFruitScreenDrawsEachValueLeftOfItsLabel()
        {
            System.Environment.SetEnvironmentVariable("F75X_SCREEN_FRAMES", "1");
            using (Device d = new Device("CustomAppCode"))
            {
                // a new bin of 3 fruit (10 made 03), three measurements
                d.Boot("Right", "Right", "Right", "Right", "Right", "Up", "Right", "Right", "Down", "Right", "Up", "Up", "Up", "Right", "Right", "Save", "Save", "Save");
                System.Environment.SetEnvironmentVariable("F75X_SCREEN_FRAMES", null);

                // the fruit screen, before the three shutdown frames: the bin's Brix average ends at x 60, its label at 65
                string[] frames = Directory.GetFiles(d.Screens, "frame-*.png");
                System.Array.Sort(frames);
                bool drawn = false;
                using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(frames[frames.Length - 4]))
                    for (int x = 5; x < 60; x++) for (int y = 90; y < 114; y++) drawn |= b.GetPixel(x, y).R > 128;
                Assert.True(drawn);
            }
        }

        [Fact]
        public void VarietyOptionsAreStoredPerVariety()
        {
            using (Device d = new Device("CustomAppCode"))
            {
                // the variety -> Options -> Maturity Criteria: its first digit up by one
                d.Boot("Right", "Right", "Right", "Down", "Right", "Down", "Down", "Right", "Up", "Right", "Right", "Right", "Right", "Right");

                string variety = FirstVariety;
                // the variety's own default (14.5 or 16.5) made 24.5 or 26.5
                Assert.Matches("^2[46]\\.5$", d.Stored("KiwiApp." + variety + ".MaturityCriteria"));
            }
        }
    }
}
