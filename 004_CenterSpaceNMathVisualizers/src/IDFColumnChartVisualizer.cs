/*
 * Charts an IDFColumn while debugging: Show takes the object from the provider, keeps it only if
 * the as cast to IDFColumn succeeds, and passes NMathStatsChart's chart of it to ShowDialog for
 * modal display.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class IDFColumnChartVisualizer : NMathVisualizerBase
    {
        public IDFColumnChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Exceptions are caught and ignored, so a failure leaves no dialog.
                try
                {
                    var idfColumn = objectProvider.GetObject() as IDFColumn;
                    if (idfColumn != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(idfColumn)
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
