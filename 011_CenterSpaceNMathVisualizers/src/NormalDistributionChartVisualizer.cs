using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="NormalDistribution">NormalDistribution</see>.
  ///</summary>
  public class NormalDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public NormalDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // Without a provider no chart is shown.
      if (objectProvider != null) {
        try {
          // A mismatched type becomes null here, and the chart is skipped rather than throwing.
          NormalDistribution dist = objectProvider.GetObject() as NormalDistribution;
          if (dist != null) {
            // Charting errors are swallowed below, so a failure never interrupts the debugger.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
