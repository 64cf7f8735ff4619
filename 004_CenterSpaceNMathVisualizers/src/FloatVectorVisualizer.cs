/*
 * Debugger visualizer for float vectors. Show fetches the inspected object and, when it casts to a
 * FloatVector, hands a FloatVectorDataProvider and a fixed title to the base ShowForm.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;

namespace CenterSpace.NMath.Visualizers
{
   public class FloatVectorVisualizer : NMathVisualizerBase
   {
      public FloatVectorVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               FloatVector source = objectProvider.GetObject() as FloatVector;

               // A null cast result shows nothing; exceptions are caught and discarded.
               if( source != null )
               {
                  ShowForm( windowService, new FloatVectorDataProvider( source ), 
                     "CenterSpace Software NMath FloatVector Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
