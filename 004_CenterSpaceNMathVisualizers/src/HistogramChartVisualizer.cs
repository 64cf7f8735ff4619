/*
 * Shows a Histogram from the debugger as a chart: the provider's object is cast to Histogram and,
 * on success, NMathChart.ToChart's chart of it opens in a modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class HistogramChartVisualizer : NMathVisualizerBase
    {
        public HistogramChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // A non-Histogram object yields null and is skipped; exceptions are swallowed by
                // the empty catch.
                try
                {
                    var histogram = objectProvider.GetObject() as Histogram;
                    if (histogram != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathChart.ToChart(histogram)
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
