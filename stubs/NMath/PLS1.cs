// Stand-in for the numerics library's PLS1 (one response): mean-centres the data, hands it to
// the given algorithm and predicts from the result.
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    public class PLS1
    {
        private readonly IPLS1Calc calc;
        private double[] xMean = new double[0];
        private double yMean;

        public PLS1(IPLS1Calc algorithm)
        {
            calc = algorithm;
        }

        /// <summary>False until a calculation has succeeded.</summary>
        public bool IsGood { get; private set; }

        public void Calculate(DoubleMatrix X, DoubleVector y, int numComponents)
        {
            int n = X.Rows, p = X.Cols;
            IsGood = false;
            if (n == 0 || n != y.Length)
            {
                return;
            }

            xMean = new double[p];
            yMean = 0;
            for (int i = 0; i < n; i++)
            {
                yMean += y[i] / n;
                for (int j = 0; j < p; j++) xMean[j] += X[i, j] / n;
            }

            DoubleMatrix Xc = new DoubleMatrix(n, p);
            DoubleVector yc = new DoubleVector(n);
            for (int i = 0; i < n; i++)
            {
                yc[i] = y[i] - yMean;
                for (int j = 0; j < p; j++) Xc[i, j] = X[i, j] - xMean[j];
            }

            IsGood = calc.Calculate(Xc, yc, numComponents);
        }

        /// <summary>mean(y) + (x - mean(x)) . b</summary>
        public double Predict(DoubleVector x)
        {
            if (!IsGood)
            {
                throw new InvalidOperationException("PLS1 has no good calculation to predict from.");
            }
            if (x.Length != xMean.Length)
            {
                throw new ArgumentException("Vector length does not match the number of predictors.");
            }
            double result = yMean;
            for (int j = 0; j < x.Length; j++) result += (x[j] - xMean[j]) * calc.RegressionVector[j];
            return result;
        }
    }
}
