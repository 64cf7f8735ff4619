/*
 * Trains a single-response PLS model with NMath's NIPALS PLS1 algorithm and gathers what callers
 * store: regression coefficients, an intercept, and the Hotelling's T², loadings and scores from
 * training. Build copies the lists into an NMath vector and matrix and fits them. It checks the
 * fit before extracting anything, and on failure the returned model keeps its empty arrays with
 * Success false.
 */
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BuildPLSModel
{
    class PLSUtils
    {
        /// <summary>
        /// Result of one Build call. Its arrays stay empty unless Success is true, and ID is left
        /// for the caller to fill in.
        /// </summary>
        public class PLS1Model
        {
            public Guid BuildID = Guid.Empty;
            public Guid ID = Guid.Empty;
            public DateTime DateCreated = DateTime.Now;
            public double[] RegressionCoefficients = new double[] { };
            public double Intercept = 0;
            public double PCs = 0;
            public double ResponseMean = 0;
            public double[] predictorMean = new double[] { };
            public bool Success = false;
            public double[] HotellingsT2 = new double[] { };
            public double[] Loadings = new double[] { };
            public double[] Scores = new double[] { };
        }

        /// <summary>
        /// aReferenceValues[i] pairs with aSpectra[i], so the lists must have the same length.
        /// aSpectra[0] sets the column count, and every spectrum must be at least that long.
        /// </summary>
        public static PLS1Model Build(List<double> aReferenceValues, List<double[]> aSpectra, int aPCs)
        {
            PLS1Model model = new PLS1Model();
            model.BuildID = System.Guid.NewGuid();
            model.PCs = aPCs;

            DoubleVector y = new DoubleVector(aReferenceValues.Count);
            DoubleMatrix x = new DoubleMatrix(aSpectra.Count, aSpectra[0].Length);

            for (int r = 0; r < aReferenceValues.Count; r++)
            {
                y[r] = aReferenceValues[r];

                for (int c = 0; c < x.Cols; c++)
                {
                    x[r, c] = aSpectra[r][c];
                }
            }

            PLS1NipalsAlgorithm plsAlg = new PLS1NipalsAlgorithm();

            PLS1 pls1 = new PLS1(plsAlg);

            pls1.Calculate(x, y, aPCs);

            // A fit is rejected if NMath reports it is not good or if any regression coefficient
            // is NaN.
            model.Success = pls1.IsGood;

            foreach (double v in plsAlg.RegressionVector)
            {
                if (double.IsNaN(v))
                {
                    model.Success = false;
                    break;
                }
            }

            if (model.Success)
            {
                DoubleVector v = ((IPLS1Calc)plsAlg).HotellingsT2();
                model.HotellingsT2 = new double[y.Length];

                for (int i = 0; i < y.Length; i++)
                {
                    model.HotellingsT2[i] = v[i];
                }

                // Flattened per wavelength at index i*aPCs+j; with 3 components, wavelength 2 and
                // component 1 land at index 7.
                model.Loadings = new double[x.Cols * aPCs];

                int m = 0;
                for (int i = 0; i < x.Cols; i++)
                {
                    for (int j = 0; j < aPCs; j++)
                    {
                        model.Loadings[m] = ((IPLS1Calc)plsAlg).Loadings[i, j];
                        m++;
                    }
                }

                // Flattened per sample in the same way, giving x.Rows*aPCs values.
                model.Scores = new double[x.Rows * aPCs];

                m = 0;
                for (int i = 0; i < y.Length; i++)
                {
                    for (int j = 0; j < aPCs; j++)
                    {
                        model.Scores[m] = ((IPLS1Calc)plsAlg).Scores[i, j];
                        m++;
                    }
                }

                double[] finalRegressionCoefficients = new double[x.Cols];

                // Any failure while copying the vector, for example a vector shorter than the
                // column count, ends the build with an exception.
                try
                {
                    for (int i = 0; i < finalRegressionCoefficients.Length; i++)
                    {
                        finalRegressionCoefficients[i] = plsAlg.RegressionVector[i];
                    }
                }
                catch
                {
                    for (int i = 0; i < finalRegressionCoefficients.Length; i++)
                    {
                        finalRegressionCoefficients[i] = 0;
                    }

                    throw new Exception("Error executing PLS training on model.");
                }

                // The intercept is the mean gap between NMath's prediction and the plain dot
                // product with the coefficients. For example, predictions 5 and 7 with dot
                // products 3 and 4 give (12 - 7) / 2 = 2.5.
                double predictionSum = 0;
                double dotProductSum = 0;

                DoubleVector spectrumVector = new DoubleVector(aSpectra[0].Length);

                for (int row = 0; row < aReferenceValues.Count; row++)
                {
                    for (int wave = 0; wave < x.Cols; wave++)
                    {
                        spectrumVector[wave] = aSpectra[row][wave];

                        dotProductSum += spectrumVector[wave] * finalRegressionCoefficients[wave];
                    }

                    try
                    {
                        predictionSum += pls1.Predict(spectrumVector);
                    }
                    catch
                    {
                        predictionSum += 0;
                    }
                }

                model.RegressionCoefficients = finalRegressionCoefficients;
                model.Intercept = (predictionSum - dotProductSum) / aReferenceValues.Count;
            }

            return model;
        }
    }
}
