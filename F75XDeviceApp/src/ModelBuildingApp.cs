/*
 * Runs a spectrometer data-collection app. Each measurement cycle takes light and dark spectra for
 * a reference and a specimen, finds the integration times when they are not set, records GPS and
 * the wavelength-interpolation coefficients, and then saves the result into a lot folder while
 * appending a tab-separated log line. Lots are backslash paths such as \Group001\Sample001. Their
 * level names and per-level maximums sit in the static Options.IncrementationLogic arrays, and
 * CollectRawSpectra advances Options.DefaultLot through LotUtils.IncrementLot before every
 * collection. Menus move or delete measurements and lots and edit the lot, tags, scan counts, log
 * file, bias corrections and data server, persisting them through SaveOptions and LoadOptions.
 * Archiving can first upload the log and every measurement file over the Esp32 module as
 * hex-encoded chunks inside HTTP GET requests, then moves the data root into a time-stamped
 * archive folder.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using Microsoft.SPOT;
using System.Runtime.InteropServices;

namespace F75XDeviceApp
{
    /// <summary>
    /// Overrides the Common.App hooks for creating, displaying, collecting, saving and deleting
    /// measurements and for the app menus, and adds the upload helpers. Its methods share the
    /// upload counters, the Esp32 instance and the static Options settings.
    /// </summary>
    public class ModelBuildingApp : Common.App
    {
        /// <summary>
        /// Save-and-restore location for the screen during the GPS retry dialog. AddressSpace.Write
        /// copies the display buffer here before the dialog draws, and AddressSpace.Read copies it
        /// back afterwards, so both calls must use this same constant and the full buffer length.
        /// </summary>
        private const uint DisplayBufferAddress = 0x6000D0F2;
        /// <summary>
        /// Module instance used only by the upload helpers. InitUploadProcess must run Init and
        /// Connect on it before ConnectToDataServer or any SendServerData call, and
        /// DeinitUploadProcess shuts it down. The SSID, key and Enabled flag are read from static
        /// members of Core.Hardware.Esp32, not from this instance.
        /// </summary>
        private Core.Hardware.Esp32 Esp32 = new Core.Hardware.Esp32();

        /// <summary>
        /// Number of measurement files an archive upload expects. ShowAppMenu sets it before
        /// UploadMeasurements, and UploadMeasurement divides by it for the progress fraction. Left
        /// at 0, that float division gives infinity instead of throwing.
        /// </summary>
        public int MeasurementsToUpload = 0;
        /// <summary>
        /// Raised by one each time UploadMeasurement finishes a file. ShowAppMenu resets it to 0
        /// before an upload and subtracts it from the total to report how many files failed.
        /// </summary>
        public int MeasurementsUploaded = 0;

        /// <summary>
        /// Every setting here is static, so the empty constructor carries no state and all app
        /// instances share these values. SaveOptions and LoadOptions persist most of them, but
        /// AllowOverwrite is never written or read.
        /// </summary>
        public class Options
        {
            public Options() { }
            /// <summary>
            /// Lots and Maximums are parallel arrays. Entry i of Maximums belongs to the level
            /// named by entry i of Lots, counting path segments from the outermost. The Default Lot
            /// menu rebuilds both together, which keeps their lengths equal.
            /// </summary>
            public static class IncrementationLogic
            {
                public static string[] Lots = new string[] { "Group", "Sample" };
                public static int[] Maximums = new int[] { 5, 3 }; //after this many measurements, increment the lot
            }

            /// <summary>
            /// Passed to LotUtils.MoveMeasurement. When a move from a recent lot or from the list
            /// returns false, the menu reports it as a refused overwrite.
            /// </summary>
            public static bool AllowOverwrite = false;
            /// <summary>
            /// When true, CollectRawSpectra fills the specimen dark spectrum with the minimum of
            /// the light specimen spectrum instead of taking a lamp-off reading.
            /// </summary>
            public static bool EstimateSpecimenDarkSpectra = false;
            /// <summary>
            /// When true, the reference dark spectrum is filled with the minimum of the light
            /// reference spectrum instead of being read with the shutter closed.
            /// </summary>
            public static bool EstimateReferenceDarkSpectra = false;
            /// <summary>
            /// The value -1 makes CollectRawSpectra call DetectIntegrationTime for each
            /// measurement. LoadOptions accepts stored values between -1 and 99999.
            /// </summary>
            public static int ReferenceIntegrationTime = -1;
            public static int SampleIntegrationTime = -1;
            /// <summary>
            /// LoadOptions bounds both scan counts to 1..255, while the Scans to Average menu sets
            /// both to one shared value in 1..128.
            /// </summary>
            public static int ReferenceScansToAverage = 2;
            public static int SampleScansToAverage = 2;
            /// <summary>
            /// Lot that the next collection increments and then uses. SaveMeasurement overwrites it
            /// with the lot actually saved, and it is stored on the SD card, not in the
            /// Name-prefixed settings.
            /// </summary>
            public static string DefaultLot = @"\Group001\Sample001";
            public static string DefaultTags = "";
            /// <summary>
            /// An empty DataServer disables the upload step of archiving. The port is kept as a
            /// string because it is only concatenated into progress text and passed as text to
            /// ConnectServer and SendServerData.
            /// </summary>
            public static string DataServer = "";
            public static string DataServerPort = "";          
        }

        /// <summary>
        /// CollectRawSpectra, both DisplayMeasurement overloads and SaveMeasurement cast their
        /// argument to AppMeasurement. A measurement of another type reaching them throws
        /// InvalidCastException, so callers should obtain measurements from here.
        /// </summary>
        public override Common.Measurement CreateMeasurement()
        {
            return new AppMeasurement();
        }

        /// <summary>
        /// ShowAppMenu repeats these labels literally, and its branches compare the chosen label to
        /// these exact strings.
        /// </summary>
        public string[] AppMenuOptions = new string[] {
            "Default Lot",
            "Lot Incrementation Logic",
            "Default Tags",
            "Archive Measurements",
            "Advanced Options",
            "Notes"
        };

        /// <summary>
        /// Sets the app identity and storage locations. LotUtils.Root is static, so constructing
        /// this app points every LotUtils call at this app's data folder. The data server defaults
        /// set here stay in effect until LoadOptions finds stored values.
        /// </summary>
        public ModelBuildingApp()
        {
            BootText = "MB";
            Name = "ModelBuildingApp v1.0";
            TextOutputFile = "ModelBuildingAppLog.txt";
            // The Guid constructor requires exactly 16 bytes. This fixed identifier is displayed
            // by ShowNotes.
            ID = new System.Guid(new byte[] { 0xEF, 0xAC, 0x31, 0xB4, 0xAB, 0x6F, 0x08, 0x48, 0xBE, 0x0C, 0x26, 0x22, 0x73, 0x04, 0x0C, 0x10 });
            // The trailing backslash matters because file names such as LotsList.txt are appended
            // to Root directly.
            Core.Utils.LotUtils.Root = "\\SD\\Apps\\ModelBuildingApp\\Data\\";
            Options.DataServer = "192.168.1.192";
            Options.DataServerPort = "8080";
        }

        /// <summary>
        /// Adds nothing to the base initialisation.
        /// </summary>
        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Flags and numbers are written with Settings.Write under keys prefixed by Name and
        /// committed with Settings.Save. The lot, tags, incrementation arrays and per-model bias
        /// values go through WriteToSDCard. Every key must match the one LoadOptions reads, or the
        /// stored value is silently replaced by the default.
        /// </summary>
        public override void SaveOptions()
        {
            base.SaveOptions();
            Core.Utils.Settings.Write(Name + ".Options.EstimateSpecimenDarkSpectra", Options.EstimateSpecimenDarkSpectra);
            Core.Utils.Settings.Write(Name + ".Options.EstimateReferenceDarkSpectra", Options.EstimateReferenceDarkSpectra);
            // Integer options are written as floats, and LoadOptions reads them back through the
            // overload that takes a lower and an upper bound.
            Core.Utils.Settings.Write(Name + ".Options.ReferenceIntegrationTime", (float)Options.ReferenceIntegrationTime);
            // SampleIntegrationTime is stored under the key SpecimenIntegrationTime. LoadOptions
            // uses the same key, so both sides must change together.
            Core.Utils.Settings.Write(Name + ".Options.SpecimenIntegrationTime", (float)Options.SampleIntegrationTime);
            Core.Utils.Settings.Write(Name + ".Options.ReferenceScansToAverage", (float)Options.ReferenceScansToAverage);
            Core.Utils.Settings.Write(Name + ".Options.SampleScansToAverage", (float)Options.SampleScansToAverage);
            Core.Utils.Settings.WriteToSDCard("DefaultLot", Options.DefaultLot);
            Core.Utils.Settings.WriteToSDCard("DefaultTags", Options.DefaultTags);
            Core.Utils.Settings.Write(Name + ".Options.DataServer", Options.DataServer);
            Core.Utils.Settings.Write(Name + ".Options.DataServerPort", Options.DataServerPort);
            Core.Utils.Settings.Save();
            Core.Utils.Settings.WriteToSDCard("IncrementationLogic.Lots", Options.IncrementationLogic.Lots);
            Core.Utils.Settings.WriteToSDCard("IncrementationLogic.Maximums", Options.IncrementationLogic.Maximums);

            // Bias values are keyed by each model's PredictionName, so every model keeps its own
            // pair. Only models present in Models at this moment are written.
            for (int i = 0; i < Models.Length; i++)
            {
                Core.Utils.Settings.WriteToSDCard(Models[i].PredictionName + ".BiasCorrectionIntercept", Models[i].BiasCorrectionIntercept);
                Core.Utils.Settings.WriteToSDCard(Models[i].PredictionName + ".BiasCorrectionSlope", Models[i].BiasCorrectionSlope);
            }
        }

        /// <summary>
        /// Each read passes the current value as the fallback, so the field initialisers and the
        /// constructor's values remain whenever nothing is stored. The bias loop covers only the
        /// models already in Models when this runs.
        /// </summary>
        public override void LoadOptions()
        {
            base.LoadOptions();
            Options.EstimateSpecimenDarkSpectra = Core.Utils.Settings.Read(Name + ".Options.EstimateSpecimenDarkSpectra", Options.EstimateSpecimenDarkSpectra);
            Options.EstimateReferenceDarkSpectra = Core.Utils.Settings.Read(Name + ".Options.EstimateReferenceDarkSpectra", Options.EstimateReferenceDarkSpectra);
            Options.ReferenceIntegrationTime = Core.Utils.Settings.Read(Name + ".Options.ReferenceIntegrationTime", Options.ReferenceIntegrationTime, -1, 99999);
            Options.SampleIntegrationTime = Core.Utils.Settings.Read(Name + ".Options.SpecimenIntegrationTime", Options.SampleIntegrationTime, -1, 99999);
            Options.ReferenceScansToAverage = Core.Utils.Settings.Read(Name + ".Options.ReferenceScansToAverage", Options.ReferenceScansToAverage, 1, 255);
            Options.SampleScansToAverage = Core.Utils.Settings.Read(Name + ".Options.SampleScansToAverage", Options.SampleScansToAverage, 1, 255);
            Options.DefaultLot = Core.Utils.Settings.ReadFromSDCard("DefaultLot", Options.DefaultLot);
            Options.DefaultTags = Core.Utils.Settings.ReadFromSDCard("DefaultTags", Options.DefaultTags);
            Options.DataServer = Core.Utils.Settings.Read(Name + ".Options.DataServer", Options.DataServer, 4096);
            Options.DataServerPort = Core.Utils.Settings.Read(Name + ".Options.DataServerPort", Options.DataServerPort, 6);
            Options.IncrementationLogic.Lots = Core.Utils.Settings.ReadFromSDCard("IncrementationLogic.Lots", Options.IncrementationLogic.Lots);
            Options.IncrementationLogic.Maximums = Core.Utils.Settings.ReadFromSDCard("IncrementationLogic.Maximums", Options.IncrementationLogic.Maximums);

            for (int i = 0; i < Models.Length; i++)
            {
                // A missing bias correction falls back to intercept 0 and slope 1, regardless of
                // what the model held before loading.
                Models[i].BiasCorrectionIntercept = Core.Utils.Settings.ReadFromSDCard(Models[i].PredictionName + ".BiasCorrectionIntercept", 0.0f);
                Models[i].BiasCorrectionSlope = Core.Utils.Settings.ReadFromSDCard(Models[i].PredictionName + ".BiasCorrectionSlope", 1.0f);
            }
        }

        /// <summary>
        /// Draws the notes page into the display buffer and shows it without waiting. The Notes
        /// menu branch waits for a key afterwards.
        /// </summary>
        public virtual void ShowNotes()
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer(true);
            Core.Utils.SmallFont.DrawString(Name, 5, 10, false);
            Core.Utils.TinyFont.DrawString("ID:" + ID, 10, 40, false);
            Core.Utils.TinyFont.DrawString("Modified:" + BuildDate.ToString("MM/dd/yyyy HH:mm:ss"), 10, 60, false);
            Core.Utils.TinyFont.DrawString("Notes:", 10, 95, false);
            Core.Utils.TinyFont.DrawString("This model was created by Synolin Instruments.  It is used to", 15, 120, false);
            Core.Utils.TinyFont.DrawString("collect data to build chemometric models.", 15, 140, false);
            Core.Utils.SmallFont.DrawString("Press any key to continue...", 5, 210, false);
            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }

        /// <summary>
        /// Clears the screen and shows "Saving..." with the creation time of the measurement,
        /// without reading any file.
        /// </summary>
        public override void DisplayMeasurement(Common.Measurement aMeasurement)
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer(true);
            AppMeasurement measurement = (AppMeasurement)aMeasurement;
            Core.Utils.TinyFont.DrawString("Saving...", 350, 5, false);
            Core.Utils.TinyFont.DrawString("Created: " + measurement.Timestamp.ToString("MM/dd/yyyy HH:mm:ss"), 5, 205, false);
            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }

        /// <summary>
        /// Reads the whole file into memory before deserialising it. The header shows the lot path
        /// relative to Root and an "n of m" counter, and the scrollbar is drawn only when there is
        /// more than one record: with aRecordCount 1 none appears.
        /// </summary>
        public override void DisplayMeasurement(string aMeasurementFile, int aRecordNumber, int aRecordCount)
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer(true);
            AppMeasurement measurement = new AppMeasurement();
            measurement.FromStream(new MemoryStream(File.ReadAllBytes(aMeasurementFile)));
            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer, Core.Utils.LotUtils.GetRelativeLotPath(Path.GetDirectoryName(aMeasurementFile)), 7, 10, false);
            Core.Utils.TinyFont.DrawString((aRecordNumber + " of " + aRecordCount), 350, 5, false);
            Core.Utils.TinyFont.DrawString("Created: " + measurement.Timestamp.ToString("MM/dd/yyyy HH:mm:ss"), 5, 205, false);
            if (aRecordCount != 1) { Core.Utils.DrawingUtils.DrawVerticalScrollbar(aRecordCount, aRecordNumber); }
            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }

        /// <summary>
        /// Stats slot 0 is the one SaveMeasurement feeds for every saved measurement, so its
        /// RecordCount is the number of measurements in the lot. The top line shows the parent of
        /// the lot, and the large line shows its name.
        /// </summary>
        public override void DisplayLot(string aFullLotPath, int aCurrentLotNo, int aTotalLotCount)
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer(true);
            Core.Utils.LotUtils.LotStats stats = Core.Utils.LotUtils.GetStats(aFullLotPath, 0);
            // A top-level lot has an empty parent path, which is shown as a single backslash.
            string path = Core.Utils.LotUtils.GetParentLot(Core.Utils.LotUtils.GetRelativeLotPath(aFullLotPath));
            if (path == "") { path = @"\"; }            
            string name = Path.GetFileName(aFullLotPath);
            string records = stats.RecordCount.ToString();
            string avg = Core.Utils.StringUtils.Format(stats.Avg, 1);
            string stdev =  Core.Utils.StringUtils.Format(stats.SD, 1);

            // Each field is shortened with an ellipsis to a pixel width for its font size before
            // drawing, so long names and numbers stay within their on-screen area.
            path = Core.Utils.FontUtils.AddEllipseToEndOfString(Core.Utils.FontUtils.FontSize.Small, path, 380);
            name = Core.Utils.FontUtils.AddEllipseToEndOfString(Core.Utils.FontUtils.FontSize.Medium, name, 380);
            stdev = Core.Utils.FontUtils.AddEllipseToEndOfString(Core.Utils.FontUtils.FontSize.Medium, stdev, 100);
            avg = Core.Utils.FontUtils.AddEllipseToEndOfString(Core.Utils.FontUtils.FontSize.Medium, avg, 220);

            Core.Utils.LargeFont.DrawString(name, 2, 45, false);
            Core.Utils.LargeFont.DrawString(records, 2, 147, false);
            Core.Utils.LargeFont.DrawString(avg, 134, 147, false);
            Core.Utils.LargeFont.DrawString(stdev, 292, 147, false);

            Core.Utils.SmallFont.DrawString(path, 7, 10, false); 
            Core.Utils.SmallFont.DrawString(Core.Text.Phrases.Common.LOT, 7, 113, false);
            Core.Utils.SmallFont.DrawString(Core.Text.Phrases.Common.RECORDS, 7, 213, false);
            Core.Utils.SmallFont.DrawString(Core.Text.Phrases.Common.AVG_DM_PERC, 136, 213, false);
            Core.Utils.SmallFont.DrawString(Core.Text.Phrases.Common.STDEV, 292, 213, false);

            // Unlike the measurement view, the lot view draws its scrollbar even when only one lot
            // exists.
            Core.Utils.DrawingUtils.DrawVerticalScrollbar(aTotalLotCount, aCurrentLotNo);
            Core.Utils.TinyFont.DrawString((aCurrentLotNo + " of " + aTotalLotCount), 350, 5, false);
            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }

        /// <summary>
        /// Performs one collection. It advances the lot, warms the lamp, and reads the reference
        /// before opening the shutter and the specimen after opening it. It then turns the lamp off
        /// for the specimen dark reading, closes the shutter for the reference dark reading, and
        /// adds GPS, calibration coefficients and built spectra. It returns false, leaving the
        /// measurement partly filled, only when integration-time detection fails. Saving is not
        /// done here.
        /// </summary>
        public override bool CollectRawSpectra(Common.Measurement aGenericMeasurement)
        {
            // The lot is advanced before any hardware step, so a collection that later fails still
            // leaves Options.DefaultLot advanced in memory.
            Options.DefaultLot = Core.Utils.LotUtils.IncrementLot(Options.DefaultLot, Options.IncrementationLogic.Lots, Options.IncrementationLogic.Maximums);
            UI.Utils.DrawProgressBar("Processing", "Initializing lamp...", Options.DefaultLot.ToUpper(), 0.1f);
            Core.Hardware.Lamp.On();
            // Fixed one-second pause after switching the lamp on. The check below adds any further
            // wait still needed.
            Thread.Sleep(1000);
            AppMeasurement measurement = (AppMeasurement)aGenericMeasurement;
            measurement.Lot = Options.DefaultLot;
            measurement.Timestamp = DateTime.Now;
            measurement.Tags = Options.DefaultTags;
            measurement.ReferenceScansToAverage = Options.ReferenceScansToAverage;
            measurement.SpecimenScansToAverage = Options.SampleScansToAverage;
            measurement.SampleIntegrationTime = Options.SampleIntegrationTime;
            measurement.ReferenceIntegrationTime = Options.ReferenceIntegrationTime;

            //make sure the lamp is warmed up
            int warmupRequired = (500 - (int)((DateTime.Now.Ticks - Core.Hardware.Lamp.LampOnTime) / TimeSpan.TicksPerMillisecond));
            // warmupRequired is 500 ms minus the milliseconds since Lamp.LampOnTime, with ticks
            // converted through TicksPerMillisecond. If the lamp went on 300 ms ago, this sleeps
            // 200 ms more; after 1200 ms the value is -700 and there is no wait.
            if (warmupRequired > 0) { Thread.Sleep(warmupRequired); }
            UI.Utils.DrawProgressBar("Processing", "Setting integration time...", measurement.Lot.ToUpper(), 0.15f);
            //see if integration time needs to be detected
            if (measurement.ReferenceIntegrationTime == -1)
            {
                // Detection aims at 80% of full scale with 10 samples, no zero offset and one scan
                // per read. Any result of zero or less, including the -1 that
                // DetectIntegrationTime returns on timeout or a poor fit, aborts the collection.
                measurement.ReferenceIntegrationTime = DetectIntegrationTime(0.8f, 10, 0, 1);
                if (measurement.ReferenceIntegrationTime <= 0)
                {
                    // Failure cleanup switches the lamp off, closes the shutter, shows the error,
                    // beeps for one second and only then stops the shutter. That gives the close
                    // time to act before Stop, matching the 250 ms pause used elsewhere.
                    Core.Hardware.Lamp.Off();
                    Core.Hardware.Shutter.Close();
                    Core.Screens.GenericMessage.DrawMultiline(Name, "Error setting integration time!", new string[] { "Ensure the sample being measured is stable and try", "measuring again." }, false);
                    Core.Hardware.Beeper.On();
                    Thread.Sleep(1000);
                    Core.Hardware.Beeper.Off();
                    Core.Hardware.Shutter.Stop();
                    return false;
                }
            }

            //take reference spectra
            measurement.LightReferenceSpectra = new float[256];
            // Exactly 256 values are copied out of Spectrometer.LastSpectra. The next Read
            // replaces that array, so each copy has to happen before the following Read.
            Core.Hardware.Spectrometer.Read(measurement.ReferenceIntegrationTime, measurement.ReferenceScansToAverage);
            Array.Copy(Core.Hardware.Spectrometer.LastSpectra, measurement.LightReferenceSpectra, 256);
            UI.Utils.DrawProgressBar("Processing", "Recording reference spectra...", measurement.Lot.ToUpper(), 0.35f);
            // Every reading from here until the Close further down is taken with the shutter
            // opened. Each movement is followed by a 250 ms wait and Stop.
            Core.Hardware.Shutter.Open();
            Thread.Sleep(250);
            Core.Hardware.Shutter.Stop();
            //see if integration time needs to be detected
            if (measurement.SampleIntegrationTime == -1)
            {
                // The specimen integration time is detected separately and only after the shutter
                // opens, so it reflects the opened optical path.
                measurement.SampleIntegrationTime = DetectIntegrationTime(0.8f, 10, 0, 1);
                if (measurement.SampleIntegrationTime <= 0)
                {
                    Core.Hardware.Lamp.Off();
                    Core.Hardware.Shutter.Close();
                    Core.Screens.GenericMessage.DrawMultiline(Name, "Error setting integration time!", new string[] { "Ensure the sample being measured is stable and try", "measuring again." }, false);
                    Core.Hardware.Beeper.On();
                    Thread.Sleep(1000);
                    Core.Hardware.Beeper.Off();
                    Core.Hardware.Shutter.Stop();
                    return false;
                }
            }

            //take measurement spectra
            measurement.LightSpecimenSpectra = new float[256];
            // Read with the specimen time and scan count. The dark specimen reading below reuses
            // both so that it can be subtracted like for like.
            Core.Hardware.Spectrometer.Read(measurement.SampleIntegrationTime, measurement.SpecimenScansToAverage);
            Array.Copy(Core.Hardware.Spectrometer.LastSpectra, measurement.LightSpecimenSpectra, 256);
            UI.Utils.DrawProgressBar("Processing", "Recording measurement spectra...", measurement.Lot.ToUpper(), 0.55f);


            //turn the lamp off
            Core.Hardware.Lamp.Off();

            //take specimen dark spectra
            measurement.DarkSpecimenSpectra = new float[256];
            // The estimate sets every dark value to the smallest light value. If the light
            // specimen minimum is 812.5, all 256 dark entries become 812.5. Otherwise, one second
            // after the lamp turns off, a real reading is taken with the shutter still open.
            if (Options.EstimateSpecimenDarkSpectra)
            {
                float smallestvalue = Core.Utils.MathUtils.Min(measurement.LightSpecimenSpectra);
                for (int i = 0; i < measurement.DarkSpecimenSpectra.Length; i++) { measurement.DarkSpecimenSpectra[i] = smallestvalue; }
            }
            else
            {
                Thread.Sleep(1000);
                Core.Hardware.Spectrometer.Read(measurement.SampleIntegrationTime, measurement.SpecimenScansToAverage);
                Array.Copy(Core.Hardware.Spectrometer.LastSpectra, measurement.DarkSpecimenSpectra, 256);
            }
            //close the shutter
            Core.Hardware.Shutter.Close();
            // The shutter closes before the reference dark reading, mirroring the closed state
            // used for the light reference.
            Thread.Sleep(250);
            Core.Hardware.Shutter.Stop();

            //take reference dark spectra
            measurement.DarkReferenceSpectra = new float[256];
            // Uses the reference integration time and scan count, or the minimum of the light
            // reference spectrum when estimation is enabled.
            if (Options.EstimateReferenceDarkSpectra)
            {
                float smallestvalue = Core.Utils.MathUtils.Min(measurement.LightReferenceSpectra);
                for (int i = 0; i < measurement.DarkReferenceSpectra.Length; i++) { measurement.DarkReferenceSpectra[i] = smallestvalue; }
            }
            else
            {
                Core.Hardware.Spectrometer.Read(measurement.ReferenceIntegrationTime, measurement.ReferenceScansToAverage);
                Array.Copy(Core.Hardware.Spectrometer.LastSpectra, measurement.DarkReferenceSpectra, 256);
            }

            //get GPS
            if (Core.Hardware.GPS.Enabled == true)
            {
                // Skipped entirely when GPS is disabled, in which case the coordinate fields stay
                // unset.
                UI.Utils.DrawProgressBar("Processing", "Recording GPS location...", measurement.Lot.ToUpper(), 0.65f);
                Core.Hardware.GPS.UpdateStatus(true);
                //capture the current screen for the GPS error logic below
                bool ignoreGpsFailure = false;
                // The screen is saved before the retry dialog overwrites it, so the progress
                // display can be restored after a fix or after the user chooses to ignore the
                // failure.
                GHI.OSHW.Hardware.LowLevel.AddressSpace.Write(DisplayBufferAddress, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);
                // Repeats until a fix is obtained or the user gives up. The dialog is of the
                // ContinueRetry type: Left retries and Right ignores. Any other key just redraws
                // the dialog. keyCode is cleared first so an earlier press cannot answer it, and
                // the watchdog is reset while waiting so the poll loop does not trip it.
                while (Core.Hardware.GPS.Fix == false && ignoreGpsFailure == false)
                {
                    Core.Environment.KeyPad.keyCode = 0;
                    new Core.Screens.ErrorMessage().Draw(true, "GPS Error", Core.Screens.ErrorMessage.MessageType.ContinueRetry);
                    while (Core.Environment.KeyPad.keyCode == 0) { Core.Environment.KeyPad.SetKeyCode(); Core.Hardware.Watchdog.Reset(); Thread.Sleep(100); }
                    if (Core.Environment.KeyPad.keyCode == Core.Hardware.KeyPad.KeyCode.Left)
                    {
                        if (Core.Utils.Settings.Read("Device.Keypad.Sounds", true)) { Core.Hardware.Beeper.PlayKeypadSound(); }
                        Core.Screens.GenericMessage.DrawCentered("Reading GPS...");
                        Core.Hardware.GPS.UpdateStatus(false);
                        if (Core.Hardware.GPS.Fix == true)
                        {
                            // The saved screen is restored only when the retry produces a fix. A
                            // failed retry falls back to the dialog.
                            GHI.OSHW.Hardware.LowLevel.AddressSpace.Read(DisplayBufferAddress, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);
                            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
                            break;
                        }
                    }
                    else if (Core.Environment.KeyPad.keyCode == Core.Hardware.KeyPad.KeyCode.Right)
                    {
                        if (Core.Utils.Settings.Read("Device.Keypad.Sounds", true)) { Core.Hardware.Beeper.PlayKeypadSound(); }
                        Core.Screens.GenericMessage.DrawCentered("Ignoring GPS failure...");
                        ignoreGpsFailure = true;
                        GHI.OSHW.Hardware.LowLevel.AddressSpace.Read(DisplayBufferAddress, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);
                        Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
                        break;
                    }
                }
                // Clears the last key so the next menu does not act on the answer given here.
                Core.Environment.KeyPad.keyCode = 0;
                if (Core.Hardware.GPS.Fix == true)
                {
                    measurement.Longitude = Core.Hardware.GPS.Longitude;
                    measurement.Latitude = Core.Hardware.GPS.Latitude;
                    measurement.GPSFixQuality = Core.Hardware.GPS.FixQuality;
                    measurement.GPSSatellites = (byte)Core.Hardware.GPS.Satellites;
                }
                else
                {
                    // Without a fix, the last known coordinates are stored with fix quality and
                    // satellite count set to 0.
                    measurement.Longitude = Core.Hardware.GPS.LastLongitude;
                    measurement.Latitude = Core.Hardware.GPS.LastLatitude;
                    measurement.GPSFixQuality = 0;
                    measurement.GPSSatellites = 0;
                }
            }

            //record the wavelength interpolation values
            measurement.WavelengthInterpolationC0 = SpectraUtils.C0;
            // The calibration coefficients in use at capture time are copied into the measurement,
            // so the saved file carries them.
            measurement.WavelengthInterpolationC1 = SpectraUtils.C1;
            measurement.WavelengthInterpolationC2 = SpectraUtils.C2;
            measurement.WavelengthInterpolationC3 = SpectraUtils.C3;
            measurement.WavelengthInterpolationC4 = SpectraUtils.C4;
            measurement.WavelengthInterpolationC5 = SpectraUtils.C5;

            //build the spectra arrays
            //take note now of the model used, so if the model changes while the user is reviewingr esults the saved data isn't impacted
            measurement.Models = Models;
            // Called after Models is assigned, because BuildSpectra works on the measurement whose
            // Models field has just been set.
            BuildSpectra(measurement); 
            UI.Utils.DrawProgressBar("Processing", "Saving measurement...", measurement.Lot.ToUpper(), 0.95f);
            return true;
        }

        /// <summary>
        /// Only delegates to the base implementation.
        /// </summary>
        public virtual void SetPredictions(AppMeasurement aMeasurement)
        {
            base.SetPredictions(aMeasurement);
        }

        /// <summary>
        /// Runs the menu for the current file until an action finishes, the shutdown flag is set or
        /// the menu system asks to exit. The "&lt;-" choice returns to the current measurement. A
        /// successful move shows Core.Environment.CurrentFile, while a failed one shows a message
        /// and stays in the move loop.
        /// </summary>
        public override void ShowMeasurementMenu()
        {
            string selectedItem = "";
            string lastSelectedItem = "Delete Measurement";
            ExitAppMenu = false;
            while (!Core.Environment.ShutingDown & ExitAppMenu == false)
            {
                selectedItem = UI.Utils.ShowMenu(new String[] { "Delete Measurement", "Move Measurement", "Delete Lot" }, lastSelectedItem);
                lastSelectedItem = selectedItem;
                if (UI.Utils.ExitMenu) { ExitAppMenu = true; return; }
                if (selectedItem == "<-")
                {
                    UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                    return;
                }
                    else if (selectedItem == "Move Measurement")
                {
                    string method = "";
                    // The move loop ends when "<-" is chosen, either from the method menu or from
                    // a lot list, because both assign it to method.
                    while (method != "<-")
                    {
                        // The recent-lots option is offered only when recent lots exist.
                        if (Core.Environment.RecentLots.Length > 0)
                        {
                            method = UI.Utils.ShowMenu(new string[] { "Select Recently Used Lots", "Select Lot from List", "Edit Lot Manually" }, lastSelectedItem);
                        }
                        else
                        {
                            method = UI.Utils.ShowMenu(new string[] { "Select Lot from List", "Edit Lot Manually" }, lastSelectedItem);
                        }

                        if (method == "Select Recently Used Lots")
                        {
                            if (Core.Environment.RecentLots.Length > 0)
                            {
                                method = UI.Utils.ShowMenu(Core.Environment.RecentLots, Core.Environment.RecentLots[0]);
                                if (method != "<-")
                                {
                                    bool moveOk = Core.Utils.LotUtils.MoveMeasurement(Core.Environment.CurrentFile, method, Options.AllowOverwrite);
                                    if (moveOk == true)
                                    {
                                        UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                                        return;
                                    }
                                    else
                                    {
                                        Core.Screens.GenericMessage.DrawMultiline("Error Moving Measurement", "Cannot Overwrite Existing Measurement", new string[] { "The measurement could not be moved because it would", "overwrite another measurement and the model option", @"[AllowOverwrite] is set to [No]" }, true);
                                    }
                                }
                            }
                        }
                        else if (method == "Select Lot from List")
                        {
                            // Lot choices come from LotsList.txt under Root, one lot per line. An
                            // empty file produces no menu and the loop asks again.
                            if (File.Exists(Core.Utils.LotUtils.Root + @"LotsList.txt") == false)
                            {
                                Core.Screens.GenericMessage.DrawMultiline("No list on SD card!", "Lots List File Does Not Exist", new string[] { "Create a file called LotsList.txt with one line per", "lot to display on the SD card under the folder", Core.Utils.LotUtils.Root }, true);
                            }
                            else
                            {
                                string[] lots = Core.Utils.FileUtils.ReadAllLines(Core.Utils.LotUtils.Root + @"LotsList.txt");
                                if (lots.Length > 0)
                                {
                                    method = UI.Utils.ShowMenu(lots, lots[0]);
                                    if (method != "<-")
                                    {
                                        bool moveOk = Core.Utils.LotUtils.MoveMeasurement(Core.Environment.CurrentFile, method, Options.AllowOverwrite);
                                        if (moveOk == true)
                                        {
                                            UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                                            return;
                                        }
                                        else
                                        {
                                            Core.Screens.GenericMessage.DrawMultiline("Error Moving Measurement", "Cannot Overwrite Existing Measurement", new string[] { "The measurement could not be moved because it would", "overwrite another measurement and the model option", @"[AllowOverwrite] is set to [No]" }, true);
                                        }
                                    }
                                }
                            }
                        }
                            else if (method == "Edit Lot Manually")
                        {
                            // An empty relative path, meaning a file stored directly under Root,
                            // is replaced with a backslash followed by a space as the prefilled
                            // text.
                            string currentLot = Core.Utils.LotUtils.GetRelativeLotPath(Path.GetDirectoryName(Core.Environment.CurrentFile));
                            if (currentLot.Length == 0) { currentLot = @"\ "; }
                            string newLot = UI.Utils.TextInput(UI.Utils.TEXT_ALPHABET + @"\", "Enter the lot for this measurement", currentLot);
                            // No move is attempted when the entered text equals
                            // Core.Environment.CurrentLot.
                            if (newLot != Core.Environment.CurrentLot)
                            {
                                bool moveOk = Core.Utils.LotUtils.MoveMeasurement(Core.Environment.CurrentFile, newLot, Options.AllowOverwrite);
                                if (moveOk == true)
                                {
                                    UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                                    return;
                                }
                                else
                                {
                                    Core.Screens.GenericMessage.DrawMultiline("Error Moving Measurement", "Measurement could not be moved", new string[] { @"Lot elements must be seperated by \ and must contain", "an incrementing portion padded with zeros.  E.g. lot path...", @"\GRP001\LOT001\SMP001" }, true);
                                }
                            }
                        }
                    }
                }
                else if (selectedItem == "Delete Measurement")
                {
                    // Deletes the file, then searches from the current lot upward for the nearest
                    // folder that still holds .f750dat files, counting recursively. The root
                    // itself is never examined, because the loop stops as soon as path becomes the
                    // root.
                    Core.Screens.GenericMessage.DrawCentered("Deleting measurement...");
                    DeleteMeasurement(Core.Environment.CurrentFile);

                    string path = Core.Utils.LotUtils.GetFullLotPath(Core.Environment.CurrentLot);
                    Core.Environment.CurrentFile = "";
                    bool lotFound = false;
                    // Example: deleting the last file of \Group001\Sample003 first checks
                    // Sample003. If that folder is gone or empty, it checks Group001, where any
                    // remaining Sample folder keeps the count above zero.
                    do
                    {
                        if (Directory.Exists(path))
                        {
                            if (Core.Utils.FileUtils.CountFiles(path, ".f750dat", true) != 0)
                            {
                                lotFound = true;
                                break;
                            }
                        }
                        path = Core.Utils.LotUtils.GetParentLot(path);
                    }
                    while (!Core.Utils.LotUtils.IsRootFolder(path));
                    if (lotFound)
                    {
                        // CurrentLot receives path as walked, which is the full form returned by
                        // GetFullLotPath and GetParentLot.
                        Core.Environment.CurrentLot = path;
                        UI.Utils.ShowMeasurement(Core.Environment.CurrentLot);
                        return;
                    }
                    else
                    {
                        // With no measurements left, the app goes back to page 2 of the main menu.
                        UI.Utils.ShowMainMenu(2);
                        return;
                    }
                }
                else if (selectedItem == "Delete Lot")
                {
                    // Only .f750dat files directly in the lot folder are removed, and only through
                    // DeleteMeasurement so their stats and log entries are undone. Subfolders are
                    // not searched.
                    Core.Screens.GenericMessage.DrawCentered("Deleting lot...");
                    string path = Core.Utils.LotUtils.GetFullLotPath(Core.Environment.CurrentLot);
                    DirectoryInfo di = new DirectoryInfo(path);
                    string[] files = Directory.GetFiles(path);
                    foreach (string file in files)
                    {
                        if (Path.GetExtension(file).ToLower().Equals(".f750dat"))
                        {
                            DeleteMeasurement(file);
                        }
                    }
                    // The walk starts at the parent, because each DeleteMeasurement call has
                    // already pruned the lot folder itself.
                    di = new DirectoryInfo(di.Parent.FullName);
                    string deleteLot = di.FullName;

                    // Climbs toward the root, pruning empty lots, and stops at the first folder
                    // that survives the pruning or at the root. CurrentLot is set to that folder's
                    // relative path.
                    while (true)
                    {
                        if (Core.Utils.LotUtils.IsRootFolder(deleteLot))
                        {
                            Core.Environment.CurrentLot = Core.Utils.LotUtils.GetRelativeLotPath(deleteLot);
                            break;
                        }
                        else
                        {
                            Core.Utils.LotUtils.DeleteEmptyLots(deleteLot);
                            if (Directory.Exists(deleteLot))
                            {
                                Core.Environment.CurrentLot = Core.Utils.LotUtils.GetRelativeLotPath(deleteLot);
                                break;
                            }
                        }
                        di = new DirectoryInfo(di.Parent.FullName);
                        deleteLot = di.FullName;
                    }

                    // The outcome depends on the stopping folder. If it has no subfolders, the
                    // current lot is cleared and the main menu opens; otherwise CurrentLot is set
                    // to the full folder path and it is shown.
                    if (Directory.GetDirectories(deleteLot).Length == 0)
                    {
                        Core.Environment.CurrentLot = "";
                        UI.Utils.ShowMainMenu(2);
                    }
                    else
                    {
                        Core.Environment.CurrentLot = deleteLot;
                        UI.Utils.ShowMeasurement(Core.Environment.CurrentLot);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Initialises the module and joins the configured network. IsConnected is polled up to 50
        /// times with no delay between polls, so the wait lasts as long as 50 calls take. Reaching
        /// the limit or any exception returns false.
        /// </summary>
        public bool InitUploadProcess()
        {
            string ssid = Core.Hardware.Esp32.SSID;
            string key = Core.Hardware.Esp32.NetworkKey;
            int ct = 0;
            try
            {
                UI.Utils.DrawProgressBar("Processing", "Connecting to network...", "SSID: " + ssid, 0.07f);
                Esp32.Init();
                UI.Utils.DrawProgressBar("Processing", "Connecting to network...", "SSID: " + ssid, 0.10f);
                Esp32.Connect(ssid, key);
                ct = 0;
                while (Esp32.IsConnected(ssid) == false & ct < 50) { ct++; }
                if (ct >= 50)
                {
                    return false;
                }
            }
            catch { return false; }

            return true;
        }

        /// <summary>
        /// Tries ConnectServer up to three times with the same arguments. It returns false after
        /// the third failure or on any exception, and must follow a successful InitUploadProcess.
        /// </summary>
        public bool ConnectToDataServer()
        {
            int ct = 0;
            try
            {
                UI.Utils.DrawProgressBar("Processing", "Connecting to data server", "tcp://" + Options.DataServer + ":" + Options.DataServerPort, 0.15f);
                ct = 0;
                while (Esp32.ConnectServer(Options.DataServer, Options.DataServerPort, false, 7200) == false & ct < 3) { ct++; }
                if (ct >= 3)
                {
                    return false;
                }
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// ShowAppMenu calls this whenever InitUploadProcess succeeded, whether or not the server
        /// connection and uploads worked.
        /// </summary>
        public void DeinitUploadProcess()
        {
            UI.Utils.DrawProgressBar("Processing", "Turning Wifi off", "", 1.0f);
            Esp32.Deinit();
        }

        /// <summary>
        /// Walks the tree depth-first, uploading the files of a folder before visiting its
        /// subfolders. It stops and returns false at the first failed file, and a folder that does
        /// not exist counts as success.
        /// </summary>
        public bool UploadMeasurements(string aPath)
        {
            if (Directory.Exists(aPath))
            {
                string[] files = Directory.GetFiles(aPath);
                for (int i = 0; i < files.Length; i++)
                {
                    // Any path containing ".f750dat" qualifies, whereas Delete Lot compares the
                    // extension exactly.
                    if (files[i].IndexOf(".f750dat") > -1)
                    {
                        if (UploadMeasurement(files[i]) == false)
                        {
                            return false;
                        }
                    }
                }

                if (Directory.Exists(aPath))
                {
                    string[] dirs = Directory.GetDirectories(aPath);
                    for (int i = 0; i < dirs.Length; i++)
                    {
                        if (UploadMeasurements(dirs[i]) == false)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sends a text file through the current server connection. A missing file returns false at
        /// once. With no server configured nothing is sent and true is returned. The file name is
        /// hex-encoded into the log parameter so the request line stays within the hex character
        /// set.
        /// </summary>
        public bool UploadTextFile(string aTextFile, float aPercProgress)
        {
            if (File.Exists(aTextFile) == false)
            {
                return false;
            }
            int ct = 0;
            string fileName = Path.GetFileName(aTextFile);
            UI.Utils.DrawProgressBar("Processing", "Uploading to Data Server", "Text measurement log file...", aPercProgress);
            FileStream fs = File.OpenRead(aTextFile);
            fs.Seek(0, SeekOrigin.Begin);
            string hexFileName = Core.Utils.StringUtils.ByteArrayToHexViaLookup(System.Text.Encoding.UTF8.GetBytes(fileName));
            if (Options.DataServer != "")
            {
                ct = 0;
                // A bare request sent first, retried until a non-empty reply or three attempts.
                // Three empty replies close the file, show an error and return false.
                while (Esp32.SendServerData(Options.DataServer, Options.DataServerPort, "GET /F75X/ HTTP/1.1\r\nAccept: */*\r\nHost: " + Options.DataServer + "\r\nUser-Agent: F75XConnection: keep-alive\r\n\r\n\n") == "" & ct < 3) { ct++; }
                if (ct >= 3) { fs.Close(); Core.Screens.GenericMessage.DrawCentered("Data server error.", true); return false; }

                byte[] ba = new byte[0];
                string hex = "";
                // The file goes out in 800-byte chunks, each hex-encoded to twice its length. A
                // 2000-byte file is sent as 800, 800 and 400 bytes, with size values of 1600, 1600
                // and 800.
                while (fs.Position != fs.Length)
                {
                    // The buffer is reallocated only when the remaining length drops below 800,
                    // which happens for the last short chunk.
                    if (ba.Length != Math.Min(800, fs.Length - fs.Position))
                    {
                        ba = new byte[(int)Math.Min(800, (fs.Length - fs.Position))];
                    }
                    fs.Read(ba, 0, ba.Length);
                    hex = Core.Utils.StringUtils.ByteArrayToHexViaLookup(ba);
                    ct = 0;
                    while (Esp32.SendServerData(Options.DataServer, Options.DataServerPort, "GET /F75X/?device=" + Core.Utils.StringUtils.Replace(Core.Hardware.Device.SerialNumber, " ", "") + "&log=" + hexFileName + "&len=" + fs.Length + "&size=" + hex.Length + "&bin=" + hex + " HTTP/1.1\r\nAccept: */*\r\nHost: " + Options.DataServer + "\r\nUser-Agent: F75XConnection: keep-alive\r\n\r\n\n") == "" & ct < 3) { ct++; }
                    // A chunk that gets three empty replies stops the upload, and ct, still at 3,
                    // makes the method return false.
                    if (ct >= 3) { break; }
                }
            }
            fs.Close();
            fs = null;
            if (ct >= 3) { return false; }
            return true;
        }

        /// <summary>
        /// Uploads one measurement file through the open server connection. It returns false only
        /// when the initial request fails three times, and exceptions from opening or reading the
        /// file are not caught here.
        /// </summary>
        public bool UploadMeasurement(string aMeasurementFile)
        {
            int ct = 0;
            // Progress runs from 0.2 to 0.8 across the batch. The 3rd of 10 files gives 0.2 + 0.6
            // × 3/10 = 0.38.
            float prog = 0.2f + 0.6f * ((float)(1 + MeasurementsUploaded) / MeasurementsToUpload);
            UI.Utils.DrawProgressBar("Processing", "Uploading to Data Server", "Measurement " + (1 + MeasurementsUploaded) + " of " + MeasurementsToUpload + "...", prog);

            FileStream fs = File.OpenRead(aMeasurementFile);
            Common.Measurement measurement = new Common.Measurement();
            // Only the base Measurement is deserialised, to obtain MeasurementID. The stream is
            // then rewound so the whole file is sent unchanged.
            measurement.FromStream(fs);
            string measurementID = Core.Utils.StringUtils.ByteArrayToHexViaLookup(measurement.MeasurementID.ToByteArray());
            fs.Position = 0;
            ct = 0;
            while (Esp32.SendServerData(Options.DataServer, Options.DataServerPort, "GET /F75X/ HTTP/1.1\r\nAccept: */*\r\nHost: " + Options.DataServer + "\r\nUser-Agent: F75XConnection: keep-alive\r\n\r\n\n") == "" & ct < 3) { ct++; }
            if (ct >= 3)
            {
                fs.Close();
                return false;
            }

            byte[] ba = new byte[0];
            string hex = "";
            string r = "";
            while (fs.Position != fs.Length)
            {
                // The index parameter is the byte offset of the chunk. A 2000-byte file is sent
                // with index values 0, 900 and 1800 and size values 1800, 1800 and 400.
                int i = (int)fs.Position;
                if (ba.Length != Math.Min(900, fs.Length - fs.Position))
                {
                    ba = new byte[(int)Math.Min(900, (fs.Length - fs.Position))];
                }
                fs.Read(ba, 0, ba.Length);
                hex = Core.Utils.StringUtils.ByteArrayToHexViaLookup(ba);
                // Chunk requests are not retried. An empty or one-character reply is ignored and
                // sending continues.
                r = Esp32.SendServerData(Options.DataServer, Options.DataServerPort, "GET /F75X/?device=" + Core.Utils.StringUtils.Replace(Core.Hardware.Device.SerialNumber, " ", "") + "&dat=" + measurementID + "&len=" + fs.Length + "&index=" + i + "&size=" + hex.Length + "&bin=" + hex + " HTTP/1.1\r\nAccept: */*\r\nHost: " + Options.DataServer + "\r\nUser-Agent: F75XConnection: keep-alive\r\n\r\n\n");
                if (r.Length > 1)
                {
                    // A reply ending in the character 0 stops sending the remaining chunks, and
                    // the file still counts as uploaded.
                    if (r.Substring(r.Length - 1, 1).Equals("0"))
                    {
                        fs.Close();
                        MeasurementsUploaded++;
                        return true;
                    }
                }
            }
            MeasurementsUploaded++;
            fs.Close();
            fs = null;
            return true;
        }

        /// <summary>
        /// Returns a lot path, or "&lt;-" when the user backs out of the recent list or the file
        /// list. Backing out of the top menu instead returns the current Options.DefaultLot, which
        /// the caller then re-parses.
        /// </summary>
        public string ShowLotMenu()
        {
            string method = "Edit Lot Manually";
            while (method != "<-")
            {
                if (Core.Environment.RecentLots.Length > 0)
                {
                    method = UI.Utils.ShowMenu(new string[] { "Select Recently Used Lots", "Select Lot from List", "Edit Lot Manually" }, method);
                }
                else
                {
                    method = UI.Utils.ShowMenu(new string[] { "Select Lot from List", "Edit Lot Manually" }, method);
                }

                if (method == "Select Recently Used Lots")
                {
                    if (Core.Environment.RecentLots.Length > 0)
                    {
                        // Whatever the recent-lots menu returns is passed straight back, including
                        // "<-".
                        return UI.Utils.ShowMenu(Core.Environment.RecentLots, Core.Environment.RecentLots[0]);
                    }
                }
                else if (method == "Select Lot from List")
                {
                    if (File.Exists(Core.Utils.LotUtils.Root + @"LotsList.txt") == false)
                    {
                        Core.Screens.GenericMessage.DrawMultiline("No list on SD card!", "Lots List File Does Not Exist", new string[] { "Create a file called LotsList.txt with one line per", "lot to display on the SD card under the folder", Core.Utils.LotUtils.Root }, true);
                    }
                    else
                    {
                        string[] lots = Core.Utils.FileUtils.ReadAllLines(Core.Utils.LotUtils.Root + @"LotsList.txt");
                        if (lots.Length > 0)
                        {
                            while (true)
                            {
                                method = UI.Utils.ShowMenu(lots, lots[0]);
                                // Trailing backslashes are trimmed after whitespace, so an entry
                                // such as "\ " becomes empty and is rejected. A "<-" passes this
                                // check and is returned.
                                if (method.Trim().TrimEnd(@"\".ToCharArray()).Length != 0)
                                {
                                    break;
                                }
                                else
                                {
                                    Core.Screens.GenericMessage.DrawCentered("Error: Invalid lot specified.", true);
                                }
                            };
                            return method;
                        }
                    }
                }
                else if (method == "Edit Lot Manually")
                {
                    string defaultLot = Options.DefaultLot;
                    // An empty default lot is shown as a backslash followed by a space.
                    if (defaultLot.Length == 0) { defaultLot = @"\ "; }
                    string newLot = "";
                    while (true)
                    {
                        newLot = UI.Utils.TextInput(UI.Utils.LOT_ALPHABET, "Enter the lot path to use" + "\n" + @"e.g. \Plant001\Fruit001", defaultLot);
                        // Input is accepted only when something remains after trimming spaces and
                        // trailing backslashes. A lone backslash is rejected.
                        if (newLot.Trim().TrimEnd(@"\".ToCharArray()).Length != 0)
                        {
                            break;
                        }
                        else
                        {
                            Core.Screens.GenericMessage.DrawCentered("Error: No lot specified.", true);
                        }    
                    };
                    return newLot;
                }
            }
            return Options.DefaultLot;
        }

        /// <summary>
        /// Loops until the shutdown flag is set, the menu system asks to exit, or "&lt;-" returns
        /// to page 1 of the main menu. Most edits are saved immediately through SaveOptions.
        /// </summary>
        public override void ShowAppMenu()
        {
            string selectedItem = "";
            string lastSelectedItem = "Show Preview";
            ExitAppMenu = false;
            while (!Core.Environment.ShutingDown & ExitAppMenu == false)
            {
                selectedItem = UI.Utils.ShowMenu(new string[] {
                    "Default Lot",
                    "Lot Incrementation Logic",
                    "Default Tags",
                    "Archive Measurements",
                    "Advanced Options",
                    "Notes"
                }, lastSelectedItem);
                lastSelectedItem = selectedItem;
                if (UI.Utils.ExitMenu) { ExitAppMenu = true; return; }
                if (selectedItem == "<-")
                {
                    UI.Utils.ShowMainMenu(1);
                    return;
                }
                else if (selectedItem == "Default Lot")
                {
                    //allow this to loop until a valid value is entered
                    string newLot = ShowLotMenu();

                    // Rebuilds the incrementation logic from the chosen path. For \Plant2\Fruit
                    // with old Lots {Group, Sample}, the new Lots are {Plant, Fruit}, the Maximums
                    // are {999, 999} and the DefaultLot is \Plant002\Fruit001. Choosing
                    // \Group7\Sample instead would keep the old maximums 5 and 3.
                    if (newLot != "<-")
                    {
                        // Copies are taken because the arrays are replaced below, but the old
                        // maximums must still be looked up by level name.
                        string[] oldLots = (string[])Options.IncrementationLogic.Lots.Clone();
                        int[] oldMaximums = (int[])Options.IncrementationLogic.Maximums.Clone();
                        Options.IncrementationLogic.Lots = newLot.TrimEnd(@"\".ToCharArray()).TrimStart(@"\".ToCharArray()).Split(@"\".ToCharArray());
                        Options.IncrementationLogic.Maximums = new int[Options.IncrementationLogic.Lots.Length];
                        string defaultLot = "";
                        for (int i = 0; i < Options.IncrementationLogic.Maximums.Length; i++)
                        {
                            // Gathers the digit characters of a segment, for example "2" from
                            // Plant2, which become that level's starting number.
                            string num = Core.Utils.StringUtils.GetNumericCharacters(Options.IncrementationLogic.Lots[i]);
                            // Removes the digits to get the level name; a segment with no digits
                            // starts at 1.
                            Options.IncrementationLogic.Lots[i] = Core.Utils.StringUtils.Replace(Options.IncrementationLogic.Lots[i], num, "").Trim();
                            Options.IncrementationLogic.Maximums[i]  = 999;
                            // Array.IndexOf matches names exactly and is case-sensitive, so Group
                            // and GROUP count as different levels.
                            int oldLotIndex = Array.IndexOf(oldLots, Options.IncrementationLogic.Lots[i]);
                            if (oldLotIndex > -1)
                            {
                                Options.IncrementationLogic.Lots[i] = oldLots[oldLotIndex];
                                Options.IncrementationLogic.Maximums[i] = oldMaximums[oldLotIndex];
                            }
                            defaultLot = defaultLot + @"\" + Options.IncrementationLogic.Lots[i] + Core.Utils.StringUtils.ZeroPadString(num.Length == 0 ? 1 : int.Parse(num), 3);
                        }
                        Options.DefaultLot = defaultLot;
                        // Persists both rebuilt arrays and the new default lot together.
                        SaveOptions();
                    }
                }
                else if (selectedItem == "Default Tags")
                {
                    string newTags = UI.Utils.TextInput("Enter tags for new measurements" + "\n" + "e.g. Fruit, Farm, User, Project", Options.DefaultTags);
                    // Changes only the in-memory tags. They are written to the SD card by the next
                    // SaveOptions or SaveMeasurement.
                    if (newTags != Options.DefaultTags) { Options.DefaultTags = newTags; }
                }
                else if (lastSelectedItem.Equals("Lot Incrementation Logic"))
                {
                    // Lists the level names and edits the chosen level's maximum within 1..999.
                    // IntegerInput returning int.MinValue is treated as a cancel, and Lots must
                    // have at least one entry for the first selection.
                    string selection = Options.IncrementationLogic.Lots[0];
                    while (selection != "<-")
                    {
                        selection = UI.Utils.ShowMenu(Options.IncrementationLogic.Lots, selection);
                        int i = Array.IndexOf(Options.IncrementationLogic.Lots, selection);
                        if (i != -1) { 
                            int max = UI.Utils.IntegerInput("Enter the count that triggers" + "\n" + "incrementing this lot.", Options.IncrementationLogic.Maximums[i], 1, 999);
                            if (max != int.MinValue)
                            {
                                Options.IncrementationLogic.Maximums[i] = max;
                                SaveOptions();
                            }
                        }
                    }
                }
                else if (selectedItem == "Archive Measurements")
                {
                    // Archiving counts all measurements, makes sure the archive folder exists,
                    // optionally uploads the log and every measurement, then moves the whole data
                    // root and the log into a new time-stamped folder. Any upload failure clears
                    // okToContinue, so nothing is moved.
                    int mtot = Core.Utils.LotUtils.GetTotalMeasurementCount();
                    bool okToContinue = true;
                    string destFolder = "";
                    string destStamp = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss"); ;
                    if (okToContinue == true)
                    {
                        UI.Utils.DrawProgressBar("Processing", "Preparing SD Card...", "Creating folder...", 0.05f);
                        if (Directory.Exists(Core.Environment.ArchiveFolder) == false)
                        {
                            Directory.CreateDirectory(Core.Environment.ArchiveFolder);
                        }
                        // The stamp has one-second resolution, so every archive run gets its own
                        // folder under ArchiveFolder.
                        destFolder = Core.Environment.ArchiveFolder + destStamp + @"\";
                    }

                    // Uploading happens only when wireless is enabled and a server address is set.
                    // Otherwise the move proceeds directly.
                    if (okToContinue == true && Core.Hardware.Esp32.Enabled == true && Options.DataServer.Trim().Length > 0)
                    {
                        if (InitUploadProcess())
                        {
                            if (ConnectToDataServer())
                            {
                                // The result of the log upload is ignored; only measurement upload
                                // failures block the move.
                                UploadTextFile(@"\SD\" + TextOutputFile, 0.15f);
                                MeasurementsUploaded = 0;
                                MeasurementsToUpload = mtot;
                                if (UploadMeasurements(Core.Utils.LotUtils.Root) == false)
                                {
                                    // Reports the files not uploaded. With 10 measurements and 4
                                    // uploaded before a failure, it shows "6 of 10".
                                    Core.Screens.GenericMessage.DrawMultiline("Data Server Upload Error", (mtot - MeasurementsUploaded) + " of " + mtot + " failed to upload.", new string[] { "This may be due to low signal quality or network traffic.", "Retry or bypass uploading by disabling wireless networking", "under Main Menu\\Device Setup\\Wireless Network." }, true);
                                    okToContinue = false;
                                }
                            }
                            else
                            {
                                Core.Screens.GenericMessage.DrawMultiline("Data Server Upload Error", "tcp://" + Options.DataServer + ":" + Options.DataServerPort, new string[] { "Verify compatible Synolin Data Server software is running on", "the computer at this address and try again.  Or bypass", "data uploading by disabling the wireless networking feature", "under Main Menu\\Device Setup\\Wireless Network." }, true);
                                okToContinue = false;
                            }
                            DeinitUploadProcess();
                        }
                        else
                        {
                            Core.Screens.GenericMessage.DrawMultiline("Data Server Upload Error", "Network SSID: " + Core.Hardware.Esp32.SSID, new string[] { "The wireless network count not be connected to.  Reconfigure the", "connection or disable wireless networking to by pass this feature", "under Main Menu\\Device Setup\\Wireless Network" }, true);
                            okToContinue = false;
                        }
                    }

                    if (okToContinue == true)
                    {
                        UI.Utils.DrawProgressBar("Processing", "Moving measurements...", "Folder: \\Archive\\" + destStamp, 0.90f);
                        // Both moves share one try block. If the directory move throws, the log is
                        // not moved, the error is only printed, and the summary screen still
                        // appears.
                        try { Directory.Move(Core.Utils.LotUtils.Root, destFolder); File.Move(@"\SD\" + TextOutputFile, destFolder + TextOutputFile); }
                        catch (Exception e) { Debug.Print(e.ToString()); }
                        Core.Screens.GenericMessage.DrawMultiline("Archive Measurements", mtot + " measurements processed." , new string[] { "Text log and measurements stored in folder...", "\\Archive\\" + destStamp }, true);
                    }
                }
                else if (selectedItem == "Advanced Options")
                {
                    // Bias Adjustments is offered only when at least one model exists, because
                    // that branch starts from Models[0].
                    string[] advMenu = null;
                    if (Models.Length > 0)
                    {
                        advMenu = new string[] { "Scans to Average", "Log File", "Data Server", "Bias Adjustments" };
                    }
                    else
                    {
                        advMenu = new string[] { "Scans to Average", "Log File", "Data Server" };
                    }
                    string selection = "Scans to Average";
                    while (selection != "<-")
                    {
                        selection = UI.Utils.ShowMenu(advMenu, selection);
                        if (selection.Equals("Bias Adjustments"))
                        {
                            // Model names are joined with commas and split again. The menu
                            // position matches the Models index only while no name contains a
                            // comma.
                            string modelNames = "";
                            for (int i = 0; i < Models.Length; i++)
                            {
                                modelNames += Models[i].Name;
                                if (i < Models.Length - 1) { modelNames += ","; }
                            }
                            string modelName = Models[0].Name;
                            while (modelName != "<-")
                            {
                                modelName = UI.Utils.ShowMenu(modelNames.Split(','), modelName);
                                if (modelName != "<-")
                                {
                                    int predictionIndex = Array.IndexOf(modelNames.Split(','), modelName);
                                    string parameter = "Intercept";
                                    while (parameter != "<-")
                                    {
                                        parameter = UI.Utils.ShowMenu(new string[] { "Intercept", "Slope" }, parameter);
                                        if (parameter == "Intercept")
                                        {
                                            // DecimalInput allows -9999..9999 with four decimals
                                            // and returns float.MinValue on cancel. Every accepted
                                            // value is persisted straight away by SaveOptions.
                                            float biasvalue = UI.Utils.DecimalInput("Enter the bias correction intercept for" + "\n" + Models[predictionIndex].Name, Models[predictionIndex].BiasCorrectionIntercept, -9999, 9999, 4);
                                            if (biasvalue != float.MinValue)
                                            {
                                                Models[predictionIndex].BiasCorrectionIntercept = biasvalue;
                                                SaveOptions();
                                            }
                                        }
                                        else if (parameter == "Slope")
                                        {

                                            float biasvalue = UI.Utils.DecimalInput("Enter the bias correction slope for" + "\n" + Models[predictionIndex].Name, Models[predictionIndex].BiasCorrectionSlope, -9999, 9999, 4);
                                            if (biasvalue != float.MinValue)
                                            {
                                                Models[predictionIndex].BiasCorrectionSlope = biasvalue;
                                                SaveOptions();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (selection.Equals("Scans to Average"))
                        {
                            // One entered count applies to both sample and reference scans.
                            int scans = UI.Utils.IntegerInput("Enter the number of scans to average to use for" + "\n" + "measurements.", Options.SampleScansToAverage, 1, 128);
                            if (scans != int.MinValue)
                            {
                                Options.SampleScansToAverage = scans;
                                Options.ReferenceScansToAverage = Options.SampleScansToAverage;
                                SaveOptions();
                            }
                        }
                        else if (selection.Equals("Log File"))
                        {
                            // A blank name turns logging off, because SaveMeasurement writes the
                            // log only when TextOutputFile is not empty.
                            TextOutputFile = UI.Utils.TextInput("Enter the file to log measurements to" + "\n" + "or leave this blank disable logging.", TextOutputFile).Trim();
                            SaveOptions();
                        }
                        else if (selection.Equals("Data Server"))
                        {
                            // The prefilled text is the host alone when the port is 80 and
                            // host:port otherwise. With no server set it is a single space.
                            string defaultVal = "";
                            if (Options.DataServer.Trim().Length > 0)
                            {
                                if (Options.DataServerPort.Equals("80"))
                                {
                                    defaultVal = Options.DataServer;
                                }
                                else
                                {
                                    defaultVal = Options.DataServer + ":" + Options.DataServerPort;
                                }
                            }
                            else
                            {
                                defaultVal = " ";
                            }
                            string server = UI.Utils.TextInput("ABCDEFGHIJKLMNOPQRSTUVWXYZ.:0123456789 ", "Enter the address of the data server" + "\n" + "used to archive measurements.", defaultVal);
                            // Clearing the input empties both server and port without calling
                            // SaveOptions. Text with a colon, such as SERVER:8081, is split into
                            // host and port, and text without one uses port 80.
                            if (server.Trim().Length == 0)
                            {
                                Options.DataServer = "";
                                Options.DataServerPort = "";
                            }
                            else
                            {
                                if (server.IndexOf(":") > -1)
                                {
                                    Options.DataServer = server.Split(':')[0]; Options.DataServerPort = server.Split(':')[1];
                                }
                                else
                                {
                                    Options.DataServer = server; Options.DataServerPort = "80";
                                }
                                SaveOptions();
                            }
                        }
                    }
                }
                else if (selectedItem == "Notes")
                {
                    // ShowNotes does not wait, so this branch waits for a key before the menu is
                    // redrawn.
                    ShowNotes();
                    Core.Environment.KeyPad.WaitForKeypress();
                }
            }
        }

        /// <summary>
        /// Undoes SaveMeasurement. The file is read first to recover its prediction values, then
        /// stats slot 0 and slots i+1 are reduced, the log entry is removed, and the base deletes
        /// the file. The order matters because the file must still exist when read, and empty lot
        /// folders can be pruned only after it is gone.
        /// </summary>
        public override void DeleteMeasurement(string aMeasurementFile)
        {
            AppMeasurement m = new AppMeasurement();
            m.FromStream(new MemoryStream(File.ReadAllBytes(aMeasurementFile)));
            string lot = Path.GetDirectoryName(aMeasurementFile);
            Core.Utils.LotUtils.RemoveStats(lot, 0, 0f);
            for (int i = 0; i < m.PredictionValues.Length; i++)
            {
                Core.Utils.LotUtils.RemoveStats(lot, i+1, m.PredictionValues[i]);
            }
            RemoveFromLog(m);
            base.DeleteMeasurement(aMeasurementFile);
            Core.Utils.LotUtils.DeleteEmptyLots(lot);
        }

        /// <summary>
        /// Picks the next file name in the measurement's lot, makes it current and adds to stats
        /// slot 0 and to slot i+1 for each prediction. It appends to the log if enabled, serialises
        /// the measurement, and persists the lot and tags. Finally it sets both exit flags so the
        /// open menus close.
        /// </summary>
        public override void SaveMeasurement(Common.Measurement aMeasurement)
        {
            AppMeasurement measurement = (AppMeasurement)aMeasurement;
            measurement.Filename = Core.Utils.LotUtils.GetNextMeasurementFilename(measurement.Lot);
            Core.Environment.CurrentFile = measurement.Filename;
            Core.Environment.CurrentLot = measurement.Lot;
            Core.Utils.LotUtils.AddStats(measurement.Lot, 0, 0f);
            for (int i = 0; i < measurement.PredictionValues.Length; i++)
            {
                Core.Utils.LotUtils.AddStats(measurement.Lot, i + 1, measurement.PredictionValues[i]);
            }

            if (TextOutputFile != "")
            {
                FileStream fs = File.OpenWrite(@"\SD\" + TextOutputFile);
                TextWriter tr = new StreamWriter(fs);
                // The log span is recorded before serialisation, so the saved file carries it. For
                // the first entry the start is 0 and the span includes the header. For a 1500-byte
                // log and a 120-byte entry, the span runs from 1500 to 1620.
                measurement.TextFileStartPos = fs.Length;
                // The header is written only when the log file is empty. The StreamWriter buffers
                // it, so the seek to the end, still 0, does not separate it from the entry.
                if (fs.Length == 0) { WriteTextFileHeader(aMeasurement, tr); }
                fs.Seek(0, SeekOrigin.End);
                WriteTextFileEntry(aMeasurement, tr);
                tr.Flush();
                measurement.TextFileEndPos = fs.Position;
                tr.Close();
            }

            MemoryStream ms = new MemoryStream();
            measurement.ToStream(ms);
            File.WriteAllBytes(measurement.Filename, ms.ToArray());

            Options.DefaultLot = measurement.Lot;
            Core.Utils.Settings.WriteToSDCard("DefaultLot", Options.DefaultLot);
            Core.Utils.Settings.WriteToSDCard("DefaultTags", Options.DefaultTags);

            UI.Utils.ExitMenu = true;
            ExitAppMenu = true;
        }

        public virtual void WriteTextFileHeader(Common.Measurement aMeasurement, TextWriter tr)
        {
            // The header columns match the columns written by WriteTextFileEntry.
            tr.Write("Lot\tTags\tMeasurement ID\tDevice ID\tReference Scans To Average\tReference Integration Time (ms)\t" +
                "Specimen Scans To Average\tSpecimen Integration Time (ms)\t");
            // Like each entry row, the header ends with a tab before the CRLF.
            tr.Write("\r\n");
        }

        public virtual void WriteTextFileEntry(Common.Measurement aMeasurement, TextWriter tr)
        {
            // Integration times are formatted to one decimal place by StringUtils.Format, and the
            // measurement ID uses Guid.ToString.
            AppMeasurement measurement = (AppMeasurement)aMeasurement;
            tr.Write(measurement.Lot + "\t" +
                measurement.Tags + "\t" +
                aMeasurement.MeasurementID.ToString() + "\t" +
                measurement.DeviceID + "\t" +
                measurement.ReferenceScansToAverage + "\t" +
                Core.Utils.StringUtils.Format(measurement.ReferenceIntegrationTime,1) + "\t" +
                measurement.SpecimenScansToAverage + "\t" +
                Core.Utils.StringUtils.Format(measurement.SampleIntegrationTime, 1) + "\t"
                );
            tr.Write("\r\n");
        }

        /// <summary>
        /// Finds the integration time that brings the spectrum peak to aTargetSaturation of
        /// maxCounts. It first scales a 2 ms reading until the peak reaches at least 30000, giving
        /// up with -1 after 50 seconds. Two more reads at 1.05 and 1.10 times that time feed a
        /// linear fit of time against peak, and the fit is then refined with aNumberOfSamples
        /// further reads.
        /// </summary>
        protected virtual float DetectIntegrationTime(float aTargetSaturation, int aNumberOfSamples, float aZeroCounts, int aScansToAvg)
        {
            int timeout = 50000; //in milliseconds
            float maxCounts = 262143;
            float bootstrapTargetCounts = 50000f;
            float[] integrationTimes = new float[aNumberOfSamples + 3];
            float[] peaks = new float[aNumberOfSamples + 3];

            // The watchdog is reset only once, before the whole detection.
            Core.Hardware.Watchdog.Reset();
            integrationTimes[0] = 2.0f;
            Core.Hardware.Spectrometer.Read(integrationTimes[0], aScansToAvg);
            peaks[0] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;
            long startTime = DateTime.Now.Ticks;
            while (peaks[0] < 30000)
            {
                // Assumes counts grow in proportion to time. A peak of 4000 at 2 ms gives 2000
                // counts per ms, so the next try is 50000 / 2000 = 25 ms.
                integrationTimes[0] = bootstrapTargetCounts / (peaks[0] / integrationTimes[0]);
                Core.Hardware.Spectrometer.Read(integrationTimes[0], aScansToAvg);
                peaks[0] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;
                if ((DateTime.Now.Ticks - startTime) / TimeSpan.TicksPerMillisecond > timeout)
                {
                    return -1;
                }
            }
            // Multiplying the peak by 1.05 and dividing by the rate reduces to 1.05 times
            // integrationTimes[0]. With 25 ms the two extra reads use 26.25 ms and 27.5 ms.
            integrationTimes[1] = peaks[0] * 1.05f / (peaks[0] / integrationTimes[0]);
            Core.Hardware.Spectrometer.Read(integrationTimes[1], aScansToAvg);
            peaks[1] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;
            integrationTimes[2] = peaks[0] * 1.10f / (peaks[0] / integrationTimes[0]);
            Core.Hardware.Spectrometer.Read(integrationTimes[2], aScansToAvg);
            peaks[2] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

            // The fit predicts integration time from peak counts, using the first three points.
            Core.Utils.MathUtils.LinearSlope linFit = Core.Utils.MathUtils.LinearRegression(peaks, integrationTimes, 0, 3);

            float minIT = 10f;
            // The target leaves headroom below maxCounts. With no zero offset and a target of 0.8
            // it is 262143 × 0.8 = 209714.4 counts, and with 13 array slots the step is about
            // 16131.9 counts.
            float targetCounts = (maxCounts - aZeroCounts) * aTargetSaturation;
            float increment = targetCounts / integrationTimes.Length;

            // Each step predicts the time for a rising fraction of the target, reads at that time,
            // and refits over all points so far. With the numbers above, i = 3 aims at about 48396
            // counts.
            for (int i = 3; i < integrationTimes.Length; i++)
            {
                integrationTimes[i] = increment * i * linFit.Slope + linFit.Intercept;
                Core.Hardware.Spectrometer.Read(integrationTimes[i], aScansToAvg);
                peaks[i] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;
                linFit = Core.Utils.MathUtils.LinearRegression(peaks, integrationTimes, 0, i + 1);
                // minIT is recomputed from the target counts only while the fit stays linear; the
                // last accepted value is returned.
                if (linFit.R2 > 0.90) { minIT = targetCounts * linFit.Slope + linFit.Intercept; }
                else
                {
                    // A poor fit at the first step sets the result to -1 but continues, so a later
                    // good fit can replace it. A poor fit at any later step stops the loop and
                    // keeps the last accepted value.
                    if (i != 3)
                    {
                        break;
                    }
                    else
                    {
                        minIT = -1;
                    }
                }
            }
            return minIT;
        }
    }
}
