// The generated code of the Kiwi app's Hayward variety: the app's identity, its SD folders and its
// models, in the form BuildPLSModel prints them (no stored coefficients: 1f a wavelength).
using System;
using Core;
using Common;
using Core.Utils;
using Environment = Core.Environment;

namespace F75XDeviceApp.AppBuilderGeneratedCode.Hayward
{
	/// <summary>
	/// Static setup for the Hayward app. It keeps no state of its own and writes only to the app
	/// passed in and to shared statics.
	/// </summary>
	public class GeneratedCode
	{
		/// <summary>
		/// Writes identity onto the app, then the folders, then three models that read the settings
		/// folder, and finally publishes them as app.Models. A null app fails at the first
		/// assignment.
		/// </summary>
		public static void Init(F75XApp app)
		{
			// The same label appears in BootText, Name and the log file prefix, so keep them in
			// step when renaming.
			app.BootText = "Hayward";
			app.Name = "Hayward";
			app.TextOutputFile = "Hayward_AppLog.txt";
			// The value is passed to the DateTime(long) constructor, which reads it as ticks.
			app.BuildDate = new DateTime(637600692448538713);
			// Guid(byte[]) requires exactly 16 bytes; any other length throws.
			app.ID = new Guid(new byte[] { 207, 146, 193, 144, 172, 211, 175, 148, 15, 33, 221, 182, 108, 173, 74, 38 });

			// These are process-wide statics, so running another variety's Init afterwards
			// replaces them. The path ends in a backslash because model file names are
			// concatenated directly onto it.
			Core.Environment.SettingsFolder = "\\SD\\Apps\\Hayward\\Settings\\";
			Core.Environment.ArchiveFolder = "\\SD\\Archive\\";
			// Identical to the other variety's data root; only the settings path differs per app.
			LotUtils.Root = "\\SD\\Data\\";

      // First of three blocks that differ in identity, label and file names; their wavelength
      // lists are the same.
      PLSModel model_0fd630f1f29d0da9953f48f1a09f76b5 = new PLSModel();
      model_0fd630f1f29d0da9953f48f1a09f76b5.BuildDate = new DateTime(132689410428765391);
      model_0fd630f1f29d0da9953f48f1a09f76b5.ID = new Guid(new byte[] { 0xF1, 0x30, 0xD6, 0x0F, 0x9D, 0xF2, 0xA9, 0x0D, 0x95, 0x3F, 0x48, 0xF1, 0xA0, 0x9F, 0x76, 0xB5});
      model_0fd630f1f29d0da9953f48f1a09f76b5.Name = "Brix";
      model_0fd630f1f29d0da9953f48f1a09f76b5.PredictionName = "Brix";
      // 83 points: (975 − 729) / 3 + 1.
      model_0fd630f1f29d0da9953f48f1a09f76b5.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      // Paired by index with the wavelengths, so keep both arrays the same length when editing
      // either.
      model_0fd630f1f29d0da9953f48f1a09f76b5.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      // A zero intercept adds nothing. Under the usual linear prediction the result is the
      // weighted sum of the readings, which with weights of 1 gives, for example, 41.5 for 83
      // readings of 0.5.
      model_0fd630f1f29d0da9953f48f1a09f76b5.Intercept = 0f;
      // Built at this moment from the alias Environment (Core.Environment), so it depends on the
      // folder assignment above coming first. The file name stem is the model's dashed hex
      // identifier.
      model_0fd630f1f29d0da9953f48f1a09f76b5.TrainingDataStatsFile = Environment.SettingsFolder + "0fd630f1-f29d-0da9-953f-48f1a09f76b5.TrainingSetStats.txt";
      // Pairs with the stats file: same folder and identifier, but a binary-data suffix.
      model_0fd630f1f29d0da9953f48f1a09f76b5.TrainingDataFilePath = Environment.SettingsFolder + "0fd630f1-f29d-0da9-953f-48f1a09f76b5.F75XTrainingSetData.bin";

      PLSModel model_3898d190f9ebdacc0cb1e29c658cda14 = new PLSModel();
      model_3898d190f9ebdacc0cb1e29c658cda14.BuildDate = new DateTime(132689378085427120);
      model_3898d190f9ebdacc0cb1e29c658cda14.ID = new Guid(new byte[] { 0x90, 0xD1, 0x98, 0x38, 0xEB, 0xF9, 0xCC, 0xDA, 0x0C, 0xB1, 0xE2, 0x9C, 0x65, 0x8C, 0xDA, 0x14});
      model_3898d190f9ebdacc0cb1e29c658cda14.Name = "DM";
      model_3898d190f9ebdacc0cb1e29c658cda14.PredictionName = "DM";
      model_3898d190f9ebdacc0cb1e29c658cda14.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      model_3898d190f9ebdacc0cb1e29c658cda14.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      model_3898d190f9ebdacc0cb1e29c658cda14.Intercept = 0f;
      model_3898d190f9ebdacc0cb1e29c658cda14.TrainingDataStatsFile = Environment.SettingsFolder + "3898d190-f9eb-dacc-0cb1-e29c658cda14.TrainingSetStats.txt";
      model_3898d190f9ebdacc0cb1e29c658cda14.TrainingDataFilePath = Environment.SettingsFolder + "3898d190-f9eb-dacc-0cb1-e29c658cda14.F75XTrainingSetData.bin";

      // Hue model, the last of the three.
      PLSModel model_6b4cb2424a23d5962217beaddbc496cb = new PLSModel();
      model_6b4cb2424a23d5962217beaddbc496cb.BuildDate = new DateTime(132689361325057700);
      model_6b4cb2424a23d5962217beaddbc496cb.ID = new Guid(new byte[] { 0x42, 0xB2, 0x4C, 0x6B, 0x23, 0x4A, 0x96, 0xD5, 0x22, 0x17, 0xBE, 0xAD, 0xDB, 0xC4, 0x96, 0xCB});
      model_6b4cb2424a23d5962217beaddbc496cb.Name = "Hue";
      model_6b4cb2424a23d5962217beaddbc496cb.PredictionName = "Hue";
      model_6b4cb2424a23d5962217beaddbc496cb.Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f, 756f, 759f, 762f, 765f, 768f, 771f, 774f, 777f, 780f, 783f, 786f, 789f, 792f, 795f, 798f, 801f, 804f, 807f, 810f, 813f, 816f, 819f, 822f, 825f, 828f, 831f, 834f, 837f, 840f, 843f, 846f, 849f, 852f, 855f, 858f, 861f, 864f, 867f, 870f, 873f, 876f, 879f, 882f, 885f, 888f, 891f, 894f, 897f, 900f, 903f, 906f, 909f, 912f, 915f, 918f, 921f, 924f, 927f, 930f, 933f, 936f, 939f, 942f, 945f, 948f, 951f, 954f, 957f, 960f, 963f, 966f, 969f, 972f, 975f };
      model_6b4cb2424a23d5962217beaddbc496cb.RegressionCoefficients = new float[] { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
      model_6b4cb2424a23d5962217beaddbc496cb.Intercept = 0f;
      model_6b4cb2424a23d5962217beaddbc496cb.TrainingDataStatsFile = Environment.SettingsFolder + "6b4cb242-4a23-d596-2217-beaddbc496cb.TrainingSetStats.txt";
      model_6b4cb2424a23d5962217beaddbc496cb.TrainingDataFilePath = Environment.SettingsFolder + "6b4cb242-4a23-d596-2217-beaddbc496cb.F75XTrainingSetData.bin";

			// The array length must match the three entries listed. The order is Brix, DM, Hue,
			// which is the order the models take in app.Models.
			app.Models = new Model[3] {
				model_0fd630f1f29d0da9953f48f1a09f76b5,
				model_3898d190f9ebdacc0cb1e29c658cda14,
				model_6b4cb2424a23d5962217beaddbc496cb
			};
		}
	}
}
