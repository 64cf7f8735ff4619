// The generated code of the Kiwi app's Gold3 variety: the app's identity, its SD folders and its
// models, in the form BuildPLSModel prints them (no stored coefficients: 1f a wavelength).
using System;
using Core;
using Common;
using Core.Utils;
using Environment = Core.Environment;

namespace F75XDeviceApp.AppBuilderGeneratedCode.Gold3
{
	/// <summary>
	/// Holds only the static setup for the Gold3 app. Nothing is instantiated: every value it sets
	/// lands either on the app object passed in or on static settings in other classes.
	/// </summary>
	public class GeneratedCode
	{
		/// <summary>
		/// Fills the given app in one pass: identity, then the shared folders, then three models
		/// whose file paths are built from the settings folder, then the model array. A null app
		/// throws at the first assignment.
		/// </summary>
		public static void Init(F75XApp app)
		{
			// Boot text, name and the log file prefix all use the same label, so renaming the
			// variety means changing all three.
			app.BootText = "Gold3";
			app.Name = "Gold3";
			app.TextOutputFile = "Gold3_AppLog.txt";
			// DateTime(long) reads this value as ticks, so it must stay a tick count, not a
			// formatted date.
			app.BuildDate = new DateTime(637600054335349840);
			// Guid(byte[]) throws unless the array has exactly 16 entries.
			app.ID = new Guid(new byte[] { 14, 39, 19, 101, 158, 38, 55, 13, 242, 167, 77, 228, 82, 230, 180, 56 });

			// These are process-wide statics, so whichever Init runs last decides them. The
			// trailing backslash matters because model file names are appended to this folder with
			// no separator in between.
			Core.Environment.SettingsFolder = "\\SD\\Apps\\Gold3\\Settings\\";
			Core.Environment.ArchiveFolder = "\\SD\\Archive\\";
			// Archive and data roots are common to the varieties; only the settings folder above
			// carries the app's name.
			LotUtils.Root = "\\SD\\Data\\";

      // Each model block follows the same order: create it, identify it, set its spectral inputs,
      // then point it at its training files.
      PLSModel model_1818e811892f902bd23f0824128b2f33 = new PLSModel();
      model_1818e811892f902bd23f0824128b2f33.BuildDate = new DateTime(132689409520749048);
      model_1818e811892f902bd23f0824128b2f33.ID = new Guid(new byte[] { 0x11, 0xE8, 0x18, 0x18, 0x2F, 0x89, 0x2B, 0x90, 0xD2, 0x3F, 0x08, 0x24, 0x12, 0x8B, 0x2F, 0x33});
      model_1818e811892f902bd23f0824128b2f33.Name = "Brix";
      model_1818e811892f902bd23f0824128b2f33.PredictionName = "Brix";
      // 83 wavelengths, from 729 to 975 in steps of 3: (975 − 729) / 3 + 1 = 83.
      model_1818e811892f902bd23f0824128b2f33.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      // One coefficient per wavelength, matched by position, so this array has to stay the same
      // length as the one above. If the model predicts in the usual linear form (intercept plus
      // each coefficient times its reading, summed), these values give the plain sum of the
      // readings: 83 readings of 0.5 would give 41.5.
      model_1818e811892f902bd23f0824128b2f33.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      model_1818e811892f902bd23f0824128b2f33.Intercept = 0f;
      // Environment is the alias for Core.Environment, so this reads the folder set above. The
      // concatenation happens now, which is why the folder must be set before any model is built;
      // a later change to the folder does not move this path. The file name stem is the model's
      // hyphenated hex identifier, which also appears in the variable name.
      model_1818e811892f902bd23f0824128b2f33.TrainingDataStatsFile = Environment.SettingsFolder + "1818e811-892f-902b-d23f-0824128b2f33.TrainingSetStats.txt";
      // Uses the same folder and identifier as the stats file and differs only in suffix.
      model_1818e811892f902bd23f0824128b2f33.TrainingDataFilePath = Environment.SettingsFolder + "1818e811-892f-902b-d23f-0824128b2f33.F75XTrainingSetData.bin";

      PLSModel model_36f675cc81e74ef5e8e25d940ed90475 = new PLSModel();
      model_36f675cc81e74ef5e8e25d940ed90475.BuildDate = new DateTime(132688862650323160);
      model_36f675cc81e74ef5e8e25d940ed90475.ID = new Guid(new byte[] { 0xCC, 0x75, 0xF6, 0x36, 0xE7, 0x81, 0xF5, 0x4E, 0xE8, 0xE2, 0x5D, 0x94, 0x0E, 0xD9, 0x04, 0x75});
      model_36f675cc81e74ef5e8e25d940ed90475.Name = "DM";
      model_36f675cc81e74ef5e8e25d940ed90475.PredictionName = "DM";
      model_36f675cc81e74ef5e8e25d940ed90475.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      model_36f675cc81e74ef5e8e25d940ed90475.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      model_36f675cc81e74ef5e8e25d940ed90475.Intercept = 0f;
      model_36f675cc81e74ef5e8e25d940ed90475.TrainingDataStatsFile = Environment.SettingsFolder + "36f675cc-81e7-4ef5-e8e2-5d940ed90475.TrainingSetStats.txt";
      model_36f675cc81e74ef5e8e25d940ed90475.TrainingDataFilePath = Environment.SettingsFolder + "36f675cc-81e7-4ef5-e8e2-5d940ed90475.F75XTrainingSetData.bin";

      // Third model (Hue), built the same way as the two above.
      PLSModel model_3d9c172411e20b8f6b0d549b6f03675a = new PLSModel();
      model_3d9c172411e20b8f6b0d549b6f03675a.BuildDate = new DateTime(132689373979998169);
      model_3d9c172411e20b8f6b0d549b6f03675a.ID = new Guid(new byte[] { 0x24, 0x17, 0x9C, 0x3D, 0xE2, 0x11, 0x8F, 0x0B, 0x6B, 0x0D, 0x54, 0x9B, 0x6F, 0x03, 0x67, 0x5A});
      model_3d9c172411e20b8f6b0d549b6f03675a.Name = "Hue";
      model_3d9c172411e20b8f6b0d549b6f03675a.PredictionName = "Hue";
      model_3d9c172411e20b8f6b0d549b6f03675a.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      model_3d9c172411e20b8f6b0d549b6f03675a.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      model_3d9c172411e20b8f6b0d549b6f03675a.Intercept = 0f;
      model_3d9c172411e20b8f6b0d549b6f03675a.TrainingDataStatsFile = Environment.SettingsFolder + "3d9c1724-11e2-0b8f-6b0d-549b6f03675a.TrainingSetStats.txt";
      model_3d9c172411e20b8f6b0d549b6f03675a.TrainingDataFilePath = Environment.SettingsFolder + "3d9c1724-11e2-0b8f-6b0d-549b6f03675a.F75XTrainingSetData.bin";

			// The array size must equal the number of listed models or compilation fails. PLSModel
			// instances go into a Model array, so PLSModel converts to Model. The order here is
			// Brix, DM, Hue.
			app.Models = new Model[3] {
				model_1818e811892f902bd23f0824128b2f33,
				model_36f675cc81e74ef5e8e25d940ed90475,
				model_3d9c172411e20b8f6b0d549b6f03675a
			};
		}
	}
}
