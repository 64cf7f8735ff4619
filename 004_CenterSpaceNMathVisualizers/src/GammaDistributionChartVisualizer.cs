/*
 * Plots a GammaDistribution during debugging: Show fetches the object from the provider, checks it
 * is a GammaDistribution, and shows NMathStatsChart's PDF chart of it in a modal dialog from the
 * window service.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class GammaDistributionChartVisualizer : NMathVisualizerBase
    {
        public GammaDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // Other types produce null through as and are skipped; any exception is caught
                    // below and ignored.
                    var gammaDistribution = objectProvider.GetObject() as GammaDistribution;
                    if (gammaDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(gammaDistribution, NMathStatsChart.DistributionFunction.PDF)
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
