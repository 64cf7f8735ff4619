/*
 * Prepares the training data and runs the model build. BuildInputData writes ModelData.csv from
 * the model's training rows: the selected ModelData columns followed by one column per wavelength.
 * ExecuteScript runs Compile.cmd from the executable's folder and reports success by exit code,
 * echoing the script's output to the console.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
    
namespace BuildANNModel
{
    class RScriptUtils
    {

        public static void BuildInputData(Guid aModelID)
        {
            StringBuilder builder = new StringBuilder();

            //Get Model
            string sql = "SELECT Wavelengths, SpectraBinSizeNM from Models WHERE ID = " + Database.EscapeGuid(aModelID);
            DataTable modelTable = Database.ExecuteSelectSQL(sql);
            DataRow model = modelTable.Rows[0];

            float[] wavelengths = new float[0];
            // Ranges in the stored wavelength list are expanded here, so each wavelength becomes
            // its own column.
            wavelengths = SpectraUtils.SplitWavelengths((string)model["Wavelengths"], (float)model["SpectraBinSizeNM"]);
            // Column names are "X" plus the wavelength, for example 900.5 becomes "X900.5".
            string wavelengthProperties = string.Join(", ", wavelengths.ToArray().Select(b => "X" + b.ToString()));

            //Create Header
            sql = string.Concat("SELECT ID, ModelID, SourceDataID, Created, SpecimenID, DeviceID, Lots, Tags, ReferenceValue, Prediction, Train, Test, GraphColor, Spectra from ModelData WHERE Train = ",Database.Access_BooleanTrue.ToString()," AND ModelID = ", Database.EscapeGuid(aModelID));
            // The Train filter uses the Access value of true whatever the backend.
            DataTable spectrumData = Database.ExecuteSelectSQL(sql);
            
            //Append the header columns
            int i = 0;
            // Spectra is the last selected column. Its name is skipped but the separator after
            // GraphColor is kept, so the header reads "..., GraphColor, X900, X901". In data rows,
            // the Spectra text is written in that same position.
            for (; i < spectrumData.Columns.Count; i++)
            {
                DataColumn col = spectrumData.Columns[i];
                if (col.ColumnName != "Spectra")
                {
                    builder.Append(col.ColumnName);
                }

                if (i != spectrumData.Columns.Count - 1)
                {
                    builder.Append(", ");
                }
            }

            //Append the wavelengths
            builder.Append(wavelengthProperties);
            builder.Append("\n");

            List<double> rawValues = new List<double>();
            foreach (DataRow row in spectrumData.Rows)
            {
                rawValues.Add((double)row["ReferenceValue"]);
            }

            double min = 0;
            double max = 0;
            // Min and Max throw InvalidOperationException when the model has no training rows. The
            // cast above throws on a NULL ReferenceValue.
            min = rawValues.Min();
            max = rawValues.Max();
            // With normalize false, normalValues is a copy of the raw values, and min and max are
            // not used.
            bool normalize = false;  //The TrainANNModel script will normalize instead
            List<double> normalValues = new List<double>();
            for (i = 0; i < rawValues.Count; i++)
            {
                if (normalize)
                {
                    normalValues.Add((rawValues[i] - min) / (max - min));
                }
                else
                {
                    normalValues.Add(rawValues[i]);
                }
            }

            //Values
            for (int row = 0; row < spectrumData.Rows.Count; row++)
            {
                    //Grab the current row
                    DataRow current = spectrumData.Rows[row];

                    //Append each column
                    for (i = 0; i < spectrumData.Columns.Count; i++)
                    {
                        // normalValues is indexed by row, which works because it was filled in the
                        // same row order.
                        if (spectrumData.Columns[i].ColumnName.Equals("ReferenceValue"))
                        {
                            builder.Append((normalValues[row].ToString("R", CultureInfo.InvariantCulture).Trim()));
                        }
                        else
                        {
                            // Doubles are written in invariant round-trip form. Other values use
                            // ToString, so dates and similar types follow the en-US culture set in
                            // Main.
                            if (spectrumData.Columns[i].DataType == typeof(double))
                            {
                                builder.Append(((double)current[i]).ToString("R", CultureInfo.InvariantCulture).Trim());
                            }
                            else
                            {
                                builder.Append(current[i].ToString().Trim());
                            }
                        }

                        if (i != spectrumData.Columns.Count - 1)
                        {
                            builder.Append(", ");
                        }
                    }

                    //Line break at the end of the row
                    builder.Append("\n");
            }
            // Written to the process's current directory, where the script is expected to read it.
            File.WriteAllText("ModelData.csv", builder.ToString());
        }

  

        /// <summary>
        /// Returns true only when Compile.cmd exits with code 0. A failure to start the process, a
        /// non-zero exit, or an exception while waiting all give false.
        /// </summary>
        public static bool ExecuteScript()
        {
            bool ret = false;

            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(Program.CurrentFolder, "Compile.cmd"),"") ;
                startInfo.WorkingDirectory = Program.CurrentFolder;
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                // Both streams are redirected and read asynchronously, so a script that writes a
                // lot of output does not block before it exits.
                startInfo.RedirectStandardError = true;
                startInfo.RedirectStandardOutput = true;
                Process build = Process.Start(startInfo);
                build.OutputDataReceived += build_DataReceived;
                build.ErrorDataReceived += build_DataReceived;
                build.BeginOutputReadLine();
                build.BeginErrorReadLine();

                try
                {
                    // WaitForExit with no timeout blocks until the script ends.
                    build.WaitForExit();

                    if (build.ExitCode != 0)
                    {
                        return false;
                    }

                    ret = build.ExitCode == 0;
                }
                catch (Exception exp)
                {
                    return false;
                }

                build.Close();
                build.Dispose();
            }
            catch (Exception exp)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Console.Write adds no newline, so echoed lines run together. The final null Data at end
        /// of stream writes nothing.
        /// </summary>
        static void build_DataReceived(object sender, DataReceivedEventArgs e)
        {
            Console.Write(e.Data);
        }
    }
}
