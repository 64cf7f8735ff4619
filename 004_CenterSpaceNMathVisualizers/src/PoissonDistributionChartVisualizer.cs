/*
 * Charts a PoissonDistribution while debugging: Show gets the inspected object, checks that it is
 * a PoissonDistribution, and displays NMathStatsChart's chart of it, built with the PDF option, in
 * a modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class PoissonDistributionChartVisualizer : NMathVisualizerBase
    {
        public PoissonDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Every exception inside this block is caught and discarded, so a failure shows
                // neither a chart nor a message.
                try
                {
                    var poissonDistribution = objectProvider.GetObject() as PoissonDistribution;
                    if (poissonDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(poissonDistribution, NMathStatsChart.DistributionFunction.PDF)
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
