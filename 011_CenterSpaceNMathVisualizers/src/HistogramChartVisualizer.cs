using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Chart visualizer for a <see cref="Histogram">Histogram</see>.
  ///</summary>
  public class HistogramChartVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public HistogramChartVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a chart view.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider produces no dialog and no error.
      if (objectProvider != null) {
        try {
          // An object of another type becomes null here, so nothing is drawn and no cast exception
          // is thrown.
          Histogram h = objectProvider.GetObject() as Histogram;
          if (h != null) {
            // Any failure while charting the histogram is swallowed below, keeping the debugger
            // running.
            windowService.ShowDialog(NMathChart.ToChart(h));
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
