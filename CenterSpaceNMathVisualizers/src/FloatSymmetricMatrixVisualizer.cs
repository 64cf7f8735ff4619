/*
 * Debugger visualizer: it fetches the inspected object and, if it is a FloatSymmetricMatrix, shows
 * it via ShowForm through a FloatSymmetricMatrixDataProvider; a wrong type, a null or a thrown
 * exception leaves the debugger with no window.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class FloatSymmetricMatrixVisualizer : NMathVisualizerBase
   {
      public FloatSymmetricMatrixVisualizer()
      {
      }

      protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
      {
         if (objectProvider != null)
         {
            try
            {
               // The as cast yields null for a null object or any type other than
               // FloatSymmetricMatrix, and the check below then skips ShowForm.
               FloatSymmetricMatrix matrix = objectProvider.GetObject() as FloatSymmetricMatrix;

               if (matrix != null)
                  this.ShowForm(windowService, new FloatSymmetricMatrixDataProvider(matrix), "CenterSpace Software NMath FloatSymmetricMatrix Visualizer");
            }

            // Swallow any exception
            catch (Exception)
            {
            }
         }
      }
   }
}
