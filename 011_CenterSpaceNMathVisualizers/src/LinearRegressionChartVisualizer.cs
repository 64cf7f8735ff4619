/*
 * Debugger visualizer that fetches the inspected object. If the object is a LinearRegression, it
 * shows the chart NMathStatsChart.ToChart builds from it with the argument 0, in a modal dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes an LinearRegression object as a Microsoft Chart.
  /// </summary>
  public class LinearRegressionChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // A different type yields null here and nothing is displayed. Exceptions from fetching
          // or charting are caught and dropped, so a failure produces no dialog.
          LinearRegression chart = objectProvider.GetObject() as LinearRegression;
          if (chart != null)
          {
            DialogResult dialogResult = 
              windowService.ShowDialog(
              NMathStatsChart.ToChart(chart, 0)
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
