/*
 * Drives an embedded browser through a provider's OAuth sign-in and captures the authorization
 * code or access token from the redirect. The constructor checks the OAuth settings and picks the
 * first URL, which is a log-off URL when one is given. RegisterWindowEventHandlers routes the
 * window's navigate-start and loaded events through async proxies into DocumentNavigateStart and
 * DocumentLoaded. DocumentNavigateStart reads each URL before it loads, records an OAuth error or
 * builds Token, and closes successfully once Token exists. DocumentLoaded counts pages, classifies
 * them with GetEolErrorMessage, closes on terminal errors, and otherwise fills user name, password
 * and TOTP fields and may submit. The two handlers share the navigation counter, the page count
 * and the two-step flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Newtonsoft.Json;

using HttpUtility = System.Web.HttpUtility;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary> The o auth view model. </summary>
    public partial class OAuthViewModel: ViewModelBase
    {
        /// <summary>
        /// Element ids and names of the classic ExactOnline login form. GetEolErrorMessage also
        /// searches the page HTML for EOL_PASSWORD_FIELD_ELEMENT_ID and
        /// EOL_USER_NAME_FIELD_ELEMENT_NAME as plain text to detect that the login page is shown
        /// again, so changing them affects that detection too.
        /// </summary>
        private const string EOL_ERROR_MESSAGES_ELEMENT_ID = "ErrorMessages";
        private const string EOL_SUBMIT_BUTTON_ELEMENT_ID = "submit_btn";
        private const string EOL_LOGIN_BUTTON_ELEMENT_ID = "LoginButton";
        private const string EOL_PASSWORD_FIELD_ELEMENT_NAME = "PasswordField";
        private const string EOL_PASSWORD_FIELD_ELEMENT_ID = "PasswordField";
        private const string EOL_TOTP_ELEMENT_NAME = "ResponseTokenTotp$Key";
        private const string EOL_USER_NAME_FIELD_ELEMENT_ID = "UserNameField";
        private const string EOL_USER_NAME_FIELD_ELEMENT_NAME = "UserNameField";
        /// <summary>
        /// When the host of Url equals this value, the ExactOnline cases in DocumentLoaded skip the
        /// name-based fill and hand the page to WaitUntilExrpctedInformationIsPresent. The ids
        /// below match the literal ids in that method's scripts, so the constants and the scripts
        /// must change together.
        /// </summary>
        private const string ONE_EXACT_IDENTITY_HOST = "login.exact.com";
        private const string ONE_EXACT_IDENTITY_USER_NAME_ELEMENT_ID = "signInName";
        private const string PASSWORD_ELEMENT_NAME = "password";
        private const string ONE_EXACT_IDENTITY_SIGN_IN_ELEMENT_ID = "next";
        private const string ONE_EXACT_IDENTITY_TOTP_ELEMENT_ID = "totpVerificationCode";
        private const string ONE_EXACT_IDENTITY_CONTINUE_ELEMENT_ID = "continue";
        /// <summary>
        /// Polling limits for One Exact Identity fields: up to 100 attempts, 100 ms apart, which
        /// gives roughly 10,000 ms before the search gives up and logs itgenoam096.
        /// </summary>
        private const int OAUTH_AUTO_LOGON_POLL_INTERVAL_MS = 100;
        private const int OAUTH_AUTO_LOGON_MAX_ATTEMPTS = 100;
        /// <summary>
        /// These are the strings returned by the state script in
        /// WaitUntilExrpctedInformationIsPresent, plus the name of the window marker that script
        /// sets. The script hardcodes the same text, so any change has to be made in both places.
        /// </summary>
        private const string OAUTH_AUTO_LOGON_STATE_SIGN_IN = "signin";
        private const string OAUTH_AUTO_LOGON_STATE_TOTP = "totp";
        private const string OAUTH_AUTO_LOGON_HANDLED = "handled";
        private const string OAUTH_AUTO_LOGON_HANDLED_MARKER = "draritixAutoLogOnHandled";
        /// <summary>
        /// During a two-step ExactOnline login, a result value equal to this code means
        /// authentication failed. It is not treated as a usable code, and GetEolErrorMessage uses
        /// it to set the authentication-failed flag.
        /// </summary>
        private const string OAUTH_ERROR_CODE_AUTHENTICATION_FAILED = "AuthenticationFailed";
        /// <summary>
        /// Cap on counted documents per attempt. Pages 1 to 25 proceed, while page 26 throws
        /// itgenoam030, which DocumentLoaded's own catch reports before closing unsuccessfully.
        /// </summary>
        private const int MAX_NUMBER_OF_DOCUMENTS = 25;

        /// <summary> The OAuth window. </summary>
        private OAuthWindow? _window;

        /// <summary> The _in two step login. </summary>
        private bool _inTwoStepLogin;

        /// <summary> The _sent user name. </summary>
        private bool _sentUserName;

        /// <summary> The _sent password. </summary>
        private bool _sentPassword;

        /// <summary> The document navigation start proxy counter. </summary>
        private int _documentNavigationStartProxyCounter;

        /// <summary>
        /// Outcome flags of the latest counted page. DocumentLoaded overwrites every one of them
        /// from GetEolErrorMessage on each counted page, so they describe only the most recent page
        /// and never an earlier one.
        /// </summary>
        public bool LastTryIsUnknownClientApplication;
        public bool LastTryIsInvalidCallbackUrl;
        public bool LastTryIsEmailAddressNotYetVerified;
        public bool LastTryIsPasswordExpired;
        public bool LastTryIsUserInactive;
        public bool LastTryIsLoginMethodNotAvailable;
        public bool LastTryIsApplicationOffline;
        public bool LastTryIsAuthorizingApplication;
        public bool LastTryIsAuthenticatingUser;
        public bool LastTryAuthenticationFailed;
        public bool LastTryIsInvalidOAuthParameters;
        public string? LastTryErrorCode;
        /// <summary>
        /// Set when a loaded page contains all three ids cantDisplayTasks, notConnectedTasks and
        /// taskSection.
        /// </summary>
        public bool LastTryUnreachableUrl;
        public string? LastTryErrorMessage;
        /// <summary>
        /// Set by DocumentNavigateStart when a URL carries an error parameter. While it is
        /// non-null, every later counted page closes the window unsuccessfully before any field is
        /// filled.
        /// </summary>
        public OAuthError? LastOAuthError;
        /// <summary>
        /// Count of pages that reach DocumentLoaded's counting branch. The log-off page and pages
        /// arriving after Token is set are excluded. Most per-provider steps key on this value: 1
        /// is the first login page, and 2, 3 or 4 are the password or TOTP pages.
        /// </summary>
        public int NumberOfDocumentsCompleted;

        /// <summary> Randomizer for the delays between log on steps. </summary>
        private static readonly Random DelayRandomizer = new Random();

        /// <summary> Lock for the randomizer. </summary>
        private static readonly object DelayRandomizerLock = new object();

        /// <summary>
        /// Moves both event subscriptions from the previous window to newWindow. Detaching first
        /// means a replaced window no longer drives this model, and passing the same window twice
        /// still leaves exactly one subscription per event. Passing null only detaches.
        /// </summary>
        internal void RegisterWindowEventHandlers(GlobalState owner, ExecutionOptions executionOptions, OAuthWindow? newWindow)
        {
            var oldWindow = _window;
            if (oldWindow != null)
            {
                oldWindow.DocumentLoaded -= DocumentLoadedProxy;
                oldWindow.DocumentNavigateStart -= DocumentNavigateStartProxy;
            }

            _window = newWindow;

            if (newWindow != null)
            {
                newWindow.DocumentLoaded += DocumentLoadedProxy;
                newWindow.DocumentNavigateStart += DocumentNavigateStartProxy;
            }
        }

        /// <summary> The document loaded proxy. </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e">      The event data. </param>
        private async void DocumentLoadedProxy(object sender, EventArgs e)
        {
            // The method is async void to fit the event signature. The ContinueWith hands the
            // finished DocumentLoaded task to DocumentLoadProxyError, so a faulted handler is
            // reported there, while the awaited continuation itself completes normally and no
            // exception escapes this void method.
            await this.DocumentLoaded(sender, e)
                .ContinueWith(DocumentLoadProxyError);
        }

        /// <summary> The document navigate start proxy. </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e">      The event data. </param>
        private async void DocumentNavigateStartProxy(object sender, DocumentNavigateEventArgs e)
        {
            // Same pattern as the loaded proxy. DocumentNavigateStart rethrows everything except a
            // disposal during closing, so this continuation is where those errors get reported.
            await this.DocumentNavigateStart(sender, e)
                .ContinueWith(DocumentLoadProxyError);
        }

        /// <summary> Document load proxy error. </summary>
        /// <param name="o"> The o. </param>
        private void DocumentLoadProxyError(Task o)
        {
            // Exception is non-null only for a faulted task. Successful and canceled tasks report
            // nothing.
            if (o.Exception != null)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    o.Exception);
            }
        }

        /// <summary>
        /// Backing field for ProviderName. The constructor assigns it before any handler can be
        /// attached, which is why the getter suppresses the nullable warning.
        /// </summary>
        private string? _providerName;

        /// <summary> Name of the required output parameter. </summary>
        public OAuthTokenResponseType RequiredOAuthOutputParameter { get; private set; }

        /// <summary> Name of the provider. </summary>
        public string ProviderName
        {
            get => _providerName!;
            private set => _providerName = value;
        }

        /// <summary> The events. </summary>
        private readonly OAuthFlowEvents _events = new OAuthFlowEvents();

        /// <summary> The authentication URL. </summary>
        private string _authenticationUrl;

        /// <summary> The callback URL. </summary>
        private string _redirectUrl;

        /// <summary> The default user name. </summary>
        private string? _defaultUserName;

        /// <summary> The default password. </summary>
        private string? _defaultPassword;

        /// <summary> A value indicating whether [then set focus and select text to user name]. </summary>
        private bool _forceUserName;

        /// <summary>
        /// When true, the password is written on every counted page, not only on the usual pages,
        /// and the field is made readonly. This mirrors _forceUserName.
        /// </summary>
        private bool _forcePassword;

        /// <summary>
        /// When true, DocumentLoaded and the One Exact Identity filler may click buttons or submit
        /// forms. When false, they only fill fields and the user submits.
        /// </summary>
        private bool _autoLogOn;

        /// <summary> The window title. </summary>
        private string? _windowTitle;

        /// <summary> The client identifier. </summary>
        private string _clientId;

        /// <summary> The client secret. </summary>
        private string? _clientSecret;

        /// <summary> The calling provider. </summary>
        private IDataProvider _callingProvider;

        /// <summary> True to log off. </summary>
        private bool _doLogOff;

        /// <summary> The totp secret. </summary>
        private string? _totpSecret;

        /// <summary> Options for controlling the operation. </summary>
        /// <param name="parentOwner">      Parent owner who owns the execution resources. </param>
        /// <param name="executionOptions"> Options for controlling the execution. </param>
        /// <param name="callingProvider">  The provider/connection from which the browser is called. </param>
        /// <param name="windowTitle">      The window title. </param>
        /// <param name="oauthInformation"> The oauth information. </param>
        /// <param name="credentials">      The credentials. </param>
        public OAuthViewModel(
            GlobalState parentOwner, ExecutionOptions executionOptions,
            IDataProvider callingProvider, string windowTitle,
            OAuthInformation oauthInformation,
            Credentials credentials) 
            : base(parentOwner, executionOptions)
        {
            // Both URLs are validated before any OAuth field is stored. A missing URL throws from
            // the constructor, so no half-configured view model exists.
            DraritixTrace.WriteLine(owner, executionOptions, "Prepare browser in window for OAuth authentication.", "itgenoam036");

            this._windowTitle = windowTitle;
            this._callingProvider = callingProvider;

            Title = windowTitle;
            ProviderName = oauthInformation.ProviderName;

            // If the logo cannot be converted to an image, ApplicationIcon keeps its default
            // value.
            var logo = UtilityBase.Current.GetApplicationVariantLogoMedium(
                owner, executionOptions,
                ProviderName);

            var logoApplication = ImagingUtility.ConvertBitmapToBitmapImage(logo);

            if (logoApplication != null)
            {
                this.ApplicationIcon = logoApplication;
            }

            // The redirect URL is checked first, so when both URLs are empty the error raised is
            // itgenoam029, not itgenoam012.
            if (string.IsNullOrEmpty(oauthInformation.RedirectUrl))
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenoam029",
                    DataContext.Current.Translations.fenladex_oam029_user_message_par1.FormatSafe(ProviderName),
                    DataContext.Current.Translations.fenladex_oam029_hint_par1.FormatSafe(ProviderName));

            if (string.IsNullOrEmpty(oauthInformation.AuthenticationUrl))
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgenoam012",
                    DataContext.Current.Translations.fenladex_oam012_user_message_par1.FormatSafe(ProviderName),
                    DataContext.Current.Translations.fenladex_oam012_hint_par1.FormatSafe(ProviderName));

            this._authenticationUrl = oauthInformation.AuthenticationUrl;
            this._redirectUrl       = oauthInformation.RedirectUrl;
            // ResponseType decides two things in DocumentNavigateStart: which URL parameter holds
            // the result, and whether the token built from it is an authorization code or an
            // access token.
            RequiredOAuthOutputParameter = oauthInformation.ResponseType;
            this._forceUserName        = oauthInformation.ForceUserName;
            this._forcePassword        = oauthInformation.ForcePassword;
            this._autoLogOn         = oauthInformation.AutoLogon;
            this._defaultUserName      = oauthInformation.DefaultUserName;
            this._defaultPassword      = oauthInformation.DefaultPassword;
            this._totpSecret           = oauthInformation.TotpSecret;
            this._credentials          = credentials;

            this._clientId       = oauthInformation.ClientId;
            this._clientSecret   = oauthInformation.ClientSecret;

            // Starts at zero, so the first counted login page is number 1, which is what the
            // page-based rules in DocumentLoaded expect.
            this.NumberOfDocumentsCompleted = 0;

            // Only True or False is logged for the user name and password, never their values. The
            // two URLs go to the sensitive trace instead.
            DraritixTrace.WriteLine(owner, executionOptions, $"OAuth browser uses user name '{!string.IsNullOrEmpty(_defaultUserName)}', uses password '{!string.IsNullOrEmpty(_defaultPassword)}'.", "itgenoam037");
            DraritixTrace.WriteSensitiveLine(owner, executionOptions, "OAuth browser authentication will use URL '" + this._authenticationUrl + "' and redirect URL '" + this._redirectUrl + "'.", "itgenoam038");

            string urlToUse;

            // With a log-off URL, the browser starts there and _doLogOff is set. The first
            // DocumentLoaded then replaces Url with the authentication URL without counting or
            // examining that page.
            if (!string.IsNullOrEmpty(oauthInformation.LogOffUrl))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Log off first.", "itgenoam039");

                urlToUse       = oauthInformation.LogOffUrl;
                this._doLogOff = true;
            }
            else
            {
                urlToUse = oauthInformation.AuthenticationUrl;
            }

            // new Uri throws for a malformed log-off or authentication URL, which aborts
            // construction after the fields are already set.
            Url  = new Uri(urlToUse);
            UserDataFolder = FileLocations.GetDraritixBrowserTempDirectory(owner, executionOptions);
        }

        /// <summary> Adds an exception properties to 'exception'. </summary>
        /// <param name="owner">            Parent owner who owns the execution resources. </param>
        /// <param name="executionOptions"> Options for controlling the execution. </param>
        /// <param name="exception">        The exception. </param>
        private void AddExceptionProperties(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
        {
            // Records the OAuth configuration in the exception's Data for diagnosis. The default
            // password and the TOTP secret are not added; for TOTP only a flag saying whether a
            // secret exists is stored.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-original-url", _authenticationUrl);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-redirect-url-prefix", _redirectUrl);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-required-output", $"{RequiredOAuthOutputParameter}");
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-force-user", this._forceUserName);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-force-password", this._forcePassword);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-auto-logon", this._autoLogOn);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-default-user", this._defaultUserName);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-provider", ProviderName);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-client-id", this._clientId);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-has-totp-secret", !string.IsNullOrEmpty(_totpSecret));
        }

        /// <summary> Gets or sets the application icon. </summary>
        /// <value> The application icon. </value>
        public ImageSource ApplicationIcon
        {
            get => (ImageSource) this.GetValue(ApplicationIconProperty);

            set => this.SetValue(ApplicationIconProperty, value);
        }

        /// <summary> Identifies the <see cref="ApplicationIcon"/> attached property. </summary>
        public static readonly DependencyProperty ApplicationIconProperty = DependencyProperty.Register("ApplicationIcon", typeof(ImageSource), typeof(OAuthViewModel));

        /// <summary> Gets or sets the title. </summary>
        /// <value> The title. </value>
        public string Title
        {
            get => (string) this.GetValue(TitleProperty);

            set => this.SetValue(TitleProperty, value);
        }

        /// <summary> Identifies the <see cref="Title"/> attached property. </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(OAuthViewModel));

        /// <summary> Gets or sets the URL. </summary>
        /// <value> The URL. </value>
        public Uri Url
        {
            get => (Uri) this.GetValue(UrlProperty);

            set => this.SetValue(UrlProperty, value);
        }

        /// <summary> Identifies the <see cref="Url"/> attached property. </summary>
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register("Url", typeof(Uri), typeof(OAuthViewModel));

        /// <summary> Gets or sets the temporary folder. </summary>
        /// <value> The temporary folder to use. </value>
        public string UserDataFolder
        {
            get => this.GetValue<string>(UserDataFolderProperty);

            set => this.SetValue(UserDataFolderProperty, value);
        }

        /// <summary> Identifies the <see cref="UserDataFolder"/> attached property. </summary>
        public static readonly DependencyProperty UserDataFolderProperty = DependencyProperty.Register("UserDataFolder", typeof(string), typeof(OAuthViewModel));

        /// <summary> Gets the OAuth token retrieved. </summary>
        internal OAuthToken? Token { 
            get => _token;
            private set => _token = value;
        }

        /// <summary> The credentials. </summary>
        private Credentials? _credentials;

        /// <summary>   The OAuth token retrieved. </summary>
        private OAuthToken? _token;

        /// <summary>   Document loaded. </summary>
        /// <param name="sender">   The sender. </param>
        /// <param name="e">        The event data. </param>
        /// <returns>   A Task. </returns>
        private async Task DocumentLoaded(object sender, EventArgs e)
        {
            // Captures the navigation counter at entry. WaitUntilExrpctedInformationIsPresent
            // compares it on every poll and stops once DocumentNavigateStart has incremented it
            // for a newer page.
            var navigationNumber = Volatile.Read(ref _documentNavigationStartProxyCounter);
            var executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "DocumentLoaded");
            OAuthWindow? oauthWindow = null;

            try
            {
                oauthWindow = _window;

                if (oauthWindow == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoam056",
                        "Window is missing.");
                }

                // A closing window ends processing quietly. A later ObjectDisposedException from a
                // closing window is likewise swallowed in the catch below.
                if (oauthWindow.IsClosing)
                    return;

                // Everything below requires Url; when it is null the page is neither counted nor
                // filled.
                if (this.Url != null)
                {
                    var currentHtmlContentsUrl =
                        this
                        .Url
                        .ToString();

                    // The HTML is fetched once here and reused for the unreachable-page check and
                    // as an attachment to unknown-error reports. GetEolErrorMessage and the
                    // two-step detection fetch it again themselves.
                    var currentHtmlContentsString =
                        await oauthWindow
                        .GetHtmlContentsAsync(owner, executionOptions);

                    // All three ids must be present for the page to count as unreachable.
                    // Close(false) does not return, so the branches below still run for that page.
                    if (!string.IsNullOrEmpty(currentHtmlContentsString)
                        &&
                        currentHtmlContentsString.Contains("id=\"cantDisplayTasks\"") &&
                        currentHtmlContentsString.Contains("id=\"notConnectedTasks\"") &&
                        currentHtmlContentsString.Contains("id=\"taskSection\"")
                    )
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Navigated to an unreachable URL. Close control.", "itgenoam042", null, null, null, null, LoggingLevel.Debug);
                        LastTryUnreachableUrl = true;
                        
                        Close(false);
                    }

                    // The log-off page is consumed exactly once: the flag is cleared and Url
                    // switches to the authentication URL, with nothing counted or filled.
                    if (this._doLogOff)
                    {
                        this._doLogOff = false;
                        DraritixTrace.WriteLine(owner, executionOptions, $"Log off first by navigating to {this._authenticationUrl}.", "itgenoam052");
                        this.Url = new Uri(this._authenticationUrl);
                    }
                    else if (this.Token != null)
                    {
                        // A token captured by DocumentNavigateStart means the redirect has
                        // arrived. This page is not examined, and the window closes as a success.
                        Close(true);
                    }
                    else
                    {
                        // Only pages reaching this branch are counted, so the log-off page and
                        // pages after the token do not shift the per-page steps below.
                        this.NumberOfDocumentsCompleted++;
                        DraritixTrace.WriteLine(owner, executionOptions, $"Completed HTML document #{this.NumberOfDocumentsCompleted:N0} for OAuth log on.", "itgenoam043", null, null, null, this.NumberOfDocumentsCompleted);

                        // Example: pages 1 through 25 pass this check, while page 26 throws
                        // itgenoam030. The catch at the end reports it and closes with false.
                        if (this.NumberOfDocumentsCompleted > MAX_NUMBER_OF_DOCUMENTS)
                        {
                            throw new DraritixSystemException(
                                owner, executionOptions,
                                "itgenoam030",
                                $"Loaded more HTML documents than deemed necessary. Stopping at document number {this.NumberOfDocumentsCompleted:N0}.");
                        }

                        // Deconstruction is positional, so these names must follow the order of
                        // GetEolErrorMessage's tuple, including the nested group of the last six
                        // flags.
                        var (
                            resultErrorCode,
                            resultErrorMessage,
                            isUnknownClientApplication,
                            isOffline,
                            isAuthorizingApplication,
                            isAuthenticatingUser,
                            isAuthenticationFailed,
                         (isInvalidOAuthParameters,
                            isInvalidCallbackUrl,
                            isEmailAddressNotYetVerified,
                          isPasswordExpired,
                          isUserInactive,
                          isLoginMethodNotAvailable
                          )
                        ) =
                            await
                                GetEolErrorMessage(
                                    owner,
                                    executionOptions,
                                    oauthWindow,
                                    ProviderName
                                    );

                        // Every result is copied on each counted page, so a flag raised on an
                        // earlier page does not survive a later clean page. LastOAuthError is not
                        // part of this copy.
                        this.LastTryErrorCode = resultErrorCode;
                        this.LastTryErrorMessage = resultErrorMessage;
                        this.LastTryIsUnknownClientApplication = isUnknownClientApplication;

                        this.LastTryIsInvalidCallbackUrl = isInvalidCallbackUrl;
                        this.LastTryIsApplicationOffline = isOffline;
                        this.LastTryIsAuthorizingApplication = isAuthorizingApplication;
                        this.LastTryIsAuthenticatingUser = isAuthenticatingUser;
                        this.LastTryAuthenticationFailed = isAuthenticationFailed;
                        this.LastTryIsInvalidOAuthParameters = isInvalidOAuthParameters;
                        this.LastTryIsEmailAddressNotYetVerified = isEmailAddressNotYetVerified;
                        this.LastTryIsPasswordExpired       = isPasswordExpired;
                        this.LastTryIsUserInactive          = isUserInactive;
                        this.LastTryIsLoginMethodNotAvailable = isLoginMethodNotAvailable;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"OAuth HTML #{this.NumberOfDocumentsCompleted:N0}: error code '{resultErrorCode}', " +
                            $"unknown client application '{isUnknownClientApplication}', " +
                            $"application offline '{isOffline}', " +
                            $"authorizing '{isAuthorizingApplication}', " +
                            $"authenticating user '{isAuthenticatingUser}', " +
                            $"authentication failed '{isAuthenticationFailed}', " +
                            $"invalid OAuth '{isInvalidOAuthParameters}', " +
                            $"invalid callback URL '{isInvalidCallbackUrl}', " +
                            $"error message '{resultErrorMessage}'.",
                            "itgenoam044",
                            null,
                            null,
                            null,
                            this.NumberOfDocumentsCompleted);

                        // Terminal conditions: any one of them closes the window unsuccessfully
                        // before any delay, fill or submit. LastOAuthError comes from an earlier
                        // DocumentNavigateStart rather than from this page.
                        if (this.LastTryIsApplicationOffline ||
                            this.LastTryIsInvalidOAuthParameters ||
                            this.LastTryIsUnknownClientApplication ||
                            this.LastTryIsInvalidCallbackUrl ||
                            this.LastTryIsEmailAddressNotYetVerified ||
                            this.LastOAuthError != null ||
                            this.LastTryIsPasswordExpired ||
                            this.LastTryIsUserInactive ||
                            this.LastTryIsLoginMethodNotAvailable)
                        {
                            Close(false);
                            return;
                        }

                        // Seeing the user name and password page again is reported only as a
                        // warning (itgenoam007, naming the default user). Processing goes on, so
                        // the fields below are still filled.
                        if (this.LastTryIsAuthenticatingUser)
                        {
                            var exception = new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoam007",
                                DataContext.Current.Translations.fenladex_oam007_user_message_par1.FormatSafe(this._defaultUserName));

                            ApplicationErrorHelper.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                exception,
                                false,
                                null,
                                false,
                                null,
                                LoggingLevel.Warning);
                        }

                        // A page with both AllowButton and DenyButton in its HTML is likewise
                        // reported as a warning (itgenoam006) without stopping the flow.
                        if (this.LastTryIsAuthorizingApplication)
                        {
                            var exception = new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoam006",
                                DataContext.Current.Translations.fenladex_oam006_user_message);

                            ApplicationErrorHelper.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                exception,
                                false,
                                null,
                                false,
                                null,
                                LoggingLevel.Warning);
                        }

                        // An unknown error is reported only when four things hold: authentication
                        // did not fail, the URL is not the excluded DocEdit page, the HTML lacks
                        // the browser's canceled-navigation text, and an error message exists.
                        if (!this.LastTryAuthenticationFailed)
                        {
                            if (currentHtmlContentsUrl == null ||
                                !currentHtmlContentsUrl.StartsWith(
                                    "https://start.exactonline.nl/docs/DocEdit.aspx?ID={5ded1f10-db45-4106-a47b-73b26f14f152}"))
                            {
                                if (currentHtmlContentsString == null ||
                                    !currentHtmlContentsString.Contains("Navigation to the web page was canceled"))
                                {
                                    if (!string.IsNullOrEmpty(this.LastTryErrorMessage))
                                    {
                                        var errorMessageBuilder = new StringBuilder(128);
                                        string errorCode;

                                        // A message starting with this exact text is reported as
                                        // is under itgenoam060. Any other message is placed after
                                        // the translated unknown-error text and a blank line,
                                        // under itgenoam005.
                                        if (this.LastTryErrorMessage.StartsWith(
                                                "Uw One Exact Identity-account is geconfigureerd voor meerdere gebruikers. Dit type account wordt niet ondersteund door API Connections. Maak een aparte One Exact Identity-account aan voor elke gebruiker."))
                                        {
                                            errorMessageBuilder.AppendLine(this.LastTryErrorMessage);
                                            errorCode = "itgenoam060";
                                        }
                                        else
                                        {
                                            errorMessageBuilder.AppendLine(DataContext.Current.Translations.fenladex_unknown_error_text_oauth_logon_window);
                                            errorMessageBuilder.AppendLine();
                                            errorMessageBuilder.AppendLine(this.LastTryErrorMessage);
                                            errorCode = "itgenoam005";
                                        }

                                        var exception = new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            errorCode,
                                            errorMessageBuilder.ToString());

                                        // The page HTML and URL travel with the exception so the
                                        // report shows what the browser displayed.
                                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-form-document-html", currentHtmlContentsString);
                                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-form-document-url", currentHtmlContentsUrl);

                                        // When the helper returns false, the window closes
                                        // unsuccessfully. Otherwise the flow continues into the
                                        // delay and the field filling on this same page.
                                        if (!ApplicationErrorHelper.HandleUnexpectedException(
                                                owner,
                                                executionOptions,
                                                null,
                                                exception,
                                                true,
                                                null,
                                                true))
                                        {
                                            Close(false);
                                            return;
                                        }
                                    }
                                }
                            }
                        }

                        // Random pause before touching the page, applied only to the ExactOnline
                        // providers. It is 5 to 24 ms when a client secret exists, 250 to 999 ms
                        // on the TOTP page, and otherwise 50 to 499 ms. Other providers get no
                        // delay. Random.Next excludes its upper bound, so, for example, 5 +
                        // Next(0, 20) gives 5 to 24.
                        await
                          TakeSomeDelay(
                              owner,
                              executionOptions,
                              ProviderName,
                              !string.IsNullOrEmpty(this._totpSecret),
                              !string.IsNullOrEmpty(this._clientSecret)
                              );

                        // Each provider sets element ids, looked up with getElementById, or
                        // element names, where the first match of getElementsByName is used. A
                        // target left null is neither filled nor counted by the auto-submit check.
                        string? userNameElementId = null;
                        string? userNameElementName = null;
                        string? passwordElementId = null;
                        string? passwordElementName = null;
                        string? totpElementId = null;
                        string? totpElementName = null;
                        var isOneExactIdentity = false;

                        switch (ProviderName)
                        {
                            case "Salesforce":
                            {
                                userNameElementName = "username";
                                passwordElementName = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                            case "Dropbox":
                            {
                                userNameElementName = "login_email";
                                passwordElementName = "login_password";
                                break;
                            }
                            case "ExactOnlineAll":
                            case "ExactOnlineForDraritixBusiness":
                            case "ExactOnlineRest":
                            case "ExactOnline":
                            {
                                userNameElementName = EOL_USER_NAME_FIELD_ELEMENT_NAME;
                                passwordElementName = EOL_PASSWORD_FIELD_ELEMENT_NAME;
                                totpElementName = EOL_TOTP_ELEMENT_NAME;

                                // Compares the host of Url with ONE_EXACT_IDENTITY_HOST. On a
                                // match, every name is cleared so the generic fill and the
                                // auto-submit check skip the page, and isOneExactIdentity sends it
                                // to the polling filler in the second switch.
                                if (this.Url.Host == ONE_EXACT_IDENTITY_HOST)
                                {
                                    userNameElementName = null;
                                    passwordElementName = null;
                                    totpElementName = null;
                                    isOneExactIdentity = true;
                                }
                                else if (this.NumberOfDocumentsCompleted == 1)
                                {
                                    // Two-step mode is decided only on page 1 of the classic form:
                                    // a UserNameField without a PasswordField means the password
                                    // comes on a later page. Later pages keep the value set here.
                                    var loginFormHtml = await oauthWindow.GetHtmlContentsAsync(owner, executionOptions);

                                    var hasUserNameField = loginFormHtml?.Contains("id=\"UserNameField\"") ?? false;
                                    var hasPasswordField = loginFormHtml?.Contains("id=\"PasswordField\"") ?? false;

                                    this._inTwoStepLogin = hasUserNameField && !hasPasswordField;

                                    DraritixTrace.WriteLine(
                                        owner,
                                        executionOptions,
                                        $"Exact Online login form has user name: {hasUserNameField}, has password: {hasPasswordField} and is therefore two-step login form: {this._inTwoStepLogin}.",
                                        "itgenoam045");
                                }

                                break;
                            }
                            case "Teamleader":
                            {
                                userNameElementName = "email";
                                passwordElementName = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                            case "VismaNet":
                            {
                                // VismaNet uses lowercase names on integration.visma.net pages and
                                // capitalised names elsewhere. The same host test picks the
                                // buttons clicked at submit time.
                                if (currentHtmlContentsUrl?.StartsWith("https://integration.visma.net") ?? false)
                                {
                                    userNameElementName = "username";
                                    passwordElementName = PASSWORD_ELEMENT_NAME;
                                }
                                else
                                {
                                    userNameElementName = "Username";
                                    passwordElementName = "Password";
                                }

                                break;
                            }
                            // No fields are filled for VismaEAccounting, Confluence,
                            // JiraServiceDesk or JIRA. With no user name target, the auto-submit
                            // check is also false, so the user completes those pages.
                            case "VismaEAccounting":
                            {
                                break;
                            }
                            case "LoketNlRest":
                            {
                                userNameElementName = "username";
                                passwordElementName = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                            case "Twinfield":
                            {
                                userNameElementName = "username";
                                passwordElementName = PASSWORD_ELEMENT_NAME;

                                // Twinfield's optional environment attribute, when it is a
                                // non-empty string, is written into the txtCompanyID field on
                                // every counted page, independent of the user name rules.
                                if (this._credentials?.ProviderAttributeSettings != null &&
                                    this._credentials.ProviderAttributeSettings.TryGetValue("environment", out var environment) &&
                                    environment is string environmentText &&
                                    !string.IsNullOrEmpty(environmentText))
                                {
                                    await SetNamedElementAttribute(owner, executionOptions, oauthWindow, "txtCompanyID", "value", environmentText);
                                }

                                break;
                            }
                            case "Confluence":
                            case "JiraServiceDesk":
                            case "JIRA":
                            {
                                break;
                            }
                            case "Zoom":
                            {
                                userNameElementName = "email";
                                passwordElementName = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                            // Minox gets only a user name name here; its password is written by id
                            // in the second switch.
                            case "Minox":
                            {
                                userNameElementName = "email";
                                break;
                            }
                            case "Orbit":
                            {
                                userNameElementId = "login";
                                passwordElementId = "pwd";
                                break;
                            }
                            case "GitHub":
                            {
                                userNameElementId = "login_field";
                                passwordElementId = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                            case "GitLab":
                            {
                                userNameElementId = "user_login";
                                passwordElementId = "user_password";
                                totpElementId = "user_otp_attempt";
                                break;
                            }
                            case "Calendly":
                            {
                                userNameElementName = "email";
                                passwordElementName = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                            // Providers listed only in GetEolErrorMessage, such as Facebook or
                            // PipeDrive, fall back to username and password names here. A provider
                            // missing from GetEolErrorMessage never reaches this switch, because
                            // that method throws itgenoam009 first.
                            default:
                            {
                                userNameElementName = "username";
                                passwordElementName = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                        }

                        if (!string.IsNullOrEmpty(userNameElementName) || !string.IsNullOrEmpty(userNameElementId))
                        {
                            // The user name is written on page 1, on page 2 for GitLab, or on
                            // every page when forced. Example: a non-forced Dropbox login fills
                            // page 1 only, so a returning login page 2 is left as the site shows
                            // it.
                            if (this.NumberOfDocumentsCompleted == 1 ||
                                (ProviderName == "GitLab" && this.NumberOfDocumentsCompleted == 2) ||
                                this._forceUserName)
                            {
                                // An empty default still writes an empty value, which clears
                                // whatever the page placed in the field.
                                var userName = this._defaultUserName ?? string.Empty;

                                if (string.IsNullOrEmpty(userName))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "Set log on to empty.", "itgenoam046");
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "Set log on to value that is non-empty.", "itgenoam047");
                                }

                                // When both an id and a name are set, both are written. Either
                                // helper skips the write when no matching element exists.
                                if (!string.IsNullOrEmpty(userNameElementId))
                                {
                                    await SetControlKeyAttribute(owner, executionOptions, oauthWindow, userNameElementId, "value", userName);
                                    await SetControlKeyAttribute(owner, executionOptions, oauthWindow, userNameElementId, "placeholder", null);
                                }

                                if (!string.IsNullOrEmpty(userNameElementName))
                                {
                                    await SetNamedElementAttribute(owner, executionOptions, oauthWindow, userNameElementName, "value", userName);
                                    await SetNamedElementAttribute(owner, executionOptions, oauthWindow, userNameElementName, "placeholder", null);
                                }
                            }

                            // Forcing also makes the field readonly, so the preset name cannot be
                            // edited in the page.
                            if (this._forceUserName)
                            {
                                if (!string.IsNullOrEmpty(userNameElementId))
                                {
                                    await SetControlKeyAttribute(owner, executionOptions, oauthWindow, userNameElementId, "readonly", "true");
                                }

                                if (!string.IsNullOrEmpty(userNameElementName))
                                {
                                    await SetNamedElementAttribute(owner, executionOptions, oauthWindow, userNameElementName, "readonly", "true");
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(passwordElementName) || !string.IsNullOrEmpty(passwordElementId))
                        {
                            // The password is written on page 1, on page 2 in two-step mode, on
                            // page 2 for VismaNet and GitLab, or on every page when forced.
                            // Example: a two-step ExactOnline login gets the user name on page 1,
                            // where the password field is absent, and the password on page 2.
                            if (this.NumberOfDocumentsCompleted == 1 ||
                                (this._inTwoStepLogin && this.NumberOfDocumentsCompleted == 2) ||
                                (ProviderName == "VismaNet" && this.NumberOfDocumentsCompleted == 2) ||
                                (ProviderName == "GitLab" && this.NumberOfDocumentsCompleted == 2) ||
                                this._forcePassword)
                            {
                                var password = this._defaultPassword ?? string.Empty;

                                if (string.IsNullOrEmpty(password))
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "Set password to empty.", "itgenoam048");
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, "Set password to value that is non-empty.", "itgenoam049");
                                }

                                if (!string.IsNullOrEmpty(passwordElementId))
                                {
                                    await SetControlKeyAttribute(owner, executionOptions, oauthWindow, passwordElementId, "value", password);
                                    await SetControlKeyAttribute(owner, executionOptions, oauthWindow, passwordElementId, "placeholder", null);
                                }

                                if (!string.IsNullOrEmpty(passwordElementName))
                                {
                                    await SetNamedElementAttribute(owner, executionOptions, oauthWindow, passwordElementName, "value", password);
                                    await SetNamedElementAttribute(owner, executionOptions, oauthWindow, passwordElementName, "placeholder", null);
                                }
                            }

                            if (this._forcePassword)
                            {
                                if (!string.IsNullOrEmpty(passwordElementId))
                                {
                                    await SetControlKeyAttribute(owner, executionOptions, oauthWindow, passwordElementId, "readonly", "true");
                                }

                                if (!string.IsNullOrEmpty(passwordElementName))
                                {
                                    await SetNamedElementAttribute(owner, executionOptions, oauthWindow, passwordElementName, "readonly", "true");
                                }
                            }
                        }

                        // A TOTP code needs a target, a secret and the right page: page 2 for
                        // one-step logins, pages 3 or 4 in two-step mode, and page 3 for GitLab.
                        // Since _inTwoStepLogin is set only by the ExactOnline case, GitLab also
                        // matches the one-step rule on page 2.
                        if ((!string.IsNullOrEmpty(totpElementName) || !string.IsNullOrEmpty(totpElementId)) &&
                            !string.IsNullOrEmpty(this._totpSecret) &&
                            ((!this._inTwoStepLogin && this.NumberOfDocumentsCompleted == 2) ||
                             (this._inTwoStepLogin && this.NumberOfDocumentsCompleted == 3) ||
                             (this._inTwoStepLogin && this.NumberOfDocumentsCompleted == 4) ||
                             (ProviderName == "GitLab" && this.NumberOfDocumentsCompleted == 3)))
                        {
                            // The code uses a 30-second step, 6 digits and SHA1. It is computed
                            // after the random delay, just before it is written.
                            var totpCode = TimebasedOnetimePasswordGenerator.GetOneTimePassword(owner, executionOptions, this._totpSecret, 30, 6, null, "SHA1");

                            // A name takes priority when both a name and an id are set; only one
                            // target receives the code.
                            if (!string.IsNullOrEmpty(totpElementName))
                            {
                                await SetNamedElementAttribute(owner, executionOptions, oauthWindow, totpElementName, "value", totpCode);
                                await SetNamedElementAttribute(owner, executionOptions, oauthWindow, totpElementName, "placeholder", null);
                            }
                            else if (!string.IsNullOrEmpty(totpElementId))
                            {
                                await SetControlKeyAttribute(owner, executionOptions, oauthWindow, totpElementId, "value", totpCode);
                                await SetControlKeyAttribute(owner, executionOptions, oauthWindow, totpElementId, "placeholder", null);
                            }
                        }

                        switch (ProviderName)
                        {
                            case "ExactOnlineAll":
                            case "ExactOnlineForDraritixBusiness":
                            case "ExactOnlineRest":
                            case "ExactOnline":
                            {
                                // One Exact Identity pages go to the polling filler, which also
                                // does its own submit. Classic pages get the PermitCompanyType1
                                // element checked.
                                if (isOneExactIdentity)
                                {
                                    await WaitUntilExrpctedInformationIsPresent(owner, executionOptions, oauthWindow, navigationNumber);
                                }
                                else
                                {
                                    await SetControlKeyAttribute(owner, executionOptions, oauthWindow, "PermitCompanyType1", "checked", "checked");
                                }

                                break;
                            }
                            case "Minox":
                            {
                                // Minox writes the password by id, then sets passwordElementName
                                // so the auto-submit check below sees a password target.
                                await SetControlKeyAttribute(owner, executionOptions, oauthWindow, PASSWORD_ELEMENT_NAME, "value", this._defaultPassword ?? string.Empty);
                                passwordElementName = PASSWORD_ELEMENT_NAME;
                                break;
                            }
                            case "Calendly":
                            {
                                // Calendly's user name is written through a 500 ms page timer.
                                // Clearing userNameElementName then makes the auto-submit check
                                // below false, so Calendly is never auto-submitted.
                                await SetNamedElementAttribute(owner, executionOptions, oauthWindow, userNameElementName, "value", this._defaultUserName ?? string.Empty, 500);
                                userNameElementName = null;
                                break;
                            }
                        }

                        // Auto submit needs a user name target, a password target, both defaults
                        // non-empty, AutoLogon, and no failed authentication on this page. One
                        // Exact Identity pages fail the first test because their names were
                        // cleared.
                        if ((!string.IsNullOrEmpty(userNameElementName) || !string.IsNullOrEmpty(userNameElementId)) &&
                            (!string.IsNullOrEmpty(passwordElementName) || !string.IsNullOrEmpty(passwordElementId)) &&
                            !string.IsNullOrEmpty(this._defaultUserName) &&
                            !string.IsNullOrEmpty(this._defaultPassword) &&
                            this._autoLogOn &&
                            !this.LastTryAuthenticationFailed)
                        {
                            switch (ProviderName)
                            {
                                case "ExactOnlineAll":
                                case "ExactOnlineRest":
                                case "ExactOnline":
                                case "ExactOnlineForDraritixBusiness":
                                {
                                    // Pages that submit, case by case: one-step without TOTP
                                    // submits page 1 only; one-step with TOTP submits pages 1 and
                                    // 2; two-step without TOTP submits pages 1 and 2; two-step
                                    // with TOTP submits pages 1, 2 and 3.
                                    var doSubmit =
                                        this.NumberOfDocumentsCompleted == 1 ||
                                        (this.NumberOfDocumentsCompleted == 2 && !this._inTwoStepLogin && !string.IsNullOrEmpty(this._totpSecret)) ||
                                        (this.NumberOfDocumentsCompleted == 2 && this._inTwoStepLogin) ||
                                        (this.NumberOfDocumentsCompleted == 3 && this._inTwoStepLogin && !string.IsNullOrEmpty(this._totpSecret));

                                    if (!doSubmit)
                                    {
                                        break;
                                    }

                                    bool showAlert;
                                    string messageCode;
                                    var buttonElementIds = new List<string>();

                                    // Page 1 tries submit_btn and then LoginButton, and shows an
                                    // alert carrying itgenoam061 if neither exists. Later pages
                                    // click only LoginButton and stay silent when it is missing.
                                    if (this.NumberOfDocumentsCompleted == 1)
                                    {
                                        showAlert = true;
                                        messageCode = "itgenoam061";
                                        buttonElementIds.Add(EOL_SUBMIT_BUTTON_ELEMENT_ID);
                                        buttonElementIds.Add(EOL_LOGIN_BUTTON_ELEMENT_ID);
                                    }
                                    else
                                    {
                                        showAlert = false;
                                        messageCode = "itgenoam064";
                                        buttonElementIds.Add(EOL_LOGIN_BUTTON_ELEMENT_ID);
                                    }

                                    // Builds one script with a declaration per button, then an
                                    // if/else-if chain that clicks the first existing one. For two
                                    // buttons it reads roughly: var elt1 =
                                    // document.getElementById('submit_btn'); var elt2 =
                                    // document.getElementById('LoginButton'); if (elt1) click
                                    // elt1, else if (elt2) click elt2, then the optional alert
                                    // branch.
                                    var declarations = new StringBuilder(128);
                                    var clicks = new StringBuilder(128);
                                    var buttonNumber = 1;

                                    foreach (var buttonElementId in buttonElementIds)
                                    {
                                        var variableName = $"elt{buttonNumber}";

                                        if (buttonNumber > 1)
                                        {
                                            declarations.Append(" ");
                                        }

                                        declarations.Append("var ");
                                        declarations.Append(variableName);
                                        declarations.Append(" = document.getElementById('");
                                        declarations.Append(buttonElementId);
                                        declarations.Append("');");

                                        if (buttonNumber > 1)
                                        {
                                            clicks.Append(" else");
                                        }

                                        clicks.Append(" if (");
                                        clicks.Append(variableName);
                                        clicks.Append(") {{ ");
                                        clicks.Append(variableName);
                                        clicks.Append(".click(); }}");

                                        buttonNumber++;
                                    }

                                    var fallback = showAlert ? " else { alert('" + messageCode + ": No button to click.') }" : null;
                                    var submitScript = declarations.ToString() + clicks.ToString() + fallback;

                                    await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, submitScript, "itgenoam075");
                                    break;
                                }
                                // Teamleader fields are filled but never submitted.
                                case "Teamleader":
                                {
                                    break;
                                }
                                case "VismaNet":
                                {
                                    // On pages 1 and 2, integration.visma.net pages get signin and
                                    // then allow clicked. Other hosts get LoginButton clicked.
                                    if (this.NumberOfDocumentsCompleted == 1 || this.NumberOfDocumentsCompleted == 2)
                                    {
                                        if (currentHtmlContentsUrl.StartsWith("https://integration.visma.net"))
                                        {
                                            await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementById('signin'); if (e) { e.click(); }", "itgenoam076");
                                            await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementById('allow'); if (e) { e.click(); }", "itgenoam077");
                                        }
                                        else
                                        {
                                            await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementById('LoginButton'); if (e) { e.click(); }", "itgenoam078");
                                        }
                                    }

                                    break;
                                }
                                case "Minox":
                                {
                                    if (this.NumberOfDocumentsCompleted == 1 || this.NumberOfDocumentsCompleted == 2)
                                    {
                                        // Minox submits through a 500 ms page timer, after the
                                        // password was written by id above.
                                        await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "setTimeout(() => { var e = document.getElementById('login-btn'); if (e) { e.click(); } }, 500)", "itgenoam079");
                                    }

                                    break;
                                }
                                case "Orbit":
                                {
                                    if (this.NumberOfDocumentsCompleted == 1)
                                    {
                                        // Orbit clicks nextbtn immediately and again after 500 ms,
                                        // on page 1 only.
                                        await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementById('nextbtn'); if (e) { e.click(); }", "itgenoam080");
                                        await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "setTimeout(() => { var e = document.getElementById('nextbtn'); if (e) { e.click(); } }, 500)", "itgenoam081");
                                    }

                                    break;
                                }
                                case "GitHub":
                                {
                                    if (this.NumberOfDocumentsCompleted == 1)
                                    {
                                        // GitHub submits only when the page holds exactly one
                                        // form; with zero or several forms nothing happens.
                                        await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementsByTagName('form'); if (e && e.length == 1) e[0].submit();", "itgenoam082");
                                    }

                                    break;
                                }
                                case "GitLab":
                                {
                                    if (this.NumberOfDocumentsCompleted == 1 || this.NumberOfDocumentsCompleted == 2)
                                    {
                                        // GitLab signs in on pages 1 and 2, and confirms on pages
                                        // 3 and 4 when a TOTP secret exists. Each click requires
                                        // exactly one element with the class.
                                        await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementsByClassName('js-sign-in-button'); if (e && e.length == 1) e[0].click();", "itgenoam083");
                                    }
                                    else if ((this.NumberOfDocumentsCompleted == 3 || this.NumberOfDocumentsCompleted == 4) &&
                                             !string.IsNullOrEmpty(this._totpSecret))
                                    {
                                        await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementsByClassName('btn-confirm'); if (e && e.length == 1) e[0].click();", "itgenoam084");
                                    }

                                    break;
                                }
                                default:
                                {
                                    if (this.NumberOfDocumentsCompleted == 1 || this.NumberOfDocumentsCompleted == 2)
                                    {
                                        // Default: on pages 1 and 2, the page's form is submitted
                                        // when there is exactly one.
                                        await oauthWindow.ExecuteJavascriptNoResult(owner, executionOptions, "var e = document.getElementsByTagName('form'); if (e && e.length == 1) e[0].submit();", "itgenoam085");
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // Disposal while the window is closing is expected and swallowed. Otherwise it is
                // rethrown to the proxy, which reports it through DocumentLoadProxyError.
                if (!(oauthWindow?.IsClosing ?? false))
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Any other error gets the page count and configuration attached, is reported
                // here, and closes the window unsuccessfully, so the proxy sees a completed task.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-document-completed-count", this.NumberOfDocumentsCompleted);
                AddExceptionProperties(owner, executionOptions, ex);

                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);

                Close(false);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("csharpsquid", "S3776:Cognitive Complexity of methods should not be too high", Justification = "Cq refactoring later.")]
        private async Task
            DocumentNavigateStart(object sender, DocumentNavigateEventArgs e)
        {
            // Incremented before anything else, even when the window is closing or the URL is bad,
            // so a running One Exact Identity poll for the previous page stops at its next check.
            Interlocked.Increment(ref _documentNavigationStartProxyCounter);

            var executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "DocumentNavigateStart");
            OAuthWindow? oauthWindow = null;

            try
            {
                oauthWindow = _window;

                if (oauthWindow == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoam055",
                        "Window is missing.");
                }

                if (oauthWindow.IsClosing)
                    return;

                // new Uri throws for an address it cannot parse. The generic catch below attaches
                // diagnostics and rethrows.
                var uri = new Uri(e.Uri);
                var urlWithPossiblySecrets = uri.AbsoluteUri;

                var isAboutBlank =
                    string.IsNullOrEmpty(urlWithPossiblySecrets) ||
                    urlWithPossiblySecrets.Equals("about:blank");
                // Empty or about:blank navigation is fatal except for PayPal.
                if (isAboutBlank && !ProviderName.Equals("PayPal"))
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoam013",
                        "OAuth authentication failed; it navigated to an empty page.");
                }

                // Query and fragment are merged, with fragment values replacing query values of
                // the same key. This lets a code in the query and a token in the fragment both be
                // read from nvc1.
                var nvc1 = HttpHelper.ParseQueryString(owner, executionOptions, uri.Query);
                var nvc2 = HttpHelper.ParseQueryString(owner, executionOptions, uri.Fragment.TrimStart('#'));

                if (nvc2 != null)
                    foreach (var key in nvc2.AllKeys)
                    {
                        nvc1[key] = nvc2[key];
                    }
                // Code => https://api.example.com/oauth/authorization_code?code=4/P7q7W91a-oMsCeLvIaQm6bTrgtp7&state=1234567890
                // Token => https://api.example.com/oauth/access_token#state=dcba4321&access_token=00000000%7C2.XAB&expires_in=3600&token_type=Bearer
                var httpResponseErrorCode = nvc1["error"];

                // Any error parameter is stored as LastOAuthError together with the full URL, and
                // no result is looked for. The next counted page then closes the window
                // unsuccessfully.
                if (!string.IsNullOrEmpty(httpResponseErrorCode))
                {
                    var oauthError = new OAuthError
                    {
                        ErrorCode        = httpResponseErrorCode,
                        ErrorDescription = nvc1["error_description"],
                        State            = nvc1["state"],
                        ErrorUri         = urlWithPossiblySecrets
                    };

                    this.LastOAuthError = oauthError;
                }
                else if (RequiredOAuthOutputParameter != null)
                {
                    // The name of the parameter expected to carry the result, taken from the
                    // response type.
                    var outputParameter = RequiredOAuthOutputParameter.ResponseQueryParameter;

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"OAuth data was passed upon the parameter '{outputParameter}'.",
                        "itgenoam040");

                    // The Fortnox API uses an intermediate redirect URL from their authentication system with the same parameters as the final redirect URL.
                    // We ginore that intermediate redirect URL and wait for response to the final one.
                    if (!ProviderName.Equals("Fortnox") ||
                        string.IsNullOrEmpty(this._redirectUrl) ||
                        urlWithPossiblySecrets.StartsWith(this._redirectUrl))
                    {
                        // The code is looked for in up to three steps, stopping at the first hit:
                        // the merged parameter, then a path segment, then a query regex. Example
                        // with the parameter code: ...?code=abc matches the first step, and
                        // .../code/abc%3D/ matches the second step and decodes to abc=.
                        string? oauthCode = null;

                        if (string.IsNullOrEmpty(oauthCode) && !string.IsNullOrEmpty(nvc1[outputParameter]))
                        {
                            oauthCode = nvc1[outputParameter];
                        }

                        if (string.IsNullOrEmpty(oauthCode))
                        {
                            var matchWithCode = Regex.Match(urlWithPossiblySecrets, "\\/" + outputParameter + "\\/([^\\/]+)");

                            if (matchWithCode.Success)
                            {
                                oauthCode = System.Net.WebUtility.UrlDecode(matchWithCode.Result("$1"));
                            }
                        }

                        if (string.IsNullOrEmpty(oauthCode))
                        {
                            var codeParameterName = outputParameter;

                            if (!string.IsNullOrEmpty(codeParameterName))
                            {
                                // The third step matches ?code= or &code= up to the next slash or
                                // ampersand, then URL-decodes the value.
                                var matchWithCode = Regex.Match(urlWithPossiblySecrets, "[?&]" + codeParameterName + "=([^\\/&]+)");

                                if (matchWithCode.Success)
                                {
                                    oauthCode = System.Net.WebUtility.UrlDecode(matchWithCode.Result("$1"));
                                }
                            }
                        }

                        // A found code is logged as itgenoam015. Reaching the redirect URL without
                        // one is reported as itgenoam010 and closes with failure. Any other URL is
                        // logged only as navigation.
                        if (!string.IsNullOrEmpty(oauthCode))
                        {
                            this._events.RegisterEvent(
                                owner,
                                executionOptions,
                                this._callingProvider,
                                "itgenoam015",
                                $"Response code retrieved from query string parameter '{outputParameter}'. Response type '{RequiredOAuthOutputParameter.Description}'.",
                                urlWithPossiblySecrets, null, null);
                        }
                        else if (urlWithPossiblySecrets.StartsWith(this._redirectUrl))
                        {
                            this._events.RegisterEvent(
                                owner,
                                executionOptions,
                                this._callingProvider,
                                "itgenoam020",
                                $"OAuth failed, arrived at redirect URL without token.",
                                urlWithPossiblySecrets, null, null);

                            var currentHtmlContentsString = await
                                oauthWindow
                                .GetHtmlContentsAsync(owner, executionOptions);

                            // The page HTML goes only to the sensitive trace, at debug level, and
                            // the URL is anonymised first.
                            DraritixTrace.WriteSensitiveLine(
                                owner,
                                executionOptions,
                                $"Possible failed authentication request since the token can't be extracted from the returned URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, urlWithPossiblySecrets, false)}'. " +
                                $"HTML from this page: {currentHtmlContentsString}",
                                "itgenoam041",
                                LoggingLevel.Debug);

                            var exception = new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoam010",
                                "Can not log on to " + ProviderName + " using '" + this._redirectUrl + "'.",
                                "Please check that the redirect URL is correct and is not redirected to another URL while a token is lost.");

                            ApplicationErrorHelper.HandleUnexpectedException(
                                owner,
                                executionOptions,
                                null,
                                exception);

                            Close(false);
                        }
                        else
                        {
                            this._events.RegisterEvent(
                                owner,
                                executionOptions,
                                this._callingProvider,
                                "itgenoam028",
                                $"Navigation.",
                                urlWithPossiblySecrets, null, null);
                        }

                        if (!string.IsNullOrEmpty(oauthCode))
                        {
                            OAuthTokenType oauthTokenType;

                            // Both authorization-code flows yield an AuthorizationCode token;
                            // every other response type is treated as an access token.
                            if (RequiredOAuthOutputParameter == OAuthTokenResponseType.AuthorizationCodeGrantFlow)
                            {
                                oauthTokenType = OAuthTokenType.AuthorizationCode;
                            }
                            else if (RequiredOAuthOutputParameter == OAuthTokenResponseType.AuthorizationCodeBasicAuthGrantFlow)
                            {
                                oauthTokenType = OAuthTokenType.AuthorizationCode;
                            }
                            else
                            {
                                oauthTokenType = OAuthTokenType.AccessToken;
                            }

                            // In two-step mode, a value equal to AuthenticationFailed is dropped
                            // and no token is created, so the window stays open on the login flow.
                            if (_inTwoStepLogin && oauthCode.Equals(OAUTH_ERROR_CODE_AUTHENTICATION_FAILED))
                            {
                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Ignoring 'AuthenticationFailed' OAuth error code on Exact Online.",
                                    "itgenoam058",
                                    null,
                                    null,
                                    null,
                                    null,
                                    LoggingLevel.Debug);
                            }
                            else
                            {
                                // All parameters parsed from the full URL are kept on the token as
                                // additional properties, with null or empty keys dropped. The
                                // token gets DateTime.MaxValue as expiry and the client id.
                                var queryParameters =
                                    HttpHelper
                                    .ParseQueryString(owner, executionOptions, urlWithPossiblySecrets);

                                Dictionary<string, object?>? additionalProperties;

                                if (queryParameters == null)
                                {
                                    additionalProperties = null;
                                }
                                else
                                {
                                    additionalProperties = new Dictionary<string, object?>(queryParameters.Count);

                                    foreach (var key in queryParameters.AllKeys)
                                    {
                                        if (!string.IsNullOrEmpty(key))
                                        {
                                            additionalProperties[key] = queryParameters[key];
                                        }
                                    }
                                }

                                this.Token = new OAuthToken(owner, executionOptions, oauthCode, oauthTokenType, DateTime.MaxValue, _clientId, null, null, null, additionalProperties);
                            }
                        }
                    }
                }

                // Checked after every navigation, so a token captured here closes the window as a
                // success before the redirect page even loads.
                if (this.Token != null)
                {
                    this.Close(true);
                }
            }
            catch (ObjectDisposedException)
            {
                // As in DocumentLoaded, disposal while closing is ignored and anything else is
                // rethrown.
                if (oauthWindow?.IsClosing != true)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // The configuration is attached and the error is rethrown to the proxy, which
                // reports it. This handler does not close the window itself.
                AddExceptionProperties(owner, executionOptions, ex);
                throw;
            }
        }
    }
}
