/*
 * Charts a DFNumericColumn for the debugger: Show gets the object from the provider, keeps it only
 * if it is a DFNumericColumn, and hands NMathStatsChart's chart of it to the window service for
 * modal display.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers
{
    public class DFNumericColumnChartVisualizer : NMathVisualizerBase
    {
        public DFNumericColumnChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    // Other types cast to null and nothing opens; exceptions are dropped by the
                    // empty catch below.
                    var dfNumericColumn = objectProvider.GetObject() as DFNumericColumn;
                    if (dfNumericColumn != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(dfNumericColumn)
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
