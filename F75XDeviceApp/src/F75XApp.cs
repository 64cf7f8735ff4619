/*
 * Runs one spectrometer measurement on the device and manages where it is stored: persisted
 * options, raw spectra capture, lot-folder statistics, a tab-separated text log and error log
 * files. CollectRawSpectra reads the options into an AppMeasurement, drives the lamp, shutter and
 * spectrometer through reference, specimen and dark reads, and can ask the user about GPS. It then
 * hands the filled measurement to the base BuildSpectra. SaveMeasurement and DeleteMeasurement
 * mirror each other: one adds lot statistics and writes files, the other reloads the file to
 * remove the same statistics. DetectIntegrationTime keeps the last converged times in two fields
 * so later calls start from them.
 */
using System;
using System.IO;
using System.Threading;
using Core;
using Core.Utils;
using Core.Screens;
using Core.Hardware;
using Common;
using Microsoft.SPOT;
namespace F75XDeviceApp
{
    /// <summary>
    /// Application layer over Common.App; it casts generic measurements to AppMeasurement
    /// throughout, so it relies on CreateMeasurement producing that type.
    /// </summary>
    public class F75XApp : Common.App
    {

        /// <summary>
        /// Plain settings holder; SaveOptions and LoadOptions move these fields to and from
        /// Settings under keys prefixed with the app Name.
        /// </summary>
        public class AppOptions
        {
            public bool AllowOverwrite;
            public bool EstimateSpecimenDarkSpectra;
            public bool EstimateReferenceDarkSpectra;
            /// <summary>
            /// -1 means no fixed time: CollectRawSpectra then calls DetectIntegrationTime for that
            /// stage instead of using a stored value.
            /// </summary>
            public int ReferenceIntegrationTime = -1;
            public int SampleIntegrationTime = -1;
            public int ReferenceScansToAverage = 2;
            public int SampleScansToAverage = 2;
            public string DefaultLot = @"\Group001\Specimen001";
            public string DefaultTags = "";
            public string DataServer = "192.168.1.192";
            public string DataServerPort = "8080";
            public string TextOutputFile = "Log.txt";
            public string ArchiveAction = "Data Server";
            /// <summary>
            /// Persisted as a pair of arrays through Settings; nothing in this class reads them
            /// beyond loading and saving.
            /// </summary>
            public string[] IncrementationLogic_Lots = new string[2] { "Group", "Sample" };
            public int[] IncrementationLogic_Maximums = new int[2] { 5, 3 };
        }

        // Memory address used to keep a copy of the display buffer
        private const uint DisplayBackupAddress = 0x6000D0F2;

        /// <summary>
        /// Single instance shared by collection, saving and the options round-trip; SaveMeasurement
        /// updates DefaultLot on it after each save.
        /// </summary>
        public AppOptions Options = new AppOptions();

        public F75XApp()
        {
            // Starts empty; the per-model loops in SaveOptions and LoadOptions run over whatever
            // Models holds at the time they are called.
            this.Models = new Model[] { };
        }

        /// <summary>
        /// Factory hook that yields the concrete type that CollectRawSpectra, SaveMeasurement and
        /// WriteTextFileEntry cast to.
        /// </summary>
        public override Common.Measurement CreateMeasurement() { return new AppMeasurement(); }
        
        public override void Init()
        {

            base.Init();
            
        }

        /// <summary>
        /// Writes after the base settings. The sample integration time is stored under the key
        /// "SpecimenIntegrationTime", and LoadOptions reads the same key, so the pair stays
        /// consistent.
        /// </summary>
        public override void SaveOptions()
        {

            base.SaveOptions();
            Settings.Write(Name + ".Options.EstimateSpecimenDarkSpectra", this.Options.EstimateSpecimenDarkSpectra);
            Settings.Write(Name + ".Options.EstimateReferenceDarkSpectra", this.Options.EstimateReferenceDarkSpectra);
            Settings.Write(Name + ".Options.ReferenceIntegrationTime", Options.ReferenceIntegrationTime);
            Settings.Write(Name + ".Options.SpecimenIntegrationTime", Options.SampleIntegrationTime);
            Settings.Write(Name + ".Options.ReferenceScansToAverage", Options.ReferenceScansToAverage);
            Settings.Write(Name + ".Options.SampleScansToAverage", Options.SampleScansToAverage);
            Settings.Write(Name + ".DefaultLot", Options.DefaultLot);
            Settings.Write(Name + ".DefaultTags", Options.DefaultTags);
            Settings.Write(Name + ".TextOutputFile", TextOutputFile);
            Settings.Write(Name + ".Options.DataServer", Options.DataServer);
            Settings.Write(Name + ".Options.DataServerPort", Options.DataServerPort);
            Settings.Write(Name + ".Options.ArchiveAction", Options.ArchiveAction);
            Settings.Write(Name + ".IncrementationLogic_Lots", Options.IncrementationLogic_Lots);
            Settings.Write(Name + ".IncrementationLogic_Maximums", Options.IncrementationLogic_Maximums);

           // Bias correction is kept per model under keys such as Name + "." + model name +
           // ".BiasCorrectionSlope".
           for (int currModel = 0; currModel< Models.Length; currModel++)
            {
                Settings.Write(Name + "." + Models[currModel].Name + ".BiasCorrectionIntercept", Models[currModel].BiasCorrectionIntercept);
                Settings.Write(Name + "." + Models[currModel].Name + ".BiasCorrectionSlope", Models[currModel].BiasCorrectionSlope);
            }

        }

