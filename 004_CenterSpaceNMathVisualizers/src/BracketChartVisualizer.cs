/*
 * Charts a Bracket object being debugged: Show pulls it from the object provider, and if it really
 * is a Bracket, NMathChart builds the chart that the window service displays as a modal dialog.
 */
using System;
using CenterSpace.NMath.Analysis;
using CenterSpace.NMath.Charting.Microsoft;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class BracketChartVisualizer : NMathVisualizerBase
    {
        public BracketChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // A null provider, a non-Bracket object or any thrown exception all end Show
                    // quietly.
                    var bracket = objectProvider.GetObject() as Bracket;
                    if (bracket != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathChart.ToChart(bracket)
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
