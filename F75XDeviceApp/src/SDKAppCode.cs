using System;
using System.Collections;
using System.IO;
using System.Threading;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using Microsoft.SPOT.IO;

using UI.Menus;

using Core.Hardware;
using Core.Screens;
using Core.Utils;

namespace F75XDeviceApp
{
	public class SDKAppCode : ChemometricsApp
	{
		// SDKApp-specific static variables shared throughout the app
		public static Language.Phrases TextPhrases;
		private bool ShowBinWhenComplete;
		private bool ShowNextFruitWhenFruitCompleted;
		/// <summary>
		/// This threshold is used in place of each model's own threshold. It can be overridden by
		/// the MaturityCriteria setting.
		/// </summary>
		public static float MaturityCriteria = 21.0f;					// Each model's threshold may not be appropriate for continued use in this year's harvest, so instead we'll pick a threshold that seems more appropriate
		public static string DefaultBinPrefix = "BIN";					// Prefix for default bin folder names, followed by the zero-padded bin number
		// The bin the menus show (Bin ... Measuring) is kept in CustomAppCode's fields: the bin menus (SelectBin, BrowseBin, BrowseFruit) read them there.
		public static string[] ExistingBins { get { return CustomAppCode.ExistingBins; } set { CustomAppCode.ExistingBins = value; } }			// Names of the folders found in the measurement root, in reverse order
		public static string[] SideNames = new string[0];				// Names of the sides, presumably in some logical order, although not required.  These are used to name folders sort of like this: SIDE + fruit-number + SIDE + side-name
		public static int BinWarningModelOrdinal = 0;					// For future expansion.  Currently 0 is the only working value.  Determines which column of data to base warning off of.  Currently supports any one model only!
		public static bool PromptForNumberOfFruitInBin = false;			// If we want to just use the default number of fruit per bin rather than prompting, this could be set to false
		public static int SideNumber = 0;								// Works in conjunction with Bin and FruitNumber to complete the measurement lot folder
		public static int FruitNumber { get { return CustomAppCode.FruitNumber; } set { CustomAppCode.FruitNumber = value; } }								// The fruit number corresponding to the current state of the Bin folder
		public static int SidesPerFruit = 2;							// How many sides should be scanned before the fruit is complete
		public static int ScanNumber = 0;								// The number of scans already saved for the current side, taken from the side folder's record count in GetNextMeasurementLot()
		public static int ScansPerSide = 2;								// How many scans to be saved for each side
		public static string Bin { get { return CustomAppCode.Bin; } set { CustomAppCode.Bin = value; } }									// Key piece of data specific to SDK App.  BIN-prefixed folders with incomplete collections of fruit are represented by this variable
		public static string BinPrefix { get { return CustomAppCode.BinPrefix; } set { CustomAppCode.BinPrefix = value; } }							// The part of the bin name before its three-digit number
		public static int BinNumber { get { return CustomAppCode.BinNumber; } set { CustomAppCode.BinNumber = value; } }								// Keep separate from bin # in Bin string because the latter has variable zero-padding lengths
		public static int BinTargetFruitCount { get { return CustomAppCode.BinTargetFruitCount; } set { CustomAppCode.BinTargetFruitCount = value; } }						// Maximum number of fruit that can be placed in the currently selected bin
		public static int IncompleteBinFruitCount = 0;					// The cached value that should reflect the array length of IncompleteBinFruit
		public static int BinSidesPerFruit = 0;							// Required sides scanned for completion of each fruit
		public static int BinScansPerSide = 0;							// Number of scans for each side
		public static int[] IncompleteBinFruit = new int[0];			// Array of fruit numbers whose scans must be completed before going elsewhere (ie. bad scan, missed side, etc...)
		public static bool Measuring { get { return CustomAppCode.Measuring; } set { CustomAppCode.Measuring = value; } }							// True while CollectRawSpectra() is collecting a measurement
		public static bool ShowCollectSideScansMenu = true;              // Setting this value to true, will show the Autoscan and Multiple Side Scan choices. Defaults to true, setting this to false will cause the code to move to the next fruit as though the Autoscan were disabled.
		public static bool AutoCollectSideScans = true;					// If true, do not increment the fruit and start a measurement, repeat another measurement last collected with SAVED status on SaveMeasurement
		public static bool ShowSideDetails = false;                     // If true, the BrowseFruit menu shows the number of sides and scans for the fruit
		public static bool ShowFruitSD = false;                         // If true, the BrowseFruit and BrowseBin menu show the measured SD for each fruit