        /// <summary>
        /// Each Settings.Read gets the current field value as its fallback, so a missing key leaves
        /// the AppOptions default in place.
        /// </summary>
        public override void LoadOptions()
        {

            base.LoadOptions();
            Options.EstimateSpecimenDarkSpectra = Settings.Read(Name + ".Options.EstimateSpecimenDarkSpectra", Options.EstimateSpecimenDarkSpectra);
            Options.EstimateReferenceDarkSpectra = Settings.Read(Name + ".Options.EstimateReferenceDarkSpectra", Options.EstimateReferenceDarkSpectra);
            // Integration times are read with the range -1 to 99999, so the -1 auto-detect marker
            // survives loading; scan counts are limited to 1 to 255.
            Options.ReferenceIntegrationTime = Settings.Read(Name + ".Options.ReferenceIntegrationTime", Options.ReferenceIntegrationTime, -1, +99999);
            Options.SampleIntegrationTime = Settings.Read(Name + ".Options.SpecimenIntegrationTime", Options.SampleIntegrationTime, -1, +99999);
            Options.ReferenceScansToAverage = Settings.Read(Name + ".Options.ReferenceScansToAverage", Options.ReferenceScansToAverage, 1, 255);
            Options.SampleScansToAverage = Settings.Read(Name + ".Options.SampleScansToAverage", Options.SampleScansToAverage, 1, 255);
            // Strings are read with an extra numeric argument per key (32, 128, 32, 4096, 6, 255).
            Options.DefaultLot = Settings.Read(Name + ".DefaultLot", Options.DefaultLot, 32);
            Options.DefaultTags = Settings.Read(Name + ".DefaultTags", Options.DefaultTags, 128);
            Options.TextOutputFile = Settings.Read(Name + ".TextOutputFile", TextOutputFile, 32);
            Options.DataServer = Settings.Read(Name + ".Options.DataServer", Options.DataServer, 4096);
            Options.DataServerPort = Settings.Read(Name + ".Options.DataServerPort", Options.DataServerPort, 6);
            Options.ArchiveAction = Settings.Read(Name + ".Options.ArchiveAction", Options.ArchiveAction, 255);

            Options.IncrementationLogic_Lots = Settings.Read(Name + ".IncrementationLogic_Lots", Options.IncrementationLogic_Lots);
            Options.IncrementationLogic_Maximums = Settings.Read(Name + ".IncrementationLogic_Maximums", Options.IncrementationLogic_Maximums);

            for (int currModel = 0; currModel < Models.Length; currModel++)
            {
                // Unlike the options, model bias values fall back to the fixed pair intercept 0
                // and slope 1, not to the model's current values.
                Models[currModel].BiasCorrectionIntercept = Settings.Read(Name + "." + Models[currModel].Name + ".BiasCorrectionIntercept", 0f, float.MinValue, float.MaxValue);
                Models[currModel].BiasCorrectionSlope = Settings.Read(Name + "." + Models[currModel].Name + ".BiasCorrectionSlope", 1f, float.MinValue, float.MaxValue);
            }
        }

        /// <summary>
        /// Empty virtual hook for subclasses; nothing here calls it.
        /// </summary>
        public virtual void ShowNotes()
        {
            
        }

        /// <summary>
        /// Position and size of the small progress bar that CollectRawSpectra draws at each stage
        /// when DisplayMiniProgressBarWhileCollecting is set.
        /// </summary>
        public int pbX = 195;
        public int pbY = 217;
        public int pbWidth = 184;
        public int pbHeight = 12;

        public bool DisplayMeasurementWhileCollecting = false;
        public bool DisplayMiniProgressBarWhileCollecting = false;

        public Core.Utils.DrawingUtils.PixelColor pbColor = Core.Utils.DrawingUtils.PixelColor.Gray;
        /// <summary>
        /// Draws a filled bar whose width scales with aProgress and pushes the display buffer out
        /// at once.
        /// </summary>
        public void DrawProgressRect(int aX, int aY, int aWidth, int aHeight, float aProgress)
        {
            // Width is aWidth times aProgress, capped at aWidth, truncated and never below 1. With
            // aWidth 184: progress .35 gives 64.4, then 64; progress 0 gives 1; progress 1.5 is
            // capped at 184.
            Core.Utils.DrawingUtils.DrawRectangle(aX, aY, System.Math.Max(1, (int)System.Math.Min(aWidth, aWidth * aProgress)), aHeight, true, pbColor);
            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
            
        }

