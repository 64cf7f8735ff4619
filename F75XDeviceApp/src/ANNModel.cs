/*
 * Turns the model's already built spectra into a prediction with one hidden layer of logistic
 * neurons. Each neuron's weighted sum of the spectra, plus its bias, goes through the sigmoid and
 * is scaled by its coefficient. These terms are summed with OutputBias into PredictionValue before
 * the base class is called.
 */
using Core.Utils;
using Core.Utils;
using Microsoft.SPOT;
using System;

namespace F75XDeviceApp
{
    public class ANNModel : AppBuilderModel
    {
        public object[] WavelengthNeurons;
        public float[] NeuronCoefficients;
        public float[] NeuronBiases;
        public float OutputBias;



        public override void SetPrediction(global::Common.Measurement aMeasurement)
        {
            double prediction = 0;
            float[] hiddenLayerSums = new float[NeuronCoefficients.Length];

            for (int i = 0; i < NeuronCoefficients.Length; i++)
            {
                // Each entry of WavelengthNeurons must be a float[] at least as long as Spectra,
                // and NeuronBiases must match NeuronCoefficients in length.
                float[] neuronSpectraWeights = (float[])WavelengthNeurons[i];
                for (int j = 0; j < this.Spectra.Length; j++)
                {
                    hiddenLayerSums[i] += neuronSpectraWeights[j] * this.Spectra[j];
                }
            }
          
            for (int i = 0; i < NeuronCoefficients.Length; i++)
            {
                try
                {
                    // For example, bias plus sum of 0 gives a sigmoid of 0.5, and a coefficient of
                    // 2 then adds 1.0.
                    prediction += (1.0 / (1.0 + Math.Exp(-(NeuronBiases[i] + hiddenLayerSums[i])))) * NeuronCoefficients[i];
                }
                catch
                {
                }
            }
            prediction += OutputBias;
            PredictionValue = (float)prediction;
            if (Common.Runtime.IsNETMF == false)
            {
                System.Diagnostics.Debug.Print(prediction.ToString());
            }
            base.SetPrediction(aMeasurement);
        }
    }
}
