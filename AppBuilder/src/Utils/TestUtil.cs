/*
 * Loads a device application from a build output folder and exercises it once as a smoke test.
 * Dependency assemblies are loaded first, then the main assembly, then several of its types are
 * created by name. One created object is driven through Init, CreateMeasurement and SetPredictions
 * through late binding. Every model of that object first gets a copy of one fixed spectrum. The
 * result is shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace AppBuilder.Utils
{
	public class TestUtil
	{
		public static void LoadApp(string aPath)
		{
			// The folder is built by plain concatenation, so aPath is expected to have no trailing
			// backslash.
			string systemPath = aPath + @"\Logic\bin\Release\";
			List<string> dllsFromOtherFolders = new List<string>();
			// Directory.GetFiles throws if the folder does not exist, so a wrong aPath fails here
			// before anything is loaded.
			dllsFromOtherFolders.AddRange(Directory.GetFiles(systemPath, "SYSTEM*.dll"));
			dllsFromOtherFolders.AddRange(Directory.GetFiles(systemPath, "Microsoft*.dll"));
			dllsFromOtherFolders.AddRange(Directory.GetFiles(systemPath, "GHI*.dll"));
			// These four names are added without an existence check, so a missing file throws when
			// it is loaded below.
			dllsFromOtherFolders.Add(Path.Combine(systemPath, "Core.Hardware.dll"));
			dllsFromOtherFolders.Add(Path.Combine(systemPath, "Framework.dll"));
			dllsFromOtherFolders.Add(Path.Combine(systemPath, "CoreText.dll"));
			dllsFromOtherFolders.Add(Path.Combine(systemPath, "UI.dll"));

			// Each dependency is loaded before the main assembly, so those assemblies are already
			// present in the process when its types are created.
			foreach (string dllToLoad in dllsFromOtherFolders)
				Assembly.UnsafeLoadFrom(dllToLoad);

			Assembly dll;
			dll = Assembly.UnsafeLoadFrom(Path.Combine(systemPath, "F75XDeviceApp.dll"));
			// The returned object is not kept; only the side effects of creating it matter here.
			dll.CreateInstance("Core.Environment");
			AppDomain.CurrentDomain.CreateInstanceAndUnwrap("F75XDeviceApp", "F75XDeviceApp.ChemometricsApp");
			AppDomain.CurrentDomain.CreateInstanceAndUnwrap("F75XDeviceApp", "F75XDeviceApp.F75XApp");
			AppDomain.CurrentDomain.CreateInstanceAndUnwrap("F75XDeviceApp", "F75XDeviceApp.CustomAppCode");
			// Only this instance is used further; the three created above are discarded. Being
			// dynamic, its members are resolved at run time, and a misspelled member fails only
			// when reached.
			dynamic customApp = AppDomain.CurrentDomain.CreateInstanceAndUnwrap("F75XDeviceApp", "F75XDeviceApp.CustomAppCode");
			try
			{
				// A failure here is only printed, and execution continues with a possibly
				// uninitialized object.
				customApp.Init();
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			dynamic measurement = customApp.CreateMeasurement();
			//set spectra
			var Spectra = new float[] {   -0.002904842f, -0.00418666f, -0.005151456f,
			-0.005572872f , -0.005254031f , -0.00445271f , -0.003101894f , -0.001570195f ,
			-0.000295602f , 0.000595869f , 0.001179919f , 0.001500739f , 0.001663801f ,
			0.001745029f , 0.001921679f , 0.002228261f , 0.00254835f , 0.002788105f ,
			0.002895385f , 0.002858978f , 0.002678683f , 0.002333388f , 0.001892271f ,
			0.001596081f , 0.001319443f , 0.001066724f , 0.000842318f , 0.000660165f ,
			0.000515323f , 0.000389001f , 0.000284342f , 0.000193776f , 0.000154967f ,
			0.000129996f , 0.000108468f , 0.00010748f , 0.000113725f , 0.000112711f ,
			0.00010425f , 9.41e-05f , 9.13e-05f , 9.71e-05f , 0.000109715f , 0.000152784f ,
			0.000200877f , 0.000234813f , 0.000221303f , 0.00015367f , 5.16e-05f ,
			-6e-05f , -0.000154956f , -0.000183534f , -0.000167747f , -0.000111366f ,
			-6.56e-05f , -2.36e-05f , 7.18e-06f , 2.51e-05f , 4.37e-05f , 6.77e-05f ,
			7.99e-05f , 0.000106426f , 0.00010856f , 0.000130126f , 0.000128984f ,
			0.000114768f , 9.34e-05f , 6.08e-05f , 3e-05f , 1.67e-05f , 1.61e-05f ,
			6.21e-05f , 0.000106844f , 0.000161585f , 0.000212754f , 0.000262097f ,
			0.000311545f , 0.000356203f , 0.000398476f , 0.000432278f , 0.000435566f ,
			0.000439888f , 0.000437175f , 0.000478441f , 0.000527149f , 0.000581184f ,
			0.000609397f , 0.000508055f , 0.000245477f , -0.000136559f , -0.000582518f ,
			-0.000937589f , -0.001193409f , -0.00121866f , -0.001078976f , -0.000904642f ,
			-0.000710695f , -0.000571347f , -0.000463567f , -0.000406443f , -0.000405729f ,
			-0.000357961f , -0.000351529f , -0.000304685f , -0.00026358f , -0.000250523f ,
			-0.000229445f , -0.000228337f , -0.000167214f , -0.000131796f , -0.000124052f ,
			-4.45e-05f , -2.26e-05f , -2.01e-05f , 2.66e-05f , 7.02e-05f , 0.000226941f ,
			0.000161488f , 0.000177233f , 0.000218794f , 0.000213542f , 0.000188213f ,
			0.000112883f };
			for (int i = 0; i < customApp.Models.Length; i++)
			{
				// Each model gets its own copy, so a model that changes its array does not affect
				// the others.
				customApp.Models[i].Spectra = (float[])Spectra.Clone();
			}
			customApp.SetPredictions(measurement);
			System.Windows.Forms.MessageBox.Show("BootText: " + customApp.BootText + "\nDefaultTags: " + customApp.Options.DefaultTags);
		}
	}
}
