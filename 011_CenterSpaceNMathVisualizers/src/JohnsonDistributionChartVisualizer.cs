/*
 * Debugger visualizer that fetches the inspected object. If the object is a JohnsonDistribution,
 * it opens a modal dialog charting its PDF via NMathStatsChart.ToChart, using a fixed argument of
 * 100.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes a JohnsonDistribution object as a Microsoft Chart.
  /// </summary>
  public class JohnsonDistributionChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // Other types give null and no dialog opens. The returned dialog result is not used, and
          // any exception is caught and dropped, so failures show nothing.
          JohnsonDistribution chart = objectProvider.GetObject() as JohnsonDistribution;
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
