using Draritix.Windows.Forms;
using System.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Base for editor that interact with a <c cref="IWorkBook">workbook</c>..
  /// </summary>
  public class EditorBase
    : UserControl
    , IDocument
  {
    /// <summary>
    /// The workbook manager managing this user control.
    /// </summary>
    protected IDocumentManager documentManager;

    /// <summary>
    /// Initializes a new instance which can interact with a workbook
    /// and will be embedded in the parent workbook view.
    /// </summary>
    public EditorBase()
    {
    }

    /// <inheritdoc />
    public virtual void Activate()
    {
    }

    /// <inheritdoc />
    public virtual bool Deactivate()
    {
      // By default leaving the editor is always allowed; an override can return false to keep it
      // active.
      return true;
    }

    /// <inheritdoc />
    public virtual void Initialize(IDocumentManager documentManager)
    {
      // The field stays null until Initialize runs, so subclass code that runs earlier must not
      // rely on the manager.
      this.documentManager = documentManager;
    }
  } // EditorBase
}
