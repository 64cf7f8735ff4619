/*
 * Debugger visualizer: it fetches the inspected object and, if it is a DoubleVector, shows it
 * through ShowForm with a DoubleVectorDataProvider and a fixed title; anything else shows nothing.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class DoubleVectorVisualizer : NMathVisualizerBase
   {
      public DoubleVectorVisualizer()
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
               DoubleVector vector = objectProvider.GetObject() as DoubleVector;

               if (vector != null)
                  this.ShowForm(windowService, new DoubleVectorDataProvider(vector), "CenterSpace Software NMath DoubleVector Visualizer");
            }

            // Swallow any exception
            catch (Exception)
            {
            }
         }
      }
   }
}
