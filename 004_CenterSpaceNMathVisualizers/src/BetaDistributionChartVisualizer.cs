/*
 * Debugger visualizer that plots a BetaDistribution. Show fetches the debugged object, and only
 * when it is a BetaDistribution does it build a PDF chart with NMathStatsChart. That chart opens
 * as a modal dialog through the debugger's window service.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class BetaDistributionChartVisualizer : NMathVisualizerBase
    {
        public BetaDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // The as cast yields null for any other type, so a mismatched object simply
                    // shows nothing.
                    var betaDistribution = objectProvider.GetObject() as BetaDistribution;
                    if (betaDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(betaDistribution, NMathStatsChart.DistributionFunction.PDF)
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
