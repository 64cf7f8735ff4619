/*
 * Runs the ANN build tool end to end on folders made by AppFolder, then checks what it stores in
 * ANNModels and the C# it prints. One test trains a two-neuron model and recomputes each training
 * prediction from the stored weights. Another uses a zero-neuron model and expects NeuronBiases to
 * stay NULL and the output to report missing data. A third runs /Generate before and after writing
 * weights by hand. Results are read through the Database connection that AppFolder.Create set.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace BuildANNModel.Tests
{
    public class BuildANNModelTests
    {
        /// <summary>
        /// Trims and splits a comma-separated cell, then parses each field with the en-US culture
        /// that Create set; an empty field would fail to parse.
        /// </summary>
        static double[] Doubles(object text)
        {
            return ((string)text).Trim().Split(',').Select(double.Parse).ToArray();
        }

        [Fact]
        public void TrainsWithRStoresWeightsAndPrintsModel()
        {
            string folder = AppFolder.Create(2);
            string code = AppFolder.Run(folder, AppFolder.ModelID.ToString());

            DataRow ann = Database.ExecuteSelectSQL("SELECT * FROM ANNModels").Rows[0];
            double[] biases = Doubles(ann["NeuronBiases"]), coefficients = Doubles(ann["NeuronCoefficients"]);
            // One line per neuron, each holding one weight per wavelength. Trim drops the trailing
            // newline, so no empty line becomes a neuron.
            double[][] weights = ((string)ann["WavelengthNeurons"]).Trim().Split('\n').Select(Doubles).ToArray();
            Assert.Equal(2, weights.Length);
            // The stored weights predict the training rows as the device's ANNModel computes them.
            foreach (DataRow row in Database.ExecuteSelectSQL("SELECT ReferenceValue, Spectra FROM ModelData WHERE Train = -1").Rows)
            {
                double[] spectrum = Doubles(row["Spectra"]);
                // The hidden layer is logistic: OutputBias plus, for each neuron, coefficient / (1
                // + e^-(bias + weights·spectrum)). OutputBias is stored as text, so it is parsed.
                double prediction = double.Parse((string)ann["OutputBias"]) + Enumerable.Range(0, 2).Sum(i =>
                    coefficients[i] / (1 + Math.Exp(-(biases[i] + weights[i].Zip(spectrum, (w, s) => w * s).Sum()))));
                // Only the ten Train = -1 rows are checked, each within ±0.3 of its reference
                // value.
                Assert.InRange(prediction - (double)row["ReferenceValue"], -0.3, 0.3);
            }
            Assert.Contains(".WavelengthNeurons = new object[2];", code);
            Assert.Contains(".OutputBias = " + ann["OutputBias"] + "f;", code);
        }

        [Fact]
        public void FailedRRunKeepsStoredWeights()
        {
            string folder = AppFolder.Create(0);
            string code = AppFolder.Run(folder, AppFolder.ModelID.ToString(), "/Build");

            Assert.Equal(DBNull.Value, Database.ExecuteSelectSQL("SELECT NeuronBiases FROM ANNModels").Rows[0][0]);
            Assert.Contains("//ANN Model Data Missing!", code);
        }

        [Fact]
        public void GeneratesFromStoredWeightsWithoutTraining()
        {
            string folder = AppFolder.Create(2);
            string code = AppFolder.Run(folder, AppFolder.ModelID.ToString(), "/Generate");
            Assert.Contains("//ANN Model Data Missing!", code);
            Assert.Contains(".OutputBias = -1f;", code);

            // Neuron 0 gets nine weights of 0.1 and neuron 1 nine of -0.2, one per wavelength;
            // each line ends with a newline.
            Database.ExecuteSelectSQL("UPDATE ANNModels SET NeuronBiases = '0.5,-0.25', NeuronCoefficients = '2,3', OutputBias = '1.5', WavelengthNeurons = '" +
                string.Join(",", Enumerable.Repeat("0.1", 9)) + "\n" + string.Join(",", Enumerable.Repeat("-0.2", 9)) + "\n' WHERE ModelID = " + Database.EscapeGuid(AppFolder.ModelID));
            code = AppFolder.Run(folder, AppFolder.ModelID.ToString(), "/Generate");

            Assert.Equal("0.5,-0.25", Database.ExecuteSelectSQL("SELECT NeuronBiases FROM ANNModels").Rows[0][0]);
            // A range of 729-753 with a 3 nm bin expands to these nine wavelengths.
            Assert.Contains(".Wavelengths = new float[] { 729f, 732f, 735f, 738f, 741f, 744f, 747f, 750f, 753f };", code);
            Assert.Contains(".WavelengthNeurons[1] = new float[] {-0.2f , -0.2f , -0.2f , -0.2f , -0.2f , -0.2f , -0.2f , -0.2f , -0.2f };", code);
            Assert.Contains(".NeuronBiases = new float[2] {0.5f , -0.25f };", code);
            Assert.Contains(".OutputBias = 1.5f;", code);
        }
    }
}
