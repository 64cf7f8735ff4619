/*
 * Charts a FloatMatrix under inspection: Show casts the provider's object to FloatMatrix and, when
 * the cast succeeds, opens NMathChart's chart of it as a modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class FloatMatrixChartVisualizer : NMathVisualizerBase
    {
        public FloatMatrixChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
         IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // Despite its name, this variable holds a FloatMatrix; other types give null
                    // and nothing opens.
                    var vector = objectProvider.GetObject() as FloatMatrix;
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
