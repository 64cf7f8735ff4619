/*
 * Debugger visualizer for symmetric double matrices. Show fetches the inspected object, wraps a
 * successfully cast matrix in its data provider, and opens the shared dialog with a fixed title.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class DoubleSymmetricMatrixVisualizer : NMathVisualizerBase
   {
      public DoubleSymmetricMatrixVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               DoubleSymmetricMatrix source = objectProvider.GetObject() as DoubleSymmetricMatrix;

               // Any other object type yields null and no dialog; exceptions while fetching or
               // showing are caught and discarded.
               if( source != null )
               {
                  ShowForm( windowService, new DoubleSymmetricMatrixDataProvider( source ),
                     "CenterSpace Software NMath DoubleSymmetricMatrix Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
