/*
 * Builds neural-network models and prints C# source that recreates them. Main reads the app folder
 * (args[0]) and model ID (args[1]) and connects to the app's database. For each matching ANNModels
 * row it can run a build: it writes the R script from a template, writes ModelData.csv through
 * RScriptUtils, runs Compile.cmd, and parses the R result files into text columns of ANNModels. It
 * then always emits C# statements from the stored columns to standard output. CurrentAppID must be
 * set before the database is opened, and CurrentFolder before the script runs.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using ExternalBuildModelProject;

namespace BuildANNModel
{
    class Program
    {
        /// <summary>
        /// Read by Database.SetConnectionString to choose the SQL Server database, so Main sets it
        /// first.
        /// </summary>
        public static Guid CurrentAppID = Guid.Empty;
        /// <summary>
        /// Folder of the executable. Compile.cmd is started from here, while the template,
        /// ModelData.csv and the R result files are opened by relative path in the process's
        /// current directory.
        /// </summary>
        public static string CurrentFolder = "";

        static void Main(string[] args)
        {
            // en-US makes double.Parse, ToString("R") and JoinFormat use '.' as the decimal
            // separator. This matches the R output files and the float literals written into the
            // generated C#.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("en-US");

            string overviewFile = Path.Combine(args[0], "Overview.xml");
            // When Overview.xml has no ID tags, the app ID falls back to Guid.Empty.
            CurrentAppID = Guid.Parse(XmlUtil.ReadValue(overviewFile, "<ID>", "</ID>", Guid.Empty.ToString()));
            CurrentFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            //Use the app's own Access database unless another database is configured
            string databasePath = XmlUtil.ReadValue(overviewFile, "<AppBuilderDatabase>", "</AppBuilderDatabase>", Path.Combine(args[0], "AppData.mdb"));
            // Any configured path containing "AppData.mdb" is pointed at the copy inside args[0].
            // For example, "D:\old\AppData.mdb" becomes args[0]\AppData.mdb. Other values, such as
            // a SQL Server connection string, pass through unchanged.
            if (databasePath.Contains("AppData.mdb"))
            {
                databasePath = Path.Combine(args[0], "AppData.mdb");
            }
            Database.SetConnectionString(databasePath);

            // args[1] must parse as a GUID, or Guid.Parse throws FormatException before any query
            // runs.
            string sql = "SELECT * from ANNModels WHERE ModelID = " + Database.EscapeGuid(Guid.Parse(args[1]));
            DataTable annModels = Database.ExecuteSelectSQL(sql);
            StringBuilder generatedCode = new StringBuilder();

            foreach (DataRow annModel in annModels.Rows)
            {
                Guid modelID = (Guid)annModel["ModelID"];

                // Builds when there are exactly two arguments or the third is "/Build". Any other
                // third argument, for example "/Code", skips training and only emits code from the
                // values already stored.
                if (args.Length != 3 || args[2].Equals("/Build"))
                {
                    // A missing template or a failed write stops the build with the error.
                    string script = File.ReadAllText("ANNBucketTemplate.R");
                    // With Decay 0.01 and Neurons 5, the "#GENERATED_CODE" marker becomes "d <-
                    // 0.01\r\nn <- 5\r\n".
                    string parameters = string.Concat("d <- ", annModel["Decay"], "\r\nn <- ", annModel["Neurons"], "\r\n");
                    script = script.Replace("#GENERATED_CODE", parameters);
                    File.WriteAllText("ANNBucketFinal.R", script);

                    // ModelData.csv has to be written before BuildANNModel runs the script that
                    // reads it.
                    RScriptUtils.BuildInputData(modelID);
                    BuildANNModel(modelID);
                }

                // Runs even when the build returned early, so the code reflects whatever the table
                // held at that point.
                generatedCode.Append(BuildGeneratedCode(modelID));
            }

            // Script output echoed by RScriptUtils goes to the same console ahead of this text.
            Console.Write(generatedCode.ToString());
        }

        private static void BuildANNModel(Guid aModelID)
        {
            // If the script fails or throws, the method returns without reading any files, and the
            // stored model data stays as it was.
            if (!RScriptUtils.ExecuteScript())
            {
                return;
            }

            object[] wavelengthNeurons = new object[0];
            double[] neuronCoefficients = new double[0];
            double[] neuronBiases = new double[0];
            double outputBias = 0d;

            //Weights per wavelength, first line is the header and first column the row name
            string[] lines = File.ReadAllLines("wavelengthNN.csv");
            wavelengthNeurons = new object[lines.Length - 1];
            for (int line = 1; line < lines.Length; line++)
            {
                // Quotes and every letter 'f' are stripped, then the first column, the row name,
                // is dropped. For example, "\"r1\",0.12,-0.5" yields the weights {0.12, -0.5}.
                string[] values = lines[line].Replace("\"", "").Replace("f", "").Split(',');
                double[] weights = new double[values.Length - 1];
                for (int column = 1; column < values.Length; column++)
                {
                    weights[column - 1] = double.Parse(values[column]);
                }
                wavelengthNeurons[line - 1] = weights;
            }

            lines = File.ReadAllLines("neuronCoef.txt");
            neuronCoefficients = new double[lines.Length];
            for (int line = 0; line < lines.Length; line++)
            {
                // Each line is split on single spaces and the value is read from the second token.
                // For example, "\"1\" 0.5" gives 0.5.
                string[] values = lines[line].Replace("\"", "").Replace("f", "").Split(' ');
                neuronCoefficients[line] = double.Parse(values[1]);
            }

            lines = File.ReadAllLines("neuronBias.txt");
            neuronBiases = new double[lines.Length];
            for (int line = 0; line < lines.Length; line++)
            {
                string[] values = lines[line].Replace("\"", "").Replace("f", "").Split(' ');
                neuronBiases[line] = double.Parse(values[1]);
            }

            // Only the first line of outputBias.txt is read, with the same split as the files
            // above.
            string outputBiasText = File.ReadAllLines("outputBias.txt")[0].Replace("f", "").Replace("\"", "").Split(' ')[1];
            outputBias = double.Parse(outputBiasText);

            string wavelengthNeuronsText = "";
            foreach (double[] weights in wavelengthNeurons)
            {
                // Each neuron row is joined with commas in round-trip format and ended with '\n'.
                // BuildGeneratedCode trims the final newline and splits the rows on '\n'.
                wavelengthNeuronsText = wavelengthNeuronsText + weights.JoinFormat(",", "{0:R}") + '\n';
            }
            string neuronCoefficientsText = neuronCoefficients.JoinFormat(",", "{0:R}");
            string neuronBiasesText = neuronBiases.JoinFormat(",", "{0:R}");
            string outputBiasValue = outputBias.ToString("R");

            // All four values are stored as text and read back as strings by BuildGeneratedCode.
            Database.ExecuteSelectSQL("UPDATE ANNModels  SET NeuronBiases = '" + neuronBiasesText + "',  NeuronCoefficients = '" + neuronCoefficientsText + "',  OutputBias = '" + outputBiasValue + "',  WavelengthNeurons = '" + wavelengthNeuronsText + "' WHERE ModelID = " + Database.EscapeGuid(aModelID));
        }

        /// <summary>
        /// Reads the model's name and wavelengths from Models and the first ANNModels row for the
        /// model, and returns C# statements that build an ANNModel variable. Rows[0] throws when
        /// either query finds no row.
        /// </summary>
        public static string BuildGeneratedCode(Guid aModelID)
        {
            StringBuilder code = new StringBuilder();

            DataTable modelTable = Database.ExecuteSelectSQL("SELECT ID, Name, Wavelengths, SpectraBinSizeNM FROM Models WHERE ID = " + Database.EscapeGuid(aModelID));
            DataRow model = modelTable.Rows[0];

            float[] wavelengths = new float[0];
            wavelengths = SpectraUtils.SplitWavelengths((string)model["Wavelengths"], (float)model["SpectraBinSizeNM"]);

            DataTable annTable = Database.ExecuteSelectSQL("SELECT TOP 1 NeuronBiases, NeuronCoefficients, OutputBias, WavelengthNeurons FROM ANNModels WHERE ModelID = " + Database.EscapeGuid(aModelID));
            DataRow annModel = annTable.Rows[0];

            // The variable name is the GUID's digits without hyphens, so each model gets its own
            // identifier.
            string variableName = "model_" + aModelID.ToString().Replace("-", "");
            string wavelengthList = string.Join(", ", wavelengths.ToArray().Select(b => b.ToString("R") + "f"));

            code.AppendLine("      ANNModel " + variableName + " = new ANNModel();");
            // The emitted tick count is the current time minus the ticks of the date parsed here,
            // which en-US reads month first.
            code.AppendLine("      " + variableName + ".BuildDate = new DateTime(" + (DateTime.Now.Ticks - DateTime.Parse("01/01/1601 00:00:00").Ticks) + ");");
            // Emits the GUID as its ToByteArray bytes, so new Guid(byte[]) in the generated code
            // rebuilds the same ID.
            code.AppendLine("      " + variableName + ".ID = new Guid(new byte[] { " + string.Join(", ", ((Guid)model["ID"]).ToByteArray().Select(b => "0x" + b.ToString("X2"))) + "});");
            code.AppendLine("      " + variableName + ".Name = \"" + (string)model["Name"] + "\";");
            code.AppendLine("      " + variableName + ".PredictionName = \"" + (string)model["Name"] + "\";");

            // A NULL NeuronBiases means no build has stored results, so placeholder arrays and an
            // OutputBias of -1 are emitted with a marker comment.
            if (annModel["NeuronBiases"].GetType() == typeof(DBNull))
            {
                code.AppendLine("      //ANN Model Data Missing!");
                code.AppendLine("      " + variableName + ".Wavelengths = new float[] { " + wavelengthList + " };");
                code.AppendLine("      " + variableName + ".WavelengthNeurons = new object[0];");
                code.AppendLine("      " + variableName + ".NeuronCoefficients = new float[0];");
                code.AppendLine("      " + variableName + ".NeuronBiases = new float[0];");
                code.AppendLine("      " + variableName + ".OutputBias = -1f;");
            }
            else
            {
                string[] neuronBiases = ((string)annModel["NeuronBiases"]).Trim().Split(',');
                string[] neuronCoefficients = ((string)annModel["NeuronCoefficients"]).Trim().Split(',');
                // Trim removes the newline that ends the last row, so the split gives one entry
                // per neuron row with no empty entry.
                string[] wavelengthNeurons = ((string)annModel["WavelengthNeurons"]).Trim().Split('\n');
                string outputBias = (string)annModel["OutputBias"];

                code.AppendLine("      " + variableName + ".Wavelengths = new float[] { " + wavelengthList + " };");
                code.AppendLine("      " + variableName + ".WavelengthNeurons = new object[" + wavelengthNeurons.Length + "];");
                for (int i = 0; i < wavelengthNeurons.Length; i++)
                {
                    code.AppendLine("      " + variableName + ".WavelengthNeurons[" + i + "] = new float[] {" + StringUtils.ToStringFloatArray(wavelengthNeurons[i]) + "};");
                }
                code.AppendLine("      " + variableName + ".NeuronCoefficients = new float[" + neuronCoefficients.Length + "] {" + StringUtils.ToStringFloatArray(neuronCoefficients) + "};");
                code.AppendLine("      " + variableName + ".NeuronBiases = new float[" + neuronBiases.Length + "] {" + StringUtils.ToStringFloatArray(neuronBiases) + "};");
                // OutputBias is written as it was stored, in round-trip format, with an f suffix
                // to make it a float literal.
                code.AppendLine("      " + variableName + ".OutputBias = " + outputBias + "f;");
                code.AppendLine("");
                code.AppendLine("");
            }

            return code.ToString();
        }
    }
}
