using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="LogisticDistribution">LogisticDistribution</see>.
  ///</summary>
  public class LogisticDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public LogisticDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // Without a provider no dialog is shown.
      if (objectProvider != null) {
        try {
          // Any other distribution type becomes null here, so the chart is skipped instead of an
          // exception being thrown.
          LogisticDistribution dist = objectProvider.GetObject() as LogisticDistribution;
          if (dist != null) {
            // Errors while building or showing the chart are swallowed below, leaving the
            // debugging session undisturbed.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
