/*
 * Debugger visualizer that charts a DoubleComplexVector: the provider's object is type-checked,
 * converted by NMathChart.ToChart, and shown in a modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class DoubleComplexVectorChartVisualizer : NMathVisualizerBase
    {
        public DoubleComplexVectorChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Exceptions from fetching or charting the vector are swallowed, so nothing is
                // shown on failure.
                try
                {
                    var vector = objectProvider.GetObject() as DoubleComplexVector;
                    if (vector != null)
                    {
                        // ShowDialog returns only once the user closes the chart window.
                        windowService.ShowDialog
                            (
                            NMathChart.ToChart(vector)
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
