/*
 * Plots a TDistribution under inspection: Show reads it from the provider, casts it with as, and
 * on success shows NMathStatsChart's PDF chart of it through the window service's modal
 * ShowDialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class TDistributionChartVisualizer : NMathVisualizerBase
    {
        public TDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // A different type casts to null and skips the dialog; exceptions are
                    // swallowed by the empty catch.
                    var tDistribution = objectProvider.GetObject() as TDistribution;
                    if (tDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(tDistribution, NMathStatsChart.DistributionFunction.PDF)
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