		/// <summary>
		/// Setup SDK App - implement a separate file for each GeneratedCode file (Options, Menus, ...)
		/// </summary>
		public override void Init()
		{
			try
			{
				if (Common.Runtime.IsNETMF)
				{
					Utils.AppUtils.RebuildAppLists();

					// --- Modify these to your liking
					Options.DefaultLot = "\\" + DefaultBinPrefix + "001\\FRUIT001";
					Options.DefaultTags = "#User1";													// Used to attach a session type to a measurement that we can use to filter the models applied (ie., at time of load)

					// Modifying integration parameters
					if (Core.Environment.IsF750)
					{
						Options.SampleScansToAverage = 8;
						Options.ReferenceScansToAverage = 8;
					}
					else
					{
						// The spectrometer is read once here before its Type is checked, because
						// the number of scans to average depends on the detector type.
						Spectrometer.Read(10.0f, 10);
						if (Spectrometer.Type == Spectrometer.SpectrometerType.InGaAs)
						{
							Options.SampleScansToAverage = 1000;
							Options.ReferenceScansToAverage = 1000;
						}
						else
						{
							Options.SampleScansToAverage = 32;
							Options.ReferenceScansToAverage = 32;
						}
					}

					// Integration time and dark estimates are set after the scan counts.
					// LoadOptions applies them again so that saved settings cannot replace them.
					Options.SampleIntegrationTime = -1;
					Options.ReferenceIntegrationTime = -1;
					Options.EstimateReferenceDarkSpectra = false;
					Options.EstimateSpecimenDarkSpectra = false;
				
				}

				base.Init();

				GeneratedCode.Init(this);

				if (Common.Runtime.IsNETMF)
				{
					Language.Phrases.Set(OldSettings.Language);			
				}

				BootText = "SDKApp";
			}
			catch (Exception exception)
			{
				F75XApp.LogException("Init()", exception);
			}
		}

		private bool showAppOptionsMenuOnReboot = true;

