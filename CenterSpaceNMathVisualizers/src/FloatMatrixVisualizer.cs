/*
 * Debugger visualizer: it fetches the inspected object and, if it is a FloatMatrix, shows it
 * through ShowForm with a FloatMatrixDataProvider and a fixed title; anything else shows nothing.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class FloatMatrixVisualizer : NMathVisualizerBase
   {
      public FloatMatrixVisualizer()
      {
      }

      protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
      {
         // Without a provider there is no object to read, so no window opens.
         if (objectProvider != null)
         {
            try
            {
               // The as cast returns null for other types, so a mismatched object is skipped
               // rather than raising InvalidCastException.
               FloatMatrix matrix = objectProvider.GetObject() as FloatMatrix;

               if (matrix != null)
                  this.ShowForm(windowService, new FloatMatrixDataProvider(matrix), "CenterSpace Software NMath FloatMatrix Visualizer");
            }

            // Swallow any exception
            catch (Exception)
            {
            }
         }
      }
   }
}
