using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace AppBuilder.Dialogs
{
	/// <summary>
	/// The AppBuilder window on one app folder: its data tab shows one model's data.
	/// </summary>
	public class MainForm : Form
	{
		public DataTab dataTabContents;

		public MainForm(string aAppFolder, Guid aModelID)
		{
			Database.SetConnectionString(Path.Combine(aAppFolder, "AppData.mdb"));
			if (aModelID == Guid.Empty)
			{
				DataTable models = Database.ExecuteSelectSQL("SELECT TOP 1 ID FROM Models ORDER BY Name");
				if (models.Rows.Count == 0)
				{
					// Nothing to show: the window closes as soon as it loads, which ends the program.
					MessageBox.Show("The app folder " + aAppFolder + " has no model.", "AppBuilder");
					Load += (s, e) => Close();
					return;
				}
				aModelID = (Guid)models.Rows[0][0];
			}
			Text = "AppBuilder - " + Path.GetFileName(Path.GetFullPath(aAppFolder).TrimEnd('/', '\\'));
			ClientSize = new System.Drawing.Size(1200, 760);
			var tabs = new TabControl { Dock = DockStyle.Fill };
			var dataPage = new TabPage("Data");
			dataTabContents = new DataTab(aModelID) { Dock = DockStyle.Fill };
			dataPage.Controls.Add(dataTabContents);
			tabs.TabPages.Add(dataPage);
			Controls.Add(tabs);
		}
	}
}
