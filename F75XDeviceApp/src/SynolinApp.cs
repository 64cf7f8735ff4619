/*
 * Runs the measurement application for a handheld spectrometer. It captures reference, specimen
 * and dark spectra, adds the lot, tags and an optional GPS position, and saves each measurement as
 * a .f750dat file under a tree of lot folders while appending a tab-separated text log. User
 * options live in static fields that LoadOptions fills from the settings store and the SD card,
 * and SaveOptions writes back; most menu edits call SaveOptions right away. CollectRawSpectra
 * advances the default lot before each capture, SaveMeasurement writes the file and adds lot
 * statistics, and DeleteMeasurement removes the statistics and log entry again. Archiving can
 * first send the log and every measurement to a data server as hex-encoded GET requests over the
 * wireless module, and then moves the data folder into a timestamped archive folder.
 */
using System;
using System.Text;
using System.IO;
using Common;
using Core.Screens;
using System.Threading;
using GHI.OSHW.Hardware;
using GHI.OSHW.Hardware.LowLevel;
using GHI.OSHW.Hardware.ChipFactory;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using Core.Utils;
using Core.Hardware;
using Core.Text;

namespace F75XDeviceApp
{
    /// <summary>
    /// Application that plugs into Common.App by overriding its capture, display, save, delete and
    /// menu hooks. The static Options class holds the state that these hooks share.
    /// </summary>
    public class SynolinApp : Common.App
    {
        /// <summary>
        /// Wireless module object used by InitUploadProcess, ConnectToDataServer, the three upload
        /// methods and DeinitUploadProcess. These calls rely on running in that order on this one
        /// instance. The archive menu is their only caller in this class.
        /// </summary>
        private Esp32 Esp32 = new Esp32();
        /// <summary>
        /// CollectRawSpectra, SaveMeasurement, DisplayMeasurement and WriteTextFileEntry cast their
        /// Common.Measurement argument to AppMeasurement. Those casts only succeed for measurements
        /// created here.
        /// </summary>
        public override Common.Measurement CreateMeasurement()
        {
            return new AppMeasurement();
        }

        /// <summary>
        /// All members are static, so every instance of the app shares them. The values written
        /// here are defaults that stay in effect until LoadOptions replaces them with stored
        /// values.
        /// </summary>
        public class Options
        {
            public static bool AllowOverwrite = false;
            public static bool EstimateSpecimenDarkSpectra = false;
            public static bool EstimateReferenceDarkSpectra = false;
            public static int ReferenceIntegrationTime = -1; //-1 for auto integration time, else value in ms
            public static int SampleIntegrationTime = -1; //-1 for auto integration time, else value in ms
            /// <summary>
            /// LoadOptions clamps stored scan counts to 1..255, while the Advanced Options menu
            /// only accepts 1..128.
            /// </summary>
            public static int ReferenceScansToAverage = 2;
            public static int SampleScansToAverage = 2;
            /// <summary>
            /// Each lot level is a name followed by a number. SetDefaultLot rebuilds this string as
            /// "\" + name + zero-padded number for every level, and CollectRawSpectra passes it to
            /// LotUtils.IncrementLot before each capture.
            /// </summary>
            public static string DefaultLot = "\\Group001\\Sample001";
            public static string DefaultTags = "";
            /// <summary>
            /// An empty DataServer turns off uploading during archiving, because ShowAppMenu tests
            /// Trim().Length, and UploadTextFile then sends nothing. The constructor assigns a
            /// starting address and port that stored values can later replace.
            /// </summary>
            public static string DataServer = "";
            public static string DataServerPort = "";

            /// <summary>
            /// Lots and Maximums are parallel arrays: entry i of each describes level i of the lot
            /// path. SetDefaultLot and the incrementation menu index both arrays with the same
            /// position, so the arrays must keep the same length.
            /// </summary>
            public static class IncrementationLogic
            {
                public static string[] Lots = new string[] { "Group", "Sample" };
                public static int[] Maximums = new int[] { 5, 3 };
            }
        }

        /// <summary>
        /// Progress counters for one archive upload. ShowAppMenu sets MeasurementsUploaded to zero
        /// and MeasurementsToUpload to the total count, UploadMeasurement increments
        /// MeasurementsUploaded on each success, and the error message reports the difference as
        /// failures.
        /// </summary>
        public int MeasurementsToUpload = 0;
        public int MeasurementsUploaded = 0;
        /// <summary>
        /// ShowAppMenu matches these strings literally in its if/else chain. Renaming an entry here
        /// without changing the matching comparison leaves that choice doing nothing.
        /// </summary>
        public string[] AppMenuOptions = new string[] { "Default Lot",
                                                      "Lot Incrementation Logic",
                                                      "Default Tags",
                                                      "Archive Measurements",
                                                      "Advanced Options",
                                                      "Notes" };
        /// <summary>
        /// Set on the first pass through ShowAppMenu and cleared at once. That first pass asks for
        /// a lot instead of showing the menu, which happens once per app instance.
        /// </summary>
        private bool bootFlag = true;

        /// <summary>
        /// Sets identity, log file and data root. The data server address and port assigned here
        /// are only starting values; LoadOptions reads the stored ones with these as defaults.
        /// </summary>
        public SynolinApp()
        {
            BootText = "MB";
            Name = "SynolinApp v1.0";
            TextOutputFile = "SynolinAppLog.txt";
            // Fixed identifier that ShowNotes prints on screen.
            ID = new Guid(new byte[] { 0xef, 0xac, 0x31, 0xb4, 0xab, 0x6f, 0x08, 0x48, 0xbe, 0x0c, 0x26, 0x22, 0x73, 0x04, 0x0c, 0x10 });
            // LotUtils.Root is static and shared. Lot paths, LotsList.txt and the archive move are
            // all built from it by plain concatenation, so it must end with a backslash.
            LotUtils.Root =  "\\SD\\Apps\\SynolinApp\\Data\\";
            SynolinApp.Options.DataServer = "192.168.1.192";
            SynolinApp.Options.DataServerPort = "8080";
        }
        /// <summary>
        /// Load Default Options calls this method before its save, load and save cycle. It only
        /// runs the base setup.
        /// </summary>
        public override void Init()
        {                             
            base.Init();
        }

        /// <summary>
        /// Saves user options as a file or in settings file.
        /// </summary>
        public override void SaveOptions()
        {
            base.SaveOptions();

            // Integer options are written as floats. LoadOptions reads them back through
            // range-checked overloads.
            Settings.Write(Name + ".Options.EstimateSpecimenDarkSpectra", Options.EstimateSpecimenDarkSpectra);
            Settings.Write(Name + ".Options.EstimateReferenceDarkSpectra", Options.EstimateReferenceDarkSpectra);            
            Settings.Write(Name + ".Options.ReferenceIntegrationTime", (float)Options.ReferenceIntegrationTime);
            // SampleIntegrationTime is stored under the key "SpecimenIntegrationTime". LoadOptions
            // reads the same key, so both methods must change together.
            Settings.Write(Name + ".Options.SpecimenIntegrationTime", (float)Options.SampleIntegrationTime);
            Settings.Write(Name + ".Options.ReferenceScansToAverage", (float)Options.ReferenceScansToAverage);
            Settings.Write(Name + ".Options.SampleScansToAverage", (float)Options.SampleScansToAverage);
            // Lot, tags, incrementation arrays and bias values go to the SD card through
            // WriteToSDCard. The other options go to the settings store, which the following
            // Settings.Save commits.
            Settings.WriteToSDCard("DefaultLot", SynolinApp.Options.DefaultLot);
            Settings.WriteToSDCard("DefaultTags", SynolinApp.Options.DefaultTags);
            Settings.Write(Name + ".Options.DataServer", Options.DataServer);
            Settings.Write(Name + ".Options.DataServerPort", Options.DataServerPort);
            Settings.Save();

            Settings.WriteToSDCard("IncrementationLogic.Lots", Options.IncrementationLogic.Lots);
            Settings.WriteToSDCard("IncrementationLogic.Maximums", Options.IncrementationLogic.Maximums);

            // Each model's bias pair is keyed by its PredictionName. When no entry exists,
            // LoadOptions uses 0 for the intercept and 1 for the slope.
            for (int m = 0; m < Models.Length; m++)
            {
                Settings.WriteToSDCard(Models[m].PredictionName + ".BiasCorrectionIntercept", Models[m].BiasCorrectionIntercept);
                Settings.WriteToSDCard(Models[m].PredictionName + ".BiasCorrectionSlope", Models[m].BiasCorrectionSlope);
            }        
        }

        /// <summary>
        /// Loads user options from the settings and from the SD card.
        /// </summary>
        public override void LoadOptions()
        {
            base.LoadOptions();

            // Each Read receives the current static value as its default, so a key that is missing
            // leaves the option as it was.
            Options.EstimateSpecimenDarkSpectra = Settings.Read(Name + ".Options.EstimateSpecimenDarkSpectra", Options.EstimateSpecimenDarkSpectra);
            Options.EstimateReferenceDarkSpectra = Settings.Read(Name + ".Options.EstimateReferenceDarkSpectra", Options.EstimateReferenceDarkSpectra);
            // The range -1..99999 keeps -1, which means automatic integration time.
            Options.ReferenceIntegrationTime = Settings.Read(Name + ".Options.ReferenceIntegrationTime", Options.ReferenceIntegrationTime, -1, 99999);
            Options.SampleIntegrationTime = Settings.Read(Name + ".Options.SpecimenIntegrationTime", Options.SampleIntegrationTime, -1, 99999);
            Options.ReferenceScansToAverage = Settings.Read(Name + ".Options.ReferenceScansToAverage", Options.ReferenceScansToAverage, 1, 255);
            Options.SampleScansToAverage = Settings.Read(Name + ".Options.SampleScansToAverage", Options.SampleScansToAverage, 1, 255);
            Options.DefaultLot = Settings.ReadFromSDCard("DefaultLot", Options.DefaultLot);
            Options.DefaultTags = Settings.ReadFromSDCard("DefaultTags", Options.DefaultTags);
            Options.DataServer = Settings.Read(Name + ".Options.DataServer", Options.DataServer, 4096);
            Options.DataServerPort = Settings.Read(Name + ".Options.DataServerPort", Options.DataServerPort, 6);
            // The two arrays are read from separate SD entries. They stay the same length only if
            // both were written together, as SaveOptions does.
            Options.IncrementationLogic.Lots = Settings.ReadFromSDCard("IncrementationLogic.Lots", Options.IncrementationLogic.Lots);
            Options.IncrementationLogic.Maximums = Settings.ReadFromSDCard("IncrementationLogic.Maximums", Options.IncrementationLogic.Maximums);

            for (int m = 0; m < Models.Length; m++)
            {
                Models[m].BiasCorrectionIntercept = Settings.ReadFromSDCard(Models[m].PredictionName + ".BiasCorrectionIntercept", (float)0);
                Models[m].BiasCorrectionSlope     = Settings.ReadFromSDCard(Models[m].PredictionName + ".BiasCorrectionSlope", (float)1);
            }
        }

