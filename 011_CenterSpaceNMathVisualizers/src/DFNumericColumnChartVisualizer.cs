using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="DFNumericColumn">DFNumericColumn</see>.
  ///</summary>
  public class DFNumericColumnChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public DFNumericColumnChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // Without a provider the method returns without showing anything.
      if (objectProvider != null) {
        try {
          // A column of any other type yields null here, which skips the chart instead of
          // throwing.
          DFNumericColumn nc = objectProvider.GetObject() as DFNumericColumn;
          if (nc != null) {
            // Charting errors are caught and ignored below, so a bad column never interrupts the
            // debugging session.
            windowService.ShowDialog(NMathStatsChart.ToChart(nc));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
