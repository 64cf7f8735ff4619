/*
 * Debugger visualizer that fetches the inspected object. If the object is an
 * ExponentialDistribution, it opens a modal dialog charting its PDF through
 * NMathStatsChart.ToChart, using a fixed argument of 100.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes an ExponentialDistribution object as a Microsoft Chart.
  /// </summary>
  public class ExponentialDistributionChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // The as-cast leaves chart null for other types, so nothing is shown. Any exception from
          // fetching or charting is caught and dropped, so a failure also shows nothing.
          ExponentialDistribution chart = objectProvider.GetObject() as ExponentialDistribution;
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
