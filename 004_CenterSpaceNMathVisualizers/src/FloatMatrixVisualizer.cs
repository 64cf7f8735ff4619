/*
 * Debugger visualizer for dense float matrices. Show fetches the inspected object and, when the
 * cast succeeds, passes a FloatMatrixDataProvider and a fixed title to the base ShowForm.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class FloatMatrixVisualizer : NMathVisualizerBase
   {
      public FloatMatrixVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               FloatMatrix source = objectProvider.GetObject() as FloatMatrix;

               // A failed cast yields null and nothing is shown; exceptions are caught and
               // discarded.
               if( source != null )
               {
                  ShowForm( windowService, new FloatMatrixDataProvider( source ),
                     "CenterSpace Software NMath FloatMatrix Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
