// The generated code of the Kiwi app's Red19 variety: the app's identity, its SD folders and its
// models, in the form BuildPLSModel prints them (no stored coefficients: 1f a wavelength).
using System;
using Core;
using Common;
using Core.Utils;
using Environment = Core.Environment;

namespace F75XDeviceApp.AppBuilderGeneratedCode.Red19
{
	/// <summary>
	/// SelectVariety lists this class under the namespace segment between the generated-code prefix
	/// and ".GeneratedCode", which is "Red19" here, and LoadGeneratedCode runs its first public
	/// method with the current app.
	/// </summary>
	public class GeneratedCode
	{
		/// <summary>
		/// Identity and folders are set first, then the three models are built and attached to the
		/// app at the end.
		/// </summary>
		public static void Init(F75XApp app)
		{
			app.BootText = "Red19";
			// LoadGeneratedCode sets Name back to "KiwiApp" once this method returns, so this
			// value holds only while Init runs.
			app.Name = "Red19";
			app.TextOutputFile = "Red19_AppLog.txt";
			// The date is built from a raw tick count.
			app.BuildDate = new DateTime(637600750829545519);
			// The Guid byte-array constructor needs exactly 16 bytes.
			app.ID = new Guid(new byte[] { 88, 5, 109, 143, 248, 78, 56, 170, 146, 39, 102, 88, 30, 39, 161, 192 });

			// This must be set before the models, because their training file paths below are
			// built from SettingsFolder when each assignment runs. The trailing backslash lets
			// file names be appended directly.
			Core.Environment.SettingsFolder = "\\SD\\Apps\\Red19\\Settings\\";
			Core.Environment.ArchiveFolder = "\\SD\\Archive\\";
			LotUtils.Root = "\\SD\\Data\\";

      // Each model gets the same set of fields in the same order: build date, ID, names,
      // wavelengths, coefficients, intercept and two training file paths.
      PLSModel model_923a736994e3bf911a61dbe22e44158b = new PLSModel();
      model_923a736994e3bf911a61dbe22e44158b.BuildDate = new DateTime(132688976902542663);
      model_923a736994e3bf911a61dbe22e44158b.ID = new Guid(new byte[] { 0x69, 0x73, 0x3A, 0x92, 0xE3, 0x94, 0x91, 0xBF, 0x1A, 0x61, 0xDB, 0xE2, 0x2E, 0x44, 0x15, 0x8B});
      model_923a736994e3bf911a61dbe22e44158b.Name = "Brix";
      model_923a736994e3bf911a61dbe22e44158b.PredictionName = "Brix";
      // The grid runs from 729 to 975 in steps of 3, which gives (975 - 729) / 3 + 1 = 83
      // wavelengths. All three models share this same grid.
      model_923a736994e3bf911a61dbe22e44158b.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      model_923a736994e3bf911a61dbe22e44158b.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      // With a zero intercept, every coefficient at 1 and no other terms, the stored model reduces
      // to a plain sum over its inputs.
      model_923a736994e3bf911a61dbe22e44158b.Intercept = 0f;
      // The file names are fixed strings that do not depend on ID at run time, so editing ID
      // leaves these paths unchanged. For example, this one resolves to
      // "\SD\Apps\Red19\Settings\923a7369-94e3-bf91-1a61-dbe22e44158b.TrainingSetStats.txt".
      model_923a736994e3bf911a61dbe22e44158b.TrainingDataStatsFile = Environment.SettingsFolder + "923a7369-94e3-bf91-1a61-dbe22e44158b.TrainingSetStats.txt";
      model_923a736994e3bf911a61dbe22e44158b.TrainingDataFilePath = Environment.SettingsFolder + "923a7369-94e3-bf91-1a61-dbe22e44158b.F75XTrainingSetData.bin";

      // This is the second model, "DM". It has the same layout as "Brix" and differs only in its
      // build date, ID and file names.
      PLSModel model_b64ce4228c38fb2918f135d25f557203 = new PLSModel();
      model_b64ce4228c38fb2918f135d25f557203.BuildDate = new DateTime(132689386744967223);
      model_b64ce4228c38fb2918f135d25f557203.ID = new Guid(new byte[] { 0x22, 0xE4, 0x4C, 0xB6, 0x38, 0x8C, 0x29, 0xFB, 0x18, 0xF1, 0x35, 0xD2, 0x5F, 0x55, 0x72, 0x03});
      model_b64ce4228c38fb2918f135d25f557203.Name = "DM";
      model_b64ce4228c38fb2918f135d25f557203.PredictionName = "DM";
      model_b64ce4228c38fb2918f135d25f557203.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      model_b64ce4228c38fb2918f135d25f557203.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      model_b64ce4228c38fb2918f135d25f557203.Intercept = 0f;
      // The file name pattern matches the first model, using this model's own identifier string.
      model_b64ce4228c38fb2918f135d25f557203.TrainingDataStatsFile = Environment.SettingsFolder + "b64ce422-8c38-fb29-18f1-35d25f557203.TrainingSetStats.txt";
      model_b64ce4228c38fb2918f135d25f557203.TrainingDataFilePath = Environment.SettingsFolder + "b64ce422-8c38-fb29-18f1-35d25f557203.F75XTrainingSetData.bin";

      // This is the third model, "Hue". It uses the same wavelength grid, coefficients and zero
      // intercept as the two above.
      PLSModel model_7f15052434b9b5df9e7769b10f4205b4 = new PLSModel();
      model_7f15052434b9b5df9e7769b10f4205b4.BuildDate = new DateTime(132689355037847892);
      model_7f15052434b9b5df9e7769b10f4205b4.ID = new Guid(new byte[] { 0x24, 0x05, 0x15, 0x7F, 0xB9, 0x34, 0xDF, 0xB5, 0x9E, 0x77, 0x69, 0xB1, 0x0F, 0x42, 0x05, 0xB4});
      model_7f15052434b9b5df9e7769b10f4205b4.Name = "Hue";
      model_7f15052434b9b5df9e7769b10f4205b4.PredictionName = "Hue";
      model_7f15052434b9b5df9e7769b10f4205b4.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      model_7f15052434b9b5df9e7769b10f4205b4.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      model_7f15052434b9b5df9e7769b10f4205b4.Intercept = 0f;
      model_7f15052434b9b5df9e7769b10f4205b4.TrainingDataStatsFile = Environment.SettingsFolder + "7f150524-34b9-b5df-9e77-69b10f4205b4.TrainingSetStats.txt";
      model_7f15052434b9b5df9e7769b10f4205b4.TrainingDataFilePath = Environment.SettingsFolder + "7f150524-34b9-b5df-9e77-69b10f4205b4.F75XTrainingSetData.bin";

			// This replaces whatever model list the app held before. The models keep this order,
			// Brix, DM then Hue. The declared size of 3 must equal the number of initializers, or
			// the code does not compile.
			app.Models = new Model[3] {
				model_923a736994e3bf911a61dbe22e44158b,
				model_b64ce4228c38fb2918f135d25f557203,
				model_7f15052434b9b5df9e7769b10f4205b4
			};
		}
	}
}
