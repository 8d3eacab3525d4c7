namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A pane of the query tool's docking layout: a document or a tool bar (written from IAvalonDockDocument,
/// IAvalonDockToolBar and QueryToolViewModel.ActivePane; none asks a member of the pane itself).
/// </summary>
public interface IAvalonDockPane
{
}
