using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="DataFrame">DataFrame</see>.
  ///</summary>
  public class DataFrameChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public DataFrameChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view of the data frame.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider leaves the debugger with no dialog and no error.
      if (objectProvider != null) {
        try {
          // The as-cast yields null for any other type, so a mismatched object shows nothing
          // instead of throwing.
          DataFrame df = objectProvider.GetObject() as DataFrame;
          if (df != null) {
            // Chart building and display failures are swallowed by the catch below, so the
            // debugging session keeps running.
            windowService.ShowDialog(NMathStatsChart.ToChart(df));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
