using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="ChiSquareDistribution">ChiSquareDistribution</see>.
  ///</summary>
  public class ChiSquareDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public ChiSquareDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider leaves nothing to display, so no dialog opens.
      if (objectProvider != null) {
        try {
          // Any other object type becomes null through the as-cast, and the chart is skipped
          // without an exception.
          ChiSquareDistribution dist = objectProvider.GetObject() as ChiSquareDistribution;
          if (dist != null) {
            // Chart construction and display errors are swallowed below, so they never reach the
            // debugger.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
