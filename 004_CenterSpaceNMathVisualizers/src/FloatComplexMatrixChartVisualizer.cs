/*
 * Shows a FloatComplexMatrix as a chart while debugging: Show gets the object, keeps it only if it
 * is a FloatComplexMatrix, and opens NMathChart's chart of it in a modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class FloatComplexMatrixChartVisualizer : NMathVisualizerBase
    {
        public FloatComplexMatrixChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
         IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Exceptions are caught and ignored, ending Show without output.
                try
                {
                    var matrix = objectProvider.GetObject() as FloatComplexMatrix;
                    if (matrix != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (NMathChart.ToChart(matrix));
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
