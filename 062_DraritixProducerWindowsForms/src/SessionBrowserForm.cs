using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The Query Tool's browser of the database's sessions (its database sessions menu): the list of the repository's
    /// database sessions view (DatabaseSessionList) in a window of its own.
    /// </summary>
    public class SessionBrowserForm : ListForm
    {
        public SessionBrowserForm()
            : base(new DatabaseSessionList())
        {
        }

        public SessionBrowserForm(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions, new DatabaseSessionList())
        {
        }

        /// <summary>
        /// Shows the sessions; <paramref name="editor"/> is the editor of the Query Tool that opened the browser.
        /// </summary>
        public void SetDataSource(DraritixScintilla editor)
        {
            SetDataSource();
        }
    }
}
