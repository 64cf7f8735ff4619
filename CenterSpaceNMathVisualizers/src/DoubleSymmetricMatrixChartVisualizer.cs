/*
 * Debugger visualizer that fetches the inspected object. If the object is a DoubleSymmetricMatrix,
 * it shows the chart built by NMathChart.ToChart in a modal dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Charting.Microsoft;
using CenterSpace.NMath.Matrix;


namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes an DoubleSymmetricMatrix object as a Microsoft Charts Chart.
  /// </summary>
  public class DoubleSymmetricMatrixChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // Other types give null from the as-cast and no dialog opens. Exceptions from fetching
          // or charting are caught and dropped, so a failure shows nothing.
          DoubleSymmetricMatrix matrix = objectProvider.GetObject() as DoubleSymmetricMatrix;
          if (matrix != null)
          {
            windowService.ShowDialog(
              NMathChart.ToChart(matrix));
          }
        }
        catch (Exception)
        {
        }
      }
    }

  }
}
