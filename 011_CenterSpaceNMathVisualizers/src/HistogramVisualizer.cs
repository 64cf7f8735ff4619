/*
 * Debugger visualizer that fetches the inspected object. If the object is a Histogram, it displays
 * the chart from NMathChart.ToChart in a modal dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;


namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes a Histogram object as a Microsoft Charts Chart.
  /// </summary>
  public class HistogramVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // Objects of other types give null here and nothing is shown. Exceptions thrown while
          // fetching or charting are caught and dropped.
          Histogram chart = objectProvider.GetObject() as Histogram;
          if (chart != null)
          {
            DialogResult dialogResult = windowService.ShowDialog(
              NMathChart.ToChart(chart) );
          }
        }
        catch (Exception)
        {
        }
      }
    }

  }
}
