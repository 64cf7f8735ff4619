/*
 * Predicts a value as the intercept plus the dot product of the measured spectra and the
 * regression coefficients, then hands off to the base model.
 */
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;

using Core.IO;
using Core.Geo;

namespace F75XDeviceApp
{
    using Common;

    public class PLSModel : AppBuilderModel
    {
        public float[] RegressionCoefficients = new float[0];
        public float Intercept = 0.0f;

        /// <summary>
        /// When set, the prediction is scaled by 1.25 for measurements whose
        /// WavelengthInterpolationC5 is non-zero.
        /// </summary>
        public static bool ApplyLegacy751Fix = false;

        public PLSModel()
        {
        }

        /// <summary>
        /// On a length mismatch the sum stays 0 and the prediction is just Intercept. Coefficients
        /// {0.5, 2}, spectra {4, 1} and intercept 1 give 5, or 6.25 when scaled.
        /// </summary>
        public override void SetPrediction(global::Common.Measurement aMeasurement)
        {
            float result = 0;

            // Validate the number of spectra is correct
            if (RegressionCoefficients.Length == Spectra.Length)
            {
                for (int i = 0; i < RegressionCoefficients.Length; i++)
                {
                    result += Spectra[i] * RegressionCoefficients[i];
                }
            }

            if (ApplyLegacy751Fix && ((AppMeasurement)aMeasurement).WavelengthInterpolationC5 != 0)
                PredictionValue = (Intercept + result) * 1.25f;
            else
                PredictionValue = Intercept + result;

            base.SetPrediction(aMeasurement);
        }
    }
}
