// Stand-in for the numerics library's charting of its core types: each ToChart builds a chart of
// the object's data (matrix columns and vectors as lines against the index, complex values as
// points in the complex plane, histogram bins as columns, a bracket's function and its three points).
using System;
using System.Windows.Forms.DataVisualization.Charting;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Charting.Microsoft
{
    public static class NMathChart
    {
        public static Chart ToChart(this DoubleMatrix m) { return Columns("DoubleMatrix", m.Rows, m.Cols, (i, j) => m[i, j]); }

        public static Chart ToChart(this FloatMatrix m) { return Columns("FloatMatrix", m.Rows, m.Cols, (i, j) => m[i, j]); }

        public static Chart ToChart(this DoubleSymmetricMatrix m) { return Columns("DoubleSymmetricMatrix", m.Rows, m.Cols, (i, j) => m[i, j]); }

        public static Chart ToChart(this DoubleVector v) { return Columns("DoubleVector", v.Length, 1, (i, j) => v[i]); }

        public static Chart ToChart(this FloatVector v) { return Columns("FloatVector", v.Length, 1, (i, j) => v[i]); }

        public static Chart ToChart(this DoubleComplexMatrix m) { return Complex("DoubleComplexMatrix", m.Rows, m.Cols, (i, j) => m[i, j].Real, (i, j) => m[i, j].Imag); }

        public static Chart ToChart(this FloatComplexMatrix m) { return Complex("FloatComplexMatrix", m.Rows, m.Cols, (i, j) => m[i, j].Real, (i, j) => m[i, j].Imag); }

        public static Chart ToChart(this DoubleComplexVector v) { return Complex("DoubleComplexVector", v.Length, 1, (i, j) => v[i].Real, (i, j) => v[i].Imag); }

        public static Chart ToChart(this FloatComplexVector v) { return Complex("FloatComplexVector", v.Length, 1, (i, j) => v[i].Real, (i, j) => v[i].Imag); }

        public static Chart ToChart(this Histogram h)
        {
            var chart = Charts.New("Histogram", "Bin", "Count");
            var bins = Charts.Add(chart, "Counts", SeriesChartType.Column);
            for (int i = 0; i < h.Counts.Length; i++)
                bins.Points.AddXY((h.BinBoundaries[i] + h.BinBoundaries[i + 1]) / 2, h.Counts[i]);
            return chart;
        }

        public static Chart ToChart(this Bracket b, int numInterpolatedValues)
        {
            var chart = Charts.New("Bracket", "x", "f(x)");
            var curve = Charts.Add(chart, "Function", SeriesChartType.Line);
            for (int i = 0; i < numInterpolatedValues; i++)
            {
                double x = b.Lower + (b.Upper - b.Lower) * i / (numInterpolatedValues - 1);
                curve.Points.AddXY(x, b.Function(x));
            }
            var bracket = Charts.Add(chart, "Bracket", SeriesChartType.Point);
            foreach (double x in new[] { b.Lower, b.Interior, b.Upper }) bracket.Points.AddXY(x, b.Function(x));
            return chart;
        }

        static Chart Columns(string title, int rows, int cols, Func<int, int, double> cell)
        {
            var chart = Charts.New(title, "Index", "Value");
            for (int j = 0; j < cols; j++)
            {
                var series = Charts.Add(chart, cols == 1 ? "Values" : "Column " + j, SeriesChartType.Line);
                for (int i = 0; i < rows; i++) series.Points.AddXY(i, cell(i, j));
            }
            return chart;
        }

        static Chart Complex(string title, int rows, int cols, Func<int, int, double> real, Func<int, int, double> imag)
        {
            var chart = Charts.New(title, "Real", "Imaginary");
            for (int j = 0; j < cols; j++)
            {
                var series = Charts.Add(chart, cols == 1 ? "Values" : "Column " + j, SeriesChartType.Point);
                for (int i = 0; i < rows; i++) series.Points.AddXY(real(i, j), imag(i, j));
            }
            return chart;
        }
    }

    internal static class Charts
    {
        internal static Chart New(string title, string xTitle, string yTitle)
        {
            var chart = new Chart { Text = title, Size = new System.Drawing.Size(720, 460) };
            var area = new ChartArea("Default");
            area.AxisX.Title = xTitle;
            area.AxisY.Title = yTitle;
            chart.ChartAreas.Add(area);
            chart.Titles.Add(new Title(title));
            chart.Legends.Add(new Legend());
            return chart;
        }

        internal static Series Add(Chart chart, string name, SeriesChartType type)
        {
            var series = new Series(name) { ChartType = type };
            chart.Series.Add(series);
            return series;
        }
    }
}
