/*
 * Charts a DoubleMatrix during debugging: Show casts the provider's object to DoubleMatrix and,
 * when that succeeds, opens NMathChart's chart of it as a modal dialog.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers
{
    public class DoubleMatrixChartVisualizer : NMathVisualizerBase
    {
        public DoubleMatrixChartVisualizer()
        {
        }

        protected override void Show( IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider ) 
        {
            // A null provider, a different object type or any exception in the try block all end
            // without a window.
            if (objectProvider != null)
            {
                try
                {
                    var matrix = objectProvider.GetObject() as DoubleMatrix;
                    if (matrix != null)
                    {
                        var dialogResult = windowService.ShowDialog(NMathChart.ToChart(matrix));
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
