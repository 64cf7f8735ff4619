// Stand-in for the debugger's visualizer host API (Microsoft.VisualStudio.DebuggerVisualizers):
// the members the visualizers call, and a development host that shows one visualizer for an
// object in this process, as the debugger would for an object of the program being debugged.
using System;
using System.Windows.Forms;

namespace Microsoft.VisualStudio.DebuggerVisualizers
{
    /// <summary>The window service the host hands a visualizer to show its UI modally.</summary>
    public interface IDialogVisualizerService
    {
        DialogResult ShowDialog(Form form);
        DialogResult ShowDialog(Control control);
    }

    /// <summary>Gives a visualizer the object being looked at.</summary>
    public interface IVisualizerObjectProvider
    {
        object GetObject();
    }

    /// <summary>Base of a visualizer that shows a dialog.</summary>
    public abstract class DialogDebuggerVisualizer
    {
        protected DialogDebuggerVisualizer() { }

        protected abstract void Show(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider);

        internal void ShowFromHost(IDialogVisualizerService windowService, IVisualizerObjectProvider objectProvider)
        {
            Show(windowService, objectProvider);
        }
    }

    /// <summary>Shows one visualizer of the given type for an object, without a debugger.</summary>
    public class VisualizerDevelopmentHost
    {
        readonly object target_;
        readonly Type visualizer_;

        public VisualizerDevelopmentHost(object objectToVisualize, Type visualizer)
        {
            target_ = objectToVisualize;
            visualizer_ = visualizer;
        }

        public void ShowVisualizer()
        {
            var visualizer = (DialogDebuggerVisualizer)Activator.CreateInstance(visualizer_);
            visualizer.ShowFromHost(new DialogService(), new ObjectProvider(target_));
        }

        class ObjectProvider : IVisualizerObjectProvider
        {
            readonly object target_;
            public ObjectProvider(object target) { target_ = target; }
            public object GetObject() { return target_; }
        }

        class DialogService : IDialogVisualizerService
        {
            public DialogResult ShowDialog(Form form) { return form.ShowDialog(); }

            public DialogResult ShowDialog(Control control)
            {
                using (var form = new Form { Text = control.Text, ClientSize = control.Size })
                {
                    control.Dock = DockStyle.Fill;
                    form.Controls.Add(control);
                    return form.ShowDialog();
                }
            }
        }
    }
}
