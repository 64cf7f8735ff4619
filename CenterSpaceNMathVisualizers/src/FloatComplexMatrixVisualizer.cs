/*
 * Debugger visualizer: it fetches the inspected object and, if it is a FloatComplexMatrix, shows
 * it via ShowForm through a FloatComplexMatrixDataProvider; a wrong type, a null or a thrown
 * exception ends Show with no window.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class FloatComplexMatrixVisualizer : NMathVisualizerBase
   {
      public FloatComplexMatrixVisualizer()
      {
      }

      protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
      {
         if (objectProvider != null)
         {
            try
            {
               // The as cast gives null for a null object or any type other than
               // FloatComplexMatrix, and the check below then skips ShowForm.
               FloatComplexMatrix matrix = objectProvider.GetObject() as FloatComplexMatrix;

               if (matrix != null)
                  this.ShowForm(windowService, new FloatComplexMatrixDataProvider(matrix), "CenterSpace Software NMath FloatComplexMatrix Visualizer");
            }

            // Swallow any exception
            catch (Exception)
            {
            }
         }
      }
   }
}
