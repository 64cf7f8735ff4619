/*
 * Rebuilds spectra for the ModelData rows of one model, or of every model when the ID is
 * Guid.Empty, and writes them back to the database. Each row's source data is read from a file
 * under the SourceData folder, or decoded from inline base64 and saved as a file first. Training
 * rows, plus training rows that have only stored spectra, are gathered into two parallel lists.
 * When stats updating is requested, these lists are written to a per-model binary file. The return
 * value counts the rows that were processed.
 */
using DeviceDataLibraryV2;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace UpdateData
{
    partial class Program
    {
        public static int BuildSpectra(string aPath, Guid aModelID, bool aUpdateStats)
        {
			int recordCount = 0;
			dynamic[] models =  F75XAppBuilder.GetModels();
            string statsFile = "";

            foreach (dynamic model in models)
            {
                // Guid.Empty selects every model.
                if (model.ID == aModelID || aModelID == Guid.Empty)
                {
					statsFile = Path.Combine(aPath, model.ID + ".F75XTrainingSetData.bin");
					// The stats file is removed only when it will be rewritten further down, so a
					// run without stats updating leaves an existing file as it is.
					if ( aUpdateStats && File.Exists(statsFile))
					{
						File.Delete(statsFile);
					}

					// Index i of referenceValues always belongs with index i of spectraList,
					// because both loops add to the two lists together.
					List<float> referenceValues = new List<float>();
					List<float[]> spectraList = new List<float[]>();

					string sourceDataSql = $"SELECT SpectraBuildTimestamp, SourceData, ID, ReferenceValue, Train from ModelData WHERE ModelID = {Database.EscapeGuid(model.ID)} AND SourceData IS NOT NULL Order By SpecimenID";
					DataTable table = Database.ExecuteSelectSQL(sourceDataSql);
					string sourceDataPath = Path.Combine(aPath, "SourceData");
                    if (Directory.Exists(sourceDataPath) == false)
					{
                        Directory.CreateDirectory(sourceDataPath);
					}

					foreach (DataRow row in table.Rows)
					{
						string sourceData = (string)row["SourceData"];
						Guid id = (Guid)row["ID"];

						byte[] data = null;
						string filename = Path.Combine(sourceDataPath, sourceData);
						// The SourceData column holds either a file name or a base64 payload. When
						// no file has that name, the payload is decoded and saved as <ID>.f750dat,
						// and the column is changed to that name so later runs read the file. A
						// row whose payload is not valid base64 is skipped and not counted.
						if (File.Exists(filename) == false)
						{
							string newFilename = id.ToString() + ".f750dat";
							filename = Path.Combine(sourceDataPath, newFilename);
							try
							{
								data = Convert.FromBase64String(sourceData);
							}
							catch (FormatException err0)
							{
								Console.WriteLine("Err: Skipping Specimen ID " + id.ToString() + " - " + err0.ToString());
								continue;
							}
							File.WriteAllBytes(filename, data);
							string query = "UPDATE ModelData " +
                                $" SET " +
                                $" SourceData = '{newFilename}'" +
							    $" WHERE " +
                                $" ID = {Database.EscapeGuid(id)}";


							Database.ExecuteSql(query);
						}
						else
						{
							data = File.ReadAllBytes(filename);
						}

						string    executeSql = "";
						try
						{
							dynamic measurement = F75XAppBuilder.BuildModelSpectra(data, "");
							// A row whose measurement does not contain this model is neither
							// updated nor counted.
							int index = Array.IndexOf(measurement.Models, model);
							if (index != -1)
							{
								dynamic target = measurement.Models[index];
								target.BuildSpectra(measurement);

								DateTime spectraTimestamp = new DateTime();
								long targetTimestamp = 0;
								// Ticks above the first threshold are taken as they are. Smaller
								// values are shifted by the ticks of the parsed base date and must
								// then fall inside the checked range. Any failure, including a
								// parse failure, leaves the timestamp at DateTime.MinValue.
								try
								{
									targetTimestamp = measurement.Timestamp.Ticks;
									if (targetTimestamp > new DateTime(2012, 1, 1).Ticks)
									{
										spectraTimestamp = new DateTime(targetTimestamp);
									}
									else
									{
										targetTimestamp += DateTime.Parse("01/01/1601 00:00:00").Ticks;
										spectraTimestamp = new DateTime(targetTimestamp);
										if (spectraTimestamp.Ticks < new DateTime(2012, 1, 1).Ticks || spectraTimestamp.Ticks > new DateTime(2100, 1, 1).Ticks)
											throw new Exception("Error!");
									}
								}
								catch
								{
									spectraTimestamp = DateTime.MinValue;
								}

								// A row without a build timestamp is being built for the first
								// time, so its device, lot, creation time and tags are filled in
								// as well. Later rebuilds refresh only the spectra and the build
								// timestamp.
								if (row["SpectraBuildTimestamp"] == Convert.DBNull)
								{
                                    executeSql = $"UPDATE ModelData " +
                                                $" SET" +
                                                $"  SourceDataID = {Database.EscapeGuid(measurement.MeasurementID)}, " +
                                                $" DeviceID = '{EscapeSqlText(measurement.DeviceID)}', " +
                                                $" Created = '{Database.DateToString(spectraTimestamp)}', " +
                                                $" Lots = '{EscapeSqlText(measurement.Lot)}', ";

									// Coordinates are appended only when both are present and not
									// both zero. For example, latitude 0 and longitude 0 sum to 0,
									// so only the tags are appended.
									if (measurement.Longitude != null && measurement.Latitude != null && Math.Abs((float)measurement.Longitude) + Math.Abs((float)measurement.Latitude) > 0f)
									{
										executeSql += $" Tags = Tags + ' {EscapeSqlText(measurement.Tags)}" +
													$" #Latitude={((float)measurement.Latitude).ToString("###.#####")}" +
													$" #Longitude={((float)measurement.Longitude).ToString("###.#####")}', ";
									}
									else
									{
										executeSql += $" Tags = Tags + ' {EscapeSqlText(measurement.Tags)}', ";
									}

									executeSql += $" Spectra = '{string.Join(",", target.Spectra)}', " +
                                                $" SpectraBuildTimestamp = '{Database.DateToString(DateTime.Now)}'" +
                                                $" WHERE " +
                                                $" ID = {Database.EscapeGuid(id)}";


								}
								else
								{
                                    executeSql = "UPDATE ModelData " +
                                                $" SET " +
                                                $" Spectra = '{string.Join(",", target.Spectra)}', " +
                                                $" SpectraBuildTimestamp = '{Database.DateToString(DateTime.Now)}'" +
                                                $" WHERE " +
                                                $" ID = {Database.EscapeGuid(id)}";

								}

								Database.ExecuteSql(executeSql);

								if ((bool)row["Train"])
								{

									// A training row without a reference value is recorded with 0.
									if (row["ReferenceValue"] == Convert.DBNull)
									{
										referenceValues.Add(0f);
									}
									else
									{
										referenceValues.Add((float)(double)row["ReferenceValue"]);
									}

									// A copy is stored, so the list does not share target's array.
									spectraList.Add((float[])target.Spectra.Clone());
								}
								recordCount += 1;
							}
						}
						catch (Exception)
						{
							// Any failure while building takes the row out of training and testing
							// and stores zeros, one for each model wavelength. The row is not
							// counted.
							float[] spectra = new float[model.Wavelengths.Length];
							executeSql = $"UPDATE ModelData " +
                                        $" SET " +
                                        $" Train = {Database.BooleanFalse}" +
                                        $",  Test = {Database.BooleanFalse}" +
                                        $",  Spectra = '{string.Join(",", spectra)}'" +
                                        $",  SpectraBuildTimestamp = '{Database.DateToString(DateTime.Now)}'" +
                                        $" WHERE " +
                                        $" ID = {Database.EscapeGuid(id)}";
							Database.ExecuteSql(executeSql);

						}


					}

					// The second pass covers training rows that have no source data, reusing the
					// spectra text already stored in the database.
					string storedSpectraSql = @"SELECT SpectraBuildTimestamp, Spectra, ID, ReferenceValue, Train from ModelData WHERE ModelID = " +
									Database.EscapeGuid(model.ID) +
									" AND SourceData IS NULL AND Train = " + Database.BooleanTrue;
					DataTable storedSpectraTable = Database.ExecuteSelectSQL(storedSpectraSql);
					foreach (DataRow row in storedSpectraTable.Rows)
					{
						Guid id = (Guid)row["ID"];
						try
						{

							// Rows without a reference value are counted but add nothing to either
							// list.
							if (row["ReferenceValue"] != Convert.DBNull)
							{
								string[] stringSpectra = ((string)row["Spectra"]).Split(',');
								float[] floatSpectra = new float[stringSpectra.Length];
								for (int j = 0; j < stringSpectra.Length; ++j)
								{
									floatSpectra[j] = float.Parse(stringSpectra[j]);
								}
								referenceValues.Add((float)(double)row["ReferenceValue"]);
								spectraList.Add(floatSpectra);
							}
							recordCount += 1;
						}

						catch (Exception err1)
						{
							// A record that fails to parse is skipped. Its reference value is only
							// added once its spectra have parsed, so the two lists stay in step.
							Console.WriteLine("Err: Skipping Specimen ID " + id.ToString() + " - " + err1.ToString());
						}
					}

					if ( aUpdateStats )
					{
						// Layout: an int count, then that many float reference values, then every
						// spectrum's floats back to back with no length prefix. A reader must know
						// the spectrum length.
						BinaryWriter file = new BinaryWriter(File.Create(statsFile));

						file.Write(referenceValues.Count);
						foreach (float referenceValue in referenceValues)
						{
							file.Write(referenceValue);
						}

						foreach (float[] spectra in spectraList)
						{
							foreach (float value in spectra)
							{
								file.Write(value);
							}
						}

						file.Flush();
						file.Close();
					}
					
				}
            }

            return recordCount;
        }

        private static string EscapeSqlText(object aValue)
        {
            // Doubles single quotes for use inside an SQL text literal. A null value becomes an
            // empty string.
            return Convert.ToString(aValue).Replace("'", "''");
        }
    }
}
