using System;
using System.Globalization;
using System.IO;
using System.Threading;
using BuildPLSModel;
using DeviceDataLibraryV2;

namespace UpdateData
{
    /// <summary>
    /// args[0] is the app folder that holds Overview.xml. An optional args[1] limits the run to
    /// one model ID; without it every model of the app is updated.
    /// </summary>
    partial class Program
    {
        public static Guid CurrentAppID = Guid.Empty;

        // Jet reads quoted dates month first (Locale Identifier 1033 in the connection string).
        public static bool monthFirst = true;

        static void Main(string[] args)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            string overview = Path.Combine(args[0], "Overview.xml");

            // Must come before SetConnectionString, which issues USE with this ID on SQL Server.
            CurrentAppID = Guid.Parse(XmlUtil.ReadValue(overview, "<ID>", "</ID>", Guid.Empty.ToString()));

            string databasePath = XmlUtil.ReadValue(overview, "<AppBuilderDatabase>", "</AppBuilderDatabase>", Path.Combine(args[0], "AppData.mdb"));
            if (databasePath.Contains("AppData.mdb"))
            {
                databasePath = Path.Combine(args[0], "AppData.mdb");
            }
            Database.SetConnectionString(databasePath);

            Guid modelID = args.Length > 1 ? Guid.Parse(args[1]) : Guid.Empty;
            Console.WriteLine("Spectra rebuilt: " + BuildSpectra(args[0], modelID, true) + " records");

            Guid buildID = Guid.NewGuid();
            foreach (dynamic model in F75XAppBuilder.GetModels())
            {
                if (model.ID == modelID || modelID == Guid.Empty)
                {
                    UpdatePredictions(args[0], model, buildID, false);
                    Console.WriteLine("Predictions updated: " + model.Name);
                }
            }
        }
    }
}
