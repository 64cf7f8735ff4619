using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="GoodnessOfFit">GoodnessOfFit</see>.
  ///</summary>
  public class GoodnessOfFitChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public GoodnessOfFitChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // Without a provider the method returns without showing anything.
      if (objectProvider != null) {
        try {
          // Any other type becomes null through the as-cast, which skips the chart without an
          // exception.
          GoodnessOfFit gof = objectProvider.GetObject() as GoodnessOfFit;
          if (gof != null) {
            // Errors while charting the fit test are caught and ignored below, so the debugger
            // keeps running.
            windowService.ShowDialog(NMathStatsChart.ToChart(gof));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
