/*
 * Common base for the grid debugger visualizers. A static constructor configures the library once
 * before any visualizer is created, and ShowForm wraps a data provider in a DataForm and shows it
 * modally through the debugger's dialog service.
 */
using System.Windows.Forms;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Visualizers.DataProviders;
using CenterSpace.NMath.Visualizers.Forms;
using System;

namespace CenterSpace.NMath.Visualizers
{
   public abstract class NMathVisualizerBase : DialogDebuggerVisualizer
   {

      /// <summary>
      /// Clears the log location in both the environment variable and the configuration, and sets
      /// the license key, before the first instance exists.
      /// </summary>
      static NMathVisualizerBase()
      {
         Environment.SetEnvironmentVariable( "NMATH_LOG_LOCATION", null );
         NMathConfiguration.LogLocation = null;
         NMathConfiguration.LicenseKey = "YOUR-LICENSE-KEY";

      }

      protected NMathVisualizerBase()
      {

      }

      protected void ShowForm( IDialogVisualizerService windowService, INMathDataProvider data, string title )
      {
         // A null provider opens no dialog.
         if( data != null )
         {
            DataForm form = new DataForm( data , title );

            windowService.ShowDialog( form );
         }
      }
   }

}
