using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="DoubleComplexMatrix">DoubleComplexMatrix</see>.
  ///</summary>
  public class DoubleComplexMatrixChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public DoubleComplexMatrixChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // Without a provider the method does nothing.
      if (objectProvider != null) {
        try {
          // Any other type casts to null, so the chart is skipped rather than an exception being
          // raised.
          DoubleComplexMatrix m = objectProvider.GetObject() as DoubleComplexMatrix;
          if (m != null) {
            // Any exception from charting the complex matrix is swallowed below and never reaches
            // the debugger.
            windowService.ShowDialog(NMathChart.ToChart(m));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
