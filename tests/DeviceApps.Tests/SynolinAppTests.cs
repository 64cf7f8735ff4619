using System.Collections.Generic;
using System.IO;
using Xunit;

namespace DeviceApps.Tests
{
    /// <summary>SynolinApp and ModelBuildingApp, from the firmware's start with scripted keys.</summary>
    public class SynolinAppTests
    {
        static string[] Keys(int aRights, params string[] aThen)
        {
            List<string> keys = new List<string>();
            for (int i = 0; i < aRights; i++) keys.Add("Right");
            keys.AddRange(aThen);
            return keys.ToArray();
        }

        [Fact]
        public void MeasurementsFillALotThenMoveToTheNextByTheIncrementationLogic()
        {
            using (Device d = new Device("SynolinApp"))
            {
                // splash, main menu, Measurement Options: the lot prompt; \Group001\Sample001 kept (19
                // characters and the blank), back to the main menu, then four measurements (the
                // lamp warms up for a second without a screen update)
                d.KeyDelayMs = 1200;
                d.Boot(Keys(3 + 20, "Left", "Save", "Save", "Save", "Save"));

                // three measurements a sample (Maximums { 5, 3 })
                string data = Device.SD + "/Apps/SynolinApp/Data/Group001/";
                Assert.Equal(3, Directory.GetFiles(data + "Sample001", "*.f750dat").Length);
                Assert.Equal(1, Directory.GetFiles(data + "Sample002", "*.f750dat").Length);
                string[] log = File.ReadAllLines(Device.SD + "/SynolinAppLog.txt");
                Assert.Equal(5, log.Length);
                Assert.StartsWith("\\Group001\\Sample002\t", log[4]);
                Assert.Equal(log[0].Split('\t').Length, log[4].Split('\t').Length);
            }
        }

        [Fact]
        public void DeletingABrowsedMeasurementRemovesItsFileAndLogEntry()
        {
            using (Device d = new Device("SynolinApp"))
            {
                d.KeyDelayMs = 600;
                d.Boot(Keys(3 + 20, "Left", "Save"));
                d.KeyDelayMs = 20;
                string lot = Device.SD + "/Apps/SynolinApp/Data/Group001/Sample001";
                Assert.Single(Directory.GetFiles(lot, "*.f750dat"));

                // main menu -> Browse Measurements -> Group001 -> Sample001 -> the measurement: its
                // menu -> Delete Measurement
                d.Boot("Right", "Down", "Right", "Right", "Right", "Right", "Right");

                Assert.False(Directory.Exists(lot));
                Assert.Single(File.ReadAllLines(Device.SD + "/SynolinAppLog.txt"));
            }
        }

        [Fact]
        public void AMovedMeasurementBelongsToItsNewLot()
        {
            using (Device d = new Device("SynolinApp"))
            {
                d.KeyDelayMs = 1200;
                d.Boot(Keys(3 + 20, "Left", "Save", "Save"));
                d.KeyDelayMs = 20;

                // Browse Measurements -> Group001 -> Sample001 -> the second measurement: its menu
                // -> Move Measurement -> Edit Lot Manually: Sample001 made Sample002
                List<string> keys = new List<string>(Keys(1, "Down", "Right", "Right", "Right", "Right", "Down"));
                keys.AddRange(Keys(1 + 18, "Up", "Right", "Right"));
                Run r = d.Boot(keys.ToArray());

                string data = Device.SD + "/Apps/SynolinApp/Data/Group001/";
                Assert.Equal("M_002.f750dat", r.CurrentFile);
                F75XDeviceApp.AppMeasurement m = new F75XDeviceApp.AppMeasurement();
                m.FromBytes(File.ReadAllBytes(data + "Sample002/M_002.f750dat"));
                Assert.Equal("\\Group001\\Sample002", m.Lot);
                Assert.Equal(1, Core.Utils.LotUtils.GetStats(data + "Sample001", 0).RecordCount);
                Assert.Equal(1, Core.Utils.LotUtils.GetStats(data + "Sample002", 0).RecordCount);
            }
        }

        [Fact]
        public void ModelBuildingAppMeasuresIntoTheLotEnteredByHand()
        {
            using (Device d = new Device("ModelBuildingApp"))
            {
                // splash, main menu, Measurement Options, Default Lot, Edit Lot Manually: the lot kept
                d.KeyDelayMs = 600;
                d.Boot(Keys(4 + 20, "Left", "Save"));

                Assert.Single(Directory.GetFiles(Device.SD + "/Apps/ModelBuildingApp/Data/Group001/Sample001", "*.f750dat"));
                string[] log = File.ReadAllLines(Device.SD + "/ModelBuildingAppLog.txt");
                Assert.Equal(2, log.Length);
                Assert.Equal(log[0].Split('\t').Length, log[1].Split('\t').Length);
            }
        }

        [Theory]
        [InlineData("SynolinApp", 3)]
        [InlineData("ModelBuildingApp", 4)]
        public void ALotLevelWithoutDigitsStartsAtOne(string aApp, int aRightsToTheLot)
        {
            using (Device d = new Device(aApp))
            {
                Directory.CreateDirectory(Device.SD + "/Settings");
                File.WriteAllText(Device.SD + "/Settings/DefaultLot.txt", "\\Group\\Sample");
                // the lot prompt: \Group\Sample kept (13 characters and the blank), then a measurement
                d.KeyDelayMs = 1200;
                d.Boot(Keys(aRightsToTheLot + 14, "Left", "Save"));

                Assert.Single(Directory.GetFiles(Device.SD + "/Apps/" + aApp + "/Data/Group001/Sample001", "*.f750dat"));
            }
        }
    }
}
