/*
 * Trains a single-response PLS model from stored spectra, then prints C# source that recreates it.
 * Main reads the application ID and database location from Overview.xml in args[0], points
 * Database at that database, and configures NMath. The application ID must be set before
 * SetConnectionString, because that call uses it to select the SQL Server database. For each
 * matching PLSModels row, BuildModel trains through PLSUtils.Build and writes coefficients and
 * intercept back to PLSModels, with statistics files going to the app folder. BuildGeneratedCode
 * then reads those stored values back and produces the initializer statements that Main writes to
 * standard output.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Sql;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;
using System.Linq;

namespace BuildPLSModel
{
    class Program
    {
        /// <summary>
        /// Set from the &lt;ID&gt; tag of Overview.xml in Main. Database.SetConnectionString reads
        /// it to pick the SQL Server database, so it must be assigned before that call.
        /// </summary>
        public static Guid CurrentAppID = Guid.Empty;

        /// <summary>
        /// The folder given as args[0]. SaveStatistics writes the model's .bin files here.
        /// </summary>
        public static string AppFolder = "";
        public static string CurrentFolder = "";

        /// <summary>
        /// Expects args[0] as the application folder, args[1] as a model ID and an optional
        /// args[2]. With two arguments, or with "/Build" as the third, each model is retrained
        /// before its code is generated; any other third argument only regenerates code.
        /// </summary>
        static void Main(string[] args)
        {
            // Fixes number formatting to en-US, so decimals carry a period in the SQL built below,
            // in the emitted float literals and in the DateTime.Parse used for BuildDate.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            string overview = System.IO.Path.Combine(args[0], "Overview.xml");
            string prefix = "<ID>";
            string suffix = "</ID>";

            // A missing <ID> tag falls back to the empty Guid's text. Any other text between the
            // tags that is not a Guid makes Guid.Parse throw.
            Program.CurrentAppID = Guid.Parse(XmlUtil.ReadValue(overview, prefix, suffix, Guid.Empty.ToString()));

            CurrentFolder = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            AppFolder = args[0];

            var connString = XmlUtil.ReadValue(overview, "<AppBuilderDatabase>", "</AppBuilderDatabase>", Path.Combine(args[0], "AppData.mdb"));

            // Anything containing AppData.mdb, including the default from the line above, is
            // replaced by the AppData.mdb inside args[0]. Any other value is passed through and
            // later treated as a SQL Server connection string.
            if (connString.Contains("AppData.mdb"))
            {
                connString = System.IO.Path.Combine(args[0], "AppData.mdb"); 
            }

            Database.SetConnectionString(connString);

            // The license key and the native library folder go into both NMath's configuration and
            // the environment, and this must happen before PLSUtils.Build first uses NMath.
            NMathConfiguration.LicenseKey = Properties.Settings.Default.Key;
            System.Environment.SetEnvironmentVariable("NMATH_LICENSE_KEY", NMathConfiguration.LicenseKey);

            // Combining a single path just returns it, so this is the full path of the running
            // assembly's directory.
            NMathConfiguration.NativeLocation = Path.GetFullPath(Path.Combine(new string[]{ Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) }));
            System.Environment.SetEnvironmentVariable("NMATH_NATIVE_LOCATION", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

            // args[1] must parse as a Guid. If no row matches, nothing is built and nothing is
            // printed.
            string sql = "SELECT * from PLSModels WHERE ModelID = " + Database.EscapeGuid(Guid.Parse(args[1]));

            DataTable rows = Database.ExecuteSelectSQL(sql);

            StringBuilder generatedCode = new StringBuilder(); 

            foreach (DataRow row in rows.Rows)
            {
                Guid modelID = (Guid)row["ModelID"];

                if (args.Length != 3 || args[2].Equals("/Build"))
                {
                    BuildModel(modelID);
                }
                // Code is generated from the database after the optional build, so it reflects the
                // coefficients that were just stored.
                generatedCode.Append(BuildGeneratedCode(modelID));
            }
            
            Console.Write(generatedCode.ToString());

        }
        
        /// <summary>
        /// Reads the component count, the wavelength grid and the training rows, then trains
        /// through PLSUtils.Build. It writes BuildID, PCs, coefficients and intercept back to the
        /// PLSModels row, and writes statistics files only when training succeeds.
        /// </summary>
        static void BuildModel(Guid aModelID)
        {
            string pcsSql = "SELECT PrincipalComponents from PLSModels Where " +
                " ModelID = " + Database.EscapeGuid(aModelID);

            // A null or non-numeric PrincipalComponents value comes back as 0 from
            // ExecuteSqlScalar.
            int pcs = Database.ExecuteSqlScalar(pcsSql);

            string modelSql = "SELECT * from Models Where " +
                " ID = " + Database.EscapeGuid(aModelID);

            DataTable tbl = Database.ExecuteSelectSQL(modelSql);

            float[] wavelengths = new float[0];

            // Expands the Models row's wavelength spec into one value per bin; for example,
            // "400-402" with bin 1 gives 400, 401, 402. Its length is the spectrum length every
            // training row must match. Rows[0] requires a Models row for this ID.
            wavelengths = SpectraUtils.SplitWavelengths((string)tbl.Rows[0]["Wavelengths"], (float)tbl.Rows[0]["SpectraBinSizeNM"]);

            List<double> t = new List<double>();
            List<double[]> x = new List<double[]>();
            
            // Only rows flagged for training that also have a reference value become samples.
            // BooleanTrue is -1 on Access and 1 on SQL Server.
            string tdataSQL = "SELECT ReferenceValue, Spectra from ModelData Where " +
                " Train = " + Database.BooleanTrue +
                " AND " +
                " ReferenceValue Is Not Null" +
                " AND " +
                " ModelID = " + Database.EscapeGuid(aModelID);

            DataTable tdata = Database.ExecuteSelectSQL(tdataSQL);

            // A row whose spectrum has the wrong length is left out, with its reference value, so
            // the matrix stays rectangular and t and x stay the same length.
            double[] zeroSpectrum = new double[wavelengths.Length];

            foreach (DataRow row in tdata.Rows)
            {
                // Unparsable entries become 0 instead of shortening the spectrum, so only a wrong
                // number of commas excludes a row.
                double[] spectrum = StringUtils.ToDoubles(((string)row["Spectra"]).Split(','));

                if (spectrum.Length == zeroSpectrum.Length)
                {
                    t.Add((double)row["ReferenceValue"]);
                    x.Add(spectrum); 
                }
            }

            // Build reads aSpectra[0], so at least one row must have passed the length check.
            var model = PLSUtils.Build(t, x, pcs);
            model.ID = aModelID;

            // On failure the row gets zero coefficients, one per wavelength, and an intercept of
            // 0, so generated code still has arrays of matching length. No statistics files are
            // written.
            if (!model.Success)
            {
                string query = "UPDATE  PLSModels SET " +  
                    " ModelBuildID = " + Database.EscapeGuid(model.BuildID) + ", " +
                    " PrincipalComponents = " + model.PCs + ", " +
                    "  RegressionCoefficients = '" + string.Join<double>(",", zeroSpectrum) + "', " +
                    " Intercept = 0" +
                    " WHERE " +
                    " ModelID = " + Database.EscapeGuid(aModelID);

                Database.ExecuteSql(query);

                return; 
            }

            // Numbers are concatenated under the en-US culture set in Main, so they use a period
            // as the decimal separator.
            string updatemodel = "UPDATE  PLSModels SET " +
                " ModelBuildID = " + Database.EscapeGuid(model.BuildID) + ", " +
                " PrincipalComponents = " + model.PCs + ", " +
                "  RegressionCoefficients = '" + string.Join<double>(",", model.RegressionCoefficients.ToArray()) + "', " +
                " Intercept = " + model.Intercept +
                " WHERE " +
                " ModelID = " + Database.EscapeGuid(aModelID);

            Database.ExecuteSql(updatemodel);

            SaveStatistics(model, AppFolder);
        }

        /// <summary>
        /// Returns indented C# statements that construct a PLSModel named model_ followed by the ID
        /// without hyphens, and set its fields from the Models and PLSModels rows. Both rows must
        /// exist, because Rows[0] is read from each.
        /// </summary>
        public static string BuildGeneratedCode(Guid aModelID)
        {
            StringBuilder sb = new StringBuilder();

            string sql = "SELECT ID, Name, Wavelengths, SpectraBinSizeNM FROM Models WHERE ID = " + Database.EscapeGuid(aModelID);
            DataTable models = Database.ExecuteSelectSQL(sql);

            sql = "SELECT * FROM PLSModels WHERE ModelID = " + Database.EscapeGuid(aModelID);
            DataTable plsModels = Database.ExecuteSelectSQL(sql);

            DataRow row = models.Rows[0];

            float[] wavelengths = new float[0];

            wavelengths = SpectraUtils.SplitWavelengths((string)row["Wavelengths"], (float)row["SpectraBinSizeNM"]);

            DataRow plsModelRow = plsModels.Rows[0];

            string[] wValues = new string[0];

            string regCoeffString = "";

            // Without stored coefficients every wavelength gets 1f; for example, three wavelengths
            // give "1f, 1f, 1f", so the emitted array still matches Wavelengths.
            if (plsModelRow["RegressionCoefficients"] == DBNull.Value || (string)plsModelRow["RegressionCoefficients"] == string.Empty)
            {
                wValues = new string[wavelengths.Count()];
                for (int i = 0; i < wavelengths.Length; i++)
                {
                    regCoeffString += 1 + "f";
                    if (i < wValues.Length - 1)
                    {
                        regCoeffString += ", ";
                    }
                }
            }
            else
            {
                regCoeffString = (string)plsModelRow["RegressionCoefficients"];
                
                // Stored text such as "0.5,-1.2" becomes "0.5f, -1.2f", which is valid inside a
                // float array initializer.
                wValues = regCoeffString.Split(',');
                
                regCoeffString = string.Join(", ",
                                wValues.ToArray<string>()
                                    .Select(b => b + "f"));
            }

            string modelName = "model_" + aModelID.ToString().Replace("-", ""); 

            sb.AppendLine("      " + "PLSModel " + modelName + " = new PLSModel();");
            sb.AppendLine("      " + modelName + ".BuildDate = new DateTime(" + (DateTime.Now.Ticks - DateTime.Parse("01/01/1601 00:00:00").Ticks) + ");");
            
            string IDString = "";

            // Writes the ID as its ToByteArray bytes in hex, such as 0x1A. The new Guid(byte[])
            // call in the emitted code rebuilds the same Guid from them.
            IDString = string.Join(", ", ((Guid)row["ID"]).ToByteArray()
                                .Select(x => "0x" + x.ToString("X2"))
                                .ToArray());


            sb.AppendLine("      " + modelName + ".ID = new Guid(new byte[] { " + IDString + "});");

            sb.AppendLine("      " + modelName + ".Name = \"" + (string)row["Name"] + "\";");

            sb.AppendLine("      " + modelName + ".PredictionName = \"" + (string)row["Name"] + "\";");

            sb.AppendLine("      " + modelName + ".Wavelengths = new float[] { " + string.Join(", ", wavelengths.ToArray().Select(b => b + "f")) + " };");
            sb.AppendLine("      " + modelName + ".RegressionCoefficients = new float[] { " + regCoeffString + " };");
            // A model never built has no intercept yet, and 0 is emitted for it.
            sb.AppendLine("      " + modelName + ".Intercept = " + (plsModelRow["Intercept"] == DBNull.Value ? 0 : plsModelRow["Intercept"]) + "f;");

            // Both paths are emitted as string concatenations, so Environment.SettingsFolder is
            // resolved where the generated code runs, not here.
            sb.AppendLine("      " + modelName + ".TrainingDataStatsFile = Environment.SettingsFolder + \"" + (Guid)row["ID"] + ".TrainingSetStats.txt\";");

            sb.AppendLine("      " + modelName + ".TrainingDataFilePath = Environment.SettingsFolder + \"" + ((Guid)row["ID"]).ToString() + ".F75XTrainingSetData.bin\";");

            // ZMUV is checked first, so when both flags are true only ZMUV is emitted. A null
            // column counts as false.
            if (plsModelRow["ZMUV"].GetType() != typeof(DBNull) && (bool)plsModelRow["ZMUV"])
            {
                sb.AppendLine("      " + modelName + ".ZMUV = true;");
            }
            else if (plsModelRow["MeanCentered"].GetType() != typeof(DBNull) && (bool)plsModelRow["MeanCentered"])
            {
                sb.AppendLine("      " + modelName + ".MeanCentering = true;");
            }

            // Blank lines separate each model's block when Main concatenates several.
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine();

            return sb.ToString();
        }

        /// <summary>
        /// Writes three float files, &lt;ID&gt;.HotellingsT2.bin, &lt;ID&gt;.Loadings.bin and
        /// &lt;ID&gt;.Scores.bin, into AppFolder. model.ID must be set first, as BuildModel does.
        /// </summary>
        public static void SaveStatistics(PLSUtils.PLS1Model model, string AppFolder)
        {
            SaveHotellingsT2s(model, AppFolder);
            SaveLoadings(model, AppFolder);
            SaveScores(model, AppFolder);
        }

        private static void SaveHotellingsT2s(PLSUtils.PLS1Model model, string AppFolder)
        {
            // The file holds one 4-byte float per training sample, in sample order, with no
            // header.
            var outPath = Path.Combine(AppFolder, model.ID.ToString() + ".HotellingsT2.bin");

            if (File.Exists(outPath))
            {
                File.Delete(outPath);
            }

            // Deleting the old file and truncating to zero mean a shorter new file leaves no bytes
            // from an earlier one.
            var outStream = File.OpenWrite(outPath);
            outStream.SetLength(0);

            var sw = new BinaryWriter(outStream);

            foreach (var v in  model.HotellingsT2)
            {
                sw.Write((float)v);
            }

            sw.Flush();
            // Closing the writer also closes the underlying FileStream.
            sw.Close();
        }

        private static void SaveLoadings(PLSUtils.PLS1Model model, string AppFolder)
        {
            // Layout follows PLSUtils.Build: for each wavelength in turn, one value per component.
            var outPath = Path.Combine(AppFolder, model.ID.ToString() + ".Loadings.bin");

            if (File.Exists(outPath))
            {
                File.Delete(outPath);
            }

            var outStream = File.OpenWrite(outPath);
            outStream.SetLength(0);

            var sw = new BinaryWriter(outStream);

            foreach (var v in model.Loadings)
            {
                sw.Write((float)v);
            }

            sw.Flush();
            sw.Close();
        }

        private static void SaveScores(PLSUtils.PLS1Model model, string AppFolder)
        {
            // Layout follows PLSUtils.Build: for each training sample in turn, one value per
            // component.
            var outPath = Path.Combine(AppFolder, model.ID.ToString() + ".Scores.bin");

            if (File.Exists(outPath))
            {
                File.Delete(outPath);
            }

            var outStream = File.OpenWrite(outPath);
            outStream.SetLength(0);

            var sw = new BinaryWriter(outStream);

            foreach (var v in model.Scores)
            {
                sw.Write((float)v);
            }

            sw.Flush();
            sw.Close();
        }
    }
}
