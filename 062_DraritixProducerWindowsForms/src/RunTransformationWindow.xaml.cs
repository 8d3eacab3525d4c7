/*
 * Dialog window for running a transformation; it is bound to its view model and disposes that
 * model when it closes.
 */
using Draritix.Basics;
using System.ComponentModel;

namespace Draritix.Producer.Windows.Forms;

public partial class RunTransformationWindow : RibbonWindowBase<RunTransformationViewModel>
{
    public RunTransformationWindow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        RunTransformationViewModel model) : base(owner, executionOptions, model)
    {
        InitializeComponent();
        DataContext = Model;
    }

    /// <inheritdoc />
    protected override void OnClosing(CancelEventArgs e)
    {
        // The base call runs first so its handlers may cancel; only an uncancelled close sets a
        // true result and disposes the model.
        base.OnClosing(e);

        if (!e.Cancel)
        {
            DialogResult = true;
            Model?.Dispose();
        }
    }
    
}
