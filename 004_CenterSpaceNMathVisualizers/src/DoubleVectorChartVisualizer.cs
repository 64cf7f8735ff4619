/*
 * Debugger visualizer for DoubleVector: Show obtains the inspected object, checks its type with
 * as, and shows NMathChart.ToChart's chart in a modal window through the dialog service.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Core;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class DoubleVectorChartVisualizer : NMathVisualizerBase
    {
        public DoubleVectorChartVisualizer()
        {
        }
        
        protected override void Show( IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider )
        {
            if ( objectProvider != null )
            {
                // The catch is empty, so problems fetching or charting the vector are silently
                // dropped and no dialog appears.
                try
                {
                    var vector = objectProvider.GetObject() as DoubleVector;
                    if ( vector != null )
                    {
                        windowService.ShowDialog
                            (
                            NMathChart.ToChart( vector )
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
