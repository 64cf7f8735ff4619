// The program's own logic: the base of the prediction models an app runs.
using System;

namespace Common
{
    public class Model
    {
        public string Name = "";
        public string PredictionName = "";
        public float PredictionValue;
        public float BiasCorrectionIntercept = 0f;
        public float BiasCorrectionSlope = 1f;
        public int DisplayFormatDecimalPrecision = 1;
        public int TextOutputDecimalPrecision = 2;
        public float[] Spectra = new float[0];
        public float[] Wavelengths = new float[0];
        public DateTime BuildDate;
        public Guid ID;
        public string TrainingDataStatsFile;
        public string TrainingDataFilePath;
        public int TrainingDataRecordCount;

        public virtual void BuildSpectra(Measurement aMeasurement) { }

        /// <summary>A derived model sets PredictionValue, then calls this to apply the bias correction to it.</summary>
        public virtual void SetPrediction(Measurement aMeasurement)
        {
            PredictionValue = PredictionValue * BiasCorrectionSlope + BiasCorrectionIntercept;
        }
    }
}
