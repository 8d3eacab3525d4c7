/*
 * Shows an OAuth page in a WebView2 control and lets the view model drive and watch it through
 * IOAuthViewModelCallback. The browser's Source is bound two-way to Model.Url. Navigation start
 * and completion are re-raised as DocumentNavigateStart and DocumentLoaded, and the model can read
 * the page body or run scripts, whose JSON results are decoded to strings. Closing disposes the
 * browser and unregisters the window from the model.
 */
using Draritix.Basics;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Threading.Tasks;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for OAuthWindow.xaml.
    /// </summary>
    public partial class OAuthWindow: ApplicationWindowBase<OAuthViewModel>, IOAuthViewModelCallback
    {
        #region Constructors

        /// <summary>
        /// Allows a window to display an OAuth page, via a WebView2 browser control.
        /// </summary>
        /// <param name="parentGlobalState">The owner under which the new window is instantiated.</param>
        /// <param name="executionOptions">Options influencing the execution of a function, table source or table partition.</param>
        /// <param name="model">Associated view model.</param>
        public OAuthWindow(GlobalState parentGlobalState, ExecutionOptions executionOptions, OAuthViewModel model)
            : base (parentGlobalState, executionOptions, model)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                "Instantiate OAuth window for provider " + model.ProviderName +
                " and title " + model.Title +
                ".", msgCode: "itgenoam067");

            // Registers this window as the model's callback before the browser exists; OnClosed
            // undoes this by passing null.
            Model.RegisterWindowEventHandlers(owner, executionOptions, this);

            InitializeComponent();

            Name = "WPF_OAuth";

            // Must follow InitializeComponent, because the browser is added to
            // OAuthVisualContainer, which the XAML creates.
            InitializeBrowser();
        }

        private void InitializeBrowser()
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                "Initialize WebView2 browser with user data folder '" + Model.UserDataFolder +
                "'.", msgCode: "itgenoam068");

            // Add WebView2 browser (with binding).
            //
            WebView2 wv = new WebView2
            {
                CreationProperties = new CoreWebView2CreationProperties
                {
                    UserDataFolder = Model.UserDataFolder,
                    AreBrowserExtensionsEnabled = false,
                    Language = executionOptions.GuiLanguage,
                }
            };

            wv.CoreWebView2InitializationCompleted += WebView2_CoreWebView2InitializationCompleted;

            wv.NavigationStarting += Browser_NavigationStarting;
            wv.NavigationCompleted += Browser_NavigationCompleted;

            OAuthVisualContainer.Children.Add(wv);

            // With a two-way binding, the model picks the page by setting Url, and each page the
            // browser moves to flows back into Url.
            System.Windows.Data.Binding sourceBinding = new System.Windows.Data.Binding("Url");
            sourceBinding.Source = Model;
            sourceBinding.Mode = System.Windows.Data.BindingMode.TwoWay;

            // A MissingMethodException here is turned into a DraritixSystemException with its own
            // message code, keeping the original as inner exception.
            try
            {
                wv.SetBinding(WebView2.SourceProperty, sourceBinding);
            }
            catch (MissingMethodException mmex)
            {
                // Rethrow explanation: when no WebView2 installed.
                //
                throw new DraritixSystemException(owner, executionOptions, "itgenoam057", "Can not load Microsoft WebView2.", innerException: mmex);
            }

            // Stored only after the binding succeeds, so WebViewNav stays null if setup throws.
            WebViewNav = wv;
        }

        /// <summary>
        /// Runs once the core browser is ready and deletes every cookie in its profile, so the page
        /// starts without cookies left in the user data folder by earlier sessions.
        /// </summary>
        private void WebView2_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (WebViewNav != null &&
                WebViewNav.CoreWebView2 != null)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Clear cookies of WebView2 browser.", msgCode: "itgenoam069");

                var cookieManager = WebViewNav.CoreWebView2.CookieManager;

                if (cookieManager != null)
                {
                    cookieManager.DeleteAllCookies();
                }
            }
        }

        /// <summary>
        /// Disposes the browser and detaches the window from the model before the base close logic
        /// runs.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (WebViewNav != null)
            {
                WebViewNav.Dispose();
            }

            Model.RegisterWindowEventHandlers(owner, executionOptions, null);
            base.OnClosed(e);
        }

        /// <summary>
        /// Null until InitializeBrowser has bound the browser; every script and cookie call goes
        /// through it.
        /// </summary>
        private WebView2 WebViewNav { get; set; }

        #endregion

        #region Events

        /// <summary>
        /// Forwards the URI about to be loaded to DocumentNavigateStart; the navigation itself is
        /// neither cancelled nor altered here.
        /// </summary>
        private void Browser_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            DocumentNavigateStart?.Invoke(this, new DocumentNavigateEventArgs(e.Uri));
        }

        /// <summary>
        /// Raises DocumentLoaded on every completed navigation, whether or not it succeeded,
        /// without passing the status on.
        /// </summary>
        private void Browser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Implementation of IOAuthViewModelCallback

        public event EventHandler DocumentLoaded;

        public event EventHandler<DocumentNavigateEventArgs> DocumentNavigateStart;

        /// <summary>
        /// ExecuteScriptAsync returns the result as JSON, so outerHTML arrives as a quoted, escaped
        /// string; deserializing strips the quotes and escapes, so a body of &lt;p&gt;Hi&lt;/p&gt;
        /// comes back as that markup. Returns null once the browser is disposed.
        /// </summary>
        public async Task<string> GetHtmlContentsAsync(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<string>(await WebViewNav.CoreWebView2.ExecuteScriptAsync("document.body.outerHTML"));
            }
            catch (System.ObjectDisposedException)
            {
                // No result to return any more.

                return null;
            }
        }

        public async Task<string> ExecuteJavascript(GlobalState owner, ExecutionOptions executionOptions, string script, string msgCode)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Execute JavaScript in WebView2 browser.", msgCode: msgCode);

                // Same JSON decoding as GetHtmlContentsAsync, but through the WebView2 control
                // rather than CoreWebView2; a script whose result is undefined or null yields the
                // JSON text null and so a null string.
                return Newtonsoft.Json.JsonConvert.DeserializeObject<string>(await WebViewNav.ExecuteScriptAsync(script));
            }
            catch (System.ObjectDisposedException)
            {
                // No result to return any more.

                return null;
            }
        }

        /// <summary>
        /// Traces before the try and ignores the script result; a disposed browser is passed over
        /// silently.
        /// </summary>
        public async Task ExecuteJavascriptNoResult(GlobalState owner, ExecutionOptions executionOptions, string script, string msgCode)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                "Execute JavaScript in WebView2 browser.", msgCode: msgCode);

            try
            {
                await WebViewNav.ExecuteScriptAsync(script);
            }
            catch (System.ObjectDisposedException)
            {
            }
        }

        #endregion
    }
}
