/*
 * Tool pane view model for the explain plan, titled by the fenladex_explain_plan translation; it
 * keeps the query tool document passed to its constructor and exposes it read-only as Document.
 */
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class QueryToolExplainPlanViewModel : QueryToolToolPaneViewModel
{
    private readonly QueryToolDocumentViewModel queryToolDocument;

    public QueryToolExplainPlanViewModel(GlobalState owner, ExecutionOptions executionOptions, QueryToolDocumentViewModel document)
        : base(owner, executionOptions, DataContext.Current.Translations.fenladex_explain_plan, true)
    {
        queryToolDocument = document;
    }

    public QueryToolDocumentViewModel Document
    {
        get => queryToolDocument;
    }
}
