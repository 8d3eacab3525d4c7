/*
 * Contract for a summary form that is also a document manager. It holds an entity item with one or
 * two data items, a title with a change event, a small icon and keywords. It can select a tab by
 * function code and show itself.
 */
namespace Draritix.Producer.Windows.Forms
{
  public interface ISummaryBaseForm : Draritix.Producer.Windows.Forms.IDocumentManager
  {
    Draritix.Data.IFactory Factory { get; }

    string FunctionCode { get; }

    /// <summary>
    /// The icon is computed with the owner and options, so it can vary with the program state.
    /// </summary>
    System.Drawing.Image GetIconSmall(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions);

    bool IsEditControl { get; }

    Draritix.Data.IEntity Item { get; }

    System.Object DataItem { get; set; }

    System.Object DataItem2 { get; }

    string Title { get; }

    event Draritix.Producer.Windows.Forms.TitleChangedEventHandler TitleChanged;

    /// <summary>
    /// dataItem defaults to null, so the entity alone can be set as the source.
    /// </summary>
    void SetDataSource(Draritix.Data.IEntity entity, System.Object dataItem = null);

    /// <summary>
    /// Returns bool, so callers learn whether a tab matching that function code was selected.
    /// </summary>
    bool SelectTab(string functionCode);

    void Show();

    System.Collections.Generic.List<string> GetKeywords(Draritix.Basics.ExecutionOptions executionOptions);
  }
}
