/*
 * Shows the column mapping editor bound to its view model. When closing goes ahead, it reports a
 * positive dialog result, saves the edits through ScrapeChanges and then disposes the model.
 */
using System.ComponentModel;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Interaction logic for MapColumnsTransformationWindow.xaml
/// </summary>
public partial class MapColumnsTransformationWindow : RibbonWindowBase<MapColumnsTransformationViewModel>
{

    public MapColumnsTransformationWindow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        MapColumnsTransformationViewModel model)
        : base(owner, executionOptions, model)
    {
        InitializeComponent();
        DataContext = Model;
    }

    /// <inheritdoc />
    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
        // A close cancelled by the base class keeps the model alive and unsaved.
        if (!e.Cancel)
        {
            DialogResult = true;
            
            Model.ScrapeChanges();
            Model.Dispose();
        }
    }
}
