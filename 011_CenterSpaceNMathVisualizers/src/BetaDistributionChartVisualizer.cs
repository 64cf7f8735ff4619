/*
 * Debugger visualizer that fetches the inspected object. If the object is a BetaDistribution, it
 * opens a modal dialog with the chart that NMathStatsChart.ToChart builds from its PDF, using a
 * fixed argument of 100.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes a BetaDistribution object as a Microsoft Chart.
  /// </summary>
  public class BetaDistributionChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // The as-cast gives null for any other type, so no dialog appears. A null provider also
          // skips everything, and any exception thrown while fetching or charting is caught and
          // dropped.
          BetaDistribution chart = objectProvider.GetObject() as BetaDistribution;
          if (chart != null)
          {
            DialogResult dialogResult =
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
