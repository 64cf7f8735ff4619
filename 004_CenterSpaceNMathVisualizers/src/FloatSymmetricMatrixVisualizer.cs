/*
 * Debugger visualizer for symmetric float matrices. Show fetches the inspected object, wraps a
 * successfully cast matrix in FloatSymmetricMatrixDataProvider, and opens the shared dialog with a
 * fixed title.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class FloatSymmetricMatrixVisualizer : NMathVisualizerBase
   {
      public FloatSymmetricMatrixVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               FloatSymmetricMatrix source = objectProvider.GetObject() as FloatSymmetricMatrix;

               // Any other object type yields null and no dialog; exceptions while fetching or
               // showing are caught and discarded.
               if( source != null )
               {
                  ShowForm( windowService, new FloatSymmetricMatrixDataProvider( source ),
                     "CenterSpace Software NMath FloatSymmetricMatrix Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
