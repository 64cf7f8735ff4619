/*
 * Debugger visualizer that fetches the inspected object. If the object is a LognormalDistribution,
 * it opens a modal dialog charting its PDF through NMathStatsChart.ToChart, using a fixed argument
 * of 100.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes a LognormalDistribution object as a Microsoft Chart.
  /// </summary>
  public class LognormalDistributionChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // For any other type the as-cast gives null and nothing opens. Any exception from
          // fetching or charting is caught and dropped, so failures stay silent.
          LognormalDistribution chart = objectProvider.GetObject() as LognormalDistribution;
          if (chart != null)
          {
            windowService.ShowDialog(
              NMathStatsChart.ToChart(
              chart,
              NMathStatsChart.DistributionFunction.PDF,
              100)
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
