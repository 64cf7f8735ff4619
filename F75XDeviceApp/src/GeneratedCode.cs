/*
 * Sets up the app's fixed identity and storage folders, then builds its single prediction model
 * and installs it on the app. Init fills in app name, log file, build time and ID, then points the
 * settings, archive and lot-data folders at paths under the app's own SD card folder. It then
 * creates a PLSModel with its wavelength grid, coefficients, intercept and training-file paths.
 * The model's file paths are built from the settings folder, so that folder has to be assigned
 * first.
 */
using System;
using Core;
using Common;
using Core.Utils;
using UI;
using UI.Menus;

namespace F75XDeviceApp
{
	public class GeneratedCode
	{
		public static void Init(F75XApp app)
		{
			// Boot text, name and log file name are plain literals; other code builds settings
			// keys from the app's Name, for example "UntitledApp.ScansPerSide".
			app.BootText = "UntitledApp";
			app.Name = "UntitledApp";
			app.TextOutputFile = "UntitledApp_AppLog.txt";
			app.BuildDate = new DateTime(132917159098405943L);
			app.ID = new Guid(new byte[] { 74, 247, 89, 140, 63, 234, 182, 67, 180, 95, 65, 218, 192, 121, 147, 45 });

			Core.Environment.SettingsFolder = "\\SD\\Apps\\UntitledApp\\Settings\\";
			Core.Environment.ArchiveFolder = "\\SD\\Apps\\UntitledApp\\Archive\\";
			LotUtils.Root = "\\SD\\Apps\\UntitledApp\\Data\\";

			PLSModel hai900_1000 = new PLSModel();
			hai900_1000.BuildDate = new DateTime(132917159102407816L);
			hai900_1000.ID = new Guid(new byte[] { 250, 228, 193, 240, 135, 161, 230, 78, 138, 108, 45, 13, 229, 16, 42, 223 });
			hai900_1000.Name = "Untitled Model";
			hai900_1000.PredictionName = "Untitled Model";
			// 83 wavelengths running from 729 to 975 in steps of 3, because (975 - 729) / 3 + 1 =
			// 83.
			hai900_1000.Wavelengths = new float[83] { 729,732,735,738,741,744,747,750,753,756,759,762,765,768,771,774,777,780,783,786,789,792,795,798,801,804,807,810,813,816,819,822,825,828,831,834,837,840,843,846,849,852,855,858,861,864,867,870,873,876,879,882,885,888,891,894,897,900,903,906,909,912,915,918,921,924,927,930,933,936,939,942,945,948,951,954,957,960,963,966,969,972,975 };
			// A new float array starts with every coefficient at 0.
			hai900_1000.RegressionCoefficients = new float[76];
			hai900_1000.Intercept = 0;
			// Reads Core.Environment.SettingsFolder as set above, so moving these lines before
			// that assignment would build the paths from whatever the folder held before.
			hai900_1000.TrainingDataStatsFile = Core.Environment.SettingsFolder + "f0c1e4fa-a187-4ee6-8a6c-2d0de5102adf.TrainingSetStats.txt";
			hai900_1000.TrainingDataFilePath = Core.Environment.SettingsFolder + "f0c1e4fa-a187-4ee6-8a6c-2d0de5102adf.F75XTrainingSetData.bin";

			// The app receives an array holding exactly this one model.
			app.Models = new Model[1] {
				hai900_1000
			};
		}
	}
}
