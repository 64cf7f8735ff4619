using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Class providing chart visualization fo a <see cref="NegativeBinomialDistribution">NegativeBinomialDistribution</see>.
  ///</summary>
  public class NegativeBinomialDistributionChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public NegativeBinomialDistributionChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // With no provider there is nothing to read, so the dialog is never shown.
      if (objectProvider != null) {
        try {
          // The as-cast returns null for any other distribution type, which skips the chart rather
          // than throwing an exception.
          NegativeBinomialDistribution dist = objectProvider.GetObject() as NegativeBinomialDistribution;
          if (dist != null) {
            // Exceptions from building or showing the chart are swallowed below, so a bad
            // distribution never reaches the debugger.
            windowService.ShowDialog(NMathStatsChart.ToChart(dist));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
