using System;
using System.Windows.Forms;

namespace AppBuilder
{
	public static class Program
	{
		public static Dialogs.MainForm mainForm;

		/// <summary>
		/// args[0] is the app folder holding Overview.xml and AppData.mdb; args[1] optionally picks
		/// the model, else the first model of the app is shown.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			mainForm = new Dialogs.MainForm(args[0], args.Length > 1 ? Guid.Parse(args[1]) : Guid.Empty);
			Application.Run(mainForm);
		}
	}
}
