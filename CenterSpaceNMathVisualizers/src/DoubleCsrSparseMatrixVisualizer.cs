/*
 * Debugger visualizer: it fetches the inspected object and, when it is a DoubleCsrSparseMatrix,
 * passes it to ShowForm through a DoubleCsrSparseMatrixDataProvider; a wrong type, a null or any
 * exception ends Show with no window.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class DoubleCsrSparseMatrixVisualizer : NMathVisualizerBase
   {
      public DoubleCsrSparseMatrixVisualizer()
      {
      }

      protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
      {
         if (objectProvider != null)
         {
            try
            {
               // The as cast gives null when the object is missing or is not a
               // DoubleCsrSparseMatrix.
               DoubleCsrSparseMatrix matrix = objectProvider.GetObject() as DoubleCsrSparseMatrix;

               // Object.Equals(matrix, null) is true only when matrix is a null reference, and it
               // runs no == operator the matrix type may overload.
               if (!Object.Equals(matrix, null))
                  this.ShowForm(windowService, new DoubleCsrSparseMatrixDataProvider(matrix), "CenterSpace Software NMath DoubleCsrSparseMatrix Visualizer");
            }

            // Swallow any exception
            catch (Exception)
            {
            }
         }
      }
   }
}
