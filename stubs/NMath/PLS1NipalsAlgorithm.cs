// Stand-in for the numerics library's PLS1 by NIPALS (nonlinear iterative partial least
// squares), written from the method: one weight vector, score, loading and y-loading per
// component, deflating X and y after each.
using System;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
    public class PLS1NipalsAlgorithm : IPLS1Calc
    {
        // A component whose weight norm falls below this share of the first one's carries
        // nothing the earlier components left: the data can't support it.
        private const double Tolerance = 1e-10;

        public DoubleVector RegressionVector { get; private set; } = new DoubleVector(0);
        public DoubleMatrix Loadings { get; private set; } = new DoubleMatrix(0, 0);
        public DoubleMatrix Scores { get; private set; } = new DoubleMatrix(0, 0);

        public bool Calculate(DoubleMatrix X, DoubleVector y, int numComponents)
        {
            int n = X.Rows, p = X.Cols, k = numComponents;
            RegressionVector = new DoubleVector(0);
            Loadings = new DoubleMatrix(0, 0);
            Scores = new DoubleMatrix(0, 0);
            if (k < 1 || n != y.Length || k > Math.Min(n - 1, p))
            {
                return false;
            }

            double[,] E = new double[n, p];
            double[] f = new double[n];
            for (int i = 0; i < n; i++)
            {
                f[i] = y[i];
                for (int j = 0; j < p; j++) E[i, j] = X[i, j];
            }

            double[,] W = new double[p, k], P = new double[p, k], T = new double[n, k];
            double[] q = new double[k];
            double firstNorm = 0;

            for (int a = 0; a < k; a++)
            {
                // w = E'f / |E'f|
                double[] w = new double[p];
                double norm = 0;
                for (int j = 0; j < p; j++)
                {
                    for (int i = 0; i < n; i++) w[j] += E[i, j] * f[i];
                    norm += w[j] * w[j];
                }
                norm = Math.Sqrt(norm);
                if (a == 0) firstNorm = norm;
                if (!(norm > Tolerance * firstNorm) || norm == 0)
                {
                    return false;
                }

                // t = E w, p = E't / t't, q = f't / t't
                double[] t = new double[n];
                double tt = 0, ft = 0;
                for (int i = 0; i < n; i++)
                {
                    for (int j = 0; j < p; j++) t[i] += E[i, j] * w[j] / norm;
                    tt += t[i] * t[i];
                    ft += f[i] * t[i];
                }
                if (!(tt > 0))
                {
                    return false;
                }
                q[a] = ft / tt;

                for (int j = 0; j < p; j++)
                {
                    W[j, a] = w[j] / norm;
                    double pj = 0;
                    for (int i = 0; i < n; i++) pj += E[i, j] * t[i];
                    P[j, a] = pj / tt;
                }

                // Deflate: E -= t p', f -= t q
                for (int i = 0; i < n; i++)
                {
                    T[i, a] = t[i];
                    f[i] -= t[i] * q[a];
                    for (int j = 0; j < p; j++) E[i, j] -= t[i] * P[j, a];
                }
            }

            // b = W (P'W)^-1 q
            double[,] PW = new double[k, k];
            for (int r = 0; r < k; r++)
                for (int c = 0; c < k; c++)
                    for (int j = 0; j < p; j++) PW[r, c] += P[j, r] * W[j, c];
            double[] z = Solve(PW, q);
            if (z == null)
            {
                return false;
            }

            DoubleVector b = new DoubleVector(p);
            DoubleMatrix loadings = new DoubleMatrix(p, k), scores = new DoubleMatrix(n, k);
            for (int j = 0; j < p; j++)
            {
                for (int a = 0; a < k; a++)
                {
                    b[j] += W[j, a] * z[a];
                    loadings[j, a] = P[j, a];
                }
            }
            for (int i = 0; i < n; i++)
                for (int a = 0; a < k; a++) scores[i, a] = T[i, a];

            RegressionVector = b;
            Loadings = loadings;
            Scores = scores;
            return true;
        }

        /// <summary>T²_i = sum over components a of t_ia² / s_a², s_a² the sample variance of score a.</summary>
        public DoubleVector HotellingsT2()
        {
            int n = Scores.Rows, k = Scores.Cols;
            DoubleVector t2 = new DoubleVector(n);
            for (int a = 0; a < k; a++)
            {
                double ss = 0;
                for (int i = 0; i < n; i++) ss += Scores[i, a] * Scores[i, a];
                double variance = ss / (n - 1);
                for (int i = 0; i < n; i++) t2[i] += Scores[i, a] * Scores[i, a] / variance;
            }
            return t2;
        }

        // Gaussian elimination with partial pivoting; null when the matrix is singular.
        private static double[] Solve(double[,] A, double[] rhs)
        {
            int k = rhs.Length;
            double[,] M = (double[,])A.Clone();
            double[] x = (double[])rhs.Clone();
            for (int c = 0; c < k; c++)
            {
                int piv = c;
                for (int r = c + 1; r < k; r++)
                    if (Math.Abs(M[r, c]) > Math.Abs(M[piv, c])) piv = r;
                if (M[piv, c] == 0) return null;
                for (int j = 0; j < k; j++) { double s = M[c, j]; M[c, j] = M[piv, j]; M[piv, j] = s; }
                double sx = x[c]; x[c] = x[piv]; x[piv] = sx;
                for (int r = c + 1; r < k; r++)
                {
                    double m = M[r, c] / M[c, c];
                    for (int j = c; j < k; j++) M[r, j] -= m * M[c, j];
                    x[r] -= m * x[c];
                }
            }
            for (int r = k - 1; r >= 0; r--)
            {
                for (int j = r + 1; j < k; j++) x[r] -= M[r, j] * x[j];
                x[r] /= M[r, r];
            }
            return x;
        }
    }
}
