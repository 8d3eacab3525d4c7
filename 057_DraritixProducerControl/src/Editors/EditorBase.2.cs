using Draritix.Producer.Windows.Forms;
using System.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Base editor for controls.
  /// </summary>
  public class EditorBase : AdvancedControl, IDocument
  {
    protected IDocumentManager documentManager;

    #region Implementation of IDocument

    /// <summary>
    /// Activates an editor.
    /// </summary>
    public virtual void Activate()
    {
    }

    /// <summary>
    /// Deactivates an editor.
    /// </summary>
    /// <returns>Always true.</returns>
    public virtual bool Deactivate()
    {
      // Returning true lets the editor be deactivated; an override can return false to refuse.
      return true;
    }

    /// <summary>
    /// Initializes the document manager.
    /// </summary>
    /// <param name="documentManager">Document manager.</param>
    public virtual void Initialize(IDocumentManager documentManager)
    {
      // Derived editors read this field after calling the base method, so overrides should call it
      // first.
      this.documentManager = documentManager;
    }

    #endregion
  }
}
