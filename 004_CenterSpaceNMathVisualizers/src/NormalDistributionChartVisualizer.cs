/*
 * Debugger visualizer that plots a NormalDistribution: the provider's object is cast, and when the
 * cast succeeds, NMathStatsChart.ToChart with DistributionFunction.PDF builds the chart that the
 * window service opens modally.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class NormalDistributionChartVisualizer : NMathVisualizerBase
    {
        public NormalDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // Other types give null and are skipped; the surrounding try discards any
                    // exception, so no error leaves Show.
                    var normalDistribution = objectProvider.GetObject() as NormalDistribution;
                    if (normalDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(normalDistribution, NMathStatsChart.DistributionFunction.PDF)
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
