/*
 * Prepares measurements as model spectra and manages per-wavelength training-set statistics.
 * BuildSpectra sets the raw spectra, interpolates them onto the model wavelengths, on NETMF loads
 * the stats, and then applies mean centering or ZMUV scaling. The stats (mean and sample standard
 * deviation) are read from a tab-separated text file, or computed in memory from the binary
 * training data file when that file is absent. The binary file holds a 4-byte header, then one
 * 4-byte reference value per record, then each record's spectrum as one float per wavelength. The
 * cached arrays, when set, are used instead of the file.
 */
using F75XDeviceApp;
using Core;
using Core.Logging;
using Core.Utils;
using Core.Utils;
using Microsoft.SPOT;
using System;
using System.IO;

namespace F75XDeviceApp
{
    public class AppBuilderModel : global::Common.Model
    {
        /// <summary>
        /// When both flags are set, mean centering is applied and ZMUV is skipped.
        /// </summary>
        public bool MeanCentering = false;
        public bool ZMUV = false;
        /// <summary>
        /// Position in this array selects the row of TrainingDataStats, and LoadTraningSetStats
        /// overwrites these names with each line's first column.
        /// </summary>
        public string[] TrainingDataStatNames = new string[] { "Average", "MeanStandardDeviation" };
        public float[][] TrainingDataStats = new float[][] { };

        #region ***************** Stats *****************

        public float[][] CachedTrainingDataSpectra;
        public float[] CachedTrainingDataReferenceValues;

        public override void BuildSpectra(global::Common.Measurement aMeasurement)
        {

            AppMeasurement measurement = (AppMeasurement)aMeasurement;
            SpectraUtils.SetRawSpectra(measurement);
            SpectraUtils.LinearInterpolation(this, measurement);

            if (Common.Runtime.IsNETMF)
            {
                LoadTraningSetStats();
            }

            float[] averages = GetTrainingDataStats("Average");
            float[] std = GetTrainingDataStats("MeanStandardDeviation");

            // If stats were never loaded, or their length differs from the spectra, the spectra
            // are left unscaled.
            if (MeanCentering == true && averages != null && Spectra.Length == averages.Length)
            {
                for (int i = 0; i < Wavelengths.Length; i++)
                {
                    Spectra[i] = Spectra[i] - averages[i];
                }
            }
            else if (ZMUV == true && averages != null && Spectra.Length == averages.Length && std != null && Spectra.Length == std.Length)
            {
                for (int i = 0; i < Wavelengths.Length; i++)
                {
                    // For example, a value of 5 with mean 3 and deviation 0.5 becomes 4.
                    Spectra[i] = (Spectra[i] - averages[i]) / std[i];
                }
            }
        }


        /// <summary>
        /// Reads each record again for every wavelength, in both passes, so without the cache the
        /// training file is opened twice per record per wavelength. The result is kept in memory
        /// only.
        /// </summary>
        public virtual void BuildTraningSetStats()
        {
            if (TrainingDataRecordCount > 0)
            {
                TrainingDataStats = new float[2][];
                float[] mean = new float[Wavelengths.Length];
                float[] values = new float[Wavelengths.Length];

                TrainingDataStats[0] = new float[Wavelengths.Length];
                TrainingDataStats[1] = new float[Wavelengths.Length];

                for (int i = 0; i < Wavelengths.Length; i++)
                {
                    for (int j = 0; j < TrainingDataRecordCount; j++)
                    {
                        values = GetTrainingDataSpectra(j);
                        mean[i] += values[i];
                    }

                    // For example, records of 2, 4 and 6 at one wavelength give a mean of 4.
                    mean[i] = mean[i] / TrainingDataRecordCount;
                    TrainingDataStats[0][i] = mean[i];
                }

                for (int i = 0; i < Wavelengths.Length; i++)
                {
                    double temp = 0;
                    for (int j = 0; j < TrainingDataRecordCount; j++)
                    {
                        values = GetTrainingDataSpectra(j);
                        temp += Math.Pow((values[i] - mean[i]), 2);
                    }

                    // Sample variance uses n − 1. Deviations of 4, 0 and 4 sum to 8, which divided
                    // by 2 gives 4, so the stored deviation is 2.
                    temp /= TrainingDataRecordCount - 1.0;
                    TrainingDataStats[1][i] = (float)(Math.Sqrt(temp));
                }
            }
        }


        public virtual void LoadTraningSetStats()
        {

            try
            {
                // ******* training data stats ******* //

                if (TrainingDataStatsFile == null)
                {
                    return;
                }

                // Rows are zero-filled first so every stat exists even when neither the build nor
                // the file fills it.
                TrainingDataStats = new float[TrainingDataStatNames.Length][];

                for (int i = 0; i < TrainingDataStatNames.Length; i++)
                {
                    TrainingDataStats[i] = new float[Wavelengths.Length];
                }

                if (System.IO.File.Exists(TrainingDataStatsFile) == false)
                {
                    // This replaces TrainingDataStats without writing the file, so the next check
                    // reads the file only if it already existed.
                    BuildTraningSetStats();
                }

                if (System.IO.File.Exists(TrainingDataStatsFile))
                {
                    using (System.IO.StreamReader sr = new System.IO.StreamReader(System.IO.File.OpenRead(TrainingDataStatsFile)))
                    {
                        string line = null;
                        int lineCount = 0;

                        while ((line = sr.ReadLine()) != null)
                        {
                            // Each line is a stat name followed by one value per wavelength. The
                            // line index picks the stat row, so a file with more lines than names,
                            // or too few values, fails with an index error.
                            string[] lineSplit = line.Split('\t');
                            if (lineSplit.Length > 0)
                            {
                                TrainingDataStatNames[lineCount] = lineSplit[0];

                                for (int i = 0; i < Wavelengths.Length; i++)
                                {
                                    TrainingDataStats[lineCount][i] = (float)double.Parse(lineSplit[i + 1]);

                                }
                            }
                            lineCount++;
                        }
                    }
                }

            }
            catch (Exception x)
            {
                // Any read or parse failure is rethrown with the original as its inner exception.
                throw new Exception("Error loading training set stats", x);
            }

        }
        

