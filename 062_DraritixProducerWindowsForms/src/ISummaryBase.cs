/*
 * Contract for a summary screen. It is bound to a document manager, shows an entity and a data
 * item through a factory and function code, and exposes its tool strip panels, status strip and
 * tab control. Detail and list tabs are added by type. Activate, Deactivate and IsActivated track
 * focus, and RefreshContent reloads it.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface ISummaryBase
  {
    void Activate();

    System.Windows.Forms.ToolStripPanel BottomToolStripPanel { get; }

    System.Object DataItem { get; }

    bool Deactivate();

    System.Windows.Forms.ToolStripPanel DefaultToolStripPanel { get; }

    Draritix.Data.IEntity Entity { get; }

    Draritix.Data.IFactory Factory { get; }

    string FunctionCode { get; }

    /// <summary>
    /// Returns the columns shown when no other field set has been chosen.
    /// </summary>
    Draritix.Data.DatabaseColumnList GetDefaultFields();

    void Initialize(Draritix.Producer.Windows.Forms.IDocumentManager documentManager);

    System.Windows.Forms.ToolStripPanel LeftToolStripPanel { get; }

    void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    System.Windows.Forms.ToolStripPanel RightToolStripPanel { get; }

    System.Windows.Forms.StatusStrip StatusStrip { get; }

    System.Windows.Forms.TabControl TabControl { get; }

    System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel { get; }

    System.Windows.Forms.ToolStripPanel TopToolStripPanel { get; }

    /// <summary>
    /// The tab type is given as a generic argument constrained to IDetailsBase. checkTabShow
    /// defaults to null, so a caller can add the tab without supplying a visibility check.
    /// </summary>
    void AddDetailsBase<T>(Draritix.Producer.Windows.Forms.CheckTabShowEventHandler checkTabShow = null) where T : Draritix.Producer.Windows.Forms.IDetailsBase;

    /// <summary>
    /// Works like AddDetailsBase, but the type is constrained to IListBase.
    /// </summary>
    void AddListBase<T>(Draritix.Producer.Windows.Forms.CheckTabShowEventHandler checkTabShow = null) where T : Draritix.Producer.Windows.Forms.IListBase;

    bool IsActivated { get; }

    /// <summary>
    /// This flag is writable, unlike the other state here, so a host can force the open-self button
    /// to appear.
    /// </summary>
    bool AlwaysShowOpenSelfButton { get; set; }
  }
}
