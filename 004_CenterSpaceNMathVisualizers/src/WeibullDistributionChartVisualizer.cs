/*
 * Debugger visualizer that charts a Weibull distribution instead of showing a grid. Show fetches
 * the inspected object and, if it is a WeibullDistribution, builds a chart of its probability
 * density function and shows it as a modal dialog.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using System.Windows.Forms;
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers
{
   public class WeibullDistributionChartVisualizer : NMathVisualizerBase
   {
      public WeibullDistributionChartVisualizer()
      {

      }

      protected override void Show( IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider )
      {
         if( objectProvider != null )
         {
            try
            {
               WeibullDistribution source = objectProvider.GetObject() as WeibullDistribution;

               // Any other object type casts to null and shows nothing; exceptions while fetching,
               // charting or showing are caught and discarded.
               if( source != null )
               {
                  DialogResult theResult = windowService.ShowDialog( NMathStatsChart.ToChart( source,
                     NMathStatsChart.DistributionFunction.PDF, 100 ) );
               }
            }
            catch( Exception )
            {
               
            }
         }
      }
   }
}
