using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="DoubleMatrix">DoubleMatrix</see>.
  ///</summary>
  public class DoubleMatrixChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public DoubleMatrixChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view of the matrix.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider means no dialog is shown and no error is reported.
      if (objectProvider != null) {
        try {
          // Any other type turns into null here, so the chart is skipped instead of an invalid
          // cast being thrown.
          DoubleMatrix m = objectProvider.GetObject() as DoubleMatrix;
          if (m != null) {
            // Failures in chart construction are caught and dropped below, so a bad matrix cannot
            // break the debugging session.
            windowService.ShowDialog(NMathChart.ToChart(m));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
