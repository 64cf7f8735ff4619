/*
 * Debugger visualizer that fetches the inspected object. If the object is a WeibullDistribution,
 * it opens a modal dialog charting its PDF with NMathStatsChart.ToChart, using a fixed argument of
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
  /// Visualizes a WeibullDistribution object as a Microsoft Chart.
  /// </summary>
  public class WeibullDistributionChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // A null provider, any other object type, or any exception thrown while fetching or
          // charting ends Show with no dialog, because the exception is caught and dropped.
          WeibullDistribution chart = objectProvider.GetObject() as WeibullDistribution;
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