        /// <summary>
        /// Displays model and calibration notes for this instrument.
        /// </summary>
        public virtual void ShowNotes()
        {
            // Draws into the display buffer and pushes it once. Waiting for a key is left to the
            // caller; ShowAppMenu calls WaitForKeypress right after this method.
            DrawingUtils.ClearScreenBuffer(true);

            SmallFont.DrawString(Name, 5, 10, false);
            TinyFont.DrawString("ID:" + ID.ToString(), 10, 40, false);
            TinyFont.DrawString("Modified:" + BuildDate.ToString("MM/dd/yyyy HH:mm:ss"), 10, 60, false);
            TinyFont.DrawString("Notes:", 10, 95, false);
            TinyFont.DrawString("This model was created by Synolin Instruments.  It is used to", 15, 120, false);
            TinyFont.DrawString("collect data to build chemometric models.", 15, 140, false);
            SmallFont.DrawString("Press any key to continue...", 5, 210, false);

            Core.Hardware.Display.Update(Display.Buffer);
        }

        /// <summary>
        /// Draws a measurement's details on screen
        /// </summary>
        public override void DisplayMeasurement(Common.Measurement aMeasurement)
        {
            // Draws only a "Saving..." marker and the creation time, not the spectra.
            DrawingUtils.ClearScreenBuffer(true);

            AppMeasurement m = (AppMeasurement)aMeasurement;

            TinyFont.DrawString("Saving...", 350, 5, false);
            TinyFont.DrawString("Created: " + m.Timestamp.ToString("MM/dd/yyyy HH:mm:ss"), 5, 205, false);

            Display.Update(Display.Buffer);
        }

        /// <summary>
        /// Draws a specific measurement from a file
        /// </summary>
        public override void DisplayMeasurement(string aMeasurementFile, int aRecordNumber, int aRecordCount)
        {
            DrawingUtils.ClearScreenBuffer(true);

            // Reads the whole file into memory and parses it with AppMeasurement.FromStream. The
            // lot path shown at the top is the file's folder made relative to LotUtils.Root.
            AppMeasurement m = new AppMeasurement();
            m.FromStream(new MemoryStream(File.ReadAllBytes(aMeasurementFile)));

            SmallFont.DrawString(ref Display.Buffer, LotUtils.GetRelativeLotPath(Path.GetDirectoryName(aMeasurementFile)), 7, 10, false);
            TinyFont.DrawString(aRecordNumber.ToString() + " of " + aRecordCount.ToString(), 350, 5, false);            
            TinyFont.DrawString("Created: " + m.Timestamp.ToString("MM/dd/yyyy HH:mm:ss"), 5, 205, false);

            // With a single record no scrollbar is drawn. Otherwise its position is aRecordNumber
            // out of aRecordCount.
            if (aRecordCount != 1) 
            {
                DrawingUtils.DrawVerticalScrollbar((float)aRecordCount, (float)aRecordNumber);
            }

            Display.Update(Display.Buffer);
        }

