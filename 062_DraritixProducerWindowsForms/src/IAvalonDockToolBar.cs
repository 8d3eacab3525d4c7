namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A toolbar which can be used in <see cref="AvalonDock"/>.
/// </summary>
public interface IAvalonDockToolBar : IAvalonDockPane
{
    /// <summary>
    /// Get or set the visibility state of the toolbar.
    /// </summary>
    public bool IsVisible { get; set; }

    /// <summary>
    /// The title of the toolbar.
    /// </summary>
    public string Title { get; }
}
