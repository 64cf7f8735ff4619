/*
 * Debugger visualizer: it fetches the inspected object and, if it is a FloatVector, shows it
 * through ShowForm with a FloatVectorDataProvider and a fixed title; anything else shows nothing.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class FloatVectorVisualizer : NMathVisualizerBase
   {
      public FloatVectorVisualizer()
      {
      }

      protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
      {
         // A null provider means nothing can be fetched, so Show returns quietly.
         if (objectProvider != null)
         {
            try
            {
               // The as cast returns null for other types, so mismatched objects skip the form
               // instead of throwing.
               FloatVector vector = objectProvider.GetObject() as FloatVector;

               if (vector != null)
                  this.ShowForm(windowService, new FloatVectorDataProvider(vector), "CenterSpace Software NMath FloatVector Visualizer");
            }

            // Swallow any exception
            catch (Exception)
            {
            }
         }
      }
   }
}
