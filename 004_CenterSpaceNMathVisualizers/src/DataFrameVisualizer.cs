/*
 * Shows a DataFrame in a form rather than a chart: after confirming the debugged object is a
 * DataFrame, Show wraps it in a DataFrameDataProvider and lets the base class's ShowForm open it
 * with a fixed window title.
 */
using System;
using Microsoft.VisualStudio.DebuggerVisualizers;
using CenterSpace.NMath.Visualizers.DataProviders;
using CenterSpace.NMath.Stats;

namespace CenterSpace.NMath.Visualizers
{
    public class DataFrameVisualizer : NMathVisualizerBase
    {
        public DataFrameVisualizer()
        {
        }

        protected override void Show(IDialogVisualizerService windowService,
          IVisualizerObjectProvider objectProvider)
        {
            if (objectProvider != null)
            {
                // Any exception is caught and ignored, so errors produce no window.
                try
                {
                    var dataFrame = objectProvider.GetObject() as DataFrame;
                    if (dataFrame != null)
                    {
                        ShowForm(windowService,
                          new DataFrameDataProvider((DataFrame)dataFrame),
                          "CenterSpace Software NMath DataFrame Visualizer");
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
