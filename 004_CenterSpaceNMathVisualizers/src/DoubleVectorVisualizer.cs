/*
 * Debugger visualizer for double vectors. Show fetches the inspected object, and when it casts to
 * a vector, passes a DoubleVectorDataProvider and a fixed title to the base ShowForm, which shows
 * the one-column grid dialog.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Visualizers.DataProviders;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers
{
   
   public class DoubleVectorVisualizer : NMathVisualizerBase
   {
      /// <summary>
      /// Default Constructor
      /// </summary>
      public DoubleVectorVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               DoubleVector source = objectProvider.GetObject() as DoubleVector;

               // A null cast result shows nothing; any exception while fetching or showing is
               // caught and discarded.
               if( source != null )
               {
                  ShowForm( windowService, new DoubleVectorDataProvider( source ),
                     "CenterSpace Software NMath DoubleVector Visualizer" );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
