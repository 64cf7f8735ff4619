using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Gerneric visualizer for an <see cref="DoubleVector">DoubleVector</see>.
  ///</summary>
  public class DoubleVectorVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public DoubleVectorVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a grid view of the vector.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider results in no form being shown.
      if (objectProvider != null) {
        try {
          // Any other type casts to null here, so the grid is skipped instead of throwing.
          DoubleVector a = objectProvider.GetObject() as DoubleVector;
          if (a != null) {
            // The provider serves values to the grid on demand rather than copying the whole
            // vector first.
            var genericArray = new DoubleVectorDataProvider(a);
            // Exceptions while building or showing the form are swallowed below, so they never
            // reach the debugger.
            ShowForm(windowService, genericArray, "CenterSpace Software NMath DoubleVector Visualizer");
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
