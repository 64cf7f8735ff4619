using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="GeometricDistribution">GeometricDistribution</see>.
  ///</summary>
  public class GeometricDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public GeometricDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // With no provider there is nothing to show, so no dialog opens.
      if (objectProvider != null) {
        try {
          // Any other distribution type yields null here, which skips the chart instead of
          // throwing.
          GeometricDistribution dist = objectProvider.GetObject() as GeometricDistribution;
          if (dist != null) {
            // Errors while building or showing the chart are caught and dropped below, so they
            // never reach the debugger.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
