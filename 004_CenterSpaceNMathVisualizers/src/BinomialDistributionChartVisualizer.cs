/*
 * Shows a BinomialDistribution from the debugger as a chart: the object comes from the provider,
 * is type-checked, is charted through the PDF option, and is displayed modally by the window
 * service.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class BinomialDistributionChartVisualizer : NMathVisualizerBase
    {
        public BinomialDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Exceptions from GetObject or from charting are swallowed, so a failure ends Show
                // without any dialog.
                try
                {
                    var binomialDistribution = objectProvider.GetObject() as BinomialDistribution;
                    if (binomialDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(binomialDistribution, NMathStatsChart.DistributionFunction.PDF)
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
