/*
 * Debugger visualizer for double complex matrices. Show fetches the inspected object, and if it is
 * that matrix type, wraps it in the matching data provider and opens the shared dialog with a
 * fixed title.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class DoubleComplexMatrixVisualizer : NMathVisualizerBase
   {
      public DoubleComplexMatrixVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               DoubleComplexMatrix source = objectProvider.GetObject() as DoubleComplexMatrix;

               // An object of another type casts to null and shows nothing; any exception while
               // fetching or showing is caught and discarded.
               if( source != null )
               {
                  ShowForm( windowService, 
                     new DoubleComplexMatrixDataProvider( source ),
                     "CenterSpace Software NMath DoubleComplexMatrix Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
