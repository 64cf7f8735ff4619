/*
 * Charts a Histogram being inspected: Show fetches the object from the provider, casts it with as,
 * and opens NMathChart's chart of it through the window service's modal ShowDialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class HistogramVisualizer : NMathVisualizerBase
    {
        public HistogramVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Any exception, whether from reading the object or charting it, is caught and
                // discarded, so no window appears.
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