        /// <summary>
        /// Empty virtual hook that CollectRawSpectra calls with a stage name and a 0 to 1 fraction;
        /// subclasses can override it to show progress.
        /// </summary>
        public virtual void UpdateStatus(string aDescription, float aProgress)
        {
        }

        /// <summary>
        /// Fills the measurement in a fixed order: lamp on, calibration coefficients, reference
        /// time and read, specimen time and read, lamp off, specimen dark, reference dark, optional
        /// GPS, then BuildSpectra. It returns false only when an integration time cannot be found,
        /// after switching the lamp off and closing the shutter.
        /// </summary>
        public override Boolean CollectRawSpectra(Common.Measurement aGenericMeasurement)
        {
            // Lamp on
            UpdateStatus("Lamp warmup", .1f);
            Core.Hardware.Lamp.On();
            Thread.Sleep(100);

            // Wavelength calibration coefficients
            if (Core.Hardware.Spectrometer.Type == Core.Hardware.Spectrometer.SpectrometerType.PolychromixQT)
            {
                // The PolychromixQT spectrometer uses these built-in coefficients; other types
                // read C0 to C5 from device settings, with defaults of 300 and 3.3 for C0 and C1
                // and 0 for the rest.
                SpectraUtils.C0 = 248.31377f;
                SpectraUtils.C1 = 7.19604f;
                SpectraUtils.C2 = -0.034110032f;
                SpectraUtils.C3 = 0.00021385332f;
                SpectraUtils.C4 = -8.8972195e-07f;
                SpectraUtils.C5 = 1.4149073e-09f;
            }
            else
            {
                SpectraUtils.C0 = Settings.Read("Device.Spectrometer.C0", 300f, -9999f, 9999f);
                SpectraUtils.C1 = Settings.Read("Device.Spectrometer.C1", 3.3f, -9999f, 9999f);
                SpectraUtils.C2 = Settings.Read("Device.Spectrometer.C2", 0f, -9999f, 9999f);
                SpectraUtils.C3 = Settings.Read("Device.Spectrometer.C3", 0f, -9999f, 9999f);
                SpectraUtils.C4 = Settings.Read("Device.Spectrometer.C4", 0f, -9999f, 9999f);
                SpectraUtils.C5 = Settings.Read("Device.Spectrometer.C5", 0f, -9999f, 9999f);
            }

            // Both progress displays are optional and independent; UpdateStatus is called
            // regardless.
            if (DisplayMeasurementWhileCollecting) UI.Utils.DrawProgressBar("Processing", "Initializing lamp...", Options.DefaultLot.ToUpper(), .125f); 
            if (DisplayMiniProgressBarWhileCollecting) DrawProgressRect(pbX, pbY, pbWidth, pbHeight, .125f);
            UpdateStatus("Lamp warmup", .125f);

            // Throws if the caller passes anything other than an AppMeasurement.
            AppMeasurement meas = (AppMeasurement)aGenericMeasurement;
            meas.Lot = Options.DefaultLot;
            meas.Timestamp = DateTime.Now;
            meas.Tags = Options.DefaultTags;
            meas.ReferenceScansToAverage = Options.ReferenceScansToAverage;
            meas.SpecimenScansToAverage = Options.SampleScansToAverage;
            meas.SampleIntegrationTime = Options.SampleIntegrationTime;
            meas.ReferenceIntegrationTime = Options.ReferenceIntegrationTime;

            // Wait for the remainder of lamp-on time (min 500ms)
            int SpareTime = 500 - (int)((DateTime.Now.Ticks - Core.Hardware.Lamp.LampOnTime) / TimeSpan.TicksPerMillisecond);
            // Lamp warmup takes at least 500 ms counted from Lamp.LampOnTime, not from this point.
            // If the lamp went on 180 ms ago, SpareTime is 320 and the thread sleeps that long; if
            // 500 ms have already passed, it does not sleep.
            if (SpareTime > 0) Thread.Sleep(SpareTime);

            // The time copied from Options is checked here, so a stored positive value skips
            // detection entirely.
            if (meas.ReferenceIntegrationTime == -1)
            {
                // No reference integration time set, do auto detect on shutter
                if (DisplayMeasurementWhileCollecting) UI.Utils.DrawProgressBar("Processing", "Setting reference integration time...", meas.Lot.ToUpper(), .15f);
                if (DisplayMiniProgressBarWhileCollecting) DrawProgressRect(pbX, pbY, pbWidth, pbHeight, .15f);
                UpdateStatus("Setting reference integration time", .25f);
                // Passes true for aShutter, so the result is cached in lastShutterInt and reused
                // as the next starting guess.
                meas.ReferenceIntegrationTime = DetectIntegrationTime(0.80F, 3, 0, 1, true);

                // Covers the -1 that DetectIntegrationTime returns on timeout and any non-positive
                // result.
                if (meas.ReferenceIntegrationTime <= 0)
                {
                    Core.Hardware.Lamp.Off();
                    Core.Hardware.Shutter.Close();
                    GenericMessage.DrawMultiline("Measurement Error", "Fruit not detected!", new string[] { "Ensure the sample being measured is stable and try", "measuring again." }, false);
                    Beeper.On(3000);
                    // Shutter.Stop follows Close, the same pattern used after every shutter
                    // movement here.
                    Shutter.Stop();
                    return false;
                }

            }

            if (DisplayMeasurementWhileCollecting) UI.Utils.DrawProgressBar("Processing", "Recording reference spectra...", meas.Lot.ToUpper(), .35f);  
            if (DisplayMiniProgressBarWhileCollecting) DrawProgressRect(pbX, pbY, pbWidth, pbHeight, .35f);
            
            // Record the reference spectra
            UpdateStatus("Recording reference spectra", .35f);
            
            // Each spectrum array is 256 long, and Array.Copy copies 256 values, so
            // Spectrometer.LastSpectra must hold at least that many after each Read.
            meas.LightReferenceSpectra = new float[256];
            Core.Hardware.Spectrometer.Read(meas.ReferenceIntegrationTime, meas.ReferenceScansToAverage);
            Array.Copy(Core.Hardware.Spectrometer.LastSpectra, meas.LightReferenceSpectra, 256);
            // The shutter is opened after the reference read; the 250 ms sleep gives it time to
            // move before Stop and the specimen stage.
            Core.Hardware.Shutter.Open();
            Thread.Sleep(250);
            Core.Hardware.Shutter.Stop();


            if (meas.SampleIntegrationTime == -1)
            {
                if (DisplayMeasurementWhileCollecting) UI.Utils.DrawProgressBar("Processing", "Setting specimen integration time...", meas.Lot.ToUpper(), .45f);
                if (DisplayMiniProgressBarWhileCollecting) DrawProgressRect(pbX, pbY, pbWidth, pbHeight, .45f);
                UpdateStatus("Setting specimen integration time", .45f);
                // Passes false for aShutter, so the result is cached in lastSpecimenInt,
                // separately from the reference time.
                meas.SampleIntegrationTime = DetectIntegrationTime(0.80F, 3, 0, 1, false);

                if (meas.SampleIntegrationTime <= 0)
                {
                    Core.Hardware.Lamp.Off();
                    Core.Hardware.Shutter.Close();
                    Core.Screens.GenericMessage.DrawMultiline("Measurement Error", "Fruit not detected!", new string[] { "Ensure the sample being measured is stable and try", "measuring again." }, false);
                    Beeper.On(3000);
                    Shutter.Stop();
                    return false;
                }
            }

            if (DisplayMeasurementWhileCollecting) UI.Utils.DrawProgressBar("Processing", "Recording specimen spectra...", meas.Lot.ToUpper(), .55f);
            if (DisplayMiniProgressBarWhileCollecting) DrawProgressRect(pbX, pbY, pbWidth, pbHeight, .55f);
            UpdateStatus("Recording specimen spectra", .55f);

            // Record the light
            meas.LightSpecimenSpectra = new float[256];
            // The lamp goes off right after this read, before the copy, so the later dark read
            // sees no lamp light.
            Core.Hardware.Spectrometer.Read(meas.SampleIntegrationTime, meas.SpecimenScansToAverage);
            Core.Hardware.Lamp.Off();
            Array.Copy(Core.Hardware.Spectrometer.LastSpectra, meas.LightSpecimenSpectra, 256);

            // Now either estimate dark or close the shutter and read it
            meas.DarkSpecimenSpectra = new float[256];
            // The estimated dark is a flat spectrum: every element equals the minimum of the light
            // specimen spectrum. A light spectrum whose smallest value is 812 gives 256 copies of
            // 812.
            if (Options.EstimateSpecimenDarkSpectra)
            {
                var m = Core.Utils.MathUtils.Min(meas.LightSpecimenSpectra);
                for (var i = 0; i < meas.DarkSpecimenSpectra.Length; i++)
                    meas.DarkSpecimenSpectra[i] = m;
            }
            else
            {

                // Lamp cooldown
                UpdateStatus("Lamp cooldown", .65f);
                Thread.Sleep(300); // Out spectrometer doesnt seem to change enough with the shutter to make a diff, so this is just a quick way to make sure the lamp is off
                UpdateStatus("Recording ambient spectra", .75f);
                // The dark specimen read reuses the specimen integration time and scan count, so
                // light and dark are taken with the same settings.
                Core.Hardware.Spectrometer.Read(meas.SampleIntegrationTime, meas.SpecimenScansToAverage);
                Array.Copy(Core.Hardware.Spectrometer.LastSpectra, meas.DarkSpecimenSpectra, 256);
            }


            // Closing the shutter here puts the reference path back for the reference dark,
            // whether that dark is read or estimated.
            Core.Hardware.Shutter.Close();

            // Now do the dark for the reference measurement
            meas.DarkReferenceSpectra = new float[256];
            // Same flat-minimum estimate as the specimen dark, taken from the light reference
            // spectrum.
            if (Options.EstimateReferenceDarkSpectra)
            {
                var m = Core.Utils.MathUtils.Min(meas.LightReferenceSpectra);
                for (var i = 0; i < meas.DarkReferenceSpectra.Length; i++)
                    meas.DarkReferenceSpectra[i] = m;
            }
            else
            {
                UpdateStatus("Recording ambient reference spectra", .85f);
                // Waits for the shutter to finish closing before stopping it and reading.
                Thread.Sleep(250);
                Core.Hardware.Shutter.Stop();
                Core.Hardware.Spectrometer.Read(meas.ReferenceIntegrationTime, meas.ReferenceScansToAverage);
                Array.Copy(Core.Hardware.Spectrometer.LastSpectra, meas.DarkReferenceSpectra, 256);
            }


            if (Core.Hardware.GPS.Enabled)
            {
                if (DisplayMeasurementWhileCollecting) UI.Utils.DrawProgressBar("Processing", "Recording GPS location...", meas.Lot.ToUpper(), .9f);  
                if (DisplayMiniProgressBarWhileCollecting) DrawProgressRect(pbX, pbY, pbWidth, pbHeight, .9f);
                UpdateStatus("Recording GPS location", .9f);

                // Refreshes GPS state before Fix is checked; the retry path below passes false
                // instead.
                Core.Hardware.GPS.UpdateStatus(true);

                bool ignoreGPS = false;

                // Do screenshot
                GHI.OSHW.Hardware.LowLevel.AddressSpace.Write(DisplayBackupAddress, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);
                // Repeats until a fix arrives or the user chooses to continue without one. The
                // display buffer is copied to DisplayBackupAddress first so the screen can be
                // restored after the error dialog.
                while (!Core.Hardware.GPS.Fix && !ignoreGPS)
                {
                    // Clearing keyCode before the dialog makes the inner loop wait for a new key
                    // press rather than reuse an old one.
                    Core.Environment.KeyPad.keyCode = 0;

                    ErrorMessage nemsg = new ErrorMessage();
                    nemsg.Draw(true, "GPS Error", ErrorMessage.MessageType.ContinueRetry);
                    nemsg = null;

                    // Polls the keypad every 100 ms and resets the watchdog on each pass, so
                    // waiting for the user indefinitely does not trip it.
                    while (Core.Environment.KeyPad.keyCode == 0)
                    {

                        Core.Environment.KeyPad.SetKeyCode();
                        Watchdog.Reset();
                        Thread.Sleep(100);
                    }

                    // Left means retry. With no fix after refreshing, continue redraws the error
                    // dialog; with a fix, the saved screen is restored and the loop ends.
                    if (Core.Environment.KeyPad.keyCode == Core.Hardware.KeyPad.KeyCode.Left) // Retry
                    {
                        Core.Hardware.KeyPad.PlaySound();
                        GenericMessage.DrawCentered("Reading GPS...");
                        Core.Hardware.GPS.UpdateStatus(false);

                        if (!Core.Hardware.GPS.Fix)
                            continue;

                        GHI.OSHW.Hardware.LowLevel.AddressSpace.Read(DisplayBackupAddress, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);
                        Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
                        break;
                    }

                    // Right means carry on without GPS. Any other key matches neither branch, so
                    // the outer loop clears keyCode and shows the dialog again.
                    if (Core.Environment.KeyPad.keyCode == Core.Hardware.KeyPad.KeyCode.Right) // Continue without
                    {
                        Core.Hardware.KeyPad.PlaySound();
                        GenericMessage.DrawCentered("Ignoring GPS failure...");
                        ignoreGPS = true;
                        GHI.OSHW.Hardware.LowLevel.AddressSpace.Read(DisplayBackupAddress, Core.Hardware.Display.Buffer, 0, Core.Hardware.Display.Buffer.Length);
                        Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
                        break;
                    }
                }

                // Cleared so the key that closed the dialog is not seen by whatever reads the
                // keypad next.
                Core.Environment.KeyPad.keyCode = 0;

                // This assumes there's a new fix, not just same as last fix
                if (!Core.Hardware.GPS.Fix)
                {
                    // Without a current fix, the last known position is stored with quality 0 and
                    // 0 satellites, which separates it from a live fix.
                    meas.Longitude = Core.Hardware.GPS.LastFixLongitude;
                    meas.Latitude = Core.Hardware.GPS.LastFixLatitude;
                    meas.GPSFixQuality = 0;
                    meas.GPSSatellites = 0;
                }
                else
                {
                    meas.Longitude = Core.Hardware.GPS.Longitude;
                    meas.Latitude = Core.Hardware.GPS.Latitude;
                    meas.GPSFixQuality = Core.Hardware.GPS.FixQuality;
                    meas.GPSSatellites = (byte)Core.Hardware.GPS.Satellites;
                }
                
            }

            // The coefficients used for this reading are stored in the measurement, so it carries
            // its own wavelength calibration.
            meas.WavelengthInterpolationC0 = SpectraUtils.C0;
            meas.WavelengthInterpolationC1 = SpectraUtils.C1;
            meas.WavelengthInterpolationC2 = SpectraUtils.C2;
            meas.WavelengthInterpolationC3 = SpectraUtils.C3;
            meas.WavelengthInterpolationC4 = SpectraUtils.C4;
            meas.WavelengthInterpolationC5 = SpectraUtils.C5;
            meas.Models = this.Models;
             
            // Calc results
            UpdateStatus("Calculating results", .95f);
            
            // All raw spectra, the coefficients and the models must be set before this call; the
            // base BuildSpectra works from the filled measurement.
            base.BuildSpectra(meas);

            if (DisplayMeasurementWhileCollecting) UI.Utils.DrawProgressBar("Processing", "Saving measurement...", meas.Lot.ToUpper(), 1f);
            // The file itself is not written here; SaveMeasurement does that.
            if (DisplayMiniProgressBarWhileCollecting) DrawProgressRect(pbX, pbY, pbWidth, pbHeight, 1);

            // Save the measurement
            UpdateStatus("Saving measurement", 1);

            Core.Hardware.Shutter.Stop();

            return true;

        }

