/*
 * Contract for a source code editor hosted in a window. It exposes its File, Edit and Editor menus
 * and its editor control, and has two Initialize overloads that differ only in the kind of manager
 * they attach to. Activate and Deactivate switch it in and out of focus.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface ISourceCodeEditorBase
  {
    System.Windows.Forms.ToolStripMenuItem FileMenu { get; }
    System.Windows.Forms.ToolStripMenuItem EditMenu { get; }
    System.Windows.Forms.ToolStripMenuItem EditorMenu { get; }
    DraritixScintilla Editor { get; }

    /// <summary>
    /// This overload attaches the editor to a source code editor manager, which supplies the tool
    /// strip panels.
    /// </summary>
    void Initialize(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Producer.Windows.Forms.ISourceCodeEditorManager sourceCodeEditorManager);

    /// <summary>
    /// This overload attaches the editor to a general document manager instead.
    /// </summary>
    void Initialize(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Producer.Windows.Forms.IDocumentManager documentManager);

    void Activate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    /// <summary>
    /// Returns bool, so a caller can see whether deactivation went ahead.
    /// </summary>
    bool Deactivate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);
  }
}
