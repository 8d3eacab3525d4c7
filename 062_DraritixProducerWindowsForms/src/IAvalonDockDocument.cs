namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A document - not being a toolbar - which can be used in <see cref="AvalonDock"/>.
/// </summary>
public interface IAvalonDockDocument : IAvalonDockPane
{
    /// <summary>
    /// The title of the document; will be using in the a tab header.
    /// </summary>
    public string Title { get; }
}
