using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="FloatMatrix">FloatMatrix</see>.
  ///</summary>
  public class FloatMatrixChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public FloatMatrixChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider means no chart is shown.
      if (objectProvider != null) {
        try {
          // An object of another type becomes null through the as-cast, which skips the chart
          // without throwing.
          FloatMatrix m = objectProvider.GetObject() as FloatMatrix;
          if (m != null) {
            // Charting failures are caught and dropped below, so the debugging session keeps
            // going.
            windowService.ShowDialog(NMathChart.ToChart(m));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
