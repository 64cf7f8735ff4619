/*
 * Debugger visualizer for a WeibullDistribution: unlike the matrix and vector visualizers it
 * bypasses ShowForm and opens a chart of the distribution's PDF built by NMathStatsChart as a
 * modal dialog through the debugger's window service.
 */
using System;
using CenterSpace.NMath.Stats;
using Microsoft.VisualStudio.DebuggerVisualizers;
using System.Windows.Forms;
using CenterSpace.NMath.Charting.Microsoft;

namespace CenterSpace.NMath.Visualizers
{
   public class WeibullDistributionChartVisualizer : NMathVisualizerBase
   {
      public WeibullDistributionChartVisualizer()
      {
      }

      protected override void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
      {
         if (objectProvider != null)
         {
            try
            {
               // The as cast yields null for a null object or any other type, so only a real
               // WeibullDistribution gets charted.
               WeibullDistribution weibull = objectProvider.GetObject() as WeibullDistribution;

               if (weibull != null)
               {
                  // ToChart gets the PDF selector and the literal 100 as given, and any failure
                  // while building or showing the chart falls to the empty catch, so no dialog
                  // appears.
                  windowService.ShowDialog(NMathStatsChart.ToChart(weibull, NMathStatsChart.DistributionFunction.PDF, 100));
               }
            }
            // Swallow any exception
            catch (Exception)
            {
            }

         }
      }
   }
}
