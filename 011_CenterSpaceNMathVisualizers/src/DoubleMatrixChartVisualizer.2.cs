/*
 * Debugger visualizer that fetches the inspected object. If the object is a DoubleMatrix, it shows
 * the chart built by NMathChart.ToChart in a modal dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;


namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes an DoubleMatrix object as a Microsoft Charts Chart.
  /// </summary>
  public class DoubleMatrixChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // For any other type the as-cast gives null and no dialog opens. Exceptions from
          // fetching or charting are caught and dropped.
          DoubleMatrix chart = objectProvider.GetObject() as DoubleMatrix;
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
