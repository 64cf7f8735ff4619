/*
 * Charts a DoubleComplexMatrix from the debugger: Show takes the object from the provider,
 * confirms its type, and passes NMathChart's chart of the matrix to the window service's modal
 * ShowDialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class DoubleComplexMatrixChartVisualizer : NMathVisualizerBase
    {
        public DoubleComplexMatrixChartVisualizer()
        {
        }

        protected override void Show( IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider )
        {
            if ( objectProvider != null )
            {
                try
                {
                    // The as cast returns null for other types; together with the empty catch,
                    // this means every failure ends Show without output.
                    var matrix = objectProvider.GetObject() as DoubleComplexMatrix;
                    if ( matrix != null )
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                            NMathChart.ToChart( matrix )
                            );
                    }
                }
                catch ( Exception )
                {
                }
            }
        }
    }
}
