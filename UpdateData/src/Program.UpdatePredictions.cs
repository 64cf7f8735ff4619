/*
 * Computes a model's prediction for each selected ModelData row and writes it to that row's
 * Prediction column, after making sure a ModelPerformance record exists for the given build and
 * model. Rows are chosen by their TEST and TRAIN flags. Rows whose SourceData is set go through a
 * measurement built from raw bytes, which are cached as files under aPath/SourceData. Other rows
 * load their comma-separated Spectra text into the shared model object before predicting. A row
 * that fails decoding, parsing or prediction is logged to the console and skipped, so its stored
 * Prediction is left unchanged.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DeviceDataLibraryV2;

namespace UpdateData
{
    partial class Program
    {
        /// <summary>
        /// The model is dynamic and must expose ID, Spectra, SetPrediction and PredictionValue.
        /// With aTestOnly set, ModelPerformance rows are not deleted and only TEST rows are
        /// predicted.
        /// </summary>
        public static void UpdatePredictions(string aPath, dynamic model, Guid aBuildID, Boolean aTestOnly)
        {
            // This new ID is used only when the lookup below finds no existing record for this
            // build and model.
            Guid modelPerformanceID = Guid.NewGuid();

            // Get ModelPerformance ID, or create a new one if needed
            if (!aTestOnly)
            {
                // Leaves only this build's ModelPerformance rows for the model, so the lookup
                // below finds either this build's record or nothing.
                string sql = "DELETE " +
                             " FROM " +
                             " ModelPerformance " +
                             " WHERE " +
                             " ModelBuildID <> " + Database.EscapeGuid(aBuildID) + " AND " +
                             " ModelID = " + Database.EscapeGuid(model.ID) + " ";
                Database.ExecuteSelectSQL(sql);
            }

            string get_sql = "SELECT ID " +
                             " FROM " +
                             " ModelPerformance " +
                             " WHERE " +
                             " ModelBuildID = " + Database.EscapeGuid(aBuildID) + " AND " +
                             " ModelID = " + Database.EscapeGuid(model.ID) + " ";
            DataTable get_table = Database.ExecuteSelectSQL(get_sql);

            // With no record found, one is inserted using the fresh ID. Otherwise the first
            // matching row's ID replaces it.
            if (get_table.Rows.Count == 0)
            {
                string sql = "INSERT INTO " +
                             " ModelPerformance " +
                             " ( " +
                             " ID, " +
                             " ModelBuildID, " +
                             " DateCreated, " +
                             " ModelID " +
                             " ) " +
                             "VALUES ( " +
                             " " + Database.EscapeGuid(modelPerformanceID) + ", " +
                             " " + Database.EscapeGuid(aBuildID) + ", " +
                             " '" + Database.DateToString(DateTime.Now) + "', " +
                             " " + Database.EscapeGuid(model.ID) + " " +
                             ")";
                Database.ExecuteSql(sql);
            }
            else
            {
                modelPerformanceID = (Guid)get_table.Rows[0]["ID"];
            }

            // Get Training spectra
            string selectSql = "SELECT Spectra, SourceData, ID, ReferenceValue from ModelData WHERE ModelID = " + Database.EscapeGuid(model.ID);
            // Test-only runs take TEST rows alone. Full runs take training rows that have a
            // ReferenceValue, plus every TEST row whether or not it has one.
            if (aTestOnly)
            {
                selectSql = selectSql + " AND (TEST = " + Database.BooleanTrue + ")";
            }
            else
            {
                selectSql = selectSql + " AND ((ReferenceValue IS NOT NULL AND TRAIN = " + Database.BooleanTrue + ") OR TEST = " + Database.BooleanTrue + ")";
            }

            DataTable dataSetTable = Database.ExecuteSelectSQL(selectSql);

            // Build model
            string sourceDataPath = Path.Combine(aPath, "SourceData");

            // The cache folder must exist before WriteAllBytes below can write into it.
            if (!Directory.Exists(sourceDataPath))
            {
                Directory.CreateDirectory(sourceDataPath);
            }

            byte[] sourceData = null;

            foreach (DataRow row in dataSetTable.Rows)
            {
                Guid id = (Guid) row["ID"];
                // Build a model for prediction
                if (row["SourceData"] != Convert.DBNull)
                {
                    // Do we have copy of source data for this spectra?
                    string fileName = (string)row["SourceData"];

                    // When SourceData names a file already in the cache, that file's bytes are
                    // used directly.
                    string spectraFilePath = Path.Combine(sourceDataPath, fileName);

                    // When no such file exists, the column text is decoded as Base64 and saved as
                    // "<row ID>.f750dat". The column is then set to that name, so the next run
                    // reads the file instead of decoding again.
                    if (!File.Exists(spectraFilePath))
                    {
                        // Create source datafile
                        fileName = id.ToString() + ".f750dat";
                        spectraFilePath = Path.Combine(sourceDataPath, fileName);

                        try
                        {
                            sourceData = Convert.FromBase64String((string)row["SourceData"]);
                        }
                        catch (FormatException err0)
                        {
                            // Malformed Base64 skips the row: no file is written and neither
                            // SourceData nor Prediction is updated.
                            Console.WriteLine("Err: Skipping Specimen ID " + id.ToString() + " - " + err0.ToString());
                            continue;
                        }

                        System.IO.File.WriteAllBytes(spectraFilePath, sourceData);

                        // Update row
                        string sql = "UPDATE ModelData " +
                                     " SET " +
                                     " SourceData = '" + fileName + "'" +
                                     " WHERE " +
                                     " ID = " + Database.EscapeGuid(id);

                        Database.ExecuteSql(sql);

                    } // End add new file

                    else
                    {
                        // Read file
                        sourceData = File.ReadAllBytes(spectraFilePath);
                    } // End read file

                    dynamic measurement = F75XAppBuilder.BuildModelSpectra(sourceData, "");

                    F75XAppBuilder.SetModel(measurement, model);
                    // Array.IndexOf matches entries with Equals, so the prediction runs on the
                    // entry in this list that equals the passed model, not on the passed object.
                    measurement.Models = F75XAppBuilder.GetModelsDynamic();

                    // Get model index
                    int modelIndex = Array.IndexOf(measurement.Models, model);
                    dynamic predictionModel = measurement.Models[modelIndex];

                    predictionModel.BuildSpectra(measurement);

                    // Force garbage collection
                    GC.Collect();

                    // Support for new model interface
                    try
                    {
                        // Any exception here is discarded, and PredictionValue is read as the
                        // model holds it after BuildSpectra.
                        predictionModel.SetPrediction(measurement);
                    }
                    catch (Exception)
                    {
                    }

                    // Written with the "R" round-trip format, so the stored text parses back to
                    // the same double.
                    double predictionResult = predictionModel.PredictionValue;

                    // The double is written with invariant formatting, so the SQL text does not
                    // depend on the current culture.
                    string prediction_sql = "UPDATE ModelData " +
                                            " SET " +
                                            " Prediction = " + predictionResult.ToString("R", CultureInfo.InvariantCulture) +
                                            " WHERE " +
                                            " ID = " + Database.EscapeGuid((Guid)row["ID"]) + " ";
                    Database.ExecuteSql(prediction_sql);

                }
                else
                {
                    // Rows without SourceData are predicted from their Spectra text through the
                    // shared model object.
                    dynamic measurement = F75XAppBuilder.CreateMeasurement();

                    F75XAppBuilder.SetModel(measurement, model);

                    // Get spectra for this test sample
                    string[] spectraList = ((string)row["Spectra"]).Split(',');
                    // The array is sized from the comma count, so "1.5,2.25,3" gives three floats.
                    // An empty string splits into one empty part, which float.Parse rejects.
                    model.Spectra = new float[spectraList.Length];
                    try
                    {
                        for (int i = 0; i < spectraList.Length; i++)
                        {
                            // Invariant culture reads "2.25" as two and a quarter even where the
                            // current culture uses a comma decimal separator.
                            model.Spectra[i] = float.Parse(spectraList[i], CultureInfo.InvariantCulture);
                        }
                    }
                    catch (FormatException err1)
                    {
                        // A parse failure partway through leaves model.Spectra holding the partly
                        // filled array until the next row replaces it.
                        Console.WriteLine("Err: Skipping Specimen ID " + id.ToString() + " - " + err1.ToString());
                        continue;
                    }

                    // Force garbage collection
                    GC.Collect();

                    try
                    {
                        // The model is shared by every row, so a row it can't predict is
                        // skipped rather than given the previous row's PredictionValue.
                        model.SetPrediction(measurement);
                    }
                    catch (Exception err2)
                    {
                        Console.WriteLine("Err: Skipping Specimen ID " + id.ToString() + " - " + err2.ToString());
                        continue;
                    }

                    // Read only after SetPrediction returned without throwing for this row.
                    double predictionResult = model.PredictionValue;

                    string prediction_sql = "UPDATE ModelData " +
                                            " SET " +
                                            " Prediction = " + predictionResult.ToString("R", CultureInfo.InvariantCulture) +
                                            " WHERE " +
                                            " ID = " + Database.EscapeGuid((Guid)row["ID"]) + " ";
                    Database.ExecuteSql(prediction_sql);
                }
            }
        }

    }
}
