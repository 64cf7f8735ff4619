/*
 * Runs a kiwi fruit measuring app on top of ChemometricsApp, organising samples into numbered bins
 * that each hold a target count of fruit. Static fields hold the chosen variety, bin and fruit,
 * and the list of still-empty fruit slots; this state is shared with the menus. LoadBinAppData
 * fills that list from a per-bin file and SaveBinAppData writes it back. CollectRawSpectra checks
 * the state, picks the fruit slot to measure and calls the base measurement. SaveMeasurement then
 * stores the result and removes that slot from the list. ArchiveData can upload the data over
 * wifi, then moves it into a timestamped archive folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;

using Microsoft.SPOT;
using Microsoft.SPOT.IO;

using Core.Hardware;
using Core.Utils;
using Core.Screens;
using Core.Text;

using Common;

namespace F75XDeviceApp
{
	/// <summary>
	/// Overrides the base app's hooks for options, measuring, saving and text output, and keeps the
	/// bin and fruit state in static fields that other screens read and write directly.
	/// </summary>
	public class CustomAppCode : ChemometricsApp
	{
		/// <summary>
		/// Folder names found under LotUtils.Root, newest-listed last on disk but stored in reverse
		/// order by RefreshListOfExistingBins.
		/// </summary>
		public static string[] ExistingBins = new string[0];
		/// <summary>
		/// Prefix used when building the default lot; LoadOptions may replace it from a per-variety
		/// setting.
		/// </summary>
		public static string DefaultBinPrefix = "BIN";
		// the model number zero based that we should use to
		public static int BinWarningModelOrdinal = 1;
        /// <summary>
        /// Fallback value; LoadOptions sets a per-variety default and then lets a stored setting
        /// override it.
        /// </summary>
        public static float MaturityCriteria = 22.3f;
		
        /// <summary>
        /// "None" means no variety is chosen; CollectRawSpectra refuses to measure in that state.
        /// </summary>
        public static string Variety = "None";
		/// <summary>
		/// One-based fruit slot within the current bin; zero means no fruit is chosen and blocks
		/// measuring.
		/// </summary>
		public static int FruitNumber = 0;


		public static string Bin = ""; //-- full bin name BIN006
		public static string BinPrefix = ""; //-- bin prefix BIN
		public static int BinNumber = 0; //-- bin number 006
        /// <summary>
        /// Number of fruit slots a bin holds; LoadBinAppData replaces it from the bin file when one
        /// exists.
        /// </summary>
        public static int BinTargetFruitCount = 10;
        public static int BinEmptyFruitCount = 0;
        /// <summary>
        /// Slot numbers in the current bin that have no measurement yet. BinEmptyFruitCount is kept
        /// equal to this array's length by the add and remove methods.
        /// </summary>
        public static int[] BinEmptyFruit = new int[] { };

		/// <summary>
		/// True only while the base spectrum collection inside CollectRawSpectra is running.
		/// </summary>
		public static bool Measuring = false;
        /// <summary>
        /// Holds the fruit browser created when a measurement fails its constraints.
        /// </summary>
        private F75XDeviceApp.Menus.BrowseFruit bfm;

		#region Notes.cs

		/// <summary>
		/// Draws the notes text into the screen buffer; nothing appears until Display.Update pushes
		/// the buffer to the display.
		/// </summary>
		public override void ShowNotes()
		{
			Core.Utils.DrawingUtils.ClearScreenBuffer(true);
			
			Core.Utils.SmallFont.DrawString(@"Synolin Kiwi App", 5, 10, false);
            Core.Utils.SmallFont.DrawString(@"Version 5 (6/24/2021)", 5, 40, false);
            Core.Utils.SmallFont.DrawString(@"This Synolin Instruments app was created", 5, 100, false);
            Core.Utils.SmallFont.DrawString(@"to measure Kiwi Brix, Dry Matter and", 5, 130, false);
            Core.Utils.SmallFont.DrawString(@"hue for Gold3, Hayward and Red19.", 5, 160, false);
			Core.Utils.TinyFont.DrawString(@"Press any key to continue...", 5, 215, false);
			
			Display.Update(Display.Buffer);
		}
		#endregion

        #region CustomAppCode.cs

		#region etc

		/// <summary>
		/// Sets the app defaults before base.Init runs. Any exception is logged and not rethrown,
		/// so startup continues with whatever was already set.
		/// </summary>
		public override void Init()
		{
			try
			{
				Name = "KiwiApp";
				// With the default prefix this gives the lot \BIN001\FRUIT001, a bin folder that
				// holds one lot per fruit.
				Options.DefaultLot = @"\" + DefaultBinPrefix + @"001\FRUIT001";
				Options.DefaultTags = @"#User1";
				// Pairs with the maximums below: the bin segment counts up to 999 and the fruit
				// segment has a maximum of 1.
				Options.IncrementationLogic_Lots = new string[] { DefaultBinPrefix, @"FRUIT" };
                Options.IncrementationLogic_Maximums = new int[] { 999, 1 };

				// Scan averaging depends on the hardware: 8 scans on an F750, otherwise 1000 for a
				// Cross type spectrometer and 32 for any other type.
				if (Core.Environment.IsF750)
				{
					Options.SampleScansToAverage = 8;
					Options.ReferenceScansToAverage = 8;
				}
				else
				{
					// we want to read two spaces ahead for  
					// spec.Type
					Spectrometer.Read(10f, 10);
					if (Spectrometer.Type == Spectrometer.SpectrometerType.Cross)
					{

						//-- caruba makes a measurment 80 ms whether we want it to or not - spec_int 500, spec_avg 250

						Options.SampleScansToAverage = 1000;
						Options.ReferenceScansToAverage = 1000;
					}
					else
					{
						Options.SampleScansToAverage = 32;
						Options.ReferenceScansToAverage = 32;
					}
				}
				Options.SampleIntegrationTime = -1;
				Options.ReferenceIntegrationTime = -1;
				Options.EstimateReferenceDarkSpectra = false;
				Options.EstimateSpecimenDarkSpectra = false;
				
				// Sets the default data server host and port that ArchiveData uses when a data
				// server upload is configured.
				Options.DataServer = "203.0.113.10";
				Options.DataServerPort = "80";
				
                base.Init();
				
                // Set after base.Init so the base setup cannot override it.
                DisplayMeasurementWhileCollecting = true;
			}
			catch (System.Exception exc)
			{
				LogException("InitOptions()", exc);
			}
		}

		/// <summary>
		/// Loads the options in layers, and each layer overwrites the one before it. First comes
		/// the settings file on the SD card, then the base options, then per-variety values stored
		/// under keys such as "KiwiApp.Hayward.MaturityCriteria". Exceptions are logged and
		/// swallowed.
		/// </summary>
		public override void LoadOptions()
		{
			try
			{
				if (System.IO.File.Exists("\\SD\\F75XSettings.txt"))
				{
					System.IO.FileInfo settingsfile = new System.IO.FileInfo("\\SD\\F75XSettings.txt");
					// An empty settings file is replaced with the current settings instead of
					// being loaded.
					if (settingsfile.Length == 0)
						UI.Utils.SaveSettingsToSDCard();
					else
						UI.Utils.LoadSettingsFromSDCard();
				}
				base.LoadOptions();
				if (Variety != "None")
				{
					Options.DefaultLot = Settings.Read(Name + "." + Variety + ".DefaultLot", Options.DefaultLot, 32);
					Options.DefaultTags = Settings.Read(Name + "." + Variety + ".DefaultTags", Options.DefaultTags, 128);

					// Bias correction defaults to an intercept of 0 and a slope of 1, which leaves
					// predictions unchanged when nothing is stored.
					for (int i = 0; i < this.Models.Length; i ++)
					{
						Models[i].BiasCorrectionIntercept = Settings.Read(Name + "." + Variety + "." + Models[i].Name + ".BiasCorrectionIntercept", 0f, float.MinValue, float.MaxValue);
						Models[i].BiasCorrectionSlope = Settings.Read(Name + "." + Variety + "." + Models[i].Name + ".BiasCorrectionSlope", 1f, float.MinValue, float.MaxValue);
					}
					DefaultBinPrefix = Settings.Read(Name + "." + Variety + ".BinPrefix", "BIN", 64);
					
					// The variety picks the starting maturity value: Gold3 and Red19 use 16.5 and
					// Hayward uses 14.5. Any other name keeps the current value. A stored setting
					// on the next statement wins over all of these.
					if (Variety == "Gold3")
					{
						MaturityCriteria = 16.5f;
					}
					else if (Variety == "Hayward")
					{
						MaturityCriteria = 14.5f;
					}
					else if (Variety == "Red19")
					{
						MaturityCriteria = 16.5f;
					}
					MaturityCriteria = Settings.Read(Name + "." + Variety + ".MaturityCriteria", MaturityCriteria, float.MinValue, float.MaxValue);
				}

				// Applied again after base.LoadOptions so these scan counts replace any loaded
				// from stored options.
				if (Core.Environment.IsF750)
				{
					Options.SampleScansToAverage = 8;
					Options.ReferenceScansToAverage = 8;
				}
				else
				{
					// we want to read two spaces ahead for  
					// spec.Type
					Spectrometer.Read(10f, 10);
					if (Spectrometer.Type == Spectrometer.SpectrometerType.Cross)
					{

						//-- caruba makes a measurment 80 ms whether we want it to or not - spec_int 500, spec_avg 250

						Options.SampleScansToAverage = 1000;
						Options.ReferenceScansToAverage = 1000;
					}
					else
					{
						Options.SampleScansToAverage = 32;
						Options.ReferenceScansToAverage = 32;
					}
				}
				Options.SampleIntegrationTime = -1;
				Options.ReferenceIntegrationTime = -1;
				Options.EstimateReferenceDarkSpectra = false;
				Options.EstimateSpecimenDarkSpectra = false;
				
				// Rebuilds ExistingBins so the bin menus show the folders currently on the card.
				RefreshListOfExistingBins();

				// Runs even when Variety is "None", so the keys read are then
				// "KiwiApp.None.<model>...".
				if (Models != null)
				{
					for (int m = 0; m < Models.Length; m++)
					{
						Models[m].BiasCorrectionIntercept = Settings.Read(Name + "." + Variety + "." + Models[m].Name + ".BiasCorrectionIntercept", 0f, float.MinValue, float.MaxValue);
						Models[m].BiasCorrectionSlope = Settings.Read(Name + "." + Variety + "." + Models[m].Name + ".BiasCorrectionSlope", 1f, float.MinValue, float.MaxValue);
					}
				}
			}
			catch (System.Exception exc)
			{
				LogException("LoadOptions()", exc);
			}
		}

		/// <summary>
		/// Saves the base options, then calls Settings.Save. Exceptions are logged instead of being
		/// rethrown.
		/// </summary>
		public override void SaveOptions()
		{
			try
			{
				base.SaveOptions();
				Settings.Save();
			}
			catch (System.Exception exc)
			{
				LogException("SaveOptions()", exc);
			}
		}

		public override void ShowSplashScreen()
		{
			UI.Menus.MenuController.Setup(new F75XDeviceApp.Menus.Splash());
		}

		/// <summary>
		/// Lists the subfolders of LotUtils.Root into ExistingBins in reverse order, creating the
		/// root folder if it is missing. For example, folders [BIN001, BIN002] become ExistingBins
		/// [BIN002, BIN001].
		/// </summary>
		public static void RefreshListOfExistingBins()
		{
			ArrayList records = new ArrayList();
			if (!System.IO.Directory.Exists(LotUtils.Root))
				System.IO.Directory.CreateDirectory(LotUtils.Root);
			string[] dirs = System.IO.Directory.GetDirectories(LotUtils.Root);
			foreach (string dir in dirs)
			{
				records.Add(Path.GetFileName(dir));
			}

			ExistingBins = new string[records.Count];

			for (int k = 0; k < ExistingBins.Length; k++)
			{
				ExistingBins[ExistingBins.Length - k - 1] = (string)records[k];
            }

            records = null;
            dirs = null;
		}

        /// <summary>
        /// Clears the bin and fruit selection and the empty list. Since BinNumber and FruitNumber
        /// are then zero, CollectRawSpectra will ask for a bin.
        /// </summary>
        public static void ResetState()
        {
            BinNumber = 0;
            FruitNumber = 0;
            BinEmptyFruit = new int[] { };
            BinEmptyFruitCount = 0;
        }

        /// <summary>
        /// Bin must end in three digits: for "BIN006", BinNumber becomes 6 and BinPrefix "BIN". A
        /// shorter or non-numeric tail makes Substring or int.Parse throw.
        /// </summary>
        public static void LoadBinAppData()
        {
            BinNumber = int.Parse(Bin.Substring(Bin.Length - 3));
            BinPrefix = Bin.Substring(0, Bin.Length - 3);

            // The bin file holds ushort values in order: target count, empty count, then each
            // empty slot number.
            string appdataFile = System.IO.Path.Combine(LotUtils.Root, Bin + @"\bin.appdat");

            if (System.IO.File.Exists(appdataFile))
            {
                byte[] fileData = System.IO.File.ReadAllBytes(appdataFile);
                int offset = 0;
                BinTargetFruitCount = BitUtils.ToUShort(fileData, ref offset);
                BinEmptyFruitCount = BitUtils.ToUShort(fileData, ref offset);

                BinEmptyFruit = new int[BinEmptyFruitCount];

                for (int i = 0; i < BinEmptyFruitCount; i++)
                {
                    BinEmptyFruit[i] = BitUtils.ToUShort(fileData, ref offset);
                }
            }
            else
            {
                // With no file every slot is empty, using the current BinTargetFruitCount; with a
                // target of 10 the list is 1 to 10.
                BinEmptyFruitCount = BinTargetFruitCount;
                BinEmptyFruit = new int[BinTargetFruitCount];

                for (int i = 0; i < BinEmptyFruit.Length; i++)
                {
                    BinEmptyFruit[i] = i + 1;
                }
            }
        }

        /// <summary>
        /// Deletes the current bin's state file. The next LoadBinAppData then treats every slot as
        /// empty again.
        /// </summary>
        public static void RemoveBinData()
        {
            string appdataFile = System.IO.Path.Combine(LotUtils.Root, Bin + @"\bin.appdat");
            if (System.IO.File.Exists(appdataFile))
            {
                System.IO.File.Delete(appdataFile);
            }
        }

        /// <summary>
        /// Writes the layout that LoadBinAppData reads. The buffer is sized for BinTargetFruitCount
        /// slots, so BinEmptyFruitCount must not exceed the target. Unused trailing bytes stay
        /// zero.
        /// </summary>
        public static void SaveBinAppData()
        {
            string appdataFile = System.IO.Path.Combine(LotUtils.Root, Bin + @"\bin.appdat");

            byte[] data = new byte[4 + (BinTargetFruitCount * 2)];
            Array.Copy(BitUtils.GetBytes((ushort)BinTargetFruitCount), 0, data, 0, 2);
            Array.Copy(BitUtils.GetBytes((ushort)BinEmptyFruitCount), 0, data, 2, 2);

            for (int i = 0; i < BinEmptyFruitCount; i++)
            {
                // Slot i is written at byte 4 + 2i: slot 0 at byte 4 and slot 1 at byte 6, right
                // after the two 2-byte headers.
                Array.Copy(BitUtils.GetBytes((ushort)BinEmptyFruit[i]), 0, data, 2 + ((i + 1) * 2), 2);
            }

            // Creates the bin folder first so a new bin can be saved before any measurement exists
            // in it.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(appdataFile)))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(appdataFile));
            }

            System.IO.File.WriteAllBytes(appdataFile, data);
        }

		/// <summary>
		/// Draws the progress bar and clears a black strip below it before writing the description,
		/// so older text does not show through.
		/// </summary>
		public override void UpdateStatus(string aDescription, float aProgress)
		{
			Utils.DrawingUtils.DrawProgressRect(150, 115, 175, 5, aProgress, Core.Utils.DrawingUtils.PixelColor.White);
			Core.Utils.DrawingUtils.DrawRectangle(150, 120, 240, 30, true, Core.Utils.DrawingUtils.PixelColor.Black);
			Core.Utils.TinyFont.DrawString(aDescription, 150, 125, false);
			Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
		}
		#endregion

		#region measuring

		/// <summary>
		/// Before measuring, checks in turn for an SD card, a variety, and a selected bin and
		/// fruit. On any failure it beeps, opens the menu that fixes the problem and returns false.
		/// It then sets the measurement's lot and calls the base collection.
		/// </summary>
		public override bool CollectRawSpectra(global::Common.Measurement aMeasurement)
		{
            if (VolumeInfo.GetVolumes().Length == 0)
            {
                GenericMessage.DrawCentered("Insert SD Card!");
                Beeper.On(300);
                UI.Menus.MenuController.Draw();
                return false;
            }

            if (Variety == "None")
            {
                GenericMessage.DrawCentered("No variety has been selected.");
                Beeper.On(300);
                UI.Menus.MenuController.Setup(new F75XDeviceApp.Menus.SelectVariety());
                UI.Menus.MenuController.Draw();
                return false;
            }

            if (BinNumber == 0 || FruitNumber == 0)
            {
                GenericMessage.DrawCentered("No bin has been selected.");
                Beeper.On(300);
                UI.Menus.MenuController.Setup(new F75XDeviceApp.Menus.SelectBin());
                UI.Menus.MenuController.Draw();
                return false;
            }
			
            // The result is not used here.
            LotUtils.GetStats(LotUtils.GetFullLotPath(Bin), 0, false);
            int measuredFruitNumber = FruitNumber;

            //-- do we have the fruit the user has selected? if so, move on - if not, determine which fruit to move the user to
            if (Array.IndexOf(BinEmptyFruit, FruitNumber) == -1)
            {
                // The bin counts as full once the last slot (the target number) is no longer
                // empty, even if lower slots are still empty.
                bool binFull = Array.IndexOf(BinEmptyFruit, BinTargetFruitCount) == -1;
                if (binFull)
                {
                    GenericMessage.DrawCentered("Bin full, select a new bin.");
                    Beeper.On(300);
                    // Leaves the browser on the last fruit so the user sees the end of the full
                    // bin.
                    FruitNumber = BinTargetFruitCount;
                    UI.Menus.MenuController.Setup(new F75XDeviceApp.Menus.BrowseFruit());
                    UI.Menus.MenuController.Draw();
                    return false;
                }
                
                for (int f = 0; f < BinEmptyFruit.Length; f++)
                {
                    if (BinEmptyFruit[f] >= measuredFruitNumber)
                    {
                        measuredFruitNumber = BinEmptyFruit[f];
                        if (!binFull)
                        {
                            break;
                        }
                    }
                }
            }

            //-- On to measuring!
            FruitNumber = measuredFruitNumber;
            // For example, bin BIN006 and fruit 5 give the lot \BIN006\FRUIT005.
            aMeasurement.Lot = @"\" + Bin + @"\FRUIT" + StringUtils.ZeroPadString(FruitNumber, 3);
			// Keeps the default lot on the fruit just measured.
			Options.DefaultLot = aMeasurement.Lot;
			Measuring = true;
			UI.Menus.MenuController.Setup(new F75XDeviceApp.Menus.BrowseFruit());
            DisplayMeasurementWhileCollecting = false;
			bool passConstraints = base.CollectRawSpectra(aMeasurement);
			Measuring = false;

            // Predictions are set only when the base collection reports that its constraints
            // passed. Otherwise a fresh fruit browser is set up.
            if (passConstraints)
            {
                SetPredictions((AppMeasurement)aMeasurement);
            }
            else
            {
                bfm = new F75XDeviceApp.Menus.BrowseFruit();
                UI.Menus.MenuController.Setup(bfm);
            }
            
			return passConstraints;
		}

        /// <summary>
        /// Drops a measured slot and saves the bin file. The slot must appear exactly once in
        /// BinEmptyFruit, because the new array is exactly one shorter than BinEmptyFruitCount.
        /// </summary>
        public static void RemoveFruitFromEmptyBins(int aFruitMeasured)
        {
            int[] newArray = new int[BinEmptyFruitCount - 1];
            int k = 0;
            for (int f = 0; f < BinEmptyFruit.Length; f++)
            {
                if (BinEmptyFruit[f] != aFruitMeasured)
                {
                    newArray[k] = BinEmptyFruit[f];
                    k++;
                }
            }
            BinEmptyFruit = newArray;
            BinEmptyFruitCount--;
            SaveBinAppData();
        }

        /// <summary>
        /// Adds a slot back at the end of the empty list, without sorting, and saves the bin file.
        /// Because of this, the order of BinEmptyFruit can differ from slot order.
        /// </summary>
        public static void AddFruitToEmptyBins(int aFruitRemoved)
        {
            int[] newArray = new int[BinEmptyFruitCount + 1];
            for (int f = 0; f < BinEmptyFruit.Length; f++)
            {
                newArray[f] = BinEmptyFruit[f];
            }
            newArray[newArray.Length - 1] = aFruitRemoved;
            BinEmptyFruit = newArray;
            BinEmptyFruitCount++;
            SaveBinAppData();
        }

		/// <summary>
		/// Saves through the base, then marks the current FruitNumber as filled. Both must happen
		/// together or the bin file drifts from the stored lots.
		/// </summary>
		public override void SaveMeasurement(global::Common.Measurement aMeasurement)
		{
			DisplayMeasurementWhileSaving = false;
            DisplayMeasurementAfterSaving = false;
			// Each variety writes to its own text file, with spaces replaced by underscores: "Gold
			// 3" becomes Gold_3.txt, and the same name is added as a tag.
			TextOutputFile = StringUtils.Replace(Variety, " ", "_") + ".txt";
			aMeasurement.Tags = aMeasurement.Tags + " #" + StringUtils.Replace(Variety, " ", "_");
			
            base.SaveMeasurement(aMeasurement);
			RemoveFruitFromEmptyBins(FruitNumber);
            // Refreshes the list because saving may have created a new bin folder.
            RefreshListOfExistingBins();

            UI.Menus.MenuController.Setup(new F75XDeviceApp.Menus.BrowseFruit());
			// Three short beeps signal a completed save, only when notification sounds are
			// enabled.
			if (Device.NotificationSoundsEnabled)
			{
				Beeper.On(50);
				Thread.Sleep(25);
				Beeper.On(50);
				Thread.Sleep(25);
				Beeper.On(50);
				Thread.Sleep(25);
			}
		}

		public override void BuildSpectra(global::Common.Measurement aMeasurement)
		{
			base.BuildSpectra(aMeasurement);
		}

		public override void SetPredictions(AppMeasurement aMeasurement)
		{
			base.SetPredictions(aMeasurement);
		}

		/// <summary>
		/// Writes the column names, followed by one column per model in Models order.
		/// WriteTextFileEntry must write its values in the same order.
		/// </summary>
		public override void WriteTextFileHeader(global::Common.Measurement aMeasurement, TextWriter tr)
		{
			
            tr.Write("Timestamp\tMeasurement ID\tDevice ID\tBin\tTags\tLongitude\tLatitude");
			for (int m = 0; m < Models.Length; m ++)
				tr.Write("\t" + Models[m].Name);
			tr.Write("\r\n");
		}

		public override void WriteTextFileEntry(global::Common.Measurement aMeasurement, TextWriter tr)
		{
			AppMeasurement m = (AppMeasurement)aMeasurement;
			// The Bin column comes from the current static Bin, not from the measurement itself.
			tr.Write(m.Timestamp + "\t" + m.MeasurementID + "\t" + m.DeviceID + "\t" + Bin + "\t" + m.Tags + "\t" + StringUtils.Format(m.Longitude, 5) + "\t" + StringUtils.Format(m.Latitude, 5));
			
            for (int x = 0; x < Models.Length; x++)
            {
                // PredictionValues is indexed in the same order as Models, and each model sets its
                // own decimal places.
                tr.Write("\t" + StringUtils.Format(m.PredictionValues[x], Models[x].TextOutputDecimalPrecision));
            }
            tr.Write("\r\n");
		}
		#endregion

        #region Archive
		/// <summary>
		/// Optionally uploads all measurements, then moves the data folder and the root text files
		/// into \SD\Archive\&lt;timestamp&gt;\. Any failure before the move sets canArchive to
		/// false, and the data then stays in place. It always ends at the main menu.
		/// </summary>
		public void ArchiveData()
		{
			int initialCount = 0;
            bool canArchive = true;

            // Clears the variety and fixes both root folders so archiving does not depend on an
            // earlier bin or variety selection.
            Variety = "None";

            //-- Archive Data from the new data folder structure to the old data folder structure, this saves the user from 
            //-- going into the Bin Menu and selecting a bin / variety to trigger a data move first
            LotUtils.Root = @"\SD\Data\";
            Core.Environment.ArchiveFolder = @"\SD\Archive\";

			// Folder names have minute resolution, using the form yyyyMMddHHmm.
			string archiveTimestamp = DateTime.Now.ToString("yyyyMMddHHmm");
			string archiveFolder = Core.Environment.ArchiveFolder + archiveTimestamp + @"\";

            // Uploads need the Esp32 wifi to be enabled, board version 5 or later, and an SSID
            // that is neither empty nor "NotSet".
            bool hasWifiHardware = (Esp32.Enabled && Core.Environment.BoardVersion >= 5 && (Esp32.SSID != "NotSet" && Esp32.SSID != ""));
            // The upload targets come from substrings of Options.ArchiveAction. A data server
            // upload also needs a non-blank server name.
            bool isDataServerAction = (hasWifiHardware && Options.ArchiveAction.IndexOf("Data Server") > -1 && Options.DataServer.Trim().Length > 0);
            bool isFruitMapsAction = (hasWifiHardware && Options.ArchiveAction.IndexOf("FruitMaps") > -1);

            if (System.IO.Directory.Exists(LotUtils.Root))
                initialCount = LotUtils.GetTotalMeasurementCount(LotUtils.Root);

            // With nothing to archive it shows a message, skips the prompt and falls through to
            // the main menu.
            if (initialCount == 0)
            {

                GenericMessage.DrawCentered("No measurements to archive.", true);
                canArchive = false;
            }

            bool archive = false;
            // The prompt text lists only the destinations that will actually be used. The user's
            // answer sets archive.
            if (canArchive)
            {
                if (isDataServerAction && isFruitMapsAction)
                {
                    archive = MenuUtils.UserPrompt("Archive Measurements", "Data will be moved to the archive",
                        "folder on the SD Card, uploaded to",
                        "the Data Server and FruitMaps.com",
                        "Press Right to continue", "Press Left to abort");
                }
                else if (isFruitMapsAction)
                {
                    archive = MenuUtils.UserPrompt("Archive Measurements", "Data will be moved to the archive",
                        "folder on the SD Card and uploaded",
                        "to FruitMaps.com",
                        "Press Right to continue", "Press Left to abort");
                }
                else if (isDataServerAction)
                {
                    archive = MenuUtils.UserPrompt("Archive Measurements", "Data will be moved to the archive",
                        "folder on the SD Card and uploaded",
                        "to the Data Server.",
                        "Press Right to continue", "Press Left to abort");
                }
                else
                {
                    archive = MenuUtils.UserPrompt("Archive Measurements", "Data will be moved to the archive",
                        "folder on the SD Card.", "",
                        "Press Right to continue", "Press Left to abort");
                }
            }

            if (canArchive)
            {
                //-- archive the data
                if (archive)
                {
                    //-- wifi-related data operations
                    if (canArchive)
                    {
                        if (isDataServerAction || isFruitMapsAction)
                        {
                            UI.Utils.DrawProgressBar("Processing", "Preparing to archive...", "Initializing wifi...", 0.02f);
                            bool success = WifiUtils.ConnectToDefaultNetwork();
                            // A failed connection cancels both the uploads and the move.
                            if (!success)
                            {
                                GenericMessage.DrawMultiline(Phrases.Common.ERROR, "Connection failed to: " + Esp32.SSID, 
                                    new string[] { "Check your wifi and internet connectivity, then try again.", 
                                    "To archive without uploading disable wifi by going to",
                                    "Main Menu \\ Device Options \\ Wifi \\ Disable " }, true);
                                canArchive = false;
                            }
                            else
                            {
                                // Uploads run FruitMaps first, then the data server. canArchive
                                // stays true only when each upload that ran succeeded.
                                if (isFruitMapsAction)
                                {
                                    UI.Utils.DrawProgressBar("Processing", @"Uploading to FruitMaps.com...", @"Connecting to server...", 0.05f);
                                    FruitMapUtils fmaps = new FruitMapUtils();
                                    canArchive = fmaps.UploadData(this);
                                    fmaps = null;
                                }

                                if (isDataServerAction)
                                {
                                    UI.Utils.DrawProgressBar("Processing", @"Uploading to Dataserver...", @"Connecting to server...", 0.15f);
                                    DataServerUtils ds = new DataServerUtils();
                                    // The &= keeps a failure from the first upload even if this
                                    // upload succeeds.
                                    canArchive &= ds.UploadData(this, initialCount);
                                    ds = null;
                                }
                            }
                            if (!canArchive)
                            {
                                GenericMessage.DrawMultiline(Phrases.Common.ERROR, "Data was not uploaded!",
                                    new string[] { "Check your wifi and internet connectivity, then try again.", 
                                    "To archive without uploading disable wifi by going to",
                                    "Main Menu \\ Device Options \\ Wifi \\ Disable " }, true);
                            }
                        }
                    }

                    // Creates the archive root so the folder move below has a parent folder.
                    if (canArchive)
                    {
                        UI.Utils.DrawProgressBar("Processing", @"Preparing SD Card...", @"Creating folder...", 0.05f);
                        if (!System.IO.Directory.Exists(Core.Environment.ArchiveFolder))
                            System.IO.Directory.CreateDirectory(Core.Environment.ArchiveFolder);
                    }
                    

                    //-- move the measurements to the archive folder
                    if (canArchive)
                    {
                        UI.Utils.DrawProgressBar("Processing", @"Moving measurements...", @"Folder: \Archive\" + archiveTimestamp, 0.9f);
                        try
                        {
                            //-- move local measurements to the archive
                            System.IO.Directory.Move(LotUtils.Root, archiveFolder);
                            SDCard.Flush();
                            
                            //-- move local text files to the archive
                            string[] filenames = System.IO.Directory.GetFiles(@"\SD\");
                            for (int i = 0; i < filenames.Length; i++)
                            {
                                // Moves every file at the SD root whose name contains ".txt",
                                // which includes the per-variety output files.
                                if (filenames[i].ToLower().IndexOf(".txt") > -1)
                                {
                                    System.IO.File.Move(filenames[i], System.IO.Path.Combine(archiveFolder, System.IO.Path.GetFileName(filenames[i])));
                                }
                            }

                            SDCard.Flush();
                        }
                        catch (System.Exception ex)
                        {
                            // Errors while moving are only printed. The completion message below
                            // is shown either way.
                            Debug.Print(ex.ToString());
                        }

                        // The path shown is built from LotUtils.Root: "\SD\Data\" becomes "\SD\",
                        // then "", so the user sees Archive\<timestamp>.
                        GenericMessage.DrawMultiline("Archive Measurements", initialCount + " measurements processed.",
                            new string[] { "Measurements and log file stored on SD Card in folder...",
						StringUtils.Replace(StringUtils.Replace(LotUtils.Root, @"\Data\", @"\"), @"\SD\", "") + @"Archive\" + archiveTimestamp}, true);
                    }

                    // Disconnects whenever an upload was planned, even if connecting or uploading
                    // failed.
                    if (isDataServerAction || isFruitMapsAction)
                    {
                        UI.Utils.DrawProgressBar("Processing", @"Cleaning up...", @"Deinitializing wifi...", 0.02f);
                        WifiUtils.Disconnect();
                    }
                }
            }
			
			// Records now as the last keypress before returning to the main menu.
			Core.Environment.lastKeypress = DateTime.Now.Ticks;
            UI.Menus.MenuController.Setup(new F75XDeviceApp.Menus.MainMenu());
            UI.Menus.MenuController.Draw();
		}
        #endregion

        #endregion
	}
}
