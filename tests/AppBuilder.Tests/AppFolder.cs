/*
 * Sets up a throwaway AppBuilder app folder for one test. The constructor writes Overview.xml,
 * builds AppData.mdb as an SQLite file by running the shipped AppData.sql schema followed by fixed
 * model and specimen rows, and only then points AppBuilder's Database at that file. Open shows
 * MainForm on the PLS model and stores it in the static Program.mainForm. Sql reads and writes the
 * file on a connection of its own, beside AppBuilder's, and Dispose undoes that shared static
 * state before deleting the folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AppBuilder;
using AppBuilder.Dialogs;
using Mono.Data.Sqlite;

/// <summary>
/// A hand-made app folder (Overview.xml + AppData.mdb from AppData.sql) with one PLS model of six
/// rows, and AppBuilder opened on it as Program.Main does.
/// </summary>
public class AppFolder : IDisposable
{
	/// <summary>
	/// Both IDs match the Models rows inserted below; AnnModel's row gets no PLSModels entry.
	/// </summary>
	public static readonly Guid Model = new Guid("11111111-2222-3333-4444-555555555555");
	public static readonly Guid AnnModel = new Guid("11111111-2222-3333-4444-666666666666");
	public readonly string Folder = Path.Combine(Path.GetTempPath(), "AppBuilderTest" + Guid.NewGuid().ToString("N"));

	public AppFolder()
	{
		Directory.CreateDirectory(Folder);
		File.WriteAllText(Path.Combine(Folder, "Overview.xml"), "<Overview><ID>5d2c9a10-7e4b-4f21-9c33-0a1b2c3d4e5f</ID></Overview>");
		// The six specimen rows cover Train only (1, 2, 3), Test only (4, 10) and neither (5);
		// specimen 5 has a NULL GraphColor and specimen 10 a colour written without '#'.
		Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData.sql")) + @"
INSERT INTO Models VALUES('11111111-2222-3333-4444-555555555555','Dry Matter','729-975',3,1);
INSERT INTO Models VALUES('11111111-2222-3333-4444-666666666666','Brix','729-975',3,2);
INSERT INTO PLSModels VALUES('11111111-2222-3333-4444-555555555555',4,NULL,'0.5,-0.25',12.25,0,1);
INSERT INTO ModelPerformance VALUES('aaaaaaaa-0000-0000-0000-000000000001',NULL,'2026-11-20 09:30:00','11111111-2222-3333-4444-555555555555');
INSERT INTO ModelData(ID,ModelID,Created,SpecimenID,Lots,Tags,ReferenceValue,Prediction,Train,Test,GraphColor,Spectra) VALUES
('00000000-0000-0000-0000-000000000001','11111111-2222-3333-4444-555555555555','2026-11-01 10:00:00',1,'Lot A','#early',14.0,13.0,1,0,'#FF0000','0.1,0.2'),
('00000000-0000-0000-0000-000000000002','11111111-2222-3333-4444-555555555555','2026-11-01 10:01:00',2,'Lot A','',16.0,17.0,1,0,'#00AA00','0.2,0.3'),
('00000000-0000-0000-0000-000000000003','11111111-2222-3333-4444-555555555555','2026-11-01 10:02:00',3,'Lot B','',18.0,17.5,1,0,'#0000FF','0.3,0.4'),
('00000000-0000-0000-0000-000000000004','11111111-2222-3333-4444-555555555555','2026-11-01 10:03:00',4,'Lot B','',20.0,21.0,0,1,'#FF8800','0.4,0.5'),
('00000000-0000-0000-0000-000000000005','11111111-2222-3333-4444-555555555555','2026-11-01 10:04:00',5,'Lot C','',22.0,21.0,0,0,NULL,'0.5,0.6'),
('00000000-0000-0000-0000-000000000010','11111111-2222-3333-4444-555555555555','2026-11-01 10:05:00',10,'Lot C','',15.0,15.5,0,1,'880088','0.6,0.7');");
		Database.SetConnectionString(Path.Combine(Folder, "AppData.mdb"));
	}

	public MainForm Open()
	{
		Program.mainForm = new MainForm(Folder, Model);
		Program.mainForm.Show();
		Application.DoEvents();
		return Program.mainForm;
	}

	/// <summary>
	/// Runs sql on AppData.mdb by itself, not through AppBuilder, and returns the first value.
	/// </summary>
	public object Sql(string sql)
	{
		using (var connection = new SqliteConnection("Data Source=" + Path.Combine(Folder, "AppData.mdb")))
		{
			connection.Open();
			using (var command = new SqliteCommand(sql, connection))
				return command.ExecuteScalar();
		}
	}

	public void Dispose()
	{
		Program.mainForm?.Close();
		Program.mainForm = null;
		// Clearing the static connection string and Program.mainForm keeps the next test's
		// AppFolder from reaching this deleted folder.
		Database.SetConnectionString("");
		Directory.Delete(Folder, true);
	}
}
