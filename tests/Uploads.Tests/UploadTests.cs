/*
 * xUnit tests that drive a Device through scripted key presses to check how measurement data and
 * the app log are archived. Each test first calls Boot with keys that record measurements and
 * snapshots the files left on Device.SD. It then calls Boot again with keys that run the archive
 * menu item, and compares the files under d.Received and the archive folders with those snapshots.
 * Files on Device.SD persist between the Boot calls made on one Device. Contents reads a folder's
 * files as sorted Base64 strings, so two folders compare equal when their file bytes match,
 * whatever the files' names or order.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Uploads.Tests
{
    /// <summary>The apps' archive with upload, from the firmware's start with scripted keys.</summary>
    public class UploadTests
    {
        // Splash -> main menu -> Measurement Options -> Select Bin -> Create New Bin -> bin 1, 10 fruit -> Save: two scans
        static readonly string[] SdkMeasure = { "Right", "Right", "Right", "Right", "Up", "Right", "Right", "Right", "Right", "Right", "Save" };
        // Splash -> main menu -> Measurement Options -> the archive item -> continue -> the message after it
        static readonly string[] SdkArchive = { "Right", "Right", "Down", "Down", "Right", "Right", "Right" };
        /// <summary>
        /// Paths built on Device.SD are read between and after Boot calls, so they point at the
        /// same files the running app writes.
        /// </summary>
        const string SdkData = Device.SD + "/Apps/UntitledApp/Data";
        const string SdkArchived = Device.SD + "/Apps/UntitledApp/Archive";
        const string SdkLog = Device.SD + "/UntitledApp_AppLog.txt";

        /// <summary>
        /// Returns one Base64 string per file matching aPattern anywhere below aFolder, sorted so
        /// that the order in which the files are enumerated does not matter.
        /// </summary>
        static string[] Contents(string aFolder, string aPattern)
        {
            // A missing folder yields an empty array, so Assert.Empty passes whether the app
            // deleted the data folder or only emptied it.
            if (!Directory.Exists(aFolder)) return new string[0];
            return Directory.GetFiles(aFolder, aPattern, SearchOption.AllDirectories).Select(f => Convert.ToBase64String(File.ReadAllBytes(f))).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void SdkArchiveUploadsMeasurementsAndLogToTheDataServerThenMovesThem()
        {
            using (Device d = new Device("SDKAppCode", "UntitledApp", "Data Server", true))
            {
                d.Boot(SdkMeasure);
                string[] measured = Contents(SdkData, "*.f750dat");
                // The log is snapshotted before archiving, so it can later be compared byte for
                // byte with the uploaded and archived copies.
                byte[] log = File.ReadAllBytes(SdkLog);
                Assert.Equal(2, measured.Length);

                d.Boot(SdkArchive);

                // Contents searches d.Received recursively, so measurements match wherever the
                // upload placed them below it.
                Assert.Equal(measured, Contents(d.Received, "*.f750dat"));
                Assert.Equal(log, File.ReadAllBytes(Path.Combine(d.Received, "F751-0001", "UntitledApp_AppLog.txt")));
                Assert.Empty(Contents(SdkData, "*"));
                // Single throws unless the archive step created exactly one subfolder.
                string archived = Directory.GetDirectories(SdkArchived).Single();
                Assert.Equal(measured, Contents(archived, "*.f750dat"));
                Assert.Equal(log, File.ReadAllBytes(Path.Combine(archived, "UntitledApp_AppLog.txt")));
            }
        }

        [Fact]
        public void SdkArchiveSendsEachMeasurementToFruitMapsThenMovesThem()
        {
            using (Device d = new Device("SDKAppCode", "UntitledApp", "FruitMaps.com", true))
            {
                d.Boot(SdkMeasure);

                d.Boot(SdkArchive);

                // Each measurement is expected to arrive as its own file in the fruitmaps folder,
                // giving two files for the two scans.
                string[] json = Directory.GetFiles(Path.Combine(d.Received, "fruitmaps")).Select(File.ReadAllText).ToArray();
                Assert.Equal(2, json.Length);
                foreach (string j in json)
                {
                    Assert.StartsWith("{ \"DeviceId\":\"F751-0001\", \"Date\":\"", j);
                    // The doubled backslashes in the C# literal stand for JSON-escaped
                    // backslashes, so the lot is BIN001\FRUIT001\SIDE001 written as a JSON string.
                    Assert.Contains("\"Lot\":\"BIN001\\\\FRUIT001\\\\SIDE001\", \"Data\":{\"Value0\":{ \"ReferenceValue\":\"Dry Matter\", \"Prediction\":", j);
                }
                Assert.Empty(Contents(SdkData, "*"));
                Assert.Equal(2, Directory.GetFiles(SdkArchived, "*.f750dat", SearchOption.AllDirectories).Length);
            }
        }

        [Theory]
        [InlineData("Data Server")]
        [InlineData("FruitMaps.com")]
        public void WithTheServerDownTheDataIsNotUploadedAndKept(string aArchiveAction)
        {
            using (Device d = new Device("SDKAppCode", "UntitledApp", aArchiveAction, false))
            {
                d.Boot(SdkMeasure);
                string[] measured = Contents(SdkData, "*.f750dat");

                d.Boot(SdkArchive);

                Assert.Equal(measured, Contents(SdkData, "*.f750dat"));
                Assert.True(File.Exists(SdkLog));
                // The archive folder must not even be created when the upload fails.
                Assert.False(Directory.Exists(SdkArchived));
            }
        }

        [Fact]
        public void WithFruitMapsDownTheDataIsKeptAndItsGrownLogArrivesWholeNextTime()
        {
            using (Device d = new Device("SDKAppCode", "UntitledApp", "FruitMaps.com and Data Server", true))
            {
                // Points fruitmaps.com at loopback port 1, so the FruitMaps send fails while the
                // Data Server upload still runs; the variable stays set in the process after this
                // test.
                Environment.SetEnvironmentVariable("F75X_HOSTS", "fruitmaps.com=127.0.0.1:1");
                d.Boot(SdkMeasure);

                d.Boot(SdkArchive);

                // Because one destination failed, both measurements stay in the data folder and
                // nothing is archived.
                Assert.Equal(2, Contents(SdkData, "*.f750dat").Length);
                Assert.False(Directory.Exists(SdkArchived));

                // the fruit's second side grows the log; the next archive sends it whole
                d.Boot("Right", "Right", "Right", "Down", "Right", "Save");
                d.Boot(SdkArchive);
                // Compares against the current log on SD, which the second side's scan has grown,
                // so the received copy must hold the whole file and not only the part added since
                // the first attempt.
                Assert.Equal(File.ReadAllBytes(SdkLog), File.ReadAllBytes(Path.Combine(d.Received, "F751-0001", "UntitledApp_AppLog.txt")));
            }
        }

        [Fact]
        public void KiwiArchiveUploadsToTheDataServerThenMovesTheDataAndLog()
        {
            using (Device d = new Device("CustomAppCode", "KiwiApp", "Data Server", true))
            {
                // Splash -> main menu -> the first variety -> Select Bin -> Create New Bin -> bin 1, 10 fruit -> Save
                d.Boot("Right", "Right", "Right", "Right", "Right", "Up", "Right", "Right", "Right", "Right", "Right", "Save");
                string[] measured = Contents(Device.SD + "/Data", "*.f750dat");
                byte[] log = File.ReadAllBytes(Device.SD + "/Red19.txt");
                // This key sequence records one measurement, not two.
                Assert.Single(measured);

                // main menu -> Archive Data -> continue -> the message after it
                d.Boot("Right", "Down", "Right", "Right", "Right");

                Assert.Equal(measured, Contents(d.Received, "*.f750dat"));
                Assert.Equal(log, File.ReadAllBytes(Path.Combine(d.Received, "F751-0001", "Red19.txt")));
                // Only the app's own log may arrive as a .txt file in the device's folder.
                Assert.Equal(new[] { "Red19.txt" }, Directory.GetFiles(Path.Combine(d.Received, "F751-0001"), "*.txt").Select(Path.GetFileName));
                string archived = Directory.GetDirectories(Device.SD + "/Archive").Single();
                Assert.Equal(measured, Contents(archived, "*.f750dat"));
                Assert.Equal(log, File.ReadAllBytes(Path.Combine(archived, "Red19.txt")));
            }
        }

        [Fact]
        public void SynolinArchiveUploadsMeasurementsAndLogToTheDataServerThenMovesThem()
        {
            using (Device d = new Device("SynolinApp", "SynolinApp v1.0", "", true))
            {
                // Each Save records one measurement, giving the two files checked below.
                d.Boot("Save", "Save");
                string data = Device.SD + "/Apps/SynolinApp/Data";
                string[] measured = Contents(data, "*.f750dat");
                byte[] log = File.ReadAllBytes(Device.SD + "/SynolinAppLog.txt");
                Assert.Equal(2, measured.Length);

                // Splash -> main menu -> Measurement Options: the lot prompt, accepted past its 19
                // characters -> Archive Measurements -> the message after it
                d.Boot(new[] { "Right", "Right" }.Concat(Enumerable.Repeat("Right", 20)).Concat(new[] { "Down", "Down", "Down", "Right", "Right" }).ToArray());

                Assert.Equal(measured, Contents(d.Received, "*.f750dat"));
                Assert.Equal(log, File.ReadAllBytes(Path.Combine(d.Received, "F751-0001", "SynolinAppLog.txt")));
                Assert.Empty(Contents(data, "*"));
                // This app archives below Device.SD + "/Archive"; the recursive search covers any
                // subfolder it creates.
                Assert.Equal(measured, Contents(Device.SD + "/Archive", "*.f750dat"));
            }
        }
    }
}