        /// <summary>
        /// Writes the layout that LoadTraningSetStats reads: one line per stat, with the name and
        /// tab-separated values ending in CRLF. Any existing file is deleted first.
        /// </summary>
        public virtual void SaveTraningSetStats()
        {
            if (TrainingDataStatsFile == null)
            {
                return;
            }
            if (File.Exists(TrainingDataStatsFile) == true)
            {
                File.Delete(TrainingDataStatsFile);
            }
            System.IO.FileStream fs = System.IO.File.OpenWrite(TrainingDataStatsFile);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
            // ********* training data stats *******
            for (int i = 0; i < TrainingDataStatNames.Length; i++)
            {
                sw.Write(TrainingDataStatNames[i]);
                for (int j = 0; j < TrainingDataStats[i].Length; j++)
                {
                    sw.Write("\t" + TrainingDataStats[i][j].ToString());
                }
                sw.Write("\r\n");
            }

            sw.Flush();
            fs.Flush();
            fs.Close();
        }

        public float[] GetTrainingDataStats(string aStatName)
        {
            // Returns null for an unknown name or when no stats have been set.
            if(Array.IndexOf(TrainingDataStatNames, aStatName) == -1
                || TrainingDataStats.Length == 0)
            {
                return null;
            }
            return TrainingDataStats[Array.IndexOf(TrainingDataStatNames, aStatName)];
        }

        public float[] GetTrainingDataSpectra(int aRecordNumber)
        {
            if(this.CachedTrainingDataSpectra != null)
            {
                return this.CachedTrainingDataSpectra[aRecordNumber];
            }
            else if (aRecordNumber <= TrainingDataRecordCount && File.Exists(TrainingDataFilePath))
            {
                FileStream fs = File.OpenRead(TrainingDataFilePath);
                // Skips the header and all reference values, then whole earlier records. With 10
                // records and 100 wavelengths, record 2 starts at 4 + 40 + 800 = 844.
                fs.Seek(4 /*index rows*/ + 4 * TrainingDataRecordCount/*count indexes*/ + aRecordNumber * 4 * Wavelengths.Length,
                    SeekOrigin.Begin);

                float[] spectra = new float[Wavelengths.Length];

                for (int j = 0; j < spectra.Length; j++)
                {
                    spectra[j] = BitUtils.ToFloat(fs);
                }

                fs.Close();
                return spectra;
            }
            else
            {
                return null;
            }
        }

        public float GetTrainingDataReferenceValue(int aRecordNumber)
        {
            if (this.CachedTrainingDataReferenceValues != null)
            {
                return CachedTrainingDataReferenceValues[aRecordNumber];
            }            
            else if (aRecordNumber > TrainingDataRecordCount)
            {
                // float.MinValue serves as the no-value result, also returned below when the
                // training file is missing.
                return float.MinValue;
            }
            
            float referenceValue = float.MinValue;
            if (File.Exists(TrainingDataFilePath))
            {
                FileStream fs = File.OpenRead(TrainingDataFilePath);
                // Reference values follow the 4-byte header, so record 3 is read at offset 16.
                fs.Seek(4 /*index rows*/ + 4 * aRecordNumber/*count indexes*/,
                    SeekOrigin.Begin);

                byte[] buffer = new byte[4];
                fs.Read(buffer, 0, buffer.Length);
                referenceValue = BitUtils.ToFloat(buffer,0);

                fs.Close();
            }
            return referenceValue;
        }

        /// <summary>
        /// Collects the indexes of records whose reference value lies in the inclusive range, via a
        /// comma-joined string. Returns null rather than an empty array when none match.
        /// </summary>
        public int[] GetTrainingDataRecordNumbers(float aMinReferenceValue, float aMaxReferenceValue)
        {

            float referenceValue = float.MinValue;
            string rn = "";
            for(int i = 0; i < TrainingDataRecordCount; i++)
            {
                referenceValue = GetTrainingDataReferenceValue(i);
                if(referenceValue >= aMinReferenceValue && referenceValue <= aMaxReferenceValue)
                {
                    rn += i + ",";
                }
            }
            int[] recordNumbers = null;
            if (rn.Length > 0)
            {
                rn = rn.TrimEnd(new char[] { ',' });
                string[] rns = rn.Split(new char[] { ',' });
                recordNumbers = new int[rns.Length];
                for(int i = 0; i < rns.Length; i++)
                {
                    recordNumbers[i] = int.Parse(rns[i]);
                }
            }
            return recordNumbers;
        }

        #endregion
    }
}
