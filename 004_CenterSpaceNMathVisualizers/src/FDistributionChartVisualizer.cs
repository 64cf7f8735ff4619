/*
 * Charts an FDistribution from the debugger: the provider's object is cast, and a successful cast
 * leads to a chart of its probability density, picked by DistributionFunction.PDF, shown as a
 * modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class FDistributionChartVisualizer : NMathVisualizerBase
    {
        public FDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Any exception here is swallowed, so a failed fetch or chart leaves no window and
                // no message.
                try
                {
                    var fDistribution = objectProvider.GetObject() as FDistribution;
                    if (fDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(fDistribution, NMathStatsChart.DistributionFunction.PDF)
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
