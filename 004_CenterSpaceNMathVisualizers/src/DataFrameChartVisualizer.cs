/*
 * Plots a DataFrame under inspection: the provider's object is cast to DataFrame, and on success
 * NMathStatsChart.ToChart builds a chart of it that ShowDialog opens modally.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class DataFrameChartVisualizer : NMathVisualizerBase
    {
        public DataFrameChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Failures while deserializing the object or building the chart are caught and
                // discarded, so the debugger continues without a window.
                try
                {
                    var dataFrame = objectProvider.GetObject() as DataFrame;
                    if (dataFrame != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(dataFrame)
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
