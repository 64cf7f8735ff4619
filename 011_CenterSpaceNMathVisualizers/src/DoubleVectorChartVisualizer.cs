/*
 * Debugger visualizer that fetches the inspected object. If the object is a DoubleVector, it opens
 * a modal dialog with the chart from NMathChart.ToChart.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;


namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes an DoubleVector object as a Microsoft Charts Chart.
  /// </summary>
  public class DoubleVectorChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // A null provider, a different object type, or any exception while fetching or charting
          // all end Show without showing a dialog.
          DoubleVector chart = objectProvider.GetObject() as DoubleVector;
          if (chart != null)
          {
            DialogResult dialogResult = windowService.ShowDialog(
              NMathChart.ToChart(chart));
          }
        }
        catch (Exception)
        {
        }
      }
    }

  }
}
