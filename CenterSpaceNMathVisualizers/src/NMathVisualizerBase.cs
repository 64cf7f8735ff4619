using Microsoft.VisualStudio.DebuggerVisualizers;
using System;
using CenterSpace.NMath.Visualizers.Forms;
using CenterSpace.NMath.Visualizers.DataProviders;
using CenterSpace.NMath.Core;

namespace NMathVisualizers.Attributes
{
    /// <summary>
    /// This is to fix the "Cannot find assembly.Info.cs" build error.
    /// </summary>
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str) { }
    }
}

namespace CenterSpace.NMath.Visualizers
{
    /// <summary>
    /// Base for every visualizer in this assembly; derived classes override Show and either pass
    /// the object's chart form straight to the dialog service or hand a data provider to ShowForm.
    /// </summary>
    public abstract class NMathVisualizerBase : DialogDebuggerVisualizer
    {
        /// <summary>
        /// Runs once per AppDomain, before the first visualizer is created, so the library settings
        /// below are in place before any NMath object is charted.
        /// </summary>
        static NMathVisualizerBase()
        {
            // Setting an environment variable to null or empty string is the
            // same as deleting the environment variable; however, it 
            // won't be deleted if it was set at the level of the machine or user.
            // So in that case, the following line will do nothing.
            Environment.SetEnvironmentVariable("NMATH_LOG_LOCATION", null);
            // Also clears the location in the library configuration, since the variable may
            // outlive the call above if it was set for the machine or user.
            NMathConfiguration.LogLocation = null;
            // Applied once here so that each derived visualizer can call into the library without
            // setting a key itself.
            NMathConfiguration.LicenseKey =
                 "YOUR-LICENSE-KEY";
        }

        protected NMathVisualizerBase() { }

        #region Protected members

        /// <summary>
        /// Shows a grid form for the given data; a null provider shows nothing, which keeps the
        /// silent no-op behaviour of the visualizers.
        /// </summary>
        protected void ShowForm(IDialogVisualizerService windowService,
          INMathDataProvider data, string title)
        {
            if (data == null) return;
            var frm = new DataForm(data, title);
            windowService.ShowDialog(frm);
        }

        #endregion

    }
}
