using System;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The browser window of the OAuth sign-in (OAuthWindow), as its view model reaches it: the page loads and navigations
    /// it reports, the page's HTML and the scripts run in it.
    /// </summary>
    public interface IOAuthViewModelCallback
    {
        event EventHandler DocumentLoaded;

        event EventHandler<DocumentNavigateEventArgs> DocumentNavigateStart;

        Task<string> GetHtmlContentsAsync(GlobalState owner, ExecutionOptions executionOptions);

        Task<string> ExecuteJavascript(GlobalState owner, ExecutionOptions executionOptions, string script, string msgCode);

        Task ExecuteJavascriptNoResult(GlobalState owner, ExecutionOptions executionOptions, string script, string msgCode);
    }
}
