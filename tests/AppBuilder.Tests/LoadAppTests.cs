/*
 * Copies a built device app and its libraries into a temporary Logic\bin\Release layout, loads it
 * with TestUtil.LoadApp, and captures the text of the message box it raises.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AppBuilder.Utils;
using Xunit;

public class LoadAppTests
{
	/// <summary>
	/// The device app built from F75XDeviceApp (netstandard2.0), laid out as an app's Logic\bin\Release
	/// folder; needs MONO_IOMAP=all for the backslashes in the path.
	/// </summary>
	[Fact]
	public void LoadAppShowsTheDeviceAppsBootTextAndDefaultTags()
	{
		string app = Path.Combine(Path.GetTempPath(), "AppBuilderLoadApp" + Guid.NewGuid().ToString("N"));
		string release = Path.Combine(app, "Logic", "bin", "Release");
		Directory.CreateDirectory(release);
		foreach (string dll in new[] { "F75XDeviceApp", "Framework", "Core.Hardware", "CoreText", "UI", "Microsoft.SPOT", "GHI.OSHW" })
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll + ".dll"), Path.Combine(release, dll + ".dll"));

		string shown = null;
		// A 200 ms timer ticking while LoadApp runs finds the form whose type is named
		// MessageBoxForm, reads its private msgbox_text field by reflection and closes it.
		var timer = new Timer { Interval = 200 };
		timer.Tick += (s, e) =>
		{
			var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
			if (box == null)
				return;
			timer.Stop();
			shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
			box.Close();
		};
		timer.Start();
		TestUtil.LoadApp(app);
		Directory.Delete(app, true);
		Assert.Equal("BootText: \nDefaultTags: #User1", shown);
	}
}
