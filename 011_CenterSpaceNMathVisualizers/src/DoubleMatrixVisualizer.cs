using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers {
  ///<summary>
  /// Visualizer for a <see cref="DoubleMatrix">DoubleMatrix</see>.
  ///</summary>
  public class DoubleMatrixVisualizer : NMathVisualizerBase {
    ///<summary>
    /// Default Constructor
    ///</summary>
    public DoubleMatrixVisualizer() : base() { }


    ///<summary>
    /// Overrides the base Show() method to provide a grid view of the matrix.
    ///</summary>
    ///<param name="windowService"></param>
    ///<param name="objectProvider"></param>
    protected override void Show(Microsoft.VisualStudio.DebuggerVisualizers.IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider) {
      // A null provider produces no dialog.
      if (objectProvider != null) {
        try {
          // Any other type becomes null through the as-cast, so the grid is skipped instead of an
          // exception being thrown.
          DoubleMatrix m = objectProvider.GetObject() as DoubleMatrix;
          if (m != null) {
            // The provider supplies cell values to the grid on demand rather than copying every
            // element up front.
            var genericMatrix = new DoubleMatrixDataProvider(m);
            // Exceptions while building or showing the form are swallowed below, so the debugger
            // is unaffected.
            ShowForm(windowService, genericMatrix, "CenterSpace Software NMath DoubleMatrix Visualizer");
          }
        }
        catch (Exception e) {
        }
      }
    }
  }
}