        /// <summary>
        /// Forwards to the base; it is virtual so subclasses can add their own handling.
        /// </summary>
        public virtual void SetPredictions(AppMeasurement aMeasurement)
        {
            base.SetPredictions(aMeasurement);
        }

        /// <summary>
        /// Removes a lot folder bottom-up: subfolders by recursion first, then measurement files
        /// through DeleteMeasurement so their lot statistics are undone, then any other files, then
        /// the folder. Directory.Exists is checked again before each step so a folder that is
        /// already gone is skipped.
        /// </summary>
        public void DeleteLot(string aFullLotPath)
        {
            // Delete files in folders first
            // Delete files in this folder
            // Delete the folder
            if (Directory.Exists(aFullLotPath))
            {
                string[] sub_dirs = Directory.GetDirectories(aFullLotPath);

                // Kill all the subfolders
                foreach (string sd in sub_dirs)
                {
                    DeleteLot(sd);
                }

                if (Directory.Exists(aFullLotPath))
                {
                    string[] dirFiles = Directory.GetFiles(aFullLotPath);

                    if (dirFiles != null)
                    {
                        for (int curFile = 0; curFile < dirFiles.Length; curFile++)
                        {
                            // The file path is lowercased before the search, so "A.F750DAT" also
                            // matches; the text may appear anywhere in the path.
                            if (dirFiles[curFile].ToLower().IndexOf(".f750dat") > -1)
                            {
                                // A measurement that fails to delete is logged and skipped, and
                                // the loop moves on; the later pass still tries File.Delete on
                                // whatever is left.
                                try
                                {
                                    DeleteMeasurement(dirFiles[curFile]);
                                }
                                catch (Exception ex1)
                                {
                                    LogException("DeleteLot", ex1);
                                }
                            }
                        }

                        // Now delete all remaining files
                        if (Directory.Exists(aFullLotPath))
                        {
                            // The file list is read again because the measurement deletions above
                            // changed the folder contents.
                            dirFiles = Directory.GetFiles(aFullLotPath);

                            if (dirFiles != null)
                            {
                                for (int curFile = 0; curFile < dirFiles.Length; curFile++)
                                {
                                    File.Delete(dirFiles[curFile]);
                                }
                            }
                        }

                    }

                    // Now remove the folder itself
                    if (Directory.Exists(aFullLotPath))
                    {
                        Directory.Delete(aFullLotPath);
                    }
                }
                
            }
        }

