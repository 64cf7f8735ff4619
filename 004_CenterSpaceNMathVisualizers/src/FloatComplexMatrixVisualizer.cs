/*
 * Debugger visualizer for single-precision complex matrices. Show fetches the inspected object,
 * and if it is that matrix type, wraps it in the matching provider and opens the shared dialog
 * with a fixed title.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   
   public class FloatComplexMatrixVisualizer : NMathVisualizerBase
   {
      public FloatComplexMatrixVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               FloatComplexMatrix source = objectProvider.GetObject() as FloatComplexMatrix;

               // An object of another type gives null and no dialog; exceptions from fetching or
               // showing are caught and discarded.
               if( source != null )
               {
                  ShowForm( windowService, 
                     new FloatComplexMatrixDataProvider( source ), 
                     "CenterSpace Software NMath FloatComplexMatrix Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
