/*
 * Debugger visualizer for GeometricDistribution: the inspected object is read from the provider,
 * type-checked, charted with the PDF option of NMathStatsChart.ToChart, and displayed as a modal
 * dialog.
 */
using System;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;

namespace CenterSpace.NMath.Visualizers
{
    public class GeometricDistributionChartVisualizer : NMathVisualizerBase
    {
        public GeometricDistributionChartVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Exceptions from GetObject or from building the chart are caught and dropped, so
                // no dialog and no error appear.
                try
                {
                    var geometricDistribution = objectProvider.GetObject() as GeometricDistribution;
                    if (geometricDistribution != null)
                    {
                        var dialogResult = windowService.ShowDialog
                            (
                                NMathStatsChart.ToChart(geometricDistribution, NMathStatsChart.DistributionFunction.PDF)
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
