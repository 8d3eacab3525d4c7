/*
 * Hosts one child control that is built on demand, and passes on the toolbar panels and status
 * strip of the document manager it was initialized with. The creator delegate is stored at
 * construction but only runs in Activate, and only while the control has no children, so repeated
 * activation reuses the first child instead of building another. Initialize must run before the
 * panel properties return anything; until then each of them yields null.
 */
using Draritix.Basics;
using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  public class DocumentControl : AdvancedControl, IDocument
  {
    private Func<Control> _creator;

    public DocumentControl(Func<Control> creator)
    {
      this._creator = creator;
    }

    /// <summary>
    /// Builds the wrapped control lazily; if the creator is null or returns null, nothing is added
    /// and the next Activate tries again.
    /// </summary>
    public void Activate()
    {
      if (this.Controls.Count == 0 && this._creator != null)
      {
        Control wrappedControl = this._creator();
        if (wrappedControl != null)
        {
          wrappedControl.Dock = DockStyle.Fill;
          this.Controls.Add(wrappedControl);
        }
      }
    }

    /// <summary>
    /// Always allows deactivation and tears nothing down, so the child is kept for the next
    /// Activate.
    /// </summary>
    public bool Deactivate()
    {
      return true;
    }

    public void Initialize(IDocumentManager documentManager)
    {
      this.DocumentManager = documentManager;
    }


    public IDocumentManager DocumentManager { get; private set; }
    /// <summary>
    /// Returning false stops the designer from serializing DocumentManager, which only Initialize
    /// sets, at run time.
    /// </summary>
    public bool ShouldSerializeDocumentManager()
    {
      return false;
    }

    #region Overrides

    public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
    {
    }

    #endregion

    #region Internal

    public ToolStripPanel BottomToolStripPanel
    {
      get
      {
        if (DocumentManager != null)
          return DocumentManager.BottomToolStripPanel;

        return null;
      }
    }

    public ToolStripPanel DefaultToolStripPanel
    {
      get
      {
        if (DocumentManager != null)
          return DocumentManager.DefaultToolStripPanel;

        return null;
      }
    }

    public ToolStripPanel LeftToolStripPanel
    {
      get
      {
        if (DocumentManager != null)
          return DocumentManager.LeftToolStripPanel;

        return null;
      }
    }

    public ToolStripPanel RightToolStripPanel
    {
      get
      {
        if (DocumentManager != null)
          return DocumentManager.RightToolStripPanel;

        return null;
      }
    }

    public StatusStrip StatusStrip
    {
      get
      {
        if (DocumentManager != null)
          return DocumentManager.StatusStrip;

        return null;
      }
    }

    public ToolStripContentPanel ToolStripContentPanel
    {
      get
      {
        if (DocumentManager != null)
          return DocumentManager.ToolStripContentPanel;

        return null;
      }
    }

    public ToolStripPanel TopToolStripPanel
    {
      get
      {
        if (DocumentManager != null)
          return DocumentManager.TopToolStripPanel;

        return null;
      }
    }

    #endregion
  }
}
