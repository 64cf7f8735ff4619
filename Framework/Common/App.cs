// The program's own logic: the base of every app the firmware loads from the SD card.
using System;
using System.IO;

namespace Common
{
    public class App
    {
        public string Name = "";
        public string BootText = "";
        public string TextOutputFile = "";
        public Guid ID = Guid.Empty;
        public DateTime BuildDate = DateTime.MinValue;
        public Model[] Models = new Model[0];
        /// <summary>The firmware measures again while this stays true after a save.</summary>
        public bool RepeatMeasurement = false;
        public bool ExitAppMenu = false;
        public bool ShowUploadToFruitMaps = false;

        public virtual void Init() { }
        public virtual void LoadOptions() { }
        public virtual void SaveOptions() { }

        public virtual Measurement CreateMeasurement() { return new Measurement(); }
        public virtual bool CollectRawSpectra(Measurement aMeasurement) { return true; }

        public virtual void SaveMeasurement(Measurement aMeasurement)
        {
            MemoryStream ms = new MemoryStream();
            aMeasurement.ToStream(ms);
            File.WriteAllBytes(aMeasurement.Filename, ms.ToArray());
        }

        public virtual void DeleteMeasurement(string aMeasurementFile)
        {
            if (File.Exists(aMeasurementFile)) File.Delete(aMeasurementFile);
        }

        /// <summary>Each of the measurement's models (the app's when it has none) builds its spectra.</summary>
        public virtual void BuildSpectra(Measurement aMeasurement)
        {
            Model[] models = aMeasurement.Models ?? Models;
            for (int i = 0; i < models.Length; i++) models[i].BuildSpectra(aMeasurement);
        }

        public virtual void SetPredictions(Measurement aMeasurement)
        {
            Model[] models = aMeasurement.Models ?? Models;
            for (int i = 0; i < models.Length; i++) models[i].SetPrediction(aMeasurement);
        }

        /// <summary>Cuts the measurement's entry (TextFileStartPos to TextFileEndPos) out of the app's text log.</summary>
        public virtual void RemoveFromLog(Measurement aMeasurement)
        {
            string path = "\\SD\\" + TextOutputFile;
            if (TextOutputFile == "" || !File.Exists(path)) return;
            byte[] log = File.ReadAllBytes(path);
            long start = aMeasurement.TextFileStartPos, end = aMeasurement.TextFileEndPos;
            if (start < 0 || end <= start || end > log.Length) return;
            // The first entry's range starts at 0 and holds the header line: the header stays.
            if (start == 0) start = Array.IndexOf(log, (byte)'\n') + 1;
            if (start <= 0 || end <= start) return;
            byte[] rest = new byte[log.Length - (end - start)];
            Array.Copy(log, 0, rest, 0, (int)start);
            Array.Copy(log, (int)end, rest, (int)start, (int)(log.Length - end));
            File.WriteAllBytes(path, rest);
        }

        /// <summary>
        /// An app without a splash of its own shows the device's (UI.Utils.ShowSplash, in the
        /// firmware's UI library, which builds on this one and so is found by name).
        /// </summary>
        public virtual void ShowSplashScreen()
        {
            Type utils = Type.GetType("UI.Utils, UI");
            if (utils != null) utils.GetMethod("ShowSplash").Invoke(null, null);
        }
        /// <summary>An app without an app menu of its own opens its start, as a boot does.</summary>
        public virtual void ShowAppMenu() { ShowSplashScreen(); }
        public virtual void ShowMeasurementMenu() { }
        public virtual void DisplayMeasurement(Measurement aMeasurement) { }
        public virtual void DisplayMeasurement(string aMeasurementFile, int aRecordNumber, int aRecordCount) { }
        public virtual void DisplayLot(string aFullLotPath, int aCurrentLotNo, int aTotalLotCount) { }
    }
}
