/*
 * Drives each debugger visualizer through its non-public Show method by reflection, with a dialog
 * service that records every form or control it is asked to display and an object provider that
 * hands back a fixed target. Grid visualizers are checked by rendering each cell with its
 * inherited style's format, chart visualizers by reading the X and first Y value of each point in
 * a named series. The tests cover matrix, data frame, sparse and vector grids; charts for vectors,
 * complex values, distributions, histograms, regressions, fits, brackets and data frames; and a
 * target of a type the visualizer doesn't take.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Visualizers;
using CenterSpace.NMath.Visualizers.DataProviders;
using CenterSpace.NMath.Visualizers.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using Xunit;

namespace NMathVisualizers.Tests
{
    /// <summary>Each visualizer through its Show, as the debugger calls it, with a service that records what it is given.</summary>
    public class VisualizerTests
    {
        /// <summary>
        /// Every dialog returns OK and is kept in Shown in call order, so a test can assert that
        /// exactly one thing or nothing was shown.
        /// </summary>
        class RecordingService : IDialogVisualizerService
        {
            public readonly List<Control> Shown = new List<Control>();
            public DialogResult ShowDialog(Form form) { Shown.Add(form); return DialogResult.OK; }
            public DialogResult ShowDialog(Control control) { Shown.Add(control); return DialogResult.OK; }
        }

        /// <summary>
        /// GetObject returns the target exactly as given.
        /// </summary>
        class Provider : IVisualizerObjectProvider
        {
            readonly object target;
            public Provider(object target) { this.target = target; }
            public object GetObject() { return target; }
        }

        static List<Control> Show<TVisualizer>(object target) where TVisualizer : DialogDebuggerVisualizer, new()
        {
            var service = new RecordingService();
            // Show is protected on DialogDebuggerVisualizer, so it is looked up by name with
            // NonPublic and Instance flags and invoked on a new visualizer with the recording
            // service and the provider.
            typeof(DialogDebuggerVisualizer).GetMethod("Show", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new TVisualizer(), new object[] { service, new Provider(target) });
            return service.Shown;
        }

        static string[][] Cells<TVisualizer>(object target) where TVisualizer : DialogDebuggerVisualizer, new()
        {
            var form = (DataForm)Assert.Single(Show<TVisualizer>(target));
            var grid = form.Controls.OfType<NMathDataGridView>().Single();
            // Each cell is formatted as the grid would paint it, using the inherited Format and
            // FormatProvider in a composite pattern; with format F2, a value of 2.5 becomes
            // "2.50".
            return grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>()
                .Select(c => string.Format(c.InheritedStyle.FormatProvider, "{0:" + c.InheritedStyle.Format + "}", c.Value)).ToArray()).ToArray();
        }

        static double[][] Points(Control shown, string series)
        {
            var chart = Assert.IsType<Chart>(shown);
            // Each point becomes a pair {X, first Y}, so expected values are written as
            // two-element arrays.
            return chart.Series[series].Points.Select(p => new[] { p.XValue, p.YValues[0] }).ToArray();
        }

        static DoubleMatrix Matrix(int rows, params double[] values)
        {
            // Values are filled row by row: with 2 rows and four values the column count is 4 / 2
            // = 2, value i goes to row i / 2 and column i % 2, so Matrix(2, 1, 2.5, 0, 4) is [[1,
            // 2.5], [0, 4]].
            var m = new DoubleMatrix(rows, values.Length / rows);
            for (int i = 0; i < values.Length; i++) m[i / m.Cols, i % m.Cols] = values[i];
            return m;
        }

        static DoubleVector Vector(params double[] values)
        {
            var v = new DoubleVector(values.Length);
            for (int i = 0; i < values.Length; i++) v[i] = values[i];
            return v;
        }

        [Fact]
        public void MatrixGridShowsEachCellInTheNumericFormatWithZerosBlank()
        {
            var cells = Cells<DoubleMatrixVisualizer>(Matrix(2, 1, 2.5, 0, 4));
            // The zero at (1,0) is blank, and every other cell has two decimals.
            Assert.Equal(new[] { new[] { "1.00", "2.50" }, new[] { "", "4.00" } }, cells);
            Assert.Equal(new[] { new[] { "", "-4.50" } }, Cells<DoubleMatrixVisualizer>(Matrix(1, 0, -4.5)));
        }

        [Fact]
        public void DataFrameGridNamesItsColumnsAndFormatsEachByType()
        {
            var df = new DataFrame();
            df.AddColumn(new DFIntColumn("Count", 3, 0));
            df.AddColumn(new DFNumericColumn("Weight", 1.5, 2.25));
            var form = (DataForm)Assert.Single(Show<DataFrameVisualizer>(df));
            var grid = form.Controls.OfType<NMathDataGridView>().Single();
            // Headers come from the data frame's column names; row 0 shows the integer 3 without
            // decimals and 1.5 with two, and row 1's Count is 0, which shows as blank.
            Assert.Equal(new[] { "Count", "Weight" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(new object[] { "3", "1.50" }, new[] { grid.Rows[0].Cells[0].Value, grid.Rows[0].Cells[1].Value });
            Assert.Equal("", grid.Rows[1].Cells[0].Value);
        }

        [Fact]
        public void SparseGridReadsStoredAndUnstoredCells()
        {
            // Matrix(3, …) is [[0, 7, 0], [0, 0, 0], [2, 0, 3]]; the CSR copy stores only the
            // three nonzeros, and both stored zeros and unstored cells come out blank.
            var cells = Cells<DoubleCsrSparseMatrixVisualizer>(new DoubleCsrSparseMatrix(Matrix(3, 0, 7, 0, 0, 0, 0, 2, 0, 3)));
            Assert.Equal(new[] { new[] { "", "7.00", "" }, new[] { "", "", "" }, new[] { "2.00", "", "3.00" } }, cells);
        }

        [Fact]
        public void VectorChartPlotsEachValueAgainstItsIndex()
        {
            var points = Points(Assert.Single(Show<DoubleVectorChartVisualizer>(Vector(4, -1, 2.5))), "Values");
            // X is the element's index 0, 1, 2 and Y its value.
            Assert.Equal(new[] { new[] { 0.0, 4 }, new[] { 1.0, -1 }, new[] { 2.0, 2.5 } }, points);
        }

        [Fact]
        public void MatrixChartHasOneLinePerColumn()
        {
            var m = new DoubleSymmetricMatrix(2);
            m[0, 0] = 1; m[0, 1] = 2; m[1, 1] = 3;
            // Setting (0,1) on a symmetric matrix also sets (1,0), so the full matrix is [[1, 2],
            // [2, 3]]; series "Column j" plots column j against the row index.
            var chart = Assert.IsType<Chart>(Assert.Single(Show<DoubleSymmetricMatrixChartVisualizer>(m)));
            Assert.Equal(new[] { new[] { 0.0, 1 }, new[] { 1.0, 2 } }, Points(chart, "Column 0"));
            Assert.Equal(new[] { new[] { 0.0, 2 }, new[] { 1.0, 3 } }, Points(chart, "Column 1"));
        }

        [Fact]
        public void ComplexChartPlacesEachValueInTheComplexPlane()
        {
            var v = new FloatComplexVector(2);
            v[0] = new FloatComplex(1, -2); v[1] = new FloatComplex(0.5f, 3);
            var points = Points(Assert.Single(Show<FloatComplexVectorChartVisualizer>(v)), "Values");
            // Each point is the real part on X and the imaginary part on Y.
            Assert.Equal(new[] { new[] { 1.0, -2 }, new[] { 0.5, 3 } }, points);
        }

        [Fact]
        public void NormalChartDrawsThePdfCurvePeakingAtTheMean()
        {
            var points = Points(Assert.Single(Show<NormalDistributionChartVisualizer>(new NormalDistribution(2, 0.5))), "PDF");
            // For mean 2 and deviation 0.5 the density peaks at 1/(0.5·√(2π)) = 1/√π ≈ 0.5642; the
            // highest of the 100 samples must round to 2 at one decimal in X and match that height
            // to three decimals.
            Assert.Equal(100, points.Length);
            var peak = points.OrderBy(p => -p[1]).First();
            Assert.Equal(2, peak[0], 1);
            Assert.Equal(1 / Math.Sqrt(Math.PI), peak[1], 3);
        }

        [Fact]
        public void DiscreteDistributionChartHasOneColumnPerCount()
        {
            var chart = Assert.IsType<Chart>(Assert.Single(Show<PoissonDistributionChartVisualizer>(new PoissonDistribution(3.5))));
            Assert.Equal(SeriesChartType.Column, chart.Series[0].ChartType);
            var points = Points(chart, "PDF");
            Assert.Equal(Enumerable.Range(0, points.Length).Select(k => (double)k), points.Select(p => p[0]));
            // For rate 3.5, P(3) = e^−3.5 · 3.5³ / 3! = 0.0301974 · 42.875 / 6 ≈ 0.2157855.
            Assert.Equal(0.2157854690, points[3][1], 9);
        }

        [Fact]
        public void HistogramChartCountsTheValuesInEqualBins()
        {
            // Four equal bins over 0 to 4 have centres 0.5, 1.5, 2.5 and 3.5; 0 falls in the first
            // bin, 1 and 1.5 in the second, 2.5 in the third, and 3.9 with both 4s in the last,
            // giving counts 1, 2, 1, 3.
            var h = new Histogram(4, Vector(0, 1, 1.5, 2.5, 3.9, 4, 4));
            var points = Points(Assert.Single(Show<HistogramVisualizer>(h)), "Counts");
            Assert.Equal(new[] { new[] { 0.5, 1 }, new[] { 1.5, 2 }, new[] { 2.5, 1 }, new[] { 3.5, 3.0 } }, points);
        }

        [Fact]
        public void RegressionChartDrawsTheLeastSquaresLineThroughTheObservations()
        {
            // For x 0..3 and y 1, 2, 4, 5: Sxy = 7 and Sxx = 5, so the slope is 1.4 and the
            // intercept 3 − 1.4·1.5 = 0.9; the fitted values are 0.9, 2.3, 3.7, 5.1, rounded to
            // ten places to drop float noise.
            var lr = new LinearRegression(Matrix(4, 0, 1, 2, 3), Vector(1, 2, 4, 5), true);
            var fitted = Points(Assert.Single(Show<LinearRegressionChartVisualizer>(lr)), "Fitted");
            Assert.Equal(new[] { 0.9, 2.3, 3.7, 5.1 }, fitted.Select(p => Math.Round(p[1], 10)));
        }

        [Fact]
        public void GoodnessOfFitChartSpansEachParameterByItsConfidenceInterval()
        {
            var lr = new LinearRegression(Matrix(5, 1, 2, 3, 4, 5), Vector(2.1, 3.9, 6.2, 7.8, 10.1), true);
            var shown = Assert.Single(Show<GoodnessOfFitChartVisualizer>(new GoodnessOfFit(lr)));
            // Point 1 of each series is the slope's, and the upper bound minus the estimate is the
            // interval's half-width.
            double slope = Points(shown, "Estimate")[1][1], upper = Points(shown, "Upper")[1][1];
            // slope 1.99, residual sum of squares 0.107 over 3 degrees of freedom, Sxx 10, t(0.975, 3) = 3.1824463
            Assert.Equal(1.99, slope, 10);
            Assert.Equal(3.1824463 * Math.Sqrt(0.107 / 3 / 10), upper - slope, 6);
        }

        [Fact]
        public void BracketChartMarksThreePointsAroundTheMinimum()
        {
            // On (x−3)², started from 0 and 0.5, the marks must enclose 3 in x with the middle
            // mark lower than both ends.
            var b = new Bracket(x => (x - 3) * (x - 3), 0, 0.5);
            var marks = Points(Assert.Single(Show<BracketChartVisualizer>(b)), "Bracket");
            Assert.True(marks[0][0] < 3 && 3 < marks[2][0]);
            Assert.True(marks[1][1] < marks[0][1] && marks[1][1] < marks[2][1]);
        }

        [Fact]
        public void DataFrameChartHasOneLinePerNumericColumn()
        {
            var df = new DataFrame();
            df.AddColumn(new DFIntColumn("n", 1, 2));
            df.AddColumn(new DFNumericColumn("x", 0.5, 0.25));
            var chart = Assert.IsType<Chart>(Assert.Single(Show<DataFrameChartVisualizer>(df)));
            // Both the integer and the numeric column get a series named after the column, and x
            // is plotted against the row index.
            Assert.Equal(new[] { "n", "x" }, chart.Series.Select(s => s.Name));
            Assert.Equal(new[] { new[] { 0.0, 0.5 }, new[] { 1.0, 0.25 } }, Points(chart, "x"));
        }

        [Fact]
        public void AnObjectOfAnotherTypeShowsNothing()
        {
            // A target of a type the visualizer doesn't take leaves Shown empty.
            Assert.Empty(Show<DoubleMatrixVisualizer>(Vector(1, 2)));
            Assert.Empty(Show<NormalDistributionChartVisualizer>(new PoissonDistribution(1)));
        }
    }
}
