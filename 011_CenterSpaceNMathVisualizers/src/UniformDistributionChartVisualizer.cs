using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="UniformDistribution">UniformDistribution</see>.
  ///</summary>
  public class UniformDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public UniformDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // Without a provider no dialog is shown.
      if (objectProvider != null) {
        try {
          // Any other type becomes null here, so the chart is skipped instead of an exception
          // being thrown.
          UniformDistribution dist = objectProvider.GetObject() as UniformDistribution;
          if (dist != null) {
            // Errors while building or showing the chart are swallowed below, so the debugger is
            // not disturbed.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
