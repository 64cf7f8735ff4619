// Stand-in for the numerics library's charting of its statistics types: a distribution's PDF
// curve (columns at each count for a discrete one), data frame columns as lines against the row,
// a regression's observations with its fitted values, and a fit's parameters with their
// confidence intervals.
using System;
using System.Windows.Forms.DataVisualization.Charting;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Charting.Microsoft
{
    public static class NMathStatsChart
    {
        public enum DistributionFunction { PDF }

        public static Chart ToChart(this ProbabilityDistribution distribution,
            DistributionFunction function = DistributionFunction.PDF, int numInterpolatedValues = 100)
        {
            var chart = Charts.New(distribution.GetType().Name, "x", "PDF");
            if (distribution.IsDiscrete)
            {
                var counts = Charts.Add(chart, "PDF", SeriesChartType.Column);
                for (int k = 0; k <= distribution.High; k++) counts.Points.AddXY(k, distribution.PDF(k));
                return chart;
            }
            var curve = Charts.Add(chart, "PDF", SeriesChartType.Line);
            for (int i = 0; i < numInterpolatedValues; i++)
            {
                double x = distribution.Low + (distribution.High - distribution.Low) * i / (numInterpolatedValues - 1);
                curve.Points.AddXY(x, distribution.PDF(x));
            }
            return chart;
        }

        public static Chart ToChart(this DataFrame df)
        {
            var chart = Charts.New("DataFrame", "Row", "Value");
            for (int j = 0; j < df.Cols; j++) AddColumn(chart, df[j]);
            return chart;
        }

        public static Chart ToChart(this IDFColumn column)
        {
            var chart = Charts.New(column.Name, "Row", "Value");
            AddColumn(chart, column);
            return chart;
        }

        public static Chart ToChart(this LinearRegression regression)
        {
            var chart = Charts.New("LinearRegression", "Predictor 0", "Observation");
            var observed = Charts.Add(chart, "Observed", SeriesChartType.Point);
            var fitted = Charts.Add(chart, "Fitted", SeriesChartType.Line);
            int n = regression.Observations.Length;
            int[] order = new int[n];
            double[] x = new double[n];
            for (int r = 0; r < n; r++) { order[r] = r; x[r] = regression.Predictors[r, 0]; }
            Array.Sort(x, order);
            foreach (int r in order)
            {
                observed.Points.AddXY(regression.Predictors[r, 0], regression.Observations[r]);
                fitted.Points.AddXY(regression.Predictors[r, 0], regression.Predicted(r));
            }
            return chart;
        }

        public static Chart ToChart(this GoodnessOfFit fit, double alpha)
        {
            var chart = Charts.New("GoodnessOfFit", "Parameter", "Estimate, " + (1 - alpha).ToString("P0") + " confidence interval");
            var estimate = Charts.Add(chart, "Estimate", SeriesChartType.Point);
            var lower = Charts.Add(chart, "Lower", SeriesChartType.Point);
            var upper = Charts.Add(chart, "Upper", SeriesChartType.Point);
            for (int i = 0; i < fit.StandardErrors.Length; i++)
            {
                double b = fit.Regression.Parameters[i], h = fit.HalfWidth(i, alpha);
                estimate.Points.AddXY(i, b);
                lower.Points.AddXY(i, b - h);
                upper.Points.AddXY(i, b + h);
            }
            return chart;
        }

        static void AddColumn(Chart chart, IDFColumn column)
        {
            if (column.ColumnType != typeof(double) && column.ColumnType != typeof(int)) return;
            var series = Charts.Add(chart, column.Name, SeriesChartType.Line);
            for (int i = 0; i < column.Count; i++) series.Points.AddXY(i, Convert.ToDouble(column[i]));
        }
    }
}
