/*
 * Debugger visualizer that charts a FloatComplexVector: the object from the provider is
 * type-checked with as, converted by NMathChart.ToChart, and displayed modally via the window
 * service.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class FloatComplexVectorChartVisualizer : NMathVisualizerBase
    {
        public FloatComplexVectorChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
         IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Any exception thrown while fetching or charting is dropped, so failure shows
                // nothing.
                try
                {
                    var vector = objectProvider.GetObject() as FloatComplexVector;
                    if (vector != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (NMathChart.ToChart(vector));
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