        /// <summary>
        /// Draws the stats for a lot from an appropriately formatted statistics file.
        /// </summary>
        public override void DisplayLot(string aFullLotPath, int aCurrentLotNo, int aTotalLotCount)
        {
            DrawingUtils.ClearScreenBuffer(true);
            
            // Uses statistics slot 0, the slot SaveMeasurement adds to once per measurement with
            // value 0. Its record count, average and deviation fill the three value columns.
            LotUtils.LotStats s = LotUtils.GetStats(aFullLotPath, 0);
            string parentLot = LotUtils.GetParentLot(LotUtils.GetRelativeLotPath(aFullLotPath));
            // The lot at the root has no parent, so a single backslash is shown in its place.
            if (parentLot == "")
            {
                parentLot = "\\";
            }
            string lotName = Path.GetFileName(aFullLotPath);
            string recordCount = s.RecordCount.ToString();
            string analyteAVG = StringUtils.Format((double)s.Avg, 1);
            string analyteSD = StringUtils.Format((double)s.SD, 1);

            //Don't let the lot name overlap with scrollbar          
            parentLot = FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Small, parentLot, 380);
            lotName = FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Medium, lotName, 380);
            // Deviation and average are cut to 100 and 220 pixels, the widths of their columns,
            // which start at x 292 and x 134.
            analyteSD = FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Medium, analyteSD, 100);
            analyteAVG = FontUtils.AddEllipseToEndOfString(FontUtils.FontSize.Medium, analyteAVG, 220);

            //Measured data
            LargeFont.DrawString(lotName, 2, 45, false);
            LargeFont.DrawString(recordCount, 2, 147, false);
            LargeFont.DrawString(analyteAVG, 134, 147, false);
            LargeFont.DrawString(analyteSD, 292, 147, false);

            //Labels
            SmallFont.DrawString(parentLot, 7, 10, false);
            SmallFont.DrawString(Phrases.Common.LOT, 7, 113, false);
            SmallFont.DrawString(Phrases.Common.RECORDS, 7, 213, false);
            SmallFont.DrawString(Phrases.Common.AVG_DM_PERC, 136, 213, false);
            SmallFont.DrawString(Phrases.Common.STDEV, 292, 213, false);
            DrawingUtils.DrawVerticalScrollbar((float)aTotalLotCount, (float)aCurrentLotNo);
            TinyFont.DrawString(aCurrentLotNo.ToString() + " of " + aTotalLotCount.ToString(), 350, 5, false);

            Display.Update(Display.Buffer);
        }
        /// <summary>
        /// Takes a snapshot of the current spectra as seen by the spectrometer
        /// </summary>
        public override bool CollectRawSpectra(Common.Measurement aGenericMeasurement)
        {         
            //Advance to the next lot as soon as possible after lot defaults have been set.
            Options.DefaultLot = LotUtils.IncrementLot(Options.DefaultLot, Options.IncrementationLogic.Lots, Options.IncrementationLogic.Maximums);
            
            // IncrementLot has already run at this point, so DefaultLot stays advanced even when
            // this method returns false later.
            UI.Utils.DrawProgressBar("Processing", "Initializing lamp...", SynolinApp.Options.DefaultLot.ToUpper(), 0.10f);
            Lamp.On();
            // The lamp gets one second after Lamp.On before any reading is taken.
            Thread.Sleep(1000);//ensure lamp wake up time

            AppMeasurement m = (AppMeasurement)aGenericMeasurement;
            m.Lot = Options.DefaultLot;
            m.Timestamp = DateTime.Now;
            m.Tags = Options.DefaultTags;
            m.ReferenceScansToAverage = Options.ReferenceScansToAverage;
            m.SpecimenScansToAverage = Options.SampleScansToAverage;
            m.SampleIntegrationTime = Options.SampleIntegrationTime;
            m.ReferenceIntegrationTime = Options.ReferenceIntegrationTime;

            // Milliseconds still missing from a 500 ms warm-up, measured from Lamp.LampOnTime,
            // which the subtraction treats as a tick count. For example, a lamp turned on 200 ms
            // ago gives 2,000,000 ticks / 10,000 = 200, so the code sleeps 300 ms. A lamp on for
            // 1000 ms gives -500, and no sleep follows.
            int warmupRequired = 500 - (int)( (DateTime.Now.Ticks - Lamp.LampOnTime) / TimeSpan.TicksPerMillisecond);
            if (warmupRequired > 0)
            {
                Thread.Sleep(warmupRequired);
            }
            
            UI.Utils.DrawProgressBar("Processing", "Setting integration time...", m.Lot.ToUpper(), 0.15f);
            
            // A stored -1 means automatic integration time. Detection aims at 0.8 of the full
            // count range using 10 stepped samples, 0 zero counts and 1 scan per read. Any result
            // of 0 or less counts as failure. The reference is read before Shutter.Open, and the
            // specimen after it.
            if (m.ReferenceIntegrationTime == -1)
            {
                m.ReferenceIntegrationTime = DetectIntegrationTime(0.8f, 10, 0, 1);
                if (m.ReferenceIntegrationTime <= 0)
                {
                    // On failure the lamp is turned off and the shutter is driven closed. The
                    // one-second beep runs before Shutter.Stop, so the shutter is driven at least
                    // that long, matching the close/sleep/stop pattern used elsewhere.
                    Lamp.Off();
                    Shutter.Close();
                    GenericMessage.DrawMultiline(Name, "Error setting integration time!", new string[] { "Ensure the sample being measured is stable and try",
                                                                                                         "measuring again." }, false);
                    Beeper.On();
                    Thread.Sleep(1000);
                    Beeper.Off();
                    Shutter.Stop();
                    return false;
                }
            }
         
            // Array.Copy puts the first 256 values of Spectrometer.LastSpectra into the
            // measurement's own array. LastSpectra must hold at least 256 values or the copy
            // throws.
            m.LightReferenceSpectra = new float[256];            
            Spectrometer.Read(m.ReferenceIntegrationTime, m.ReferenceScansToAverage);
            Array.Copy(Spectrometer.LastSpectra, m.LightReferenceSpectra, 256);

            UI.Utils.DrawProgressBar("Processing", "Recording reference spectra...", m.Lot.ToUpper(), 0.35f);

            // The shutter is driven open for 250 ms and then stopped. The specimen detection and
            // read below take place in this open state.
            Shutter.Open();
            Thread.Sleep(250); //ensure shutter open time
            Shutter.Stop();

            if (m.SampleIntegrationTime == -1)
            {
                // Same detection and failure handling as for the reference, now with the shutter
                // open.
                m.SampleIntegrationTime = DetectIntegrationTime(0.8f, 10, 0, 1);
                if (m.SampleIntegrationTime <= 0)
                {
                    Lamp.Off();
                    Shutter.Close();
                    GenericMessage.DrawMultiline(Name, "Error setting integration time!", new string[] { "Ensure the sample being measured is stable and try",
                                                                                                         "measuring again." }, false);
                    Beeper.On();
                    Thread.Sleep(1000);
                    Beeper.Off();
                    Shutter.Stop();
                    return false;
                }
            }
            
            m.LightSpecimenSpectra = new float[256];            
            Spectrometer.Read(m.SampleIntegrationTime, m.SpecimenScansToAverage);
            Array.Copy(Spectrometer.LastSpectra, m.LightSpecimenSpectra, 256);
         

            UI.Utils.DrawProgressBar("Processing", "Recording measurement spectra...", m.Lot.ToUpper(), 0.55f);

            // The lamp goes off here, so both dark spectra below are read with the lamp off.
            Lamp.Off();
            
            m.DarkSpecimenSpectra = new float[256];
            // In estimate mode, every dark value becomes the minimum of the light specimen
            // spectrum, and no dark read or one-second wait takes place. For example, a minimum of
            // 1200 gives 256 entries of 1200.
            if (Options.EstimateSpecimenDarkSpectra)
            {
                float dark = Core.Utils.MathUtils.Min(m.LightSpecimenSpectra);
                for (int i = 0; i < m.DarkSpecimenSpectra.Length; i++)
                {
                    m.DarkSpecimenSpectra[i] = dark;
                }
            }
            else
            {
                // Waits one second after the lamp goes off, then reads with the specimen
                // integration time and scan count so the dark spectrum matches the light one.
                Thread.Sleep(1000);
                Spectrometer.Read(m.SampleIntegrationTime, m.SpecimenScansToAverage);
                Array.Copy(Spectrometer.LastSpectra, m.DarkSpecimenSpectra, 256);
            }                      

            //Read reference dark spectra
            Shutter.Close();
            // The reference dark spectrum is taken with the lamp off and the shutter closed, using
            // the reference integration time and scan count, or estimated from the minimum of the
            // light reference spectrum.
            Thread.Sleep(250); //ensure shutter close time
            Shutter.Stop();

            m.DarkReferenceSpectra = new float[256];
            if (Options.EstimateReferenceDarkSpectra)
            {
                float dark = Core.Utils.MathUtils.Min(m.LightReferenceSpectra);
                for (int i = 0; i < m.DarkReferenceSpectra.Length; i++)
                {
                    m.DarkReferenceSpectra[i] = dark;
                }
            }
            else
            {
                Spectrometer.Read(m.ReferenceIntegrationTime, m.ReferenceScansToAverage);
                Array.Copy(Spectrometer.LastSpectra, m.DarkReferenceSpectra, 256);
            }

            //GPS
            if (GPS.Enabled == true)
            {
                // The display buffer is copied to this fixed address before the GPS dialog draws
                // over the screen. It is copied back when the user retries and gets a fix, or
                // chooses to skip. Display.Buffer.Length bytes at this address are overwritten.
                const uint displayBackupAddress = 0x6000D0F2;

                UI.Utils.DrawProgressBar("Processing", "Recording GPS location...", m.Lot.ToUpper(), 0.65f);
                GPS.UpdateStatus(true);
                
                bool ignoreGPSError = false;
                AddressSpace.Write(displayBackupAddress, Display.Buffer, 0, Display.Buffer.Length);

                // Each pass clears the key code, draws the Continue/Retry dialog and polls the
                // keypad every 100 ms, resetting the watchdog on every poll so a long wait does
                // not let it expire. Left retries the GPS read, Right skips, and any other key
                // redraws the dialog.
                while (GPS.Fix == false && ignoreGPSError == false)
                {
                    Core.Environment.KeyPad.keyCode = 0;
                    new ErrorMessage().Draw(true, "GPS Error", ErrorMessage.MessageType.ContinueRetry);

                    while (Core.Environment.KeyPad.keyCode == 0)
                    {
                        Core.Environment.KeyPad.SetKeyCode();
                        Core.Hardware.Watchdog.Reset();
                        Thread.Sleep(100);
                    }

                    if (Core.Environment.KeyPad.keyCode == KeyPad.KeyCode.Left)
                    {
                        if (Settings.Read("Device.Keypad.Sounds", true))
                        {
                            Beeper.PlayKeypadSound();
                        }

                        GenericMessage.DrawCentered("Reading GPS...");
                        // A retry without a fix falls through to the loop test, which redraws the
                        // dialog.
                        GPS.UpdateStatus(false);

                        //Check status again, return to display waiting for position if good signal is not there.
                        if (GPS.Fix)
                        {
                            AddressSpace.Read(displayBackupAddress, Display.Buffer, 0, Display.Buffer.Length);
                            Display.Update(Display.Buffer);
                            break;
                        }
                    }
                    else if (Core.Environment.KeyPad.keyCode == KeyPad.KeyCode.Right)
                    {
                        if (Settings.Read("Device.Keypad.Sounds", true))
                        {
                            Beeper.PlayKeypadSound();
                        }

                        GenericMessage.DrawCentered("Ignoring GPS failure...");
                        ignoreGPSError = true;
                        
                        AddressSpace.Read(displayBackupAddress, Display.Buffer, 0, Display.Buffer.Length);
                        Display.Update(Display.Buffer);
                        break;
                    }
                }

                // Clears the key that closed the dialog so it is not left in KeyPad.keyCode for
                // the next screen.
                Core.Environment.KeyPad.keyCode = 0;

                // Without a fix, the last known position is stored, and fix quality and satellite
                // count are set to 0.
                if (GPS.Fix == true)
                {
                    m.Longitude = GPS.Longitude;
                    m.Latitude = GPS.Latitude;
                    m.GPSFixQuality = GPS.FixQuality;
                    m.GPSSatellites = (byte)GPS.Satellites;
                }
                else
                {
                    m.Longitude = GPS.LastLongitude;
                    m.Latitude = GPS.LastLatitude;
                    m.GPSFixQuality = 0;
                    m.GPSSatellites = 0;
                }
            }

            // The interpolation coefficients and the model list are stored in the measurement
            // before base.BuildSpectra runs.
            m.WavelengthInterpolationC0 = SpectraUtils.C0;
            m.WavelengthInterpolationC1 = SpectraUtils.C1;
            m.WavelengthInterpolationC2 = SpectraUtils.C2;                       
            m.WavelengthInterpolationC3 = SpectraUtils.C3;
            m.WavelengthInterpolationC4 = SpectraUtils.C4;
            m.WavelengthInterpolationC5 = SpectraUtils.C5;
            m.Models = Models;
            
            //Build into full spectra with wavelengths using interpolation coefficients
            base.BuildSpectra(m);

            UI.Utils.DrawProgressBar("Processing", "Saving measurement...", m.Lot.ToUpper(), 0.95f);

            // Returning true only means the spectra are complete. This method writes no file;
            // SaveMeasurement does that.
            return true;
        }

        /// <summary>
        /// Sets predictions for the measurement using the base implementation.
        /// </summary>
        public virtual void SetPredictions(AppMeasurement aMeasurement)
        {
            // Only forwards to Common.App.SetPredictions.
            base.SetPredictions(aMeasurement);           
        }

        /// <summary>
        /// Displays menu after a measurement is taken with the option to delete it or go back to main menu
        /// </summary>
        public override void ShowMeasurementMenu()
        {
            // Runs until shutdown, until a global exit is signalled through UI.Utils.ExitMenu, or
            // until one of the actions below returns. lastObject keeps the cursor on the last
            // choice.
            string message = "";
            string lastObject = "Delete Measurement"; //starting object in list

            ExitAppMenu = false;

            while ((Core.Environment.ShutingDown == false) && (ExitAppMenu == false))
            {
                message = UI.Utils.ShowMenu(new string[] { "Delete Measurement",
                                                           "Move Measurement",
                                                           "Delete Lot"}, lastObject);

                lastObject = message;

                // ExitMenu is checked after every ShowMenu call and copied into ExitAppMenu, so an
                // exit request ends every nested menu loop.
                if (UI.Utils.ExitMenu == true)
                {
                    ExitAppMenu = true;
                    break;
                }

                if (message == "<-")
                {
                    UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                    return;
                }

                //Lot changers
                if (message == "Move Measurement")
                {
                    string selection = "";

                    // Which sources are offered depends on whether LotsList.txt exists under
                    // LotUtils.Root and whether recent lots exist. With neither, the code goes
                    // straight to manual entry without showing a menu.
                    while (selection != "<-" && Core.Environment.ShutingDown == false && ExitAppMenu == false)
                    {
                        lastObject = "Edit Lot Manually";

                        if (File.Exists(LotUtils.Root + "LotsList.txt"))
                        {
                            if (Core.Environment.RecentLots.Length > 0)
                            {
                                selection = UI.Utils.ShowMenu(new string[] { "Select Recently Used Lots",
                                                                             "Select Lot from List",
                                                                             "Edit Lot Manually"}, lastObject);
                            }
                            else
                            {
                                selection = UI.Utils.ShowMenu(new string[] { "Select Lot from List",
                                                                             "Edit Lot Manually"}, lastObject);

                            }
                        }
                        else
                        {
                            if (Core.Environment.RecentLots.Length > 0)
                            {
                                selection = UI.Utils.ShowMenu(new string[] { "Select Recently Used Lots",
                                                                             "Edit Lot Manually"}, lastObject);
                            }
                            else
                            {
                                selection = "Edit Lot Manually";
                            }
                        }

                        if (UI.Utils.ExitMenu == true)
                        {
                            ExitAppMenu = true;
                            break;
                        }

                        if (selection == "Select Recently Used Lots")
                        {
                            if (Core.Environment.RecentLots.Length > 0)
                            {
                                selection = UI.Utils.ShowMenu(Core.Environment.RecentLots, Core.Environment.RecentLots[0]);
                                             
                                if (UI.Utils.ExitMenu == true)
                                {
                                    ExitAppMenu = true;
                                    break;
                                }

                                if (selection != "<-")
                                {
                                    // MoveMeasurement returns false when the move would overwrite
                                    // a file and AllowOverwrite is false, which is its default. On
                                    // success the current file is shown and the menu closes.
                                    bool result = Core.Utils.LotUtils.MoveMeasurement(Core.Environment.CurrentFile, selection, Options.AllowOverwrite);
                                    if (result == true)
                                    {
                                        UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                                        return;
                                    }
                                    else
                                    {
                                        GenericMessage.DrawMultiline("Error Moving Measurement", "Cannot Overwrite Existing Measurement", new string[] { "The measurement could not be moved because it would",
                                                                         "overwrite another measurement and the model option",
                                                                         "[AllowOverwrite] is set to [No]"}, true);
                                    }
                                }
                            }
                        }
                        else if (selection == "Select Lot from List")
                        {

                            if (File.Exists(LotUtils.Root + "LotsList.txt") == false)
                            {
                                GenericMessage.DrawMultiline("No list on SD card!", "Lots List File Does Not Exist", new string[] { "Create a file called LotsList.txt with one line per",
                                                             "lot to display on the SD card under the folder",
                                                                 LotUtils.Root }, true);
                            }
                            else
                            {
                                // Each line of LotsList.txt is one lot path offered in the menu.
                                string[] lots = FileUtils.ReadAllLines(LotUtils.Root + "LotsList.txt");

                                if (lots.Length > 0)
                                {
                                    selection = UI.Utils.ShowMenu(lots, lots[0]);
                                    if (UI.Utils.ExitMenu == true)
                                    {
                                        ExitAppMenu = true;
                                        break;
                                    }

                                    if (selection != "<-")
                                    {
                                        //Now we move the measurement accordingly.
                                        bool result = Core.Utils.LotUtils.MoveMeasurement(Core.Environment.CurrentFile, selection, Options.AllowOverwrite);
                                        if (result == true)
                                        {
                                            UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                                            return;
                                        }
                                        else
                                        {
                                            GenericMessage.DrawMultiline("Error Moving Measurement", "Cannot Overwrite Existing Measurement", new string[] { "The measurement could not be moved because it would",
                                                                         "overwrite another measurement and the model option",
                                                                         "[AllowOverwrite] is set to [No]"}, true);
                                        }
                                    }
                                }
                            }
                        }
                        else if (selection == "Edit Lot Manually")
                        {
                            // The lot of the current file, made relative to LotUtils.Root, is the
                            // starting text. An empty result, which is the root itself, is
                            // replaced with a backslash and a space.
                            string currentLot = LotUtils.GetRelativeLotPath(Path.GetDirectoryName(Core.Environment.CurrentFile));
                            if (currentLot.Length == 0)
                            {
                                currentLot = "\\ ";
                            }

                            string lot = UI.Utils.TextInput(UI.Utils.TEXT_ALPHABET + "\\",
                                                            "Enter the lot for this measurement", currentLot);

                            // Entering the current lot unchanged skips the move, and the source
                            // menu appears again.
                            if (lot != Core.Environment.CurrentLot)
                            {
                                //Now we move the measurement accordingly.                            
                                bool result = Core.Utils.LotUtils.MoveMeasurement(Core.Environment.CurrentFile, lot, Options.AllowOverwrite);
                                if (result == true)
                                {
                                    UI.Utils.ShowMeasurement(Core.Environment.CurrentFile);
                                    return;
                                }
                                else
                                {
                                    GenericMessage.DrawMultiline("Error Moving Measurement", "Measurement could not be moved", new string[] { "Lot elements must be seperated by \\ and must contain",
                                             "an incrementing portion padded with zeros.  E.g. lot path...",
                                             "\\GRP001\\LOT001\\SMP001"}, true);
                                }
                            }
                        }
                    }
                }

                //Delete current spectra
                else if (message == "Delete Measurement")
                {
                    GenericMessage.DrawCentered("Deleting measurement...");

                    // After the file is deleted, the code climbs from its lot toward the root
                    // until it finds a folder that exists and still holds .f750dat files, counting
                    // subfolders too. For example, deleting the only file in \G001\S001 while
                    // \G001\S002 has one file stops at \G001. Reaching the root opens page 2 of
                    // the main menu.
                    DeleteMeasurement(Core.Environment.CurrentFile);
                    string parentLot = Core.Utils.LotUtils.GetFullLotPath(Core.Environment.CurrentLot);
                    // CurrentFile is cleared before any screen is shown, so nothing refers to the
                    // deleted file.
                    Core.Environment.CurrentFile = "";
                    while (true)
                    {
                        if (Directory.Exists(parentLot) == false || Core.Utils.FileUtils.CountFiles(parentLot, ".f750dat", true) == 0)
                        {
                            parentLot = Core.Utils.LotUtils.GetParentLot(parentLot);
                            if (Core.Utils.LotUtils.IsRootFolder(parentLot))
                            {
                                UI.Utils.ShowMainMenu(2);
                                break;
                            }
                        }
                        else
                        {
                            Core.Environment.CurrentLot = parentLot;
                            UI.Utils.ShowMeasurement(Core.Environment.CurrentLot);                         
                            break;
                        }
                    }
                    return;
                }

                //Delete lot
                else if (message == "Delete Lot")
                {
                    GenericMessage.DrawCentered("Deleting lot...");

                    // dirInfo is built before the deletions, so its Parent path can still be read
                    // after DeleteMeasurement has removed the empty lot folder.
                    string parentLot = Core.Utils.LotUtils.GetFullLotPath(Core.Environment.CurrentLot);
                    DirectoryInfo dirInfo = new DirectoryInfo(parentLot);
                    // GetFiles does not recurse, so only measurements directly in this lot are
                    // deleted. Each one goes through DeleteMeasurement, which also removes its
                    // statistics and log line.
                    string[] files = Directory.GetFiles(parentLot);
                    foreach (string file in files)
                    {
                        if (Path.GetExtension(file).ToLower().Equals(".f750dat"))
                        {
                            DeleteMeasurement(file);
                        }
                    }                    

                    dirInfo = new DirectoryInfo(dirInfo.Parent.FullName);
                    string curDir = dirInfo.FullName;
                    // Starting from the parent of the deleted lot, each folder that is not the
                    // root is passed to DeleteEmptyLots. The first folder that still exists
                    // becomes CurrentLot. If the walk reaches the root, CurrentLot becomes the
                    // root's relative path.
                    while(true)
                    {
                        if (Core.Utils.LotUtils.IsRootFolder(curDir))
                        {
                            Core.Environment.CurrentLot = Core.Utils.LotUtils.GetRelativeLotPath(curDir);                            
                            break;
                        }
                        else
                        {
                            Core.Utils.LotUtils.DeleteEmptyLots(curDir);
                            if (System.IO.Directory.Exists(curDir))
                            {
                                Core.Environment.CurrentLot = Core.Utils.LotUtils.GetRelativeLotPath(curDir);
                                break;
                            }
                            else
                            {
                                dirInfo = new DirectoryInfo(dirInfo.Parent.FullName);
                                curDir = dirInfo.FullName;
                            }
                        }
                    }

                    // Only subfolders are counted here. With none, CurrentLot is cleared and page
                    // 2 of the main menu opens; otherwise the folder's full path becomes
                    // CurrentLot and is shown.
                    if (System.IO.Directory.GetDirectories(curDir).Length == 0)
                    {
                        Core.Environment.CurrentLot = "";
                        UI.Utils.ShowMainMenu(2);
                    }
                    else
                    {                        
                        Core.Environment.CurrentLot = curDir;
                        UI.Utils.ShowMeasurement(Core.Environment.CurrentLot);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Initializes the wireless module and connects to the configured network.
        /// </summary>
        public bool InitUploadProcess()
        {
            // SSID and key come from the module's stored settings. The menu checks that the SSID
            // is not "NotSet" before calling this method.
            string ssid = Esp32.SSID;
            string netKey = Esp32.NetworkKey;
            int tries = 0;
            try
            { 
                UI.Utils.DrawProgressBar("Processing", "Connecting to network...", "SSID: " + ssid, 0.07f);            
                Esp32.Init();
                
                UI.Utils.DrawProgressBar("Processing", "Connecting to network...", "SSID: " + ssid, 0.10f);
                Esp32.Connect(ssid, netKey);
                tries = 0;
                // Polls IsConnected up to 50 times with no delay between polls, so the time
                // allowed depends on how long each call takes. A connection found on the third
                // poll leaves tries at 2 and returns true.
                while (Esp32.IsConnected(ssid) == false && tries < 50)
                {
                    tries++;
                }

                if (tries >= 50)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Connects to the data server.  Expects that InitUploadProcess was already called.
        /// </summary>
        public bool ConnectToDataServer()
        {
            int tries = 0;
            try
            {                
                UI.Utils.DrawProgressBar("Processing", "Connecting to data server", "tcp://" + Options.DataServer + ":" + Options.DataServerPort, 0.15f);                
                tries = 0;
                // ConnectServer is the left operand of the test, so it runs before tries is
                // checked. Three failures are followed by a fourth call, after which tries is 3
                // and the method returns false. A success on the first, second or third call
                // leaves tries below 3 and returns true.
                while (Esp32.ConnectServer(Options.DataServer,Options.DataServerPort, false, 7200) == false && tries < 3)
                {
                    tries++;                   
                }
                if (tries >= 3)
                {
                    return false;
                }

            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Turns off wireless device.
        /// </summary>
        public void DeinitUploadProcess()
        {            
            // The progress bar is drawn full before the module is shut down. ShowAppMenu calls
            // this method after the server step whether that step succeeded or failed.
            UI.Utils.DrawProgressBar("Processing", "Turning Wifi off", "", 1f);         
            Esp32.Deinit();
        }

        /// <summary>
        /// Uploads all measurements in a single folder.  Expects that InitUploadProcess has been called.
        /// Recursively loops through all folders in path argument.
        /// </summary>
        /// <param name="aPath">The path to look for Synolin data files.</param>
        public bool UploadMeasurements(string aPath)
        {            
            // Depth first: all files in a folder are uploaded before its subfolders. The first
            // failure returns false up through every level, and the remaining files are not sent.
            // A missing folder counts as success.
            if (Directory.Exists(aPath))
            {               
                string[] fileNames = Directory.GetFiles(aPath);
                for (int i = 0; i < fileNames.Length; i++)
                {
                    // Matches any file name that contains ".f750dat", not only names that end with
                    // it.
                    if (fileNames[i].IndexOf(".f750dat") > -1)
                    {                       
                        if (UploadMeasurement(fileNames[i]) == false)
                        {                            
                            return false;                         
                        }
                    }
                }

                if (Directory.Exists(aPath))
                { 
                    string[] directoryNames = Directory.GetDirectories(aPath);
                    for (int i = 0; i < directoryNames.Length; i++)
                    {
                        if (UploadMeasurements(directoryNames[i]) == false)
                        {
                            return false;                         
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Uploads the text log file containing the individual measurement records.
        /// </summary>
        public bool UploadTextFile(string aTextFile, float aPercProgress)
        {
            // A missing log file returns false. The archive path calls this method without
            // checking the result, so uploading the measurements continues.
            if (File.Exists(aTextFile) == false)
            {
                return false;
            }

            int tries = 0;
            string fileName = Path.GetFileName(aTextFile);
            UI.Utils.DrawProgressBar("Processing", "Uploading to Data Server", "Text measurement log file...", aPercProgress);

            FileStream fs = File.OpenRead(aTextFile);
            fs.Seek(0, SeekOrigin.Begin);
            //Metadata:
            //Device ID
            //Length of whole file
            //Size of payload
            string hexFileName = StringUtils.ByteArrayToHexViaLookup(Encoding.UTF8.GetBytes(fileName));

            // With no server set, nothing is sent, tries stays 0 and the method returns true.
            if (Options.DataServer != "")
            {
                // A bare request is sent first. If it gets no response after retries, the upload
                // stops with an error message before any file data is read.
                string head = "GET /F75X/ HTTP/1.1\r\n" +
                              "Accept: */*\r\n" +
                              "Host: " + Options.DataServer + "\r\n" +
                              "User-Agent: F75X" +
                              "Connection: keep-alive" +
                              "\r\n\r\n\n";

                tries = 0;
                // SendServerData runs before the tries check, so up to four calls are made. An
                // empty response counts as failure.
                while (Esp32.SendServerData(Options.DataServer, Options.DataServerPort, head).Length == 0 &&
                       tries < 3)
                {                    
                    tries++;
                }

                if (tries >= 3)
                {
                    fs.Close();
                    GenericMessage.DrawCentered("Data server error.", true);
                    return false;
                }

                byte[] buff = new byte[0];
                string data = "";

                //Here we send the spectral appended data
                while (fs.Position != fs.Length)
                {
                    // Chunks hold up to 800 bytes, and the buffer is reallocated only when the
                    // chunk size changes. A 2000-byte file goes out as 800, 800 and 400 bytes,
                    // with reallocation for the first and last chunks. No offset is sent, so
                    // chunks go out in file order only.
                    if (buff.Length != (int)Math.Min(800, fs.Length - fs.Position))
                    {
                        buff = new byte[(int)Math.Min(800, fs.Length - fs.Position)];
                    }
                    fs.Read(buff, 0, buff.Length);
                    data = StringUtils.ByteArrayToHexViaLookup(buff);

                    // The serial number is sent with its spaces removed. "len" is the whole file
                    // size and "size" is the length of the hex text for this chunk.
                    string body = "GET /F75X/?device=" + StringUtils.Replace(Core.Hardware.Device.SerialNumber, " ", "") +
                                  "&log=" + hexFileName +
                                  "&len=" + fs.Length.ToString() +
                                  "&size=" + data.Length.ToString() +
                                  "&bin=" + data + " HTTP/1.1\r\n" +
                                  "Accept: */*\r\n" +
                                  "Host: " + Options.DataServer + "\r\n" +
                                  "User-Agent: F75X" +
                                  "Connection: keep-alive" +
                                  "\r\n\r\n\n";

                    tries = 0;                  
                    while (Esp32.SendServerData(Options.DataServer, Options.DataServerPort, body).Length == 0 &&
                            tries < 3)
                    {
                        tries++;
                    }

                    // A chunk that still fails after retries ends the loop with tries at 3, and
                    // the method returns false after closing the file.
                    if (tries >= 3)
                    {
                        break;
                    }
                }
            }

            fs.Close();
            fs = null;

            if (tries >= 3)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uploads a single measurement to the data server.
        /// </summary>
        public bool UploadMeasurement(string aMeasurementFile)
        {            
            int tries = 0;
            // Maps progress into the range 0.2 to 0.8. With 10 files to upload and 4 done, the
            // fraction is 0.2 + 0.6 × 5/10 = 0.5.
            float perc = 0.2f + 0.6f * ((float)(MeasurementsUploaded + 1) / (float)MeasurementsToUpload);            
            UI.Utils.DrawProgressBar("Processing", "Uploading to Data Server", "Measurement " + (MeasurementsUploaded + 1).ToString() + " of " + MeasurementsToUpload.ToString() + "...", perc);
            
            FileStream fs = File.OpenRead(aMeasurementFile);
            Common.Measurement m = new Common.Measurement();
            // The file is parsed only to get its MeasurementID, which names the upload. The stream
            // is then rewound so the raw bytes can be sent from the start.
            m.FromStream(fs);
            //Metadata:
            //Device ID
            //Length of whole file
            //Index
            //Size of payload
            string hexMeasurementID = StringUtils.ByteArrayToHexViaLookup(m.MeasurementID.ToByteArray());
            fs.Position = 0;

            string head = "GET /F75X/ HTTP/1.1\r\n" +
                          "Accept: */*\r\n" +
                          "Host: " + Options.DataServer + "\r\n" +
                          "User-Agent: F75X" +
                          "Connection: keep-alive" +
                          "\r\n\r\n\n";

            tries = 0;
            // The opening request uses the same retry rule as the text log: SendServerData runs
            // before the tries check, for up to four calls.
            while (Esp32.SendServerData(Options.DataServer, Options.DataServerPort, head).Length == 0 &&
                   tries < 3)
            {                
                tries++;
            }
            
            if (tries >= 3)
            {                
                fs.Close();
                return false;
            }
                
            byte[] buff = new byte[0];
            string data = "";
            string response = "";

            //Here we send the spectral appended data
            while (fs.Position != fs.Length)
            {
                int index = (int)fs.Position;
                // Chunks hold up to 900 bytes, and "index" carries each chunk's byte offset. A
                // 2000-byte file sends offsets 0, 900 and 1800.
                if (buff.Length != (int)Math.Min(900, fs.Length - fs.Position))
                {
                    buff = new byte[(int)Math.Min(900, fs.Length - fs.Position)];
                }
                fs.Read(buff, 0, buff.Length);
                data = StringUtils.ByteArrayToHexViaLookup(buff);

                string body = "GET /F75X/?device=" + StringUtils.Replace(Core.Hardware.Device.SerialNumber, " ", "") +
                              "&dat=" + hexMeasurementID +
                              "&len=" + fs.Length.ToString() +
                              "&index=" + index.ToString() +
                              "&size=" + data.Length.ToString() +
                              "&bin=" + data + " HTTP/1.1\r\n" +
                              "Accept: */*\r\n" +
                              "Host: " + Options.DataServer + "\r\n" +
                              "User-Agent: F75X" +
                              "Connection: keep-alive" +
                              "\r\n\r\n\n";

                // Each chunk gets one attempt with no retry. An empty response fails the whole
                // measurement, and MeasurementsUploaded is not incremented.
                response = Esp32.SendServerData(Options.DataServer, Options.DataServerPort, body);
                if (response.Length == 0)
                {
                    fs.Close();
                    return false;
                }

                //A response ending in 0 ends the upload
                if (response.Length > 1 && response.Substring(response.Length-1, 1).Equals("0"))
                {                    
                    // A response longer than one character whose last character is "0" ends the
                    // upload early and counts the file as uploaded.
                    fs.Close();                    
                    MeasurementsUploaded++;
                    return true;
                }
            }

            MeasurementsUploaded++;
            fs.Close();
            fs = null;            
            return true;
        }

        public string ShowLotMenu()
        {
            // Returns the chosen lot path. A back choice at the top menu, or an exit, returns the
            // current DefaultLot instead. Only the recent-lots choice can return "<-", which
            // callers treat as no change.
            string lastSelection = "Edit Lot Manually";

            while (lastSelection != "<-" && Core.Environment.ShutingDown == false && ExitAppMenu == false)
            {
                if (File.Exists(LotUtils.Root + "LotsList.txt"))
                {
                    if (Core.Environment.RecentLots.Length > 0)
                    {
                        lastSelection = UI.Utils.ShowMenu(new string[] { "Select Recently Used Lots",
                                                                         "Select Lot from List",
                                                                         "Edit Lot Manually"}, lastSelection);
                    }
                    else
                    {
                        lastSelection = UI.Utils.ShowMenu(new string[] { "Select Lot from List",
                                                                         "Edit Lot Manually"}, lastSelection);

                    }
                }
                else
                {
                    if (Core.Environment.RecentLots.Length > 0)
                    {
                        lastSelection = UI.Utils.ShowMenu(new string[] { "Select Recently Used Lots",
                                                                         "Edit Lot Manually"}, lastSelection);
                    }
                    else
                    {
                        lastSelection = "Edit Lot Manually";
                    }
                }

                if (UI.Utils.ExitMenu == true)
                {
                    ExitAppMenu = true;
                    break;
                }


                if (lastSelection == "Select Recently Used Lots")
                {
                    if (Core.Environment.RecentLots.Length > 0)
                    {
                        // The first recent lot is preselected, and whatever ShowMenu returns,
                        // including "<-", is returned as it is.
                        return UI.Utils.ShowMenu(Core.Environment.RecentLots, Core.Environment.RecentLots[0]);
                    }
                }
                else if (lastSelection == "Select Lot from List")
                {

                    if (File.Exists(LotUtils.Root + "LotsList.txt") == false)
                    {
                        GenericMessage.DrawMultiline("No list on SD card!", "Lots List File Does Not Exist", new string[] { "Create a file called LotsList.txt with one line per",
                                                             "lot to display on the SD card under the folder",
                                                             Core.Utils.LotUtils.Root }, true);
                    }
                    else
                    {
                        string[] lots = Core.Utils.FileUtils.ReadAllLines(Core.Utils.LotUtils.Root + "LotsList.txt");
                        if (lots.Length > 0)
                        {
                            string ret = "";
                            while (Core.Environment.ShutingDown == false && ExitAppMenu == false)
                            {
                                ret = UI.Utils.ShowMenu(lots, lots[0]);

                                if (UI.Utils.ExitMenu == true)
                                {
                                    ExitAppMenu = true;
                                    break;
                                }

                                // Entries that are blank or hold only backslashes, such as "\" or
                                // "  ", are rejected and the list is shown again. The default is
                                // always the first entry.
                                if (ret.Trim().TrimEnd('\\').Length == 0)
                                {
                                    GenericMessage.DrawCentered("Error: Invalid lot specified.", true);
                                    continue;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            return ret;
                        }
                    }
                }
                else if (lastSelection == "Edit Lot Manually")
                {
                    // Manual entry starts from the current default lot.
                    string currentLot = Options.DefaultLot;
                    if (currentLot.Length == 0)
                    {
                        currentLot = "\\ ";
                    }

                    string ret = "";
                    // This loop has no cancel path. An answer such as "\ " trims to "\", which
                    // becomes empty after TrimEnd, so an error is shown and the prompt repeats.
                    while (true)
                    {
                        ret = UI.Utils.TextInput(UI.Utils.LOT_ALPHABET,
                                                        "Enter the lot path to use\ne.g. \\Plant001\\Fruit001", currentLot);

                        if (ret.Trim().TrimEnd('\\').Length == 0)
                        {
                            GenericMessage.DrawCentered("Error: No lot specified.", true);
                            continue;
                        }
                        else
                        {
                            break;
                        }
                    }
                    
                    return ret;
                }
            }
            // Reached through a back choice at the top menu or an exit. ShowAppMenu tests ExitMenu
            // first, so after a back choice SetDefaultLot runs again on the unchanged DefaultLot.
            return Options.DefaultLot;
        }

        private void SetDefaultLot(string lotPath)
        {
            // Copies of the old level names and maximums let levels that already exist keep their
            // maximum under the new path.
            string[] tempLots = (string[])Options.IncrementationLogic.Lots.Clone();
            int[] tempMaximums = (int[])Options.IncrementationLogic.Maximums.Clone();

            // Splits the path into levels after removing outer backslashes. For example,
            // "\Plant001\Fruit012\" gives "Plant001" and "Fruit012".
            Options.IncrementationLogic.Lots = lotPath.TrimEnd('\\').TrimStart('\\').Split('\\');
            Options.IncrementationLogic.Maximums = new int[Options.IncrementationLogic.Lots.Length];

            string newLot = "";
            for (int i = 0; i < Options.IncrementationLogic.Maximums.Length; i++)//Loop over each element found in
            {
                // Each level's digits are pulled out to leave the name. Example: "Fruit012" gives
                // num "012" and name "Fruit". A level with no digits starts at 1.
                string num = StringUtils.GetNumericCharacters(Options.IncrementationLogic.Lots[i]);
                Options.IncrementationLogic.Lots[i] = (StringUtils.Replace(Options.IncrementationLogic.Lots[i], num, "")).Trim();
                // New level names get a maximum of 999. Array.IndexOf then looks for the stripped
                // name among the old names and, when it finds a match, takes the old name and its
                // maximum.
                Options.IncrementationLogic.Maximums[i] = 999;

                int index = Array.IndexOf(tempLots, Options.IncrementationLogic.Lots[i]);
                if (index > -1)
                {
                    Options.IncrementationLogic.Lots[i] = tempLots[index];
                    Options.IncrementationLogic.Maximums[i] = tempMaximums[index];
                }

                // A level with no digits, such as "Plant", is given the number 1. The number is
                // passed through ZeroPadString with width 3 and added after the name.
                newLot += ("\\" + Options.IncrementationLogic.Lots[i] + StringUtils.ZeroPadString(num.Length == 0 ? 1 : int.Parse(num), 3));
            }

            Options.DefaultLot = newLot;
            // SaveOptions writes the new DefaultLot and both incrementation arrays at once.
            SaveOptions();
        }

        /// <summary>
        /// This function prompts the user for new lot before displaying main menu.
        /// </summary>
        public override void ShowAppMenu()
        {
            string message = "";
            string lastObject = "Show Preview"; //starting object in list

            ExitAppMenu = false;

            while (Core.Environment.ShutingDown == false && ExitAppMenu == false)
            {                
                //Prompt for lot first off.
                if (bootFlag)
                {     
                    bootFlag = false;

                    string currentLot = ShowLotMenu();
                    if (UI.Utils.ExitMenu == true)
                    {
                        ExitAppMenu = true;
                        break;
                    }

                    if (currentLot != "<-")
                    {
                        SetDefaultLot(currentLot);
                    }                    
                }
                else
                {
                    message = UI.Utils.ShowMenu(AppMenuOptions, lastObject);
                }

                lastObject = message;

                if (UI.Utils.ExitMenu == true)
                {
                    ExitAppMenu = true;
                    break;
                }

                // Back leaves this menu for page 1 of the main menu.
                if (message == "<-")
                {                    
                    UI.Utils.ShowMainMenu(1);
                   return;
                }


                if (message == "Default Lot")
                {                    
                    string currentLot = ShowLotMenu();
                    if (UI.Utils.ExitMenu == true)
                    {
                        ExitAppMenu = true;
                        break;
                    }

                    if (currentLot != "<-")
                    {
                        SetDefaultLot(currentLot);
                    }
                }
                else if (message == "Default Tags")
                {
                    string tags = UI.Utils.TextInput("ABCDEFGHIJKLMNOPQRSTUVWXYZ-_,. #0123456789",
                                                         "Enter tags for new measurements\ne.g. Fruit, Farm, User, Project", SynolinApp.Options.DefaultTags);

                    // Tags are saved only when they change.
                    if (tags != SynolinApp.Options.DefaultTags)
                    {
                        SynolinApp.Options.DefaultTags = tags;
                        SaveOptions();
                    }
                }
                else if (message.Equals("Lot Incrementation Logic"))
                {
                    // Lists the level names; picking one asks for its maximum in the range 1..999.
                    // Int32.MinValue from IntegerInput is treated as no entry. The loop ends only
                    // when "<-" is chosen.
                    string selection = Options.IncrementationLogic.Lots[0];

                    while (selection != "<-")
                    {
                        selection = UI.Utils.ShowMenu(Options.IncrementationLogic.Lots, selection);
                        if (UI.Utils.ExitMenu == true)
                        {
                            ExitAppMenu = true;
                        }
                        else
                        {
                            int index = Array.IndexOf(Options.IncrementationLogic.Lots, selection);
                            if (index != -1)
                            {
                                int defMax = Options.IncrementationLogic.Maximums[index]; 
                                int max = UI.Utils.IntegerInput("Enter the count that triggers\nincrementing this lot.", defMax, 1, 999);
                                if (max != Int32.MinValue)
                                {
                                    Options.IncrementationLogic.Maximums[index] = max;
                                    SaveOptions();
                                }
                            }
                        }
                    }
                }
                else if (message == "Archive Measurements")
                {
                    int recCount = 0;
                    if (System.IO.Directory.Exists(Core.Utils.LotUtils.Root))
                    {
                        // The count is taken only when LotUtils.Root exists, because a previous
                        // archive moves that folder away.
                        recCount = Core.Utils.LotUtils.GetTotalMeasurementCount();
                    }

                    bool proceed = true;

                    string archiveFolder = "";
                    // Timestamp used to name the archive folder and shown in the messages.
                    string datetime = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");

                    if (recCount == 0)
                    {
                        GenericMessage.DrawCentered("No measurements to archive.", true);
                        proceed = false;
                    }

                    if (proceed == true)
                    {
                        UI.Utils.DrawProgressBar("Processing", "Preparing SD Card...", "Creating folder...", 0.05f);

                        if (System.IO.Directory.Exists(Core.Environment.ArchiveFolder) == false)
                        {
                            System.IO.Directory.CreateDirectory(Core.Environment.ArchiveFolder);
                        }

                        archiveFolder = Core.Environment.ArchiveFolder + datetime + "\\";
                    }
                    
                    if (proceed == true)
                    {
                        // Uploading is tried only when the module is enabled, a server is set and
                        // an SSID is configured. Otherwise the archive goes straight to the move.
                        // Any upload failure sets proceed to false, so the measurements stay in
                        // place.
                        if (Esp32.Enabled && 
                            Options.DataServer.Trim().Length > 0 && 
                            Esp32.SSID.Equals("NotSet") == false)
                        {
                            if (InitUploadProcess() == true)
                            {
                                if (ConnectToDataServer() == true)
                                {
                                    //Send text log first to create a tracking ID for all subsequent binary uploads...
                                    UploadTextFile("\\SD\\" + TextOutputFile, 0.15f);

                                    // The counters are reset before each run so the progress
                                    // fraction and the failure count start fresh.
                                    MeasurementsUploaded = 0;
                                    MeasurementsToUpload = recCount;                                    
                                    if (UploadMeasurements(Core.Utils.LotUtils.Root) == false)
                                    {
                                        // Reports failures as the total count minus
                                        // MeasurementsUploaded.
                                        GenericMessage.DrawMultiline("Data Server Upload Error", (recCount - MeasurementsUploaded).ToString() + " of " + recCount.ToString() + " failed to upload.", new string[]
                                           {"This may be due to low signal quality or network traffic.",
                                            "Retry or bypass uploading by disabling wireless networking",
                                            "under Main Menu\\Device Setup\\Wireless Network."}, true);

                                        proceed = false;
                                    }
                                }
                                else
                                {
                                    GenericMessage.DrawMultiline("Data Server Upload Error", "tcp://" + Options.DataServer + ":" + Options.DataServerPort, new string[]
                                       {"Verify compatible Synolin Data Server software is running on",
                                        "the computer at this address and try again.  Or bypass",
                                        "data uploading by disabling the wireless networking feature",
                                        "under Main Menu\\Device Setup\\Wireless Network."}, true);

                                    proceed = false;                                    
                                }
                                // Runs after the server step whether it succeeded or failed, but
                                // not when joining the network failed.
                                DeinitUploadProcess();

                            }
                            else
                            {
                                GenericMessage.DrawMultiline("Data Server Upload Error", "Network SSID: " + Esp32.SSID, new string[]
                                    {"Count not connect to network.  Reconfigure the connection",
                                     "or disable wireless networking to by pass this feature",
                                     "under Main Menu\\Device Setup\\Wireless Network"}, true);
                                proceed = false;                                
                            }
                        }
                    }

                    if (proceed == true)
                    {
                        UI.Utils.DrawProgressBar("Processing", "Moving measurements...", "Folder: \\Archive\\" + datetime, 0.90f);
                        try
                        {
                            // Moves the whole data root and the text log into the archive folder.
                            // Exceptions are only printed, and the summary message still follows.
                            System.IO.Directory.Move(Core.Utils.LotUtils.Root, archiveFolder);
                            System.IO.File.Move("\\SD\\" + TextOutputFile, archiveFolder + TextOutputFile);
                        }
                        catch (Exception e)
                        {
                            Debug.Print(e.ToString());
                        }

                        GenericMessage.DrawMultiline("Archive Measurements", recCount.ToString() + " measurements processed.", new string[]
                            {"Text log and measurements stored in folder...",
                             "\\Archive\\" + datetime}, true);
                    }
                }
                else if (message == "Advanced Options")
                {
                    string[] keys = null;
                    // "Bias Adjustments" appears only when at least one model exists, because that
                    // branch starts by reading Models[0].
                    if (Models.Length > 0)
                    {
                        keys = new string[] {  "Sample Scans to Average",
                                               "Reference Scans to Average",                                                  
                                               "Log File",
                                               "Data Server",
                                               "Bias Adjustments",
                                               "Load Default Options"};
                    }
                    else
                    {
                        keys = new string[] {  "Sample Scans to Average",
                                               "Reference Scans to Average",
                                               "Log File",
                                               "Data Server",
                                               "Load Default Options"};
                    }

                    string selection = "Sample Scans to Average";
                    while (selection != "<-")
                    {
                        selection = UI.Utils.ShowMenu(keys, selection);
                        if (UI.Utils.ExitMenu == true)
                        {
                            ExitAppMenu = true;
                        }
                        else if (selection.Equals("Bias Adjustments"))
                        {
                            // Model names are joined with commas and split again for the menu.
                            // modelIndex is the position of the chosen name in that list, which
                            // follows the order of Models.
                            string modelNames = "";
                            for (int i = 0; i < Models.Length;i++)
                            {
                                modelNames += Models[i].Name;

                                if (i < Models.Length - 1)
                                    modelNames += ",";
                            }

                            string modelName = Models[0].Name;
                            while (modelName != "<-" && Core.Environment.ShutingDown == false && ExitAppMenu == false)
                            {
                                modelName = UI.Utils.ShowMenu(modelNames.Split(','), modelName);
                                if (UI.Utils.ExitMenu == true)
                                {
                                    ExitAppMenu = true;
                                    break;
                                }

                                if (modelName != "<-")
                                {
                                    int modelIndex = System.Array.IndexOf(modelNames.Split(','), modelName);

                                    string parameter = "Intercept";
                                    while (parameter != "<-" && Core.Environment.ShutingDown == false && ExitAppMenu == false)
                                    {
                                        parameter = UI.Utils.ShowMenu(new string[] { "Intercept", "Slope" }, parameter);
                                        if (UI.Utils.ExitMenu == true)
                                        {
                                            ExitAppMenu = true;
                                            break;
                                        }

                                        if (parameter == "Intercept")
                                        {
                                            // DecimalInput limits values to -9999..9999 with four
                                            // decimals. Single.MinValue is treated as no entry,
                                            // and each accepted value is saved at once.
                                            float biasvalue = UI.Utils.DecimalInput("Enter the bias correction intercept for\n" + Models[modelIndex].Name, Models[modelIndex].BiasCorrectionIntercept,
                                                                                    -9999f, 9999f, 4);

                                            if (biasvalue != Single.MinValue)
                                            {
                                                Models[modelIndex].BiasCorrectionIntercept = biasvalue;
                                                SaveOptions();
                                            }
                                        }
                                        else if (parameter == "Slope")
                                        {
                                            float biasvalue = UI.Utils.DecimalInput("Enter the bias correction slope for\n" + Models[modelIndex].Name, Models[modelIndex].BiasCorrectionSlope,
                                                                                    -9999f, 9999f, 4);

                                            if (biasvalue != Single.MinValue)
                                            {
                                                Models[modelIndex].BiasCorrectionSlope = biasvalue;
                                                SaveOptions();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (selection.Equals("Sample Scans to Average"))
                        {
                            // Accepts 1..128 scans. Int32.MinValue is treated as no entry.
                            int scans = UI.Utils.IntegerInput("Enter the number of scans to average to use for\nsample measurements.", Options.SampleScansToAverage, 1, 128);
                            if (scans != Int32.MinValue)
                            {
                                Options.SampleScansToAverage = scans;
                                SaveOptions();
                            }
                        }
                        else if (selection.Equals("Reference Scans to Average"))
                        {
                            int scans = UI.Utils.IntegerInput("Enter the number of scans to average to use for\nreference measurements.", Options.ReferenceScansToAverage, 1, 128);
                            if (scans != Int32.MinValue)
                            {
                                Options.ReferenceScansToAverage = scans;
                                SaveOptions();
                            }
                        }
                        else if (selection.Equals("Log File"))
                        {
                            // A blank name turns text logging off, because SaveMeasurement skips
                            // the log when TextOutputFile is empty. The name is trimmed before it
                            // is stored.
                            TextOutputFile = UI.Utils.TextInput("ABCDEFGHIJKLMNOPQRSTUVWXYZ-_. 0123456789", "Enter the file to log measurements to\nor leave this blank to disable logging.", TextOutputFile).Trim();                             
                            SaveOptions();
                        }
                        else if (selection.Equals("Load Default Options"))
                        {
                            GenericMessage.DrawCentered("Loading default options...", false);
                            int cnt = 0;
                            // Two passes: the first counts settings keys that start with Name, the
                            // second copies the rest into arrays of exactly that size. For
                            // example, 20 keys with 6 matches leave 14.
                            for (int i = 0; i < Core.Utils.Settings.Keys.Length; i++)
                            {
                                if (Core.Utils.Settings.Keys[i].IndexOf(Name) == 0)
                                {
                                    cnt++;
                                }
                            }

                            string[] keys2 = new string[Core.Utils.Settings.Keys.Length - cnt];
                            string[] values = new string[Core.Utils.Settings.Keys.Length - cnt];
                            int c = 0;
                            for (int i = 0; i < Core.Utils.Settings.Keys.Length; i++)
                            {
                                if (Core.Utils.Settings.Keys[i].IndexOf(Name) != 0)
                                {
                                    keys2[c] = Core.Utils.Settings.Keys[i];
                                    values[c] = Core.Utils.Settings.Values[i];
                                    c++;
                                }
                            }

                            Core.Utils.Settings.Keys = keys2;
                            Core.Utils.Settings.Values = values;
                            Core.Utils.Settings.Save();

                            // Deletes .txt files in the settings folder whose lowercased path
                            // starts with Name.
                            if (File.Exists(Core.Environment.SettingsFolder))
                            {
                                string[] names = Directory.GetFiles(Core.Environment.SettingsFolder);
                                foreach (string name in names)
                                {
                                    if (name.ToLower().IndexOf(Name) == 0 &&
                                        Path.GetExtension(name).ToLower().Equals(".txt"))
                                    {
                                        File.Delete(name);
                                    }
                                }
                            }

                            // Init runs the base setup. The save, load, save cycle then rewrites
                            // the cleared keys from the values the static fields hold at this
                            // point and reads them back through LoadOptions' range limits.
                            Init();
                            SaveOptions();
                            LoadOptions();
                            SaveOptions();
                        }
                        else if (selection.Equals("Data Server"))//Wifi uploading
                        {
                            string defaultVal = "";
                            // Port 80 is shown without a port suffix. With no server set, a single
                            // space is given as the starting text.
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

                            string server = UI.Utils.TextInput("ABCDEFGHIJKLMNOPQRSTUVWXYZ.:0123456789 ",
                                                               "Enter the address of the data server\nused to archive measurements.",
                                                               defaultVal);

                            // A blank entry clears both server and port. "SERVER:8080" gives the
                            // server "SERVER" and port "8080", and "SERVER" alone gets port "80".
                            if (server.Trim().Length == 0)
                            {
                                Options.DataServer = "";
                                Options.DataServerPort = "";
                            }
                            else
                            {
                                if (server.IndexOf(":") > -1)
                                {
                                    Options.DataServer = server.Split(':')[0];
                                    Options.DataServerPort = server.Split(':')[1];
                                }
                                else
                                {
                                    Options.DataServer = server;
                                    Options.DataServerPort = "80";
                                }
                                SaveOptions();
                            }                            
                        }                                                    
                    }
                }
                else if (message == "Notes")
                {                    
                    // ShowNotes only draws the screen; the menu waits here for a key before
                    // showing itself again.
                    ShowNotes();
                    Core.Environment.KeyPad.WaitForKeypress();
                }
            }
        }

        /// <summary>
        /// Deletes a .f750dat extension file and then goes up the command tree
        /// removing any empty lots that are empty (have no more measurements
        /// in subfolders)
        /// </summary>
        public override void DeleteMeasurement(string aMeasurementFile)
        {
            // The file is parsed before base.DeleteMeasurement removes it, because its prediction
            // values and its log entry are needed first.
            AppMeasurement am = new AppMeasurement();
            am.FromStream(new MemoryStream(File.ReadAllBytes(aMeasurementFile)));
            string lot = Path.GetDirectoryName(aMeasurementFile);
            // Mirrors SaveMeasurement: slot 0 loses one entry with value 0, and slot i+1 loses
            // prediction i.
            LotUtils.RemoveStats(lot, 0, 0);
            for (int i = 0; i < am.PredictionValues.Length; i++)
            {
                LotUtils.RemoveStats(lot, i + 1, am.PredictionValues[i]);
            }

            RemoveFromLog(am);
            base.DeleteMeasurement(aMeasurementFile);

            // Removes lot folders that the deletion has left empty, starting from this file's
            // folder.
            LotUtils.DeleteEmptyLots(lot);
        }

        public override void SaveMeasurement(Common.Measurement aMeasurement)
        {
            AppMeasurement m = (AppMeasurement)aMeasurement;


            // The file name comes from the next free name in the measurement's lot. CurrentFile
            // and CurrentLot are set so the measurement menus act on this file.
            m.Filename = LotUtils.GetNextMeasurementFilename(m.Lot);
            Core.Environment.CurrentFile = m.Filename;
            Core.Environment.CurrentLot = m.Lot;

            //Update stats for measurement data
            Core.Utils.LotUtils.AddStats(m.Lot, 0, 0);
            // Prediction i is added to statistics slot i + 1, the slots DeleteMeasurement later
            // removes from.
            for (int i = 0; i < m.PredictionValues.Length; i++)
            {
                Core.Utils.LotUtils.AddStats(m.Lot, i + 1, m.PredictionValues[i]);
            }

            //Log our results to text file if enabled.
            if (this.TextOutputFile != "")
            {
                // TextFileStartPos is the log length before writing. A header is written only into
                // an empty file, and the stream then moves to the end so entries are appended.
                FileStream fs = File.OpenWrite("\\SD\\" + this.TextOutputFile);
                TextWriter tr = new StreamWriter(fs);
                m.TextFileStartPos = fs.Length;

                if (fs.Length == 0)
                {
                    WriteTextFileHeader(aMeasurement, tr);
                }

                fs.Seek(0, SeekOrigin.End);
                WriteTextFileEntry(aMeasurement, tr);

                // Flushing before reading Position makes TextFileEndPos include the text that was
                // still buffered.
                tr.Flush();
                m.TextFileEndPos = fs.Position;
                tr.Close();
            }

            //Now save raw data for record along with its most
            //recent calculated predictions.
            MemoryStream ms = new MemoryStream();
            // The measurement is serialized into memory and written in one WriteAllBytes call,
            // after the log entry so the stored positions are part of the file.
            m.ToStream(ms);

            File.WriteAllBytes(m.Filename, ms.ToArray());

            //Save defaults.
            SynolinApp.Options.DefaultLot = m.Lot;
            // Lot and tags are written straight to the SD card; the other options are not saved
            // here.
            Core.Utils.Settings.WriteToSDCard("DefaultLot", SynolinApp.Options.DefaultLot);
            Core.Utils.Settings.WriteToSDCard("DefaultTags", SynolinApp.Options.DefaultTags);

            // Both exit flags are set so the menus that are open close after the save.
            UI.Utils.ExitMenu = true;
            ExitAppMenu = true;

        }

        /// <summary>
        /// Writes headings for text log file
        /// </summary>
        public virtual void WriteTextFileHeader(Common.Measurement aMeasurement, TextWriter tr)
        {
            // Eight tab-terminated columns and a CRLF. WriteTextFileEntry writes its values in the
            // same order, so an override must change both methods together.
            tr.Write("Lot\t" +
                     "Tags\t" +
                     "Measurement ID\t" +
                     "Device ID\t" +
                     "Reference Scans To Average\t" +
                     "Reference Integration Time (ms)\t" +
                     "Specimen Scans To Average\t" +
                     "Specimen Integration Time (ms)\t");
            tr.Write("\r\n");
        }

        /// <summary>
        /// Writes body for text log file
        /// </summary>
        public virtual void WriteTextFileEntry(Common.Measurement aMeasurement, TextWriter tr)
        {
            AppMeasurement am = (AppMeasurement)aMeasurement;

            // Integration times are written with one decimal through StringUtils.Format. The
            // Device ID column comes from the measurement itself.
            tr.Write(am.Lot + "\t" +
                     am.Tags + "\t" +
                     aMeasurement.MeasurementID.ToString() + "\t" +
                     am.DeviceID + "\t" +
                     am.ReferenceScansToAverage.ToString() + "\t" +
                     StringUtils.Format(am.ReferenceIntegrationTime, 1) + "\t" +
                     am.SpecimenScansToAverage.ToString() + "\t" +
                     StringUtils.Format(am.SampleIntegrationTime, 1) + "\t");
            tr.Write("\r\n");
        }

        protected virtual float DetectIntegrationTime(float aTargetSaturation, int aNumberOfSamples, float aZeroCounts, int aScansToAvg)
        {
            // Three slots hold the calibration readings, and aNumberOfSamples more hold the
            // stepped readings. Every count stored is the spectrum peak minus aZeroCounts.
            float[] intTimes = new float[aNumberOfSamples + 3];
            float[] counts = new float[aNumberOfSamples + 3];

            //Timeout of 50 seconds
            int timeoutMS = 50000;

            //Reset the watchdog timer before the search starts
            Core.Hardware.Watchdog.Reset();
            
            float maxCountsPossible = 262143;

            //Loop until we get at least 30000 counts
            intTimes[0] = 2;
            // The search starts at 2, in the same units as the integration time options.
            Core.Hardware.Spectrometer.Read(intTimes[0], aScansToAvg);
            counts[0] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

            long timeStart = System.DateTime.Now.Ticks;
            // Scales the time by the counts per unit seen so far, aiming at about 50000 counts.
            // For example, 2 ms giving 5000 counts is 2500 per ms, so the next read uses 20 ms.
            // After 50 seconds without reaching 30000 counts, the method returns -1.
            while (counts[0] < 30000)
            {
                intTimes[0] = 50000 / (counts[0] / intTimes[0]);
                Core.Hardware.Spectrometer.Read(intTimes[0], aScansToAvg);
                counts[0] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

                if (((System.DateTime.Now.Ticks - timeStart) / TimeSpan.TicksPerMillisecond) > timeoutMS)
                {
                    return (float)-1;
                }
            }

            // counts[0] divided by its rate equals intTimes[0], so these two reads use 1.05 and
            // 1.10 times the first time, for example 21 and 22 ms after 20 ms.
            intTimes[1] = counts[0] * 1.05f / (counts[0] / intTimes[0]);
            Core.Hardware.Spectrometer.Read(intTimes[1], aScansToAvg);
            counts[1] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

            intTimes[2] = counts[0] * 1.10f / (counts[0] / intTimes[0]);
            Core.Hardware.Spectrometer.Read(intTimes[2], aScansToAvg);
            counts[2] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

            // Fits time as a function of counts over the first three points, so the slope is in
            // time per count and the intercept is in time.
            Core.Utils.MathUtils.LinearSlope ls = Core.Utils.MathUtils.LinearRegression(counts, intTimes, 0, 3);
            float curTime = 10;            
            float targetCounts = (maxCountsPossible - aZeroCounts) * aTargetSaturation;
            // Spreads the target counts over the sample slots. With aNumberOfSamples 10 there are
            // 13 slots, so countStep ≈ 16132 counts per step. This value is in counts: it is
            // fed into the counts-to-time fit.
            float countStep = targetCounts / intTimes.Length;
                        
            for (int i = 3; i < intTimes.Length; i++)
            {
                // Steps the predicted time toward the target. Slot i asks the current fit for the
                // time that should give countStep * i counts.
                intTimes[i] = countStep * i * ls.Slope + ls.Intercept;
                Core.Hardware.Spectrometer.Read(intTimes[i], aScansToAvg);
                counts[i] = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

                // The fit is recomputed over every reading so far, including the new one.
                ls = Core.Utils.MathUtils.LinearRegression(counts, intTimes, 0, i + 1);

                if (ls.R2 > 0.9f)
                {
                    // A fit with R2 above 0.9 predicts the time for the target counts. For
                    // example, a target of 209714.4 counts (262143 × 0.8) with slope 0.0001 and
                    // intercept 1 gives about 22.
                    curTime = targetCounts * ls.Slope + ls.Intercept;
                }
                else
                {
                    //Failed to generate a good integration time
                    if (i == 3)
                    {
                        // A poor fit on the first stepped sample sets -1, but the loop continues,
                        // so a later good fit can still replace it. A poor fit on any later sample
                        // stops the loop and keeps the previous result.
                        curTime = (float)-1;
                    }
                    else
                    {
                        //Keep the last good integration time
                        break;
                    }
                }
            }

            // Returns 10 only if no stepped sample runs, which happens when aNumberOfSamples is 0
            // or less. Callers treat 0 or less as failure.
            return curTime;
        }
    }
}
