/*
 * Presents a DoubleCsrSparseMatrix in a form: Show fetches the debugged object, and if it is that
 * matrix type, wraps it in a DoubleCsrSparseMatrixDataProvider. The base class's ShowForm then
 * opens it with a matching title.
 */
using System;
using CenterSpace.NMath.Visualizers.DataProviders;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Matrix;

namespace CenterSpace.NMath.Visualizers
{
    public class DoubleCsrSparseMatrixVisualizer : NMathVisualizerBase
    {
        public DoubleCsrSparseMatrixVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                try
                {
                    var sparseMatrix = objectProvider.GetObject() as DoubleCsrSparseMatrix;
                    // Static object.Equals is true only for a null reference, so any == overload
                    // on the matrix type does not affect this check.
                    if (!object.Equals(sparseMatrix, null))
                    {
                        ShowForm(windowService,
                        new DoubleCsrSparseMatrixDataProvider(sparseMatrix),
                          "CenterSpace Software NMath DoubleCsrSparseMatrix Visualizer");
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
