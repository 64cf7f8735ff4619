using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="FloatVector">FloatVector</see>.
  ///</summary>
  public class FloatVectorChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public FloatVectorChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider means no chart is shown.
      if (objectProvider != null) {
        try {
          // A mismatched type casts to null, so the chart is skipped rather than an exception
          // being thrown.
          FloatVector v = objectProvider.GetObject() as FloatVector;
          if (v != null) {
            // Exceptions from building or showing the chart are swallowed below and never reach
            // the debugger.
            windowService.ShowDialog(NMathChart.ToChart(v));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
