/*
 * Shows a run-script view model in a ribbon window, binding it for display and disposing it only
 * once closing actually goes ahead.
 */
using Draritix.Basics;
using System.ComponentModel;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for RunScriptWindow.xaml
    /// </summary>
    public partial class RunScriptWindow : RibbonWindowBase<RunScriptViewModel>
    {
        public RunScriptWindow(GlobalState owner, ExecutionOptions executionOptions, RunScriptViewModel model) : base(owner, executionOptions, model)
        {
            InitializeComponent();

            DataContext = model;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closing handlers run by the base call may cancel, so disposal waits until the window
            // will really close.
            if (!e.Cancel)
            {
                Model?.Dispose();
            }
        }
    }
}
