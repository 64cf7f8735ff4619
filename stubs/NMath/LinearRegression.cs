// Stand-in for the numerics library's linear regression (least squares fit of the observations on
// the columns of a matrix, with an optional intercept) and its goodness of fit (standard errors of
// the parameters); members the callers use.
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    public class LinearRegression
    {
        internal readonly DoubleMatrix Predictors;
        internal readonly DoubleVector Observations;
        internal readonly bool HasIntercept;
        /// <summary>The intercept first (when there is one), then one per predictor column.</summary>
        internal readonly double[] Parameters;
        internal readonly double[,] InverseXtX;

        public LinearRegression(DoubleMatrix predictors, DoubleVector observations, bool addIntercept)
        {
            Predictors = predictors;
            Observations = observations;
            HasIntercept = addIntercept;
            int p = ParameterCount;
            var xtx = new double[p, p];
            var xty = new double[p];
            for (int r = 0; r < observations.Length; r++)
                for (int i = 0; i < p; i++)
                {
                    xty[i] += X(r, i) * observations[r];
                    for (int j = 0; j < p; j++) xtx[i, j] += X(r, i) * X(r, j);
                }
            InverseXtX = Invert(xtx);
            Parameters = new double[p];
            for (int i = 0; i < p; i++)
                for (int j = 0; j < p; j++) Parameters[i] += InverseXtX[i, j] * xty[j];
        }

        internal int ParameterCount { get { return Predictors.Cols + (HasIntercept ? 1 : 0); } }

        /// <summary>Row r of the design matrix: a leading 1 for the intercept, then the predictors.</summary>
        internal double X(int r, int i)
        {
            if (HasIntercept) return i == 0 ? 1.0 : Predictors[r, i - 1];
            return Predictors[r, i];
        }

        internal double Predicted(int r)
        {
            double y = 0;
            for (int i = 0; i < Parameters.Length; i++) y += Parameters[i] * X(r, i);
            return y;
        }

        /// <summary>Gauss-Jordan elimination with partial pivoting.</summary>
        private static double[,] Invert(double[,] a)
        {
            int n = a.GetLength(0);
            var m = (double[,])a.Clone();
            var inv = new double[n, n];
            for (int i = 0; i < n; i++) inv[i, i] = 1;
            for (int c = 0; c < n; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < n; r++) if (Math.Abs(m[r, c]) > Math.Abs(m[pivot, c])) pivot = r;
                if (m[pivot, c] == 0) throw new InvalidOperationException("The predictors are linearly dependent.");
                for (int k = 0; k < n; k++)
                {
                    double t = m[c, k]; m[c, k] = m[pivot, k]; m[pivot, k] = t;
                    t = inv[c, k]; inv[c, k] = inv[pivot, k]; inv[pivot, k] = t;
                }
                double d = m[c, c];
                for (int k = 0; k < n; k++) { m[c, k] /= d; inv[c, k] /= d; }
                for (int r = 0; r < n; r++)
                {
                    if (r == c) continue;
                    double f = m[r, c];
                    for (int k = 0; k < n; k++) { m[r, k] -= f * m[c, k]; inv[r, k] -= f * inv[c, k]; }
                }
            }
            return inv;
        }
    }

    public class GoodnessOfFit
    {
        internal readonly LinearRegression Regression;
        internal readonly double[] StandardErrors;
        internal readonly int DegreesOfFreedom;

        public GoodnessOfFit(LinearRegression regression)
        {
            Regression = regression;
            int n = regression.Observations.Length, p = regression.ParameterCount;
            DegreesOfFreedom = n - p;
            double rss = 0;
            for (int r = 0; r < n; r++)
            {
                double e = regression.Observations[r] - regression.Predicted(r);
                rss += e * e;
            }
            double s2 = rss / DegreesOfFreedom;
            StandardErrors = new double[p];
            for (int i = 0; i < p; i++) StandardErrors[i] = Math.Sqrt(s2 * regression.InverseXtX[i, i]);
        }

        /// <summary>Half the width of the parameter's confidence interval at the given significance level.</summary>
        internal double HalfWidth(int parameter, double alpha)
        {
            return new TDistribution(DegreesOfFreedom).InverseCDF(1 - alpha / 2) * StandardErrors[parameter];
        }
    }
}
