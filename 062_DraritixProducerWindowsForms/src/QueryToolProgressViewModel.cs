using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Shows the progress.
    /// </summary>
    public class QueryToolProgressViewModel : QueryToolToolPaneViewModel
    {
        /// <summary>
        /// Fixed at construction, so the pane stays bound to the one document it was created for.
        /// </summary>
        private readonly QueryToolDocumentViewModel _document;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options for the query tool.</param>
        /// <param name="document">Document belonging to this view model.</param>
        public QueryToolProgressViewModel(GlobalState owner, ExecutionOptions executionOptions, QueryToolDocumentViewModel document)
            : base(owner, executionOptions, DataContext.Current.Translations.fenladex_progress, true)
        {
            // Key under which this pane's settings are stored; changing it parts the pane from
            // settings already saved under "Progress".
            SettingsKey = "Progress";
            // Stored as given; a null document is not rejected here and would surface only through
            // Document.
            _document = document;
        }

        /// <summary>
        /// Document to which this pane is applied.
        /// </summary>
        public QueryToolDocumentViewModel Document
        {
            get
            {
                return _document;
            }
        }
    }
}