		/// <summary>
		/// Load SDK App options on new Options instance (file is deleted to load on SD card flash)
		/// </summary>
		public override void LoadOptions()
		{
			try
			{
				base.LoadOptions();

				// --- put your loading mechanisms here
				Options.DefaultLot = Settings.Read(this.Name + ".DefaultLot", Options.DefaultLot, 32);
				Options.DefaultTags = Settings.Read(this.Name + ".DefaultTags", Options.DefaultTags, 128);

				// Models are only non-null after base.LoadOptions, so the bias read here depends
				// on that order.
				for (int m = 0; m < Models.Length; m++)
				{
					Models[m].BiasCorrectionIntercept = Settings.Read(Name + "." + Models[m].Name + ".BiasCorrectionIntercept", 0.0f, float.MinValue, float.MaxValue);
                    Models[m].BiasCorrectionSlope = Settings.Read(Name + "." + Models[m].Name + ".BiasCorrectionSlope", 1.0f, float.MinValue, float.MaxValue);
				}

				// Each setting is clamped to a range: 1-4 sides, 1-5 scans per side and 1-999
				// fruit per bin. The scan and side counts each fit in the single byte stored in
				// bin.appdat.
				SidesPerFruit = Settings.Read(Name + ".SidesPerFruit", SidesPerFruit, 1, 4);
				ScansPerSide = Settings.Read(Name + ".ScansPerSide", ScansPerSide, 1, 5);
				DefaultBinPrefix = Settings.Read(Name + ".BinPrefix", DefaultBinPrefix, 64);
				MaturityCriteria = Settings.Read(Name + ".MaturityCriteria", MaturityCriteria, float.MinValue, float.MaxValue);
				BinTargetFruitCount = Settings.Read(Name + ".NumberOfFruitPerBin", BinTargetFruitCount, 1, 999);
				PromptForNumberOfFruitInBin = Settings.Read(Name + ".PromptForBinSize", true);
				AutoCollectSideScans = Settings.Read(Name + ".AutoCollectSideScans", true);
				ShowSideDetails = Settings.Read("ShowSideDetails", true);
				ShowFruitSD = Settings.Read("ShowFruitSD", false);

				// Modifying integration parameters
				if (Core.Environment.IsF750)
				{
					Options.SampleScansToAverage = 8;
					Options.ReferenceScansToAverage = 8;
				}
				else
				{
					Spectrometer.Read(10.0f, 10);
					if (Spectrometer.Type == Spectrometer.SpectrometerType.InGaAs)
					{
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


				// The bin list is refreshed here. It creates the measurement root if it is
				// missing.
				RefreshListOfExistingBins();

				if (Models != null )
				{
					for (int m = 0; m < Models.Length; m++)
					{
						Models[m].BiasCorrectionIntercept = Settings.Read(Name + "." + Models[m].Name + ".BiasCorrectionIntercept", 0.0f, float.MinValue, float.MaxValue);
						Models[m].BiasCorrectionSlope = Settings.Read(Name + "." + Models[m].Name + ".BiasCorrectionSlope", 1.0f, float.MinValue, float.MaxValue);
					}
				}
				// --- put your loading mechanisms here
			}
			catch (Exception exception)
			{
				F75XApp.LogException("LoadOptions()", exception);
			}
		}

		/// <summary>
		/// Save SDK App options
		/// </summary>
		public override void SaveOptions()
		{
			try
			{
				base.SaveOptions();
				
				// --- put your saving mechanisms here
				Settings.Save();
				// --- put your saving mechanisms here
			}
			catch (Exception exception)
			{
				F75XApp.LogException("SaveOptions()", exception);
			}
		}

		/// <summary>
		/// Show SDK App's splash screen
		/// </summary>
		public override void ShowSplashScreen()
		{
			MenuController.Setup(new Menus.Splash());
		}

		/// <summary>
		/// Show SDK App's initial menu
		/// </summary>
		public override void ShowAppMenu()
		{
			// The first call after boot opens the app menu. Later calls open the group's app list
			// while a group app runs, else the app menu.
			if (showAppOptionsMenuOnReboot || !Utils.AppUtils.IsGroupAppRunning())
			{
				showAppOptionsMenuOnReboot = false;
				MenuController.Setup(new Menus.AppMenu());
				MenuController.Draw();
			}
			else
			{
				MenuController.Setup(new Menus.ChangeAppMenu(true));
				MenuController.Draw();
			}
		}

		/// <summary>
		/// Determine which bins exist
		/// </summary>
		public static void RefreshListOfExistingBins()
		{
			ArrayList existingBins = new ArrayList();

			if (!Directory.Exists(LotUtils.Root))
			{
				Directory.CreateDirectory(LotUtils.Root);
			}

			string[] rootdirs = Directory.GetDirectories(LotUtils.Root);

			foreach (string rootdir in rootdirs)
			{
				existingBins.Add(Path.GetFileName(rootdir));
			}

			ExistingBins = new string[existingBins.Count];
			for (int i = 0; i < ExistingBins.Length; i++)
			{	// The bins are listed in reverse order of the folders found
				// The folders are stored in reverse of the order GetDirectories returns them. For
				// three folders a, b, c the array becomes c, b, a.
				ExistingBins[ExistingBins.Length - 1 - i] = (String)existingBins[i];
			}

			existingBins = null;
			rootdirs = null;
		}

		/// <summary>
		/// Get the human-readable name for the side we're about to scan.  These are defined in configuration text files in the device's Config directory
		/// </summary>
		/// <param name="aSide">The side number</param>
		/// <returns>The side name appropriate for the given side number</returns>
		public static string GetSideName(int aSide)
		{
			// Side numbers past the configured names fall back to a letter label. Side 0 becomes
			// "Side A" and side 2 becomes "Side C".
			return (aSide < SideNames.Length) ? SideNames[aSide] : "Side " + (char)(65 + aSide);
		}

		/// <summary>
		/// Reset each of the state variables in this app to work on fresh data
		/// </summary>
		public static void ResetState()
		{
			BinNumber = 0;
			FruitNumber = 0;
			IncompleteBinFruit = new int[0];
			IncompleteBinFruitCount = 0;
			// A reset bin takes its side and scan counts from the current settings. Bins loaded
			// from bin.appdat keep their own saved counts.
			BinSidesPerFruit = SidesPerFruit;
			BinScansPerSide = ScansPerSide;
		}

		/// <summary>
		/// Load data free of the LotStats package in order to ensure the same ordering we have for models and everything else
		/// </summary>
		public static void LoadBinAppData()
		{
			SideNumber = 1;
			// The bin folder name must end in exactly three digits. For example "BIN007" gives
			// BinNumber 7 and BinPrefix "BIN".
			BinNumber = Int32.Parse(Bin.Substring(Bin.Length - 3));
			BinPrefix = Bin.Substring(0, Bin.Length - 3);
			string path = global::System.IO.Path.Combine(LotUtils.Root, Bin + "\\bin.appdat");
			if (System.IO.File.Exists(path))
			{
				byte[] buffer = System.IO.File.ReadAllBytes(path);
				int offset = 0;
				// The fields must be read in the same order and widths that SaveBinAppData writes
				// them. The offset advances by two for each ushort and by one for each single
				// byte.
				BinTargetFruitCount = BitUtils.ToUShort(buffer, ref offset);
				IncompleteBinFruitCount = BitUtils.ToUShort(buffer, ref offset);
				BinSidesPerFruit = buffer[offset++];
				BinScansPerSide = buffer[offset++];
				// The array is sized from the stored count rather than the file length, so the
				// file's fruit list must hold at least that many entries.
				IncompleteBinFruit = new int[IncompleteBinFruitCount];
				for (int i = 0; i < IncompleteBinFruitCount; i++)
				{
					IncompleteBinFruit[i] = BitUtils.ToUShort(buffer, ref offset);
				}
			}
			else
			{
				IncompleteBinFruitCount = BinTargetFruitCount;
				IncompleteBinFruit = new int[BinTargetFruitCount];
				BinSidesPerFruit = SidesPerFruit;
				BinScansPerSide = ScansPerSide;
				for (int i = 0; i < IncompleteBinFruit.Length; i++)
				{
					IncompleteBinFruit[i] = i + 1;
				}
			}
		}

		/// <summary>
		/// Removes the bin.appdat file if it's there
		/// </summary>
		public static void RemoveBinData()
		{
			string path = global::System.IO.Path.Combine(LotUtils.Root, Bin + "\\bin.appdat");
			if (System.IO.File.Exists(path))
			{
				System.IO.File.Delete(path);
			}
		}

		/// <summary>
		/// Update the app data folder with the .appdat extension for the current bin
		/// </summary>
		public static void SaveBinAppData()
		{
			string path = global::System.IO.Path.Combine(LotUtils.Root, Bin + "\\bin.appdat");
			// Layout of bin.appdat: two bytes target fruit count, two bytes incomplete count, one
			// byte sides per fruit, one byte scans per side, then two bytes per incomplete fruit
			// number. The buffer is sized for the target count, so the incomplete list must never
			// be longer than BinTargetFruitCount. For a target of 10 the file is 6 + 10 * 2 = 26
			// bytes.
			byte[] data = new byte[6 + BinTargetFruitCount * 2];
			System.Array.Copy(BitUtils.GetBytes((ushort)BinTargetFruitCount), 0, data, 0, 2);
			System.Array.Copy(BitUtils.GetBytes((ushort)IncompleteBinFruitCount), 0, data, 2, 2);
			data[4] = (byte)BinSidesPerFruit;
			data[5] = (byte)BinScansPerSide;
			for (int i = 0; i < IncompleteBinFruitCount; i++)
			{
				// The fruit entries start at byte 6. Entry i goes at 4 + (i + 1) * 2, which is 6 +
				// 2i, so entry 0 sits at bytes 6-7 and entry 3 at bytes 12-13.
				System.Array.Copy(BitUtils.GetBytes((ushort)IncompleteBinFruit[i]), 0, data, 4 + (i + 1) * 2, 2);
			}

			if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
			{
				System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			}
			System.IO.File.WriteAllBytes(path, data);
		}

		/// <summary>
		/// This is used to inform the user of scanning events like collecting reference, single-beam, and sample scans
		/// </summary>
		/// <param name="aDescription">The description of what's going to happen next, eg. Scanning REF</param>
		/// <param name="aProgress">Ok, extended to go beyond what's happening with scans and support general progress events</param>
		public override void UpdateStatus(string aDescription, float aProgress)
		{
			Utils.DrawingUtils.DrawProgressRect(150, 115, 175, 5, aProgress, Core.Utils.DrawingUtils.PixelColor.Black);
			DrawingUtils.DrawRectangle(150, 120, 240, 30, true, Core.Utils.DrawingUtils.PixelColor.White);
			TinyFont.DrawString(aDescription, 150, 125, false);
			Display.Update(Display.Buffer);
		}

		/// <summary>
		/// Create a new SDK App measurement instance
		/// </summary>
		/// <returns>A new SDK App measurement instance</returns>
		public override global::Common.Measurement CreateMeasurement()
		{
			AppMeasurement measurement = new AppMeasurement();
			measurement.MeasurementID = Guid.NewGuid();
			return measurement;
		}

		/// <summary>
		/// Collect raw spectra for the SDK App's single scan only mode
		/// </summary>
		/// <returns>True on success, False on fail</returns>
		public override bool CollectRawSpectra(global::Common.Measurement aMeasurement)
		{
			if (VolumeInfo.GetVolumes().Length == 0)
			{	// No SD card volume is available
				GenericMessage.DrawCentered(TextPhrases.INSERT_SD_CARD);
				Beeper.On(300);
				MenuController.Draw();
				return false;
			}

			// Verify whether a bin has been chosen... we don't want to take measurements all lumped under one "ALL THINGS MEASURED" bin
			if (BinNumber == 0 || FruitNumber == 0)
			{
				Beeper.On(300);
				GenericMessage.DrawCentered(TextPhrases.NO_BIN_HAS_BEEN_SELECTED, true);
				MenuController.Setup(new Menus.SelectBin());
				MenuController.Draw();
				return false;
			}

			// Per-lot statistics for the bin are read before the next lot is chosen from the
			// record counts.
			LotUtils.GetStats(LotUtils.GetFullLotPath(Bin), 0, false);

			int nextFruit = FruitNumber;
            bool IsComplete;
			// A fruit that is no longer in the incomplete list has finished all of its scans. The
			// bin counts as full once the last fruit number is also off the list.
			if (Array.IndexOf(IncompleteBinFruit, FruitNumber) == -1)
			{	// If the current fruit is not in our incomplete fruit list then this should be the last complete scanned so skip forward 1
                IsComplete = (Array.IndexOf(IncompleteBinFruit, BinTargetFruitCount) == -1 );
                if (IsComplete)
				{
					Beeper.On(300);
					GenericMessage.DrawCentered(TextPhrases.BIN_FULL, true);
					FruitNumber = BinTargetFruitCount;
					MenuController.Setup(new Menus.BrowseBin());
					MenuController.Draw();
					return false;
				}

				// Moves to the first incomplete fruit numbered at or above the current one.
				for (int i = 0; i < IncompleteBinFruit.Length; i++)
				{
					if (IncompleteBinFruit[i] >= nextFruit)
					{
						nextFruit = IncompleteBinFruit[i];

                        if (!IsComplete) break;
					}
				}
			}
			FruitNumber = nextFruit;

			aMeasurement.Lot = GetNextMeasurementLot(Bin, FruitNumber);

			Options.DefaultLot = aMeasurement.Lot;

			// Measuring is only true while the base collection runs. The menu is set up beforehand
			// so that it is in place when the measurement is cancelled.
			Measuring = true;
			// Menu can be used as indicator that measurement is not occurring on a background thread and that the measurement was cancelled
			MenuController.Setup(new Menus.BrowseFruit());
			bool result = base.CollectRawSpectra(aMeasurement);
			Measuring = false;
			if (result)
			{
				this.SetPredictions((AppMeasurement)aMeasurement);
			}
			else
			{
				MenuController.Setup(new Menus.BrowseFruit());
			}
			return result;
		}

		/// <summary>
		/// Remove the fruit number from the list of incompletes bins
		/// </summary>
		/// <param name="aFruitNumber">The fruit number to remove from the incomplete bins list.</param>
		public static void RemoveFruitFromIncompleteBins(int aFruitNumber)
		{
			// The new array is one shorter than the cached count, so aFruitNumber must be present
			// exactly once in IncompleteBinFruit. Each change is saved to bin.appdat right away so
			// the list survives a reboot.
			int[] tmp = new int[IncompleteBinFruitCount - 1];
			int tmpMarker = 0;
			for (int i = 0; i < IncompleteBinFruit.Length; i++)
			{
				if (IncompleteBinFruit[i] != aFruitNumber)
				{
					tmp[tmpMarker] = IncompleteBinFruit[i];
					tmpMarker++;
				}
			}
			IncompleteBinFruit = tmp;
			IncompleteBinFruitCount--;

			SaveBinAppData();
		}

		/// <summary>
		/// Find the first side of the current fruit that still needs scans.  If there are no sides left, null is returned.
		/// </summary>
		/// <param name="aBin">The bin folder name.</param>
		/// <param name="aFruitNumber">The fruit number.</param>
		/// <returns>The measurement lot for the next side to scan, or null.</returns>
		public string GetNextMeasurementLot(string aBin, int aFruitNumber)
		{
			string measurementLot = null;
			LotUtils.LotStats stats;
			// Sides are checked from 1 upward, and the first one with fewer than BinScansPerSide
			// records is chosen. ScanNumber and SideNumber are left describing that side, and the
			// log entry reads them later.
			for (int i = 1; i <= BinSidesPerFruit; i++)
			{
				// The path is built from the static FruitNumber, not from aFruitNumber. Callers
				// therefore set FruitNumber before calling this.
				measurementLot = "\\" + aBin + "\\FRUIT" + StringUtils.ZeroPadString(FruitNumber, 3) + "\\SIDE" + StringUtils.ZeroPadString(i, 3);
				stats = LotUtils.GetStats(LotUtils.GetFullLotPath(measurementLot), 0, false);

				ScanNumber = stats.RecordCount;
				if (ScanNumber < BinScansPerSide)
				{
					SideNumber = i;
					return measurementLot;
				}
			}
			return null;
		}

		/// <summary>
		/// Add fruit number to the incomplete bins list
		/// </summary>
		/// <param name="aFruitNumber">The fruit to be added to the incomplete bins list.</param>
		public static void AddFruitToIncompleteBin(int aFruitNumber)
		{
			// A fruit that is already listed is left alone. This keeps the count equal to the
			// array length and stops the same fruit from taking two slots in the file.
			for (int i = 0; i < IncompleteBinFruit.Length; i++)
			{
				if (IncompleteBinFruit[i] == aFruitNumber)
				{
					return; // Already in the list
				}
			}

			int[] tmp = new int[IncompleteBinFruitCount + 1];
			for (int i = 0; i < IncompleteBinFruit.Length; i++)
			{
				tmp[i] = IncompleteBinFruit[i];
			}
			tmp[tmp.Length - 1] = aFruitNumber;
			IncompleteBinFruit = tmp;
			IncompleteBinFruitCount++;

			SaveBinAppData();
		}

		/// <summary>
		/// SaveMeasurement could be called in background thread so use MenuController.Setup instead of Draw
		/// </summary>
		/// <param name="aMeasurement">The measurement to be saved.</param>
		public override void SaveMeasurement(global::Common.Measurement aMeasurement)
		{
			base.SaveMeasurement(aMeasurement);

			// This must run after the base save, so the record just written is included in the
			// side's scan count. A null result means every side of this fruit now has enough
			// scans.
			string nextMeasurementLot = GetNextMeasurementLot(Bin, FruitNumber);
			if (nextMeasurementLot == null)
			{	// All sides of this fruit have been scanned
				if (AutoCollectSideScans)
				{
					RepeatMeasurement = false;
				}

				RemoveFruitFromIncompleteBins(FruitNumber);
			}
			
			if (AutoCollectSideScans)
			{	// Automatically repeat the measurement if there are scans left to take on the same side
				// A repeat happens only when the next lot needed is the same side that was just
				// saved. When the fruit is complete, the next lot is null, so this leaves
				// RepeatMeasurement false.
				RepeatMeasurement = (BinScansPerSide > 1) && (nextMeasurementLot == aMeasurement.Lot);
			}

			RefreshListOfExistingBins();

			// When repeating, the menu and beeps are skipped so the next scan can begin straight
			// away.
			if (RepeatMeasurement && AutoCollectSideScans)
			{	// See CollectRawSpectra, if CollectRawSpectra comes back true, another measurement will be made
				return;
			}

			MenuController.Setup(new Menus.BrowseFruit());

			if (Core.Hardware.Device.NotificationSoundsEnabled)
			{	// Three short beeps when entering BrowseFruit
				Beeper.On(50);
				Thread.Sleep(25);
				Beeper.On(50);
				Thread.Sleep(25);
				Beeper.On(50);
				Thread.Sleep(25);
			}

			if (ShowBinWhenComplete && IncompleteBinFruit.Length == 0)
			{
				MenuController.Setup(new Menus.BrowseBin());
				return;
			}

			if (ShowNextFruitWhenFruitCompleted)
			{
				// wait 1.5 seconds and then show the next fruit if the current one is complete
				System.Threading.Thread.Sleep(1500);
				// Moves forward to the next fruit number only when the current fruit is complete
				// and it is not the last fruit in the bin.
				if (Array.IndexOf(IncompleteBinFruit, FruitNumber) == -1 && FruitNumber != BinTargetFruitCount)
				{
					FruitNumber = FruitNumber + 1;
					MenuController.Setup(new Menus.BrowseFruit());
				}
			}
		}

		/// <summary>
		/// Build spectra derivatives
		/// </summary>
		/// <param name="aMeasurement">The measurement to have derivatives built for.</param>
		public override void BuildSpectra(global::Common.Measurement aMeasurement)
		{
			base.BuildSpectra(aMeasurement);
		}

		/// <summary>
		/// Set SDK App predictions
		/// </summary>
		/// <param name="aMeasurement">The measurement to have predictions set for.</param>
		public override void SetPredictions(AppMeasurement aMeasurement)
		{
			base.SetPredictions(aMeasurement);
		}

        /// <summary>
        /// Create a text file header
        /// </summary>
        /// <param name="aMeasurement">The measurement to use for file header creation.</param>
        /// <param name="tr">Where to create the file.</param>
        public override void WriteTextFileHeader(global::Common.Measurement aMeasurement, TextWriter tr)
		{
			// --- Modify this to suit your liking to have additional columns
			tr.Write("Timestamp" + "\t" + 
					 "Measurement ID" + "\t" + 
					 "Device ID" + "\t" + 
					 "Bin" + "\t" + 
					 "Fruit" + "\t" + 
					 "Side" + "\t" + 
					 "Scan" + "\t" + 
					 "Tags" + "\t" +
					 "Longitude" + "\t" + 
					 "Latitude");



			// There is one header column per model, in the same order as the prediction values in
			// WriteTextFileEntry. Changing one of these requires changing the other.
			for (int i = 0; i < Models.Length; i++)
			{
				tr.Write("\t" + Models[i].Name);
			}
			tr.Write("\r\n");
		}

        /// <summary>
        /// Create a file entry
        /// </summary>
        /// <param name="aMeasurement">The measurement to use for file entry creation.</param>
        /// <param name="tr">Where to create the file entry.</param>
        public override void WriteTextFileEntry(global::Common.Measurement aMeasurement, TextWriter tr)
		{
			AppMeasurement measurement = (AppMeasurement)aMeasurement;
			// --- Modify this to suit your liking to have additional columns
			tr.Write(measurement.Timestamp + "\t" + measurement.MeasurementID + "\t" + measurement.DeviceID + "\t" + Bin + "\t" + FruitNumber + "\t" + SideNumber + "\t" + (ScanNumber + 1) + "\t" + measurement.Tags + "\t" + StringUtils.Format(measurement.Longitude, 5) + "\t" + StringUtils.Format(measurement.Latitude, 5));
			for (int i = 0; i < Models.Length; i++)
			{
				tr.Write("\t" + StringUtils.Format(measurement.PredictionValues[i], Models[i].TextOutputDecimalPrecision));
			}
			tr.Write("\r\n");
		}

		/// <summary>
		/// Archive the data
		/// </summary>
		public void ArchiveData()
		{
			int totalMeasurements = 0;
			// continueArchive being true means archiving should continue. It is set
			// to false when there is nothing to archive, when the WiFi connection fails, or when
			// an upload returns false.
			bool continueArchive = true;

			GenericMessage.DrawCentered(TextPhrases.PROCESSING);

			string folderName = DateTime.Now.ToString("yyyyMMddHHmm");
			string archiveFolder = Core.Environment.ArchiveFolder + folderName + "\\";

			// WiFi uploads need the ESP32 enabled, board version 5 or later, and a configured
			// SSID.
			bool WIFI_Allowed = Core.Hardware.Esp32.Enabled && 
							   (Core.Environment.BoardVersion >= 5) &&
							   !Core.Hardware.Esp32.SSID.Equals("NotSet") &&
							   !Core.Hardware.Esp32.SSID.Equals("");

			bool DataServerAction = WIFI_Allowed && 
									Options.ArchiveAction.IndexOf("Data Server") > -1 && 
									Options.DataServer.Trim().Length != 0;

			bool FruitMapAction = WIFI_Allowed && 
								  Options.ArchiveAction.IndexOf("FruitMaps") > -1;

			Core.Hardware.Esp32 esp32 = null;

			if (Directory.Exists(Core.Utils.LotUtils.Root))
			{
				totalMeasurements = Core.Utils.LotUtils.GetTotalMeasurementCount(Core.Utils.LotUtils.Root);
			}

			if (totalMeasurements == 0)
			{
				GenericMessage.DrawCentered(TextPhrases.NO_MEASUREMENTS_TO_ARCHIVE, true);
				continueArchive = false;
			}

			bool userConfirmed = false;
			if (continueArchive)
			{	// The prompt depends on whether data is also uploaded over WiFi
				if (DataServerAction && FruitMapAction)
				{
					userConfirmed = MenuUtils.UserPrompt(TextPhrases.ARCHIVE_MEASUREMENTS, TextPhrases.ARCHIVE_SCENARIO_0_LINE_1, TextPhrases.ARCHIVE_SCENARIO_0_LINE_2, TextPhrases.ARCHIVE_SCENARIO_0_LINE_3, TextPhrases.PRESS_RIGHT_TO_CONTINUE, TextPhrases.PRESS_LEFT_TO_ABORT);
				}
				else if (FruitMapAction)
				{
					userConfirmed = MenuUtils.UserPrompt(TextPhrases.ARCHIVE_MEASUREMENTS, TextPhrases.ARCHIVE_SCENARIO_1_LINE_1, TextPhrases.ARCHIVE_SCENARIO_1_LINE_2, TextPhrases.ARCHIVE_SCENARIO_1_LINE_3, TextPhrases.PRESS_RIGHT_TO_CONTINUE, TextPhrases.PRESS_LEFT_TO_ABORT);
				}
				else if (DataServerAction)
				{
					userConfirmed = MenuUtils.UserPrompt(TextPhrases.ARCHIVE_MEASUREMENTS, TextPhrases.ARCHIVE_SCENARIO_2_LINE_1, TextPhrases.ARCHIVE_SCENARIO_2_LINE_2, TextPhrases.ARCHIVE_SCENARIO_2_LINE_3, TextPhrases.PRESS_RIGHT_TO_CONTINUE, TextPhrases.PRESS_LEFT_TO_ABORT);
				}
				else
				{
					userConfirmed = MenuUtils.UserPrompt(TextPhrases.ARCHIVE_MEASUREMENTS, TextPhrases.ARCHIVE_SCENARIO_3_LINE_1, TextPhrases.ARCHIVE_SCENARIO_3_LINE_2, TextPhrases.ARCHIVE_SCENARIO_3_LINE_3, TextPhrases.PRESS_RIGHT_TO_CONTINUE, TextPhrases.PRESS_LEFT_TO_ABORT);
				}
			}
			
			if (continueArchive)
			{
				if (userConfirmed)
				{   // The user confirmed and there are measurement folders
					if (continueArchive)
					{
						if (DataServerAction || FruitMapAction)
						{	// Upload the data over WiFi before archiving
							UI.Utils.DrawProgressBar(TextPhrases.PROCESSING, TextPhrases.PREPARING_TO_ARCHIVE, TextPhrases.INITIALIZING_WIFI, 0.02f);
							esp32 = new Core.Hardware.Esp32();
							esp32.Init();
							WifiUtils.ESP32 = esp32;

							UI.Utils.DrawProgressBar(TextPhrases.PROCESSING, TextPhrases.CONNECTING_TO_NETWORK, "SSID: " + Core.Hardware.Esp32.SSID, 0.10f);
							if (!esp32.ConnectToDefaultNetwork())
							{	// Could not connect to the configured network
								GenericMessage.DrawMultiline(Core.Text.Phrases.Common.ERROR, TextPhrases.ERROR_CONNECTING_TO + Core.Hardware.Esp32.SSID,
									new string[] { TextPhrases.WIFI_CONNECTION_FAILED_LINE_1, TextPhrases.WIFI_CONNECTION_FAILED_LINE_2, TextPhrases.WIFI_CONNECTION_FAILED_LINE_3 }, true);
								continueArchive = false;
							}
							else
							{
								if (FruitMapAction)
								{
									UI.Utils.DrawProgressBar(TextPhrases.PROCESSING, TextPhrases.UPLOADING_TO_FRUITMAPS, TextPhrases.CONNECTING_TO_SERVER, 0.05f);
									FruitMapUtils fruitMapUtils = new FruitMapUtils();
									continueArchive = fruitMapUtils.UploadData(this);
									fruitMapUtils = null;
								}

								if (DataServerAction)
								{
									UI.Utils.DrawProgressBar(TextPhrases.PROCESSING, TextPhrases.UPLOADING_TO_DATASERVER, TextPhrases.CONNECTING_TO_SERVER, 0.15f);
									DataServerUtils dataServerUtils = new DataServerUtils();
									// When both uploads are selected, a failure of either keeps
									// the data.
									continueArchive &= dataServerUtils.UploadData(this, totalMeasurements);
									dataServerUtils = null;
								}
							}
						}

						if (!continueArchive)
						{
							GenericMessage.DrawMultiline(Core.Text.Phrases.Common.ERROR, 
								TextPhrases.DATA_NOT_UPLOADED, new string[] { TextPhrases.WIFI_CONNECTION_FAILED_LINE_1, TextPhrases.WIFI_CONNECTION_FAILED_LINE_2, TextPhrases.WIFI_CONNECTION_FAILED_LINE_3 }, true);
						}
					}
					
					if (continueArchive && !Directory.Exists(Core.Environment.ArchiveFolder))
					{
						Directory.CreateDirectory(Core.Environment.ArchiveFolder);
					}

					if (continueArchive)
					{
						UI.Utils.DrawProgressBar(TextPhrases.PROCESSING, TextPhrases.MOVING_MEASUREMENTS, "\\SD\\Archive\\" + folderName, 0.90f);
						try
						{
							// The whole measurement root is moved into a folder named by the
							// current minute. Two archives made within the same minute would try
							// to use the same folder name.
							Directory.Move(Core.Utils.LotUtils.Root, archiveFolder);
							Core.Hardware.SDCard.Flush();

							// The results log is moved together with the measurements, so a new
							// log starts on the next save.
							string logFile = @"\SD\" + TextOutputFile;
							if (File.Exists(logFile))
							{
								File.Move(logFile, Path.Combine(archiveFolder, TextOutputFile));
							}
							Core.Hardware.SDCard.Flush();

							Core.Hardware.SDCard.Flush();
						}
						catch (Exception exception)
						{
							Debug.Print(exception.ToString());
						}

						GenericMessage.DrawMultiline(TextPhrases.ARCHIVE_MEASUREMENTS, totalMeasurements + TextPhrases.MEASUREMENTS_PROCESSED,
							new string[] { TextPhrases.MEASUREMENTS_AND_LOG_SAVED,
							Core.Utils.StringUtils.Replace(Core.Utils.StringUtils.Replace(Core.Utils.LotUtils.Root,
							"\\Data\\", "\\"), "\\SD\\", "") + "Archive\\" + folderName }, true);
					}
					if (DataServerAction || FruitMapAction)
					{
						GenericMessage.DrawCentered(TextPhrases.PROCESSING);
						// The ESP32 is only created when an upload was attempted, so it is checked
						// for null before Deinit.
						if(esp32 != null)
						{
							esp32.Deinit();
						}
						esp32 = null;
						Debug.GC(true);
					}
				}
			}

			// Afterwards the bin state is cleared and the bin list is re-read, because the root
			// folder has been moved away.
			BinNumber = 0;
			ResetState();
			RefreshListOfExistingBins();
			Debug.GC(true);
			Core.Environment.lastKeypress = DateTime.Now.Ticks;
			MenuController.Setup(new Menus.AppMenu());
			MenuController.Draw();
		}
	}
}
