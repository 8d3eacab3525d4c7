using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The document manager of the newer contract handed to a screen of the older generation, which
  /// takes the control library's document manager: the same tool strip panels and status strip; a
  /// refresh goes to the manager with an owner of its own, as the older screens hold none.
  /// </summary>
  internal sealed class OlderScreenDocumentManager : Draritix.Windows.Forms.IDocumentManager
  {
    private readonly IDocumentManager documentManager;

    public OlderScreenDocumentManager(IDocumentManager documentManager)
    {
      this.documentManager = documentManager;
    }

    public StatusStrip StatusStrip => documentManager.StatusStrip;
    public ToolStripPanel DefaultToolStripPanel => documentManager.DefaultToolStripPanel;
    public ToolStripPanel TopToolStripPanel => documentManager.TopToolStripPanel;
    public ToolStripPanel LeftToolStripPanel => documentManager.LeftToolStripPanel;
    public ToolStripPanel RightToolStripPanel => documentManager.RightToolStripPanel;
    public ToolStripPanel BottomToolStripPanel => documentManager.BottomToolStripPanel;
    public ToolStripContentPanel ToolStripContentPanel => documentManager.ToolStripContentPanel;

    public void RefreshContent()
    {
      GlobalState owner = GlobalState.ForAuto();
      documentManager.RefreshContent(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null));
    }

    /// <summary>
    /// The manager to hand on: null stays null.
    /// </summary>
    public static Draritix.Windows.Forms.IDocumentManager For(IDocumentManager documentManager)
    {
      return documentManager == null ? null : new OlderScreenDocumentManager(documentManager);
    }
  }

  /// <summary>
  /// The control library's document manager handed to a screen that takes the newer contract's:
  /// the same tool strip panels and status strip, and its refresh.
  /// </summary>
  internal sealed class NewerScreenDocumentManager : IDocumentManager
  {
    private readonly Draritix.Windows.Forms.IDocumentManager documentManager;

    public NewerScreenDocumentManager(Draritix.Windows.Forms.IDocumentManager documentManager)
    {
      this.documentManager = documentManager;
    }

    public StatusStrip StatusStrip => documentManager.StatusStrip;
    public ToolStripPanel DefaultToolStripPanel => documentManager.DefaultToolStripPanel;
    public ToolStripPanel TopToolStripPanel => documentManager.TopToolStripPanel;
    public ToolStripPanel LeftToolStripPanel => documentManager.LeftToolStripPanel;
    public ToolStripPanel RightToolStripPanel => documentManager.RightToolStripPanel;
    public ToolStripPanel BottomToolStripPanel => documentManager.BottomToolStripPanel;
    public ToolStripContentPanel ToolStripContentPanel => documentManager.ToolStripContentPanel;

    public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => documentManager.RefreshContent();

    /// <summary>
    /// The manager to hand on: null stays null.
    /// </summary>
    public static IDocumentManager For(Draritix.Windows.Forms.IDocumentManager documentManager)
    {
      return documentManager == null ? null : new NewerScreenDocumentManager(documentManager);
    }
  }
}
