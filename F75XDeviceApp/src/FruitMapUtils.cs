/*
 * Uploads every stored measurement file under the lot root to fruitmaps.com, one GET per file,
 * with the measurement as percent-encoded JSON in the query. Upload() counts the files, resets the
 * processed and failed counters and starts the recursive UploadFiles, which draws progress and
 * calls the per-file Upload. Those counters are the state shared between these calls. UploadData
 * wraps the batch and shows an error screen if any file fails.
 */
using System;
using System.IO;
using Core;
using Core.Text;
using Core.Utils;
using Core.Screens;
using Core.Hardware;
using Common;

namespace F75XDeviceApp
{
    public class FruitMapUtils
    {
        public bool Uploading = false;
        private int fileCount;
        private int processedCount;
        private int failedCount;

        public bool abort;

        public bool UploadData(F75XApp aApp)
        {
            bool ret = true;
            UI.Utils.DrawProgressBar("Processing", "Connecting to FruitMaps.com...", "", 0.07f);
            // Shows the error screen on failure.
            if (!Upload())
            {
                GenericMessage.DrawMultiline(Phrases.Common.FRUITMAPS_ERROR_UPLOADING, Phrases.Common.FRUITMAPS_ERROR_UPLOADING_DEVICE_UNKNOWN, new string[] { Phrases.Common.FRUITMAPS_ERROR_UPLOADING_LINE_1, Phrases.Common.FRUITMAPS_ERROR_UPLOADING_LINE_2, Phrases.Common.FRUITMAPS_ERROR_UPLOADING_LINE_3 }, true);
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Reconnects first when aSSLInit is set, builds the query from the parsed file, and
        /// returns true only when a non-empty reply arrives within the first three sends.
        /// </summary>
        public bool Upload(string aFile, bool aSSLInit)
        {
            Uploading = true;
            if (aSSLInit) { WifiUtils.ESP32.ConnectServer("fruitmaps.com", "443", true, 5000); }
            AppMeasurement lMeasurement = new AppMeasurement();
            lMeasurement.FromBytes(File.ReadAllBytes(aFile));
            lMeasurement.PredictionNames[0] = "Dry Matter";  // Temporarily overwrite the prediction name to uploaded to Fruit Maps only
            uint attempts = 0;
            DateTime lDate = lMeasurement.Timestamp;
            // Date parts are not zero-padded, so minute 5 and second 3 end as :5:3.
            String lDateString = lDate.Month.ToString() + "/" + lDate.Day + "/" + lDate.Year + " " + lDate.Hour + ":" + lDate.Minute + ":" + lDate.Second;
            // %7B, %7D and %22 encode braces and quotes; Location is longitude, then latitude. Lot
            // is the file's folder with the root removed and each backslash sent as %5C%5C, an
            // escaped backslash in JSON, so a folder \Lot 1 under the root gives %5C%5CLot%201.
            String lMeasure = "/devices/f751/?json=%7B%20%22DeviceId%22:%22"
                + lMeasurement.DeviceID.Trim()
                + "%22,%20%22Date%22:%22"
                + StringUtils.Replace(lDateString, " ", "%20")
                + "%22,%20%22Location%22:%22"
                + lMeasurement.Longitude.ToString()
                + ","
                + lMeasurement.Latitude.ToString()
                + "%22,%20%22Key%22:%22%7BYOUR-FRUITMAPS-API-KEY%7D%22,%20%22Lot%22:%22"
                + StringUtils.Replace(StringUtils.Replace(StringUtils.Replace(Path.GetDirectoryName(aFile).Replace('/', '\\'), LotUtils.Root, ""), @"\", @"%5C%5C"), " ", "%20")
                + "%22,%20%22Data%22:%7B";
            // One ValueN entry per prediction name, with fixed zero statistics and the value read
            // from PredictionValues by the same index, so that array must be at least as long;
            // commas go only between entries.
            for (int ii = 0; ii < lMeasurement.PredictionNames.Length; ii++)
            {
                lMeasure += "%22Value" + ii + "%22:%7B%20%22ReferenceValue%22:%22"
                    + StringUtils.Replace(lMeasurement.PredictionNames[ii], " ", "%20")
                    + "%22,%20%22Prediction%22:"
                    + lMeasurement.PredictionValues[ii].ToString().Trim()
                    + ",%20%22ModelPredictionFit%22:0,%20%22PCBasedEstimatedError%22:0,%20%22PCScore%22:0,%20%22PredictionValueScore%22:0%7D";
                if (ii < lMeasurement.PredictionNames.Length - 1)
                {
                    lMeasure += ",";
                }
            }
            lMeasure += @"%7D%7D";
            bool success = false;

            // Sends while the reply is empty and attempts is at most 3, so up to four calls; only
            // a reply on attempts 0 to 2 counts as success.
            for (attempts = 0; WifiUtils.ESP32.SendServerData("fruitmaps.com", "443", "GET " + lMeasure + " HTTP/1.1\r\nAccept: */*\r\nHost: fruitmaps.com\r\nUser-Agent: ESP8266\r\nConnection: keep-alive\r\n\r\n\n").Length == 0 && attempts <= 3; attempts++) { }
            if (attempts < 3) { success = true; }
            if (success)
            {
                Uploading = false;
                return true;
            }
            Uploading = false;
            return false;
        }

        /// <summary>
        /// Counts paths containing ".f750dat", recursing when aSubfolders is true; a missing folder
        /// counts 0.
        /// </summary>
        public static int CountFiles(string aPath, bool aSubfolders)
        {
            int lCount = 0;
            if (Directory.Exists(aPath))
            {
                foreach (string lFile in Directory.EnumerateFiles(aPath))
                {
                    if (lFile.ToLower().IndexOf(".f750dat") > -1)
                    {
                        lCount++;
                    }
                }
                if (aSubfolders == true)
                {
                    foreach (string lSubfolder in Directory.EnumerateDirectories(aPath))
                    {
                        lCount += CountFiles(lSubfolder, true);
                    }
                }
            }
            return lCount;
        }

        public int CountFiles()
        {
            int lCount = 0;
            lCount += CountFiles(LotUtils.Root, true);
            return lCount;
        }

        /// <summary>
        /// With no files it returns true without any network traffic; the counters are reset before
        /// the walk because UploadFiles only adds to them.
        /// </summary>
        public bool Upload()
        {
            bool ret = false;
            try
            {
                fileCount = CountFiles();
                if (fileCount == 0)
                {
                    return true;
                }
                processedCount = 0;
                failedCount = 0;
                UploadFiles(LotUtils.Root, true);
                ret = failedCount == 0;
            }
            catch
            {
                // Any exception during the walk fails the whole upload, as does any file that failed.
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// In each folder the first file reconnects, as does the file after any failure; after a
        /// success the next file reuses the open connection.
        /// </summary>
        public void UploadFiles(string aPath, bool aSubfolders)
        {
            if (Directory.Exists(aPath))
            {
                string[] lFiles = Directory.GetFiles(aPath);
                bool lFirst = true;
                for (int i = 0; i < lFiles.Length; i++)
                {
                    if (lFiles[i].ToLower().IndexOf(".f750dat") > -1)
                    {
                        int lNumFile = processedCount + 1;
                        // With 4 files the second shows 0.1 + 2/4 × 0.9 = 0.55.
                        float lPercProgress = 0.1f + (((float)lNumFile) / ((float)fileCount)) * 0.9f;
                        UI.Utils.DrawProgressBar("Processing", "Uploading to FruitMaps.com...", "Measurement " + lNumFile + " of " + fileCount + "...", lPercProgress);
                        if (Upload(lFiles[i], lFirst) == false)
                        {
                            lFirst = true;
                            failedCount++;
                        }
                        else
                        {
                            lFirst = false;
                        }
                        processedCount++;
                    }
                }
                if (aSubfolders == true)
                {
                    String[] lFolders = Directory.GetDirectories(aPath);
                    for (int i = 0; i < lFolders.Length; i++)
                    {
                        UploadFiles(lFolders[i], true);
                    }
                }
            }
        }
    }
}
