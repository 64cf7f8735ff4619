/*
 * Checks the NIPALS PLS1 regression against results worked out by hand. Matrix and Vector copy
 * plain arrays into NMath types. Each test wraps a PLS1NipalsAlgorithm in PLS1 and calls Calculate
 * with predictors, response and component count. It then reads IsGood, the algorithm's regression
 * vector, scores, loadings and Hotelling T², and PLS1's Predict. The theory feeds component counts
 * that the data cannot carry and expects IsGood to be false.
 */
using System;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Stats;
using Xunit;

namespace BuildPLSModel.Tests
{
    public class PLS1Tests
    {
        static DoubleMatrix Matrix(double[,] a)
        {
            var m = new DoubleMatrix(a.GetLength(0), a.GetLength(1));
            for (int i = 0; i < m.Rows; i++)
                for (int j = 0; j < m.Cols; j++) m[i, j] = a[i, j];
            return m;
        }

        static DoubleVector Vector(params double[] a)
        {
            var v = new DoubleVector(a.Length);
            for (int i = 0; i < a.Length; i++) v[i] = a[i];
            return v;
        }

        [Fact]
        public void OneComponentGivesHandComputedWeightsScoresLoadingsAndT2()
        {
            // Centred X = [-1 -1; 0 0; 1 1], y = x1 + x2: w = (1,1)/sqrt2, t = (-sqrt2, 0, sqrt2),
            // p = (sqrt2/2, sqrt2/2), b = (1, 1), T2 = t^2 / (t't/(n-1)) = (1, 0, 1).
            var alg = new PLS1NipalsAlgorithm();
            var pls = new PLS1(alg);
            pls.Calculate(Matrix(new double[,] { { 1, 1 }, { 2, 2 }, { 3, 3 } }), Vector(2, 4, 6), 1);

            Assert.True(pls.IsGood);
            double s = Math.Sqrt(2);
            Assert.Equal(new[] { 1.0, 1.0 }, alg.RegressionVector, new Tol());
            Assert.Equal(new[] { -s, 0, s }, new[] { alg.Scores[0, 0], alg.Scores[1, 0], alg.Scores[2, 0] }, new Tol());
            Assert.Equal(new[] { s / 2, s / 2 }, new[] { alg.Loadings[0, 0], alg.Loadings[1, 0] }, new Tol());
            Assert.Equal(new[] { 1.0, 0, 1.0 }, ((IPLS1Calc)alg).HotellingsT2(), new Tol());
            // Centring gives x̄ = (2, 2) and ȳ = 4, so the intercept is 4 − b·x̄ = 0, and (4, 6)
            // predicts 1·4 + 1·6 = 10, checked to nine decimals.
            Assert.Equal(10, pls.Predict(Vector(4, 6)), 9);
        }

        [Fact]
        public void AsManyComponentsAsPredictorsRecoversTheLinearFunction()
        {
            // y = 3 + 2 x1 - x2 + 0.5 x3 exactly; with k = p PLS1 is least squares.
            var x = new double[,] { { 1, 0, 2 }, { 2, 1, 0 }, { 0, 3, 1 }, { 4, 1, 3 }, { 3, 2, 5 }, { 1, 4, 2 } };
            var y = new double[6];
            for (int i = 0; i < 6; i++) y[i] = 3 + 2 * x[i, 0] - x[i, 1] + 0.5 * x[i, 2];
            var alg = new PLS1NipalsAlgorithm();
            var pls = new PLS1(alg);
            pls.Calculate(Matrix(x), Vector(y), 3);

            Assert.True(pls.IsGood);
            Assert.Equal(new[] { 2.0, -1.0, 0.5 }, alg.RegressionVector, new Tol());
            // 3 + 10 − 7 + 4.5 = 10.5.
            Assert.Equal(3 + 2 * 5 - 7 + 0.5 * 9, pls.Predict(Vector(5, 7, 9)), 9);
        }

        [Theory]
        [InlineData(2)] // centred X has rank 1
        [InlineData(3)] // more than n - 1
        [InlineData(0)]
        public void IsGoodIsFalseWhenTheDataCannotCarryTheComponents(int k)
        {
            var pls = new PLS1(new PLS1NipalsAlgorithm());
            // The third column is constant and the first two are equal, so centred X has rank 1.
            // Three rows allow at most n − 1 = 2 components, and k = 0 asks for none.
            pls.Calculate(Matrix(new double[,] { { 1, 1, 0 }, { 2, 2, 0 }, { 3, 3, 0 } }), Vector(2, 4, 6), k);
            Assert.False(pls.IsGood);
        }

        /// <summary>
        /// Equality within an absolute 1e-9. GetHashCode is constant, so every pair falls through
        /// to Equals, which a tolerance comparer needs.
        /// </summary>
        class Tol : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-9; }
            public int GetHashCode(double d) { return 0; }
        }
    }
}
