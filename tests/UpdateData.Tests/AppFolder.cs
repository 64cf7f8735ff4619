/*
 * Builds a temporary app folder for the UpdateData program and fills it with data: an Overview.xml
 * holding the app ID, an SQLite AppData.mdb created from the AppData.sql script plus one Models
 * row, and an empty SourceData directory. Measure produces measurements whose spectra and
 * prediction come from the app's PLS model, Bytes serializes one with its ToStream, AddRow inserts
 * a ModelData row pointing at a file, Base64 text or stored spectra, and Run calls the program's
 * non-public Main by reflection. Create must run first, because it points Database at the new
 * file; Model is one static instance shared by every call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DeviceDataLibraryV2;
using F75XDeviceApp;
using Microsoft.Data.Sqlite;
using UpdateData;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace UpdateData.Tests
{
    /// <summary>An app folder (Overview.xml, AppData.mdb from AppData.sql, SourceData\) for the device app's one model.</summary>
    static class AppFolder
    {
        // The SDK app and its one model (F75XDeviceApp's generated code).
        public static readonly Guid AppID = Program.CurrentAppID = Guid.Parse("8c59f74a-ea3f-43b6-b45f-41dac079932d");
        /// <summary>
        /// Must match the Models row Create inserts and the ModelID that AddRow writes.
        /// </summary>
        public static readonly Guid ModelID = Guid.Parse("f0c1e4fa-a187-4ee6-8a6c-2d0de5102adf");
        /// <summary>
        /// Measure leaves its spectra and prediction on this shared instance, and tests read them
        /// from it right after each call.
        /// </summary>
        public static readonly PLSModel Model = (PLSModel)F75XAppBuilder.GetModels()[0];

        static AppFolder()
        {
            // The generated model's coefficients are all zero; give it some so predictions differ.
            Model.RegressionCoefficients = Enumerable.Range(0, 83).Select(i => 0.5f - 0.01f * i).ToArray();
            Model.Intercept = 10f;
        }

        public static string Create()
        {
            // en-US gives a dot decimal point, so floats such as -37.78 and 1.5 are written and
            // parsed as the tests expect.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            string folder = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "SourceData"));
            File.WriteAllText(Path.Combine(folder, "Overview.xml"), "<App><ID>" + AppID + "</ID><AppBuilderDatabase>C:\\Apps\\AppData.mdb</AppBuilderDatabase></App>");
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(folder, "AppData.mdb")))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // The script from the test output directory builds the schema, and the model row
                // takes wavelengths 729 to 975 in 3 nm bins: (975 − 729) / 3 + 1 = 83 points, the
                // same count as the coefficients.
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppData.sql")) +
                    "INSERT INTO Models (ID, Name, Wavelengths, SpectraBinSizeNM, TypeID) VALUES ('" + ModelID + "', 'Untitled Model', '729-975', 3, 1);";
                command.ExecuteNonQuery();
            }
            // Later Database calls in the tests and in the program read this folder's database.
            Database.SetConnectionString(Path.Combine(folder, "AppData.mdb"));
            return folder;
        }

        /// <summary>A measurement as the device saves it, with the prediction the device showed.</summary>
        public static AppMeasurement Measure(int seed)
        {
            // Each spectrum has 256 pixels; the reference falls linearly from 30000, the darks are
            // flat at 1000, and the specimen is a sine around 9000 whose frequency depends on
            // seed, so different seeds give different spectra and predictions.
            var m = new AppMeasurement
            {
                MeasurementID = Guid.NewGuid(), DeviceID = "F751-0042", Lot = "\\BIN001\\FRUIT00" + seed, Tags = "#User1",
                Timestamp = new DateTime(2026, 3, 5, 14, 7, 9), Latitude = -37.78f, Longitude = 175.28f,
                WavelengthInterpolationC0 = 600f, WavelengthInterpolationC1 = 1.8f, SampleIntegrationTime = 100f, ReferenceIntegrationTime = 50f,
                LightReferenceSpectra = Enumerable.Range(0, 256).Select(p => 30000f - 20f * p).ToArray(),
                LightSpecimenSpectra = Enumerable.Range(0, 256).Select(p => 9000f + 3000f * (float)Math.Sin(p * (0.05 + 0.02 * seed))).ToArray(),
                DarkReferenceSpectra = Enumerable.Repeat(1000f, 256).ToArray(),
                DarkSpecimenSpectra = Enumerable.Repeat(1000f, 256).ToArray(),
            };
            m.Models = new Common.Model[] { Model };
            // BuildSpectra must come before SetPrediction; the model's resulting name and value
            // are then copied onto the measurement as the prediction it carries.
            Model.BuildSpectra(m);
            Model.SetPrediction(m);
            m.PredictionNames = new[] { Model.PredictionName };
            m.PredictionValues = new[] { Model.PredictionValue };
            return m;
        }

        public static byte[] Bytes(AppMeasurement aMeasurement)
        {
            var stream = new MemoryStream();
            aMeasurement.ToStream(stream);
            return stream.ToArray();
        }

        public static Guid AddRow(string folder, int specimenID, string sourceData, string spectra = null, bool test = false)
        {
            Guid id = Guid.NewGuid();
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(folder, "AppData.mdb")))
            {
                connection.Open();
                // Each row gets the tag 'Lot #1', Train 1 and a reference value of 10 + specimenID
                // (specimen 1 gives 11), which the training-set file checks rely on; null source
                // data or spectra are stored as SQL NULL.
                var command = new SqliteCommand("INSERT INTO ModelData (ID, ModelID, SpecimenID, Tags, ReferenceValue, Train, Test, SourceData, Spectra) VALUES ($id, $model, $specimen, 'Lot #1', $reference, 1, $test, $source, $spectra)", connection);
                command.Parameters.AddWithValue("$id", id.ToString());
                command.Parameters.AddWithValue("$model", ModelID.ToString());
                command.Parameters.AddWithValue("$specimen", specimenID);
                command.Parameters.AddWithValue("$reference", 10.0 + specimenID);
                command.Parameters.AddWithValue("$test", test ? 1 : 0);
                command.Parameters.AddWithValue("$source", (object)sourceData ?? DBNull.Value);
                command.Parameters.AddWithValue("$spectra", (object)spectra ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
            return id;
        }

        public static void Run(params string[] args)
        {
            // Main is non-public and static, and takes the whole string array as its one argument,
            // hence the object[] wrapper.
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        }
    }
}
