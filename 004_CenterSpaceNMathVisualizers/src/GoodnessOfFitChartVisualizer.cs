/*
 * Charts a GoodnessOfFit object being debugged: Show obtains it from the provider, confirms the
 * type, and opens NMathStatsChart's chart of it as a modal dialog. Unlike the distribution charts,
 * no distribution-function option is passed.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class GoodnessOfFitChartVisualizer : NMathVisualizerBase
    {
        public GoodnessOfFitChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Failures anywhere in this block are caught and ignored.
                try
                {
                    var goodnessOfFit = objectProvider.GetObject() as GoodnessOfFit;
                    if (goodnessOfFit != null)
                    {
                        var dialogResult = 
                            windowService.ShowDialog(NMathStatsChart.ToChart(goodnessOfFit));
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
