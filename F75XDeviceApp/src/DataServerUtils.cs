/*
 * Sends stored measurement files and text logs to the configured data server through the WiFi
 * module, as hex-encoded chunks in HTTP GET query strings. UploadData connects first and resets
 * the two public counters that UploadMeasurement uses for its progress bar. It then walks the lot
 * folders through the recursive UploadMeasurements and sends the text files in the SD root through
 * UploadTextFile. Each file upload begins with a bare GET as a handshake, and every retry loop is
 * bounded by maxRetry.
 */
using System;
using System.IO;
using Core;
using Core.Utils;
using Core.Screens;
using Core.Hardware;
using Common;

namespace F75XDeviceApp
{
    public class DataServerUtils
    {
        /// <summary>
        /// Set by UploadData; UploadMeasurement divides by it for its progress fraction, so both
        /// counters must be set before any direct call to UploadMeasurement.
        /// </summary>
        public int MeasurementsToUpload;
        public int MeasurementsUploaded;
        int maxRetry = 30;
        /// <summary>
        /// Returns false when the connection or any measurement upload fails; the text files are
        /// sent only after every measurement file has gone through.
        /// </summary>
        public bool UploadData(F75XApp aApp, int measurementCount)
        {
            bool ret = false;
            if (ConnectToDataServer(aApp))
            {
                MeasurementsUploaded = 0;
                MeasurementsToUpload = measurementCount;
                if (!UploadMeasurements(aApp, LotUtils.Root))
                {
                    ret = false;
                }
                else
                {
                    // Only the SD root is scanned, not its subfolders, and a path matches when its
                    // lowercased text contains ".txt" anywhere.
                    String[] lFiles = Directory.GetFiles("\\SD\\");
                    for (int i = 0; i < lFiles.Length; i++)
                    {
                        if (lFiles[i].ToLower().IndexOf(".txt") > -1)
                        {
                            ret = UploadTextFile(aApp, lFiles[i], 0.15f);
                        }
                    }
                }
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Retries ConnectServer until it succeeds and gives up once retry exceeds maxRetry after a
        /// failure, so with 30 the connect is tried up to 32 times; any exception from drawing or
        /// connecting also yields false.
        /// </summary>
        public Boolean ConnectToDataServer(F75XApp aApp)
        {
            int retry = 0;
            try
            {
                UI.Utils.DrawProgressBar("Processing", "Connecting to data server", aApp.Options.DataServer + ":" + aApp.Options.DataServerPort, 0.15f);
                for (retry = 0; !WifiUtils.ESP32.ConnectServer(aApp.Options.DataServer, aApp.Options.DataServerPort, false, 7200); retry++)
                {
                    if (retry > maxRetry)
                    {
                        return false;
                    }
                }
                if (retry > maxRetry) { return false; }
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Uploads this folder's measurement files before recursing into its subfolders, and stops
        /// the whole walk at the first failed upload; a missing folder counts as success.
        /// </summary>
        public Boolean UploadMeasurements(F75XApp aApp, String aPath)
        {
            if (Directory.Exists(aPath))
            {
                String[] lFiles = Directory.GetFiles(aPath);
                for (int i = 0; i < lFiles.Length; i++)
                {
                    if (lFiles[i].ToLower().IndexOf(".f750dat") > -1)
                    {
                        if (!UploadMeasurement(aApp, lFiles[i]))
                        {
                            return false;
                        }
                    }
                }
                if (Directory.Exists(aPath))
                {
                    String[] lFolders = Directory.GetDirectories(aPath);
                    for (int i = 0; i < lFolders.Length; i++)
                    {
                        if (!UploadMeasurements(aApp, lFolders[i]))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false when the file is missing, the handshake gets no reply or a chunk runs out
        /// of retries; with an empty DataServer option nothing is sent and it returns true.
        /// </summary>
        public Boolean UploadTextFile(F75XApp aApp, string aTextFile, float aPercProgress)
        {
            if (!File.Exists(aTextFile))
            {
                return false;
            }
            int retry = 0;
            string fileName = Path.GetFileName(aTextFile);
            UI.Utils.DrawProgressBar("Processing", "Uploading to Data Server", "Text measurement log file...", aPercProgress);
            FileStream lStream = File.OpenRead(aTextFile); // Gets a Stream 
            lStream.Seek(0, SeekOrigin.Begin);
            // The file name is sent as the hex of its UTF-8 bytes, two characters per byte.
            String hexFileName = StringUtils.ByteArrayToHexViaLookup(System.Text.Encoding.UTF8.GetBytes(fileName));
            if (aApp.Options.DataServer != "")
            {
                // Repeats while the reply is empty and retry is at most maxRetry: up to 31 calls,
                // after which retry is 31 and the check below fails.
                for (retry = 0; WifiUtils.ESP32.SendServerData(aApp.Options.DataServer, aApp.Options.DataServerPort, "GET /F75X/ HTTP/1.1\r\nAccept: */*\r\nHost: " + aApp.Options.DataServer + "\r\nUser-Agent: F75X\r\nConnection: keep-alive\r\n\r\n\n").Length == 0 && retry <= maxRetry; retry++) { }
                if (retry >= maxRetry)
                {
                    GenericMessage.DrawCentered("Data server error.", true);
                    lStream.Close();
                    return false;
                }

                byte[] byteBuffer = new byte[0];
                String hexString = "";
                while (lStream.Position != lStream.Length)
                {
                    // Create a buffer equal to the size remaining in the stream, at most 800 bytes
                    if (byteBuffer.Length != Math.Min(800, lStream.Length - lStream.Position))
                    {
                        // Reallocated only when the chunk size changes: a 2000-byte file goes as
                        // 800, 800 and 400 bytes, sent with size 1600, 1600 and 800 hex characters
                        // and len 2000.
                        byteBuffer = new byte[(int)Math.Min(800, lStream.Length - lStream.Position)];
                    }
                    lStream.Read(byteBuffer, 0, byteBuffer.Length);
                    hexString = StringUtils.ByteArrayToHexViaLookup(byteBuffer);

                    // Send an HTTP GET to the server...
                    for (retry = 0; WifiUtils.ESP32.SendServerData(aApp.Options.DataServer,
                        aApp.Options.DataServerPort,
                        "GET /F75X/?device=" + StringUtils.Replace(Device.SerialNumber, " ", "") + "&log=" + hexFileName + "&len=" + lStream.Length + "&size=" + hexString.Length + "&bin=" + hexString
                            + " HTTP/1.1\r\nAccept: */*\r\nHost: " + aApp.Options.DataServer + "\r\nUser-Agent: F75X\r\nConnection: keep-alive\r\n\r\n\n").Length == 0 && retry <= maxRetry; retry++)
                    {
                    }
                    // Each chunk is resent until a reply is non-empty; exhausting the retries ends
                    // the loop and the method returns false. No chunk offset is sent for text
                    // logs.
                    if(retry >= maxRetry)
                    {
                        break;
                    }
                }
            }
            lStream.Close();
            lStream = null;
            if (retry >= maxRetry)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the file only to read its MeasurementID, then sends the raw bytes in chunks of at
        /// most 900, each tagged with the ID, the total length and the chunk's start offset. Chunk
        /// sends are not retried, and a reply ending in "0" ends the upload early as success.
        /// </summary>
        public Boolean UploadMeasurement(F75XApp aApp, String aMeasurementFile)
        {
            int retry = 0;
            // Progress spans 0.20 to 0.80 over the batch: with 3 to upload, the first file shows
            // 0.20 + 0.60 × 1/3 = 0.40 and the third 0.80.
            float lPercProgress = 0.20f + 0.60f * ((1 + (float)MeasurementsUploaded) / (float)MeasurementsToUpload);
            UI.Utils.DrawProgressBar("Processing", "Uploading to Data Server", "Measurement " + (1 + MeasurementsUploaded) + " of " + MeasurementsToUpload + "...", lPercProgress);
            FileStream lStream = File.OpenRead(aMeasurementFile); // Gets a Stream 
            global::Common.Measurement lMeasurement = new global::Common.Measurement();
            lMeasurement.FromStream(lStream);
            String hexMeasurementID = StringUtils.ByteArrayToHexViaLookup(lMeasurement.MeasurementID.ToByteArray());


            // FromStream moved the position, so the stream is rewound to send the whole file.
            lStream.Position = 0;

            for (retry = 0; WifiUtils.ESP32.SendServerData(aApp.Options.DataServer, aApp.Options.DataServerPort, "GET /F75X/ HTTP/1.1\r\nAccept: */*\r\nHost: " + aApp.Options.DataServer + "\r\nUser-Agent: F75X\r\nConnection: keep-alive\r\n\r\n\n").Length == 0 && retry <= maxRetry; retry++) { }
            if (retry >= maxRetry)
            {
                lStream.Close();
                return false;
            }

            byte[] byteBuffer = new byte[0];
            String hexString = "";
            while (lStream.Position != lStream.Length)
            {
                // Sent as index: a 2000-byte file goes as chunks starting at 0, 900 and 1800.
                int lPosition = (int)lStream.Position;
                // Create a buffer equal to the size remaining in the stream, at most 900 bytes
                if (byteBuffer.Length != Math.Min(900, lStream.Length - lStream.Position))
                {
                    byteBuffer = new byte[(int)Math.Min(900, lStream.Length - lStream.Position)];
                }
                lStream.Read(byteBuffer, 0, byteBuffer.Length);
                hexString = StringUtils.ByteArrayToHexViaLookup(byteBuffer);

                // Send an HTTP GET to the server...
                String lResp = WifiUtils.ESP32.SendServerData(aApp.Options.DataServer,
                    aApp.Options.DataServerPort,
                    "GET /F75X/?device=" + StringUtils.Replace(Device.SerialNumber, " ", "") + "&dat=" + hexMeasurementID + "&len=" + lStream.Length + "&index=" + lPosition + "&size=" + hexString.Length + "&bin=" + hexString
                        + " HTTP/1.1\r\nAccept: */*\r\nHost: " + aApp.Options.DataServer + "\r\nUser-Agent: F75X\r\nConnection: keep-alive\r\n\r\n\n");
                // Only the last character is checked, and only for replies of two or more
                // characters; any other reply moves on to the next chunk.
                if (lResp.Length > 1 && lResp.Substring(lResp.Length - 1, 1).Equals("0"))
                {
                    // We're done
                    lStream.Close();
                    MeasurementsUploaded++;

                    return true;
                }
            }
            MeasurementsUploaded++;
            lStream.Close();
            lStream = null;
            return true;
        }
    }
}
