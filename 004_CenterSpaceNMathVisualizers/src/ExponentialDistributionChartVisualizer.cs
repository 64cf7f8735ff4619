/*
 * Plots the density of an ExponentialDistribution being debugged: Show reads the object from the
 * provider and, if it has that type, asks NMathStatsChart for a PDF chart and opens it modally
 * through the window service.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class ExponentialDistributionChartVisualizer : NMathVisualizerBase
    {
        public ExponentialDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // Objects of other types cast to null and are skipped; thrown exceptions are
                    // caught and discarded.
                    var exponentialDistribution = objectProvider.GetObject() as ExponentialDistribution;
                    if (exponentialDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(exponentialDistribution, NMathStatsChart.DistributionFunction.PDF)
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
