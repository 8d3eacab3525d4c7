/*
 * Contract for a host that gives editors its tool strip panels: a default panel, one per edge, and
 * a content panel. RefreshContent redraws the host with the owner and options pair.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface ISourceCodeEditorManager
  {
    System.Windows.Forms.ToolStripPanel DefaultToolStripPanel { get; }

    System.Windows.Forms.ToolStripPanel TopToolStripPanel { get; }

    System.Windows.Forms.ToolStripPanel LeftToolStripPanel { get; }

    System.Windows.Forms.ToolStripPanel RightToolStripPanel { get; }

    System.Windows.Forms.ToolStripPanel BottomToolStripPanel { get; }

    System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel { get; }

    void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);
  }
}