        /// <summary>
        /// The file is loaded only to get its PredictionValues, so the statistics removed match
        /// those SaveMeasurement added. The file is then deleted through the base class, and empty
        /// lots under its folder are cleared.
        /// </summary>
        public override void DeleteMeasurement(String aMeasurementFile)
        {

            // Load the Measurement Object
            Debug.GC(true);
            var aMeasurementToDelete = new AppMeasurement();
            Stream measurementStream = System.IO.File.Open(aMeasurementFile, FileMode.Open);
            aMeasurementToDelete.FromStream(measurementStream);
            measurementStream.Close();
            measurementStream = null;
            Debug.GC(true);

            String aMeasurementPath = System.IO.Path.GetDirectoryName(aMeasurementFile);

            // Remove from lot stats
            Core.Utils.LotUtils.RemoveStats(aMeasurementPath, 0, 0);
            for (Int32 i = 0; i < aMeasurementToDelete.PredictionValues.Length; i++)
            {
                Core.Utils.LotUtils.RemoveStats(aMeasurementPath, i + 1, aMeasurementToDelete.PredictionValues[i]);
            }

            base.DeleteMeasurement(aMeasurementFile);

            Core.Utils.LotUtils.DeleteEmptyLots(aMeasurementPath);

            
        }

        /// <summary>
        /// Order matters: the filename and lot statistics come first, then the text log line, then
        /// the binary file. DefaultLot is updated last so the next measurement goes to the same
        /// lot.
        /// </summary>
        public override void SaveMeasurement(Common.Measurement aMeasurement)
        {
            var m = (AppMeasurement)aMeasurement;

            // Create the measurement file name
            m.Filename = Core.Utils.LotUtils.GetNextMeasurementFilename(m.Lot);
            Core.Environment.CurrentFile = m.Filename;
            Core.Environment.CurrentLot = m.Lot;
            
            // Increment the lot stat
            Core.Utils.LotUtils.AddStats(m.Lot, 0, 0);
            for (var i = 0; i < m.PredictionValues.Length; i++)
                Core.Utils.LotUtils.AddStats(m.Lot, i + 1, m.PredictionValues[i]);


            if (TextOutputFile != "")
            {
                // OpenWrite does not truncate an existing file. TextFileStartPos is the length
                // before writing, so when the file was new it is 0 and also covers the header.
                FileStream txtOS = System.IO.File.OpenWrite("\\SD\\" + TextOutputFile);
                TextWriter tr = new StreamWriter(txtOS);
                m.TextFileStartPos = txtOS.Length;
                if (txtOS.Length == 0) WriteTextFileHeader(aMeasurement, tr);
                // New entries are appended at the end, after any header written just above.
                txtOS.Seek(0, SeekOrigin.End);
                WriteTextFileEntry(aMeasurement, tr);
                // The writer is flushed before Position is read, so TextFileEndPos includes the
                // text still held in the writer's buffer.
                tr.Flush();
                m.TextFileEndPos = txtOS.Position;
                txtOS.Flush();
                tr.Close();
                txtOS = null;
            }

            MemoryStream ms = new MemoryStream();
            m.ToStream(ms);

            // The measurement is serialized into memory and then written in one call to the name
            // chosen from the lot.
            System.IO.File.WriteAllBytes(m.Filename, ms.ToArray());
            ms = null;

            Options.DefaultLot = m.Lot;
            m = null;

            // Both flags are set so the menus close after a save.
            UI.Utils.ExitMenu = true;
            ExitAppMenu = true;

        }

