using System;

using Microsoft.VisualStudio.DebuggerVisualizers;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Visualizer for a <see cref="DoubleComplexMatrix">DoubleComplexMatrix</see>.
  ///</summary>
  public class DoubleComplexMatrixVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public DoubleComplexMatrixVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a grid view of the matrix.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // Without a provider nothing is shown; the method returns quietly.
      if (objectProvider != null) {
        try {
          // The as-cast yields null for a different type, which skips the grid rather than raising
          // an invalid cast.
          DoubleComplexMatrix m = objectProvider.GetObject() as DoubleComplexMatrix;
          if (m != null) {
            // The provider wraps the matrix so the grid can ask for cells on demand instead of
            // copying every element up front.
            var genericMatrix = new DoubleComplexMatrixDataProvider(m);
            // Any exception while building or showing the form is swallowed below, leaving the
            // debugger unaffected.
            ShowForm(windowService, genericMatrix, "CenterSpace Software NMath DoubleComplexMatrix Visualizer");
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
