/*
 * Runs the UpdateData program end to end on a new app folder and checks what it writes: rebuilt
 * spectra and metadata in ModelData rows, the binary training-set file, predictions, and the
 * ModelPerformance row. xUnit makes a new instance per test, so the field initializer gives each
 * test its own folder and Dispose deletes it. Rows are read back through Database, which
 * AppFolder.Create pointed at that folder's database.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using F75XDeviceApp;
using Xunit;

namespace UpdateData.Tests
{
    public class UpdateDataTests : IDisposable
    {
        readonly string folder = AppFolder.Create();

        public void Dispose() { Directory.Delete(folder, true); }

        static DataRow Row(Guid aID)
        {
            // Rows[0] throws when no row has the ID.
            return Database.ExecuteSelectSQL("SELECT * FROM ModelData WHERE ID = " + Database.EscapeGuid(aID)).Rows[0];
        }

        static float[] Floats(object aText)
        {
            // The Spectra column is comma-separated float text, parsed in the en-US culture Create
            // set.
            return ((string)aText).Split(',').Select(float.Parse).ToArray();
        }

        [Fact]
        public void RebuildsSpectraFromFilesAndBase64AndWritesTrainingSet()
        {
            AppMeasurement a = AppFolder.Measure(1);
            // The next Measure overwrites Model.Spectra, so each measurement's spectra are cloned
            // straight after it.
            float[] spectraA = (float[])AppFolder.Model.Spectra.Clone();
            AppMeasurement b = AppFolder.Measure(2);
            float[] spectraB = (float[])AppFolder.Model.Spectra.Clone();
            File.WriteAllBytes(Path.Combine(folder, "SourceData", "a.f750dat"), AppFolder.Bytes(a));
            // Row A names a file in SourceData, row B carries the measurement itself as Base64,
            // and row 3 has only stored spectra.
            Guid rowA = AppFolder.AddRow(folder, 1, "a.f750dat");
            Guid rowB = AppFolder.AddRow(folder, 2, Convert.ToBase64String(AppFolder.Bytes(b)));
            AppFolder.AddRow(folder, 3, null, "1.5,2.5");
            // Stored spectra that don't parse leave the row out, its reference value too.
            AppFolder.AddRow(folder, 4, null, "1.5,none");

            AppFolder.Run(folder);
            // A rebuild refreshes the spectra only: the tags are not appended twice.
            AppFolder.Run(folder, AppFolder.ModelID.ToString());

            DataRow row = Row(rowA);
            Assert.Equal(spectraA, Floats(row["Spectra"]));
            Assert.Equal("Lot #1 #User1 #Latitude=-37.78 #Longitude=175.28", row["Tags"]);
            Assert.Equal(new object[] { a.MeasurementID, "F751-0042", a.Lot, a.Timestamp }, new[] { row["SourceDataID"], row["DeviceID"], row["Lots"], row["Created"] });
            Assert.IsType<DateTime>(row["SpectraBuildTimestamp"]);
            row = Row(rowB);
            Assert.Equal(spectraB, Floats(row["Spectra"]));
            // The Base64 row's SourceData becomes a file named after the row ID, holding the same
            // bytes as the measurement.
            Assert.Equal(rowB + ".f750dat", row["SourceData"]);
            Assert.Equal(AppFolder.Bytes(b), File.ReadAllBytes(Path.Combine(folder, "SourceData", rowB + ".f750dat")));

            // Count, reference values, then the spectra in SpecimenID order; rows without source data give their stored spectra.
            using (var file = new BinaryReader(File.OpenRead(Path.Combine(folder, AppFolder.ModelID + ".F75XTrainingSetData.bin"))))
            {
                // Three rows remain, specimen 4 being dropped; after the 4-byte count come the
                // reference values 11, 12, 13 and then each row's floats.
                Assert.Equal(3, file.ReadInt32());
                // Every remaining 4-byte group is read as one float.
                float[] values = Enumerable.Range(0, (int)(file.BaseStream.Length - 4) / 4).Select(i => file.ReadSingle()).ToArray();
                Assert.Equal(new[] { 11f, 12f, 13f }.Concat(spectraA).Concat(spectraB).Concat(new[] { 1.5f, 2.5f }), values);
            }
        }

        [Fact]
        public void PredictsWhatTheDeviceShowedAndKeepsOnePerformanceRow()
        {
            AppMeasurement a = AppFolder.Measure(3);
            AppMeasurement b = AppFolder.Measure(4);
            File.WriteAllBytes(Path.Combine(folder, "SourceData", "a.f750dat"), AppFolder.Bytes(a));
            Guid rowA = AppFolder.AddRow(folder, 1, "a.f750dat");
            // A test row without source data is scored from its stored spectra.
            Guid rowB = AppFolder.AddRow(folder, 2, null, string.Join(",", AppFolder.Model.Spectra), true);

            AppFolder.Run(folder);
            AppFolder.Run(folder);

            // Seeds 3 and 4 must give different predictions, or the two checks below could not
            // tell the rows apart.
            Assert.NotEqual(a.PredictionValues[0], b.PredictionValues[0]);
            Assert.Equal((double)a.PredictionValues[0], Row(rowA)["Prediction"]);
            Assert.Equal((double)b.PredictionValues[0], Row(rowB)["Prediction"]);
            // The program ran twice, yet the model has a single performance row.
            Assert.Single(Database.ExecuteSelectSQL("SELECT * FROM ModelPerformance WHERE ModelID = " + Database.EscapeGuid(AppFolder.ModelID)).Rows);
        }

        [Fact]
        public void UnreadableMeasurementLeavesTrainAndTestWithZeroSpectrum()
        {
            // Only the first 60 bytes of the measurement are written, so the file can't be read as
            // a measurement.
            File.WriteAllBytes(Path.Combine(folder, "SourceData", "bad.f750dat"), AppFolder.Bytes(AppFolder.Measure(5)).Take(60).ToArray());
            Guid id = AppFolder.AddRow(folder, 2, "bad.f750dat", null, true);
            // A file that is gone (its name isn't Base64) is skipped, and the rows after it are still done.
            Guid gone = AppFolder.AddRow(folder, 1, "gone.f750dat", null, true);

            AppFolder.Run(folder);

            Assert.Equal(DBNull.Value, Row(gone)["Prediction"]);
            DataRow row = Row(id);
            // The unreadable row is taken out of both training and testing, gets no prediction,
            // and its spectra become 83 zeros.
            Assert.Equal(new object[] { false, false, DBNull.Value }, new[] { row["Train"], row["Test"], row["Prediction"] });
            Assert.Equal(new float[83], Floats(row["Spectra"]));
            // The file holds only its 4-byte count, with no reference values or spectra.
            Assert.Equal(4, new FileInfo(Path.Combine(folder, AppFolder.ModelID + ".F75XTrainingSetData.bin")).Length);
        }
    }
}