        private bool ExitAppMenu = false;

        /// <summary>
        /// Returns the current default lot directly; no menu is shown.
        /// </summary>
        public string ShowLotMenu()
        {
            return Options.DefaultLot;
        }

        /// <summary>
        /// The column order must match WriteTextFileEntry: nine tab-ended columns, the seventh an
        /// empty spacer. Each line ends with a tab before CRLF.
        /// </summary>
        public virtual void WriteTextFileHeader(Common.Measurement aMeasurement, TextWriter tr)
        {

            tr.Write("Lot" + "\t");
            tr.Write("Tags" + "\t");
            tr.Write("Measurement ID" + "\t");
            tr.Write("Device ID" + "\t");

            tr.Write("Reference Scans To Average" + "\t");
            tr.Write("Reference Integration Time (ms)" + "\t");
            tr.Write("" + "\t");
            tr.Write("Specimen Scans To Average" + "\t");
            tr.Write("Specimen Integration Time (ms)" + "\t");

            tr.Write("\r\n");

        }

        public virtual void WriteTextFileEntry(Common.Measurement aMeasurement, TextWriter tr)
        {
            AppMeasurement m = (AppMeasurement)aMeasurement;
            tr.Write(m.Lot + "\t");
            tr.Write(m.Tags + "\t");
            tr.Write(aMeasurement.MeasurementID.ToString() + "\t");
            tr.Write(m.DeviceID + "\t");

            tr.Write(m.ReferenceScansToAverage.ToString() + "\t");
            // Integration times are written through StringUtils.Format with the argument 1, not
            // with ToString like the scan counts.
            tr.Write(Core.Utils.StringUtils.Format(m.ReferenceIntegrationTime, 1) + "\t");
            tr.Write("" + "\t");
            tr.Write(m.SpecimenScansToAverage.ToString() + "\t");
            tr.Write(Core.Utils.StringUtils.Format(m.SampleIntegrationTime, 1) + "\t");
    
            tr.Write("\r\n");

        }
        /// <summary>
        /// Changes the integration time step by step until the spectrum peak, minus aZeroCounts,
        /// falls inside a band around aTargetSaturation of 150000 counts. It starts from the cached
        /// value for the stage when there is one.
        /// </summary>
        protected virtual float DetectIntegrationTime(float aTargetSaturation, int aNumberOfSamples, float aZeroCounts, int aScansToAvg, bool aShutter)
        {
            const int maxMSForInt = 5000;
            const float saturationTarget = 150000;

            Core.Hardware.Watchdog.Reset();
            // The default starting guess depends on the spectrometer type: 0.01 for PolychromixQT
            // and 10 for others.
            float aCurrentIntegrationTime = (Core.Hardware.Spectrometer.Type == Core.Hardware.Spectrometer.SpectrometerType.PolychromixQT) ? 0.01f : 10;

            if (!aShutter)
            {
                if (lastSpecimenInt > 0) aCurrentIntegrationTime = lastSpecimenInt;
            }
            else
            {
                if (lastShutterInt > 0) aCurrentIntegrationTime = lastShutterInt;
            }
            
            Core.Hardware.Spectrometer.Read(aCurrentIntegrationTime, aScansToAvg);

            float aMaxCounts = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

            // How long we monitoring?
            long mStartTicks = System.DateTime.Now.Ticks;
            while (true)
            {
                // The band is 0.20 either side of the target fraction. For 0.80 that is 90000 to
                // 150000 counts. If counts grow in proportion to time, a start of 10 with a 45000
                // peak needs about 15 steps of 5% to reach roughly 20.8.
                if(aMaxCounts < saturationTarget * (aTargetSaturation - 0.20f))
                {
                    // Need to speed up
                    aCurrentIntegrationTime *= 1.05F;

                }
                else if (aMaxCounts > saturationTarget * (aTargetSaturation + 0.20f))
                {
                    // Need to slow down
                    aCurrentIntegrationTime *= 0.95F;
                }
                else
                {

                    // Only a value that converged is cached, and only for the path picked by
                    // aShutter.
                    if (aShutter) lastShutterInt = aCurrentIntegrationTime;
                    else lastSpecimenInt = aCurrentIntegrationTime;
                    // We're done
                    float gi = aCurrentIntegrationTime;

                    // Debug output shows the elapsed milliseconds, the chosen time and the shutter
                    // flag.
                    Microsoft.SPOT.Debug.Print("T:" + ((System.DateTime.Now.Ticks - mStartTicks) / TimeSpan.TicksPerMillisecond) + " G: " + gi + "S: "  + aShutter);
                    return gi;
                }

                // Do it again
                Core.Hardware.Spectrometer.Read(aCurrentIntegrationTime, aScansToAvg);
                aMaxCounts = Core.Utils.MathUtils.Max(Core.Hardware.Spectrometer.LastSpectra) - aZeroCounts;

                // Check for a time out
                // Converging must take no longer than maxMSForInt (5000 ms) in total. On timeout
                // both cached times are cleared so the next call starts from the default guess,
                // and -1 is returned. Callers treat any value <= 0 as failure.
                if ((System.DateTime.Now.Ticks - mStartTicks) / TimeSpan.TicksPerMillisecond > maxMSForInt)
                {
                    lastShutterInt = 0;
                    lastSpecimenInt = 0;
                    return -1;
                }
            }
        }

