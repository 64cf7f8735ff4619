/*
 * Debugger visualizer that fetches the inspected object. If the object is a FloatComplexVector, it
 * shows the chart built by NMathChart.ToChart in a modal dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;


namespace CenterSpace.NMath.Visualizers
{
  /// <summary>
  /// Visualizes an FloatComplexVector object as a Microsoft Charts Chart.
  /// </summary>
  public class FloatComplexVectorChartVisualizer : NMathVisualizerBase
  {
    protected override void Show(
      IDialogVisualizerService windowService,
      IVisualizerObjectProvider objectProvider)
    {
      if (objectProvider != null)
      {
        try
        {
          // Any other type yields null from the as-cast and no dialog opens. Exceptions from
          // fetching or charting are caught and dropped without a message.
          FloatComplexVector chart = objectProvider.GetObject() as FloatComplexVector;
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
