/*
 * Debugger visualizer for dense double matrices. Show fetches the inspected object and, if the
 * cast succeeds, hands a DoubleMatrixDataProvider and a fixed title to the base ShowForm.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class DoubleMatrixVisualizer : NMathVisualizerBase
   {
      public DoubleMatrixVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               DoubleMatrix source = objectProvider.GetObject() as DoubleMatrix;

               // A failed cast gives null and nothing is shown; exceptions from fetching or
               // showing are caught and discarded.
               if( source != null )
               {
                  ShowForm( windowService, new DoubleMatrixDataProvider( source ), 
                     "CenterSpace Software NMath DoubleMatrix Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
