using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="GammaDistribution">GammaDistribution</see>.
  ///</summary>
  public class GammaDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public GammaDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider means no dialog is shown.
      if (objectProvider != null) {
        try {
          // An object of any other type becomes null, so the chart is skipped rather than an
          // invalid cast being thrown.
          GammaDistribution dist = objectProvider.GetObject() as GammaDistribution;
          if (dist != null) {
            // Chart failures are swallowed below, so the debugging session is left undisturbed.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
