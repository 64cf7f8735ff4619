/*
 * Charts a LinearRegression being debugged: Show fetches the object from the provider, confirms it
 * is a LinearRegression, and opens NMathStatsChart's chart of the regression as a modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class LinearRegressionChartVisualizer : NMathVisualizerBase
    {
        public LinearRegressionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Any exception while reading the object or building the chart is swallowed, so
                // Show ends without a window or an error message.
                try
                {
                    var linearRegression = objectProvider.GetObject() as LinearRegression;
                    if (linearRegression != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(linearRegression)
                            );
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
