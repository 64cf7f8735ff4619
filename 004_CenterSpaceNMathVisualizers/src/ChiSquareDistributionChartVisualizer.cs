/*
 * Debugger visualizer for ChiSquareDistribution: Show reads the inspected value from the provider,
 * casts it, and passes a PDF chart from NMathStatsChart to ShowDialog, which is modal and returns
 * only when the window closes.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class ChiSquareDistributionChartVisualizer : NMathVisualizerBase
    {
        public ChiSquareDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // Using as rather than a direct cast means an object of another type gives
                    // null and skips the dialog instead of throwing.
                    var chiSquareDistribution = objectProvider.GetObject() as ChiSquareDistribution;
                    if (chiSquareDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(chiSquareDistribution, NMathStatsChart.DistributionFunction.PDF)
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
