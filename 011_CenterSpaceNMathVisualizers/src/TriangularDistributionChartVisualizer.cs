using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="TriangularDistribution">TriangularDistribution</see>.
  ///</summary>
  public class TriangularDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public TriangularDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider leaves nothing to display.
      if (objectProvider != null) {
        try {
          // Any other distribution type casts to null, which skips the chart without an exception.
          TriangularDistribution dist = objectProvider.GetObject() as TriangularDistribution;
          if (dist != null) {
            // Exceptions from building or showing the chart are caught and ignored below.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