        /// <summary>
        /// Cached between calls so repeated measurements converge quickly. Both are reset to 0 on a
        /// timeout, so the next call starts again from the default guess.
        /// </summary>
        float lastShutterInt = 0;
        float lastSpecimenInt = 0;

        /// <summary>
        /// The source name and exception text are joined with "-&gt;" and written to a new log
        /// file.
        /// </summary>
        public static void LogException(string aSource, Exception ex)
        {
            LogToFile(aSource + "->" + ExceptionToString(ex));
        }

        /// <summary>
        /// Recurses through InnerException until it reaches null, which shows as "(null)" at the
        /// innermost level. Any exception thrown while building the text gives "ExLoggingEx"
        /// instead.
        /// </summary>
        public static string ExceptionToString(Exception ex)
        {
            string m = "";
            try
            {
                if (ex == null) m = "(null)";
                else m = ex.GetType().ToString() + "\r\nInnerException: " + ExceptionToString(ex.InnerException) + "\r\nMessage: " + ex.Message + "\r\nStackTrace: " + ex.StackTrace;
            }
            catch (Exception ex1)
            {
                m = "ExLoggingEx";
            }
            return m;
        }

        public static void LogToFile(string aText)
        {
            // Any failure while writing the log is swallowed, so logging never throws to the
            // caller.
            try
            {
                // Each call creates its own file named with the current tick count, so entries go
                // to separate files rather than being appended to one.
                string fileName = "\\SD\\ErrorLog_" + DateTime.Now.Ticks.ToString() + ".txt";
                FileStream fs = File.Create(fileName);
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(aText);
                sw.Close();
            }
            catch(Exception ex)
            {
            }
        }

    }
}
