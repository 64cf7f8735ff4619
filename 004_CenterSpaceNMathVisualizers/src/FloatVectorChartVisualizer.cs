/*
 * Displays a FloatVector as a chart in the debugger: the provider's object is cast to FloatVector
 * and, if not null, NMathChart.ToChart builds the chart that ShowDialog opens modally.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class FloatVectorChartVisualizer : NMathVisualizerBase
    {
        public FloatVectorChartVisualizer()
        {
        }

        protected override void Show( IDialogVisualizerService windowService,
         IVisualizerObjectProvider objectProvider )
        {
            if ( objectProvider != null )
            {
                // The empty catch swallows every exception, so errors end Show without a window.
                try
                {
                    var vector = objectProvider.GetObject() as FloatVector;
                    if ( vector != null )
                    {
                        var dialogResult = windowService.ShowDialog
                            (NMathChart.ToChart(vector));
                    }
                }
                catch ( Exception )
                {
                }
            }
        }
    }
}
