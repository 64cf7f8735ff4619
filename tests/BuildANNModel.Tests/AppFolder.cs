/*
 * Builds a throwaway app folder for the ANN tool's tests and runs the tool's entry point on it.
 * Create writes Overview.xml, makes a SQLite AppData.mdb from the AppData.sql script, points the
 * tool's Database at it, and seeds one model with an ANNModels row and twelve spectra. Run invokes
 * the non-public static Main by reflection and returns what it printed. Both change process-wide
 * state (culture, Database's connection string, current directory, Console.Out), so Create must
 * come before Run, and the assembly attribute runs tests one at a time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BuildANNModel;
using Microsoft.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace BuildANNModel.Tests
{
    /// <summary>An app folder (Overview.xml, AppData.mdb from AppData.sql) opened through the tool's Database.</summary>
    static class AppFolder
    {
        /// <summary>
        /// One fixed ID is shared by the seeded Models, ANNModels and ModelData rows, and tests
        /// pass it to the tool as the model argument.
        /// </summary>
        public static readonly Guid ModelID = Guid.Parse("6F1C2B7A-1D2E-4C5B-9A8F-0123456789AB");

        public static string Create(int neurons)
        {
            // With en-US, the doubles joined into the SQL text below print with a '.' decimal
            // separator.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            string folder = Path.Combine(Path.GetTempPath(), "ann-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Overview.xml"), "<App><ID>" + Guid.NewGuid() + "</ID><AppBuilderDatabase>C:\\Apps\\AppData.mdb</AppBuilderDatabase></App>");
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(folder, "AppData.mdb")))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppData.sql"));
                command.ExecuteNonQuery();
            }
            Database.SetConnectionString(Path.Combine(folder, "AppData.mdb"));
            Database.ExecuteSql("INSERT INTO Models (ID, Name, Wavelengths, SpectraBinSizeNM, TypeID) VALUES (" + Database.EscapeGuid(ModelID) + ", 'Brix', '729-753', 3, 2)");
            Database.ExecuteSql("INSERT INTO ANNModels (ModelID, Decay, Neurons) VALUES (" + Database.EscapeGuid(ModelID) + ", 0.01, " + neurons + ")");
            // Twelve specimens: the first ten (k < 10) get Train = -1 and the last two get Train =
            // 0.
            for (int k = 0; k < 12; k++)
            {
                double brix = 8 + k * 0.5;
                // Nine values, one per wavelength of 729-753 at 3 nm. Each is a bump centred on w
                // = 4 that grows with brix, plus a (k*7 + w) % 5 ripple. For example, k = 0 and w
                // = 4 give 0.5 + 0.08 + 0.012 = 0.592.
                string spectra = string.Join(",", Enumerable.Range(0, 9).Select(w => (0.5 + 0.01 * brix * Math.Exp(-(w - 4) * (w - 4) / 4.0) + 0.003 * ((k * 7 + w) % 5)).ToString("R")));
                Database.ExecuteSql("INSERT INTO ModelData (ID, ModelID, Created, SpecimenID, Tags, ReferenceValue, Prediction, Train, Test, GraphColor, Spectra) VALUES (" +
                    Database.EscapeGuid(Guid.NewGuid()) + ", " + Database.EscapeGuid(ModelID) + ", '12-31-2026 23:59:58', " + (k + 1) + ", 'Lot #" + k + "', " + brix + ", 0, " + (k < 10 ? -1 : 0) + ", 0, '#FF0000', '" + spectra + "')");
            }
            return folder;
        }

        public static string Run(params string[] args)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // If Main throws, its exception surfaces wrapped in a TargetInvocationException,
                // and finally still restores the console.
                typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}
