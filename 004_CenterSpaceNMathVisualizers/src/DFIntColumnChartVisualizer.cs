/*
 * Displays a DFIntColumn as a chart while debugging: the provider supplies the object, a type
 * check filters out anything else, and NMathStatsChart.ToChart turns the column into the chart
 * shown in a modal dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class DFIntColumnChartVisualizer : NMathVisualizerBase
    {
        public DFIntColumnChartVisualizer()
        {
        }
        
        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Every exception inside is caught and ignored, so the visualizer surfaces no
                // error.
                try
                {
                    var dfIntColumn = objectProvider.GetObject() as DFIntColumn;
                    if (dfIntColumn != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(dfIntColumn)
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
