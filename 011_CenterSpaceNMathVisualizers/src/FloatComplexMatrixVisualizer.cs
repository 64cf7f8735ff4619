using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Visualizer for a <see cref="FloatComplexMatrix">FloatComplexMatrix</see>.
  ///</summary>
  public class FloatComplexMatrixVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public FloatComplexMatrixVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a grid view of the matrix.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider results in no form being shown and no error.
      if (objectProvider != null) {
        try {
          // The as-cast yields null for any other type, so the grid is skipped instead of
          // throwing.
          FloatComplexMatrix m = objectProvider.GetObject() as FloatComplexMatrix;
          if (m != null) {
            // The provider formats each cell when the grid asks for it, rather than copying the
            // whole matrix first.
            var genericMatrix = new FloatComplexMatrixDataProvider(m);
            // Failures while building or showing the form are swallowed below, so the debugger
            // keeps running.
            ShowForm(windowService, genericMatrix, "CenterSpace Software NMath FloatComplexMatrix Visualizer");
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
