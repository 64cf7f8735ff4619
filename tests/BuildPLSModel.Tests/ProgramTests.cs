/*
 * Runs the PLS build tool's entry point on a temporary app folder and checks three results: the
 * model written back to SQLite, the statistics files left beside the data, and the printed C#
 * model code. MakeApp creates the folder, the schema, one Models/PLSModels pair and the training
 * rows. Run invokes the entry point with folder, model ID and a mode switch while capturing
 * Console.Out, and Scalar and Db read results back. Each test instance owns one folder, which
 * Dispose deletes with its contents.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Xunit;

namespace BuildPLSModel.Tests
{
    // Runs the tool's own Main on an app folder made here: Overview.xml and AppData.mdb (SQLite, AppData.sql).
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// The model ID passed on the command line. The printed variable name drops its dashes, as
        /// the /Build test checks.
        /// </summary>
        const string Model = "aaaaaaaa-0000-0000-0000-000000000001";
        readonly string folder = Path.Combine(Path.GetTempPath(), "plsapp-" + Guid.NewGuid().ToString("N"));

        public void Dispose() { Directory.Delete(folder, true); }

        /// <summary>
        /// Opens a new connection on each call, and callers dispose it. Opening creates AppData.mdb
        /// if it doesn't exist, which MakeApp relies on.
        /// </summary>
        SqliteConnection Db()
        {
            var c = new SqliteConnection("Data Source=" + Path.Combine(folder, "AppData.mdb"));
            c.Open();
            return c;
        }

        object Scalar(string sql)
        {
            using (var c = Db()) using (var cmd = new SqliteCommand(sql, c)) return cmd.ExecuteScalar();
        }

        /// <summary>
        /// pcs becomes PrincipalComponents. A null coefficients string stores a model never built;
        /// a non-null one is stored with intercept 0.25.
        /// </summary>
        void MakeApp(string wavelengths, int pcs, string coefficients, int rows)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Overview.xml"), "<Overview><ID>" + Guid.NewGuid() + "</ID></Overview>");
            using (var c = Db())
            {
                new SqliteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppData.sql")), c).ExecuteNonQuery();
                // Both inserts run in one command and share $id. With 2 nm bins, "900-920" gives
                // 11 wavelengths, matching the 11 values per spectrum, and "900-904" gives 3.
                var m = new SqliteCommand("INSERT INTO Models (ID, Name, Wavelengths, SpectraBinSizeNM) VALUES ($id, 'Brix', $w, 2);" +
                    "INSERT INTO PLSModels (ModelID, PrincipalComponents, RegressionCoefficients, Intercept, ZMUV, MeanCentered) VALUES ($id, $pcs, $rc, $ic, 0, 1)", c);
                m.Parameters.AddWithValue("$id", Model);
                m.Parameters.AddWithValue("$w", wavelengths);
                m.Parameters.AddWithValue("$pcs", pcs);
                m.Parameters.AddWithValue("$rc", (object)coefficients ?? DBNull.Value);
                // A model never built has neither coefficients nor intercept.
                m.Parameters.AddWithValue("$ic", coefficients == null ? (object)DBNull.Value : 0.25);
                m.ExecuteNonQuery();
                // Spectra spanned by three shapes over 11 wavelengths; reference = 5 + sum 0.02 (j - 5) x_j.
                for (int i = 0; i < rows; i++)
                {
                    // Each value is 1000 plus three fixed sine shapes in j, with row-dependent
                    // amounts. Centred spectra therefore have rank at most 3, which the
                    // four-component test relies on.
                    double[] x = Enumerable.Range(0, 11).Select(j => 1000 + Enumerable.Range(0, 3).Sum(k => Math.Sin(i * (k + 1) * 1.3 + k) * 40 * Math.Sin(0.3 * j * (k + 1)))).ToArray();
                    var d = new SqliteCommand("INSERT INTO ModelData (ID, ModelID, ReferenceValue, Train, Spectra) VALUES ($id, $m, $y, 1, $s)", c);
                    d.Parameters.AddWithValue("$id", Guid.NewGuid().ToString());
                    d.Parameters.AddWithValue("$m", Model);
                    // The reference is an exact linear function of the spectrum, so a build with
                    // enough components should reproduce it.
                    d.Parameters.AddWithValue("$y", 5 + Enumerable.Range(0, 11).Sum(j => 0.02 * (j - 5) * x[j]));
                    // Invariant "R" formatting keeps the stored text round-trippable and
                    // independent of culture.
                    d.Parameters.AddWithValue("$s", string.Join(",", x.Select(v => v.ToString("R", System.Globalization.CultureInfo.InvariantCulture))));
                    d.ExecuteNonQuery();
                }
            }
        }

        string Run(params string[] args)
        {
            var output = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(output);
            // The args array is wrapped once so that Invoke passes it as Main's single string[]
            // parameter.
            try { typeof(XmlUtil).Assembly.EntryPoint.Invoke(null, new object[] { args }); }
            finally { Console.SetOut(stdout); }
            return output.ToString();
        }

        string[] StatisticsFiles()
        {
            // Only existing files are returned, in the fixed order T², loadings, scores; f[0] and
            // f[2] below depend on that order.
            return new[] { "HotellingsT2", "Loadings", "Scores" }.Select(s => Path.Combine(folder, Model + "." + s + ".bin")).Where(File.Exists).ToArray();
        }

        [Fact]
        public void BuildStoresAModelThatReproducesTheReferenceValues()
        {
            MakeApp("900-920", 3, null, 12);
            // A training row whose spectrum doesn't span the wavelengths is left out.
            Scalar("INSERT INTO ModelData (ID, ModelID, ReferenceValue, Train, Spectra) VALUES ('" + Guid.NewGuid() + "', '" + Model + "', 500, 1, '1000,1000')");
            string code = Run(folder, Model, "/Build");

            // Coefficients are stored as comma-separated text, one per wavelength.
            double[] b = ((string)Scalar("SELECT RegressionCoefficients FROM PLSModels")).Split(',').Select(double.Parse).ToArray();
            double intercept = (double)Scalar("SELECT Intercept FROM PLSModels");
            // ReferenceValue < 500 excludes the short row added above. Every other row must match
            // intercept + spectrum·b to six decimals.
            using (var c = Db())
            using (var r = new SqliteCommand("SELECT ReferenceValue, Spectra FROM ModelData WHERE ReferenceValue < 500", c).ExecuteReader())
                while (r.Read())
                    Assert.Equal(r.GetDouble(0), intercept + r.GetString(1).Split(',').Select(double.Parse).Zip(b, (x, w) => x * w).Sum(), 6);
            Assert.Equal(3, StatisticsFiles().Length);
            // Binary floats: T² (12), loadings (11 x 3), scores (12 x 3); each T² follows from its scores.
            float[][] f = StatisticsFiles().Select(p => { var d = File.ReadAllBytes(p); return Enumerable.Range(0, d.Length / 4).Select(i => BitConverter.ToSingle(d, 4 * i)).ToArray(); }).ToArray();
            Assert.Equal(new[] { 12, 33, 36 }, StatisticsFiles().Select(p => (int)new FileInfo(p).Length / 4));
            // Variance of each score column with divisor n − 1 = 11. Scores are read row-major,
            // with row i starting at float 3i.
            double[] variance = Enumerable.Range(0, 3).Select(a => Enumerable.Range(0, 12).Sum(i => (double)f[2][3 * i + a] * f[2][3 * i + a]) / 11).ToArray();
            for (int i = 0; i < 12; i++)
                Assert.Equal(f[0][i], Enumerable.Range(0, 3).Sum(a => f[2][3 * i + a] * f[2][3 * i + a] / variance[a]), 3);
            Assert.Contains("PLSModel model_aaaaaaaa000000000000000000000001 = new PLSModel();", code);
            Assert.Contains(".Intercept = " + intercept.ToString("R", System.Globalization.CultureInfo.InvariantCulture) + "f;", code);
        }

        [Fact]
        public void ComponentsTheTrainingSetCannotCarryStoreZeroCoefficients()
        {
            MakeApp("900-920", 4, null, 12); // the spectra have rank 3
            Run(folder, Model, "/Build");

            // Asking for more components than the rank gives eleven zero coefficients, a zero
            // intercept and no statistics files.
            Assert.Equal(string.Join(",", Enumerable.Repeat("0", 11)), Scalar("SELECT RegressionCoefficients FROM PLSModels"));
            Assert.Equal(0.0, Scalar("SELECT Intercept FROM PLSModels"));
            Assert.Empty(StatisticsFiles());
        }

        [Theory]
        [InlineData("1.5,2.5,-1", "{ 1.5f, 2.5f, -1f }", "0.25f")]
        [InlineData(null, "{ 1f, 1f, 1f }", "0f")]
        public void CodeOnlyPrintsTheStoredModel(string stored, string printed, string intercept)
        {
            MakeApp("900-904", 2, stored, 3);
            string code = Run(folder, Model, "/Code");

            Assert.Contains(".Wavelengths = new float[] { 900f, 902f, 904f };", code);
            Assert.Contains(".RegressionCoefficients = new float[] " + printed + ";", code);
            Assert.Contains(".Intercept = " + intercept + ";", code);
            Assert.Contains(".MeanCentering = true;", code);
            // /Code leaves ModelBuildID NULL.
            Assert.Equal(DBNull.Value, Scalar("SELECT ModelBuildID FROM PLSModels"));
        }
    }
}
