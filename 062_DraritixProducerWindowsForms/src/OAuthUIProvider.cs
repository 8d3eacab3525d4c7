/*
 * Supplies OAuth tokens by showing an interactive browser window on the UI thread, and otherwise
 * presents itself as a hidden data container that cannot answer queries. Callers enter through the
 * explicit IOAuthProvider.GetOAuthToken. It declines when stored credentials are passed, checks
 * the OAuth settings, takes a process-wide semaphore for certain providers, and then runs
 * GetOAuthTokenInternal on the UI thread. GetOAuthTokenInternal builds an OAuthViewModel and an
 * OAuthWindow, shows the window modally, and then either returns the model's token or turns the
 * model's last-try flags into a specific exception. On the way out, any failure is enriched with
 * diagnostic entries in Exception.Data, including a comma-separated trail of phase codes recorded
 * as the code progresses.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Combines the generic service data provider base with the OAuth provider contract and basic
    /// provider information. The data-side overrides make it a placeholder container, while the
    /// real work is in the explicit GetOAuthToken implementation.
    /// </summary>
    public class OAuthUIProvider: Draritix.Data.GenericServiceDataProvider,Draritix.Data.IOAuthProvider, Draritix.Basics.IBasicProviderInfo
    {
        #region fields
        /// <summary>
        /// Backs ShortName. It is separate from Abbreviation and from ProviderCode, which is used
        /// as Name.
        /// </summary>
        private readonly string shortName = "oauth";
        private readonly string description =
            "OAuth provider for Windows user-interface integrated OAuth authentication with a pop-up browser.";

        /// <summary>
        /// Never assigned, so it stays null, like every other string field here without an
        /// initializer. The constructor sets none of them, so the matching properties return null.
        /// </summary>
        private readonly string documentation;

        /// <summary>
        /// Neither mode is assigned anywhere, so both hold the default value of Editability.
        /// </summary>
        private readonly Draritix.Basics.Editability userLogonCodeMode;
        private readonly Draritix.Basics.Editability passwordMode;

        /// <summary>
        /// Fixed identifier returned by DefaultConnectionId, identical for every instance.
        /// </summary>
        private readonly global::System.Guid defaultConnectionId = new System.Guid("C28076AA-7C22-48B0-99C2-FC6D4476494C");

        /// <summary>
        /// Backs IsProductionUseAllowed and stays true because nothing reassigns it.
        /// </summary>
        private readonly bool isProductionUseAllowed = true;

        private readonly string defaultUserLogonCode;
        /// <summary>
        /// Serves as MainCatalog, as Name and as the last argument of the shared semaphore. Through
        /// Name it also becomes the data container id set in OnAfterOpenInternal.
        /// </summary>
        private const string ProviderCode = "OAuthUI";

        private readonly string defaultPassword;

        private readonly string userLogOnCodeLabel;

        private readonly string iconResourceName16;

        private readonly string iconResourceName32;

        private readonly string passwordLabel;

        private readonly string passwordHint;

        private readonly string userLogonCodeHint;

        private readonly string documentationUrl;

        private readonly string downloadImplementationUrl;

        /// <summary>
        /// Evaluates to false, so IsInfluencerMaximumNumberOfJoins reports false.
        /// </summary>
        private readonly bool isInfluencerMaximumNumberOfJoins = !true;

        public const int
            DEFAULT_ORDER_PROVIDER = 10100;
        #endregion

        #region properties
        /// <summary>
        /// MainCatalog and Name both resolve to the same constant, so changing ProviderCode changes
        /// the catalog, the provider name and the container id together.
        /// </summary>
        protected override string MainCatalog => ProviderCode;
        public override string Name => ProviderCode;

        public override string MainCategory => "Internal";
        /// <summary>
        /// Returns a resource placeholder of the form {res:key} rather than literal display text.
        /// </summary>
        public override string DisplayName => "{res:fenladex_oauth_interactive}";

        public override string ShortName => shortName;

        public override string Abbreviation => "oui";

        public override string Description => description;

        public override string Documentation => documentation;

        public override string DefaultUserLogonCode => defaultUserLogonCode;

        public override string DefaultPassword => defaultPassword;

        public override Draritix.Basics.Editability UserLogonCodeMode => userLogonCodeMode;

        public override Draritix.Basics.Editability PasswordMode => passwordMode;

        public override global::System.Guid DefaultConnectionId => defaultConnectionId;

        public override string UserLogOnCodeLabel => userLogOnCodeLabel;

        public override string IconResourceName16 => iconResourceName16;

        public override string IconResourceName32 => iconResourceName32;

        public override string PasswordLabel => passwordLabel;

        public override string PasswordHint => passwordHint;

        public override string UserLogonCodeHint => userLogonCodeHint;

        public override string DocumentationURL => documentationUrl;

        public override string DownloadImplementationURL => downloadImplementationUrl;

        public override bool IsProductionUseAllowed => isProductionUseAllowed;

        /// <summary>
        /// This provider never reports itself as a public data source or as a community edition.
        /// </summary>
        public override bool IsPublicDataSource => false;

        public override bool IsCommunityEdition => false;

        public override bool IsInfluencerMaximumNumberOfJoins => isInfluencerMaximumNumberOfJoins;
        #endregion

        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        public OAuthUIProvider(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Static, so one semaphore is shared by every instance of this class in the process. It
        /// stays null until the first one-at-a-time flow asks for it.
        /// </summary>
        private static Draritix.Basics.SemaphoreSlimInstrumented? oauthSemaphore = null;

        /// <summary>
        /// Guards only the creation of oauthSemaphore, not its Wait or Release calls.
        /// </summary>
        private static object oauthSemaphoreLock = new object();

        /// <summary>
        /// Returns the shared semaphore, creating it lazily with double-checked locking. The outer
        /// null test skips the lock once the semaphore exists. The inner test stops two threads
        /// that both saw null from each creating one. Whichever caller arrives first supplies the
        /// owner and execution options given to the semaphore, and later callers' arguments are not
        /// used.
        /// </summary>
        private static Draritix.Basics.SemaphoreSlimInstrumented OAuthUIOAuthSemaphore(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            if (oauthSemaphore == null)
            {
                lock (oauthSemaphoreLock)
                {
                    if (oauthSemaphore == null)
                    {
                        // Both counts passed are 1, so the semaphore admits one holder at a time,
                        // and a second Wait has to wait for the matching Release.
                        oauthSemaphore = new Draritix.Basics.SemaphoreSlimInstrumented(owner, executionOptions, null, "Data Container", 1, 1, "OAuthUI.ExactOnline", "itgenoap032", ProviderCode);
                    }
                }
            }

            // Past the checks above, the field is non-null, which is why the return type is not
            // nullable.
            return oauthSemaphore;
        }

        //@Override
        /// <inheritdoc/>
        (Draritix.Data.ActionResultStatus, Draritix.Data.OAuthToken) Draritix.Data.IOAuthProvider.GetOAuthToken(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, Draritix.Data.SerializableDatabase database, Draritix.Data.DataContainer dataContainer,
            Draritix.Data.SerializableCredentialsDataContainer credentialsDataContainer, Draritix.Data.OAuthInformation oauthInfo, Draritix.Data.Credentials credentials)
        {
            // Stored credentials are not handled here. Whenever a credentials container is passed,
            // the method answers Incapable with no token, and only a null container leads on to
            // the interactive flow.
            if (credentialsDataContainer != null)
            {
                // Obtaining OAuth token through stored one.
                return
                    (Draritix.Data.ActionResultStatus.Incapable,
                        null
                    );
            }

            // No stored credentials token, go for interactive.
            Draritix.Data.OAuthTokenResponseType responseType = oauthInfo?.ResponseType;

            // The response type was read with ?. before this check, so a null oauthInfo reaches
            // this explicit exception instead of failing earlier with a NullReferenceException.
            if (oauthInfo == null)
            {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenoap021",
                    "Missing OAuth log on information.");
            }

            // The provider name is required because later steps use it to decide on the semaphore,
            // to choose provider-specific failure messages and to build the window title.
            if (string.IsNullOrEmpty(oauthInfo.ProviderName))
            {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenoap001",
                    $"No provider provided for OAuth authentication using provider '{oauthInfo.ProviderName}'.",
                    null, null, oauthInfo.Alias);
            }

            // A missing database name goes through the developer-bug helper rather than a system
            // exception. The name is later passed into the window title.
            if (string.IsNullOrEmpty(oauthInfo.DatabaseName))
            {
                Draritix.Basics.DraritixKnownBugException.ThrowForDeveloper(owner, executionOptions,
                    Draritix.Basics.DraritixKnownBugException.DeveloperPho, true, null,
                    "Database name is missing");
            }

            // Only the presence of the authentication URL is checked here, not its form.
            if (string.IsNullOrEmpty(oauthInfo.AuthenticationUrl))
            {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenoap002",
                    $"No URL is provided for OAuth authentication using provider '{oauthInfo.ProviderName}'.",
                    null, null, oauthInfo.Alias);
            }

            // After this check responseType is non-null, which the Description read and the
            // grant-type comparisons below rely on.
            if (responseType == null)
            {
                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenoap003",
                    $"No OAuth response type is provided for OAuth authentication using provider '{oauthInfo.ProviderName}'.",
                    null, null, oauthInfo.Alias);
            }

            // The description is used only for the debug trace that follows.
            string officialTypeCode = responseType.Description;

            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                $"OAuth flow: {officialTypeCode}.",
                "itgenoap026",
                loggingLevel: Draritix.Basics.LoggingLevel.Debug);

            // Implicit grant flows, including the alternative variant, must not carry a client
            // secret. If one is set, the flow stops with a translated message and hint before any
            // window opens.
            if (responseType == Draritix.Data.OAuthTokenResponseType.ImplicitGrantFlow ||
                responseType == Draritix.Data.OAuthTokenResponseType.ImplicitGrantAlternativeFlow)
            {
                if (!string.IsNullOrEmpty(oauthInfo.ClientSecret))
                {
                    throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgenoap011",
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_oap011_msg,
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_oap011_hint,
                        null, oauthInfo.Alias);
                }
            }

            // The authorization code grant flow is the reverse case and requires a client secret.
            // Any other response type passes both of these checks untouched.
            if (responseType == Draritix.Data.OAuthTokenResponseType.AuthorizationCodeGrantFlow)
            {
                if (string.IsNullOrEmpty(oauthInfo.ClientSecret))
                {
                    throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgenoap012",
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_oap012_msg,
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_oap012_hint,
                        null, oauthInfo.Alias);
                }
            }

            // OK.

            bool oneAtATime = IsProviderWithOneOAuthFlowAtATime(owner, executionOptions, oauthInfo.ProviderName);

            // Only providers accepted by IsProviderWithOneOAuthFlowAtATime are serialized through
            // the shared semaphore; all others skip it. The same oneAtATime value guards the
            // Release in finally, so Wait and Release stay paired.
            if (oneAtATime)
            {
                OAuthUIOAuthSemaphore(owner, executionOptions).Wait(owner, executionOptions, "itgenoap030");
            }

            Draritix.Data.OAuthToken retval;

            // The try begins after Wait. If Wait itself throws, the finally never runs and no
            // Release happens for a semaphore that was not acquired.
            try
            {
                // Gives retval a definite value before the callback captures it, because the
                // return after the try reads it. It stays null if the callback never assigns it.
                retval = null;

                // Open the OAuth window from the UI thread for WebView2 to use.
                var callback = new System.Threading.SendOrPostCallback(una =>
                {
                    // Runs the whole interactive flow and stores its token in the captured local,
                    // which is how the result leaves the callback.
                    retval = this.GetOAuthTokenInternal(owner, executionOptions, sqlExecutionStep, database,
                        dataContainer, oauthInfo, credentials, responseType);
                });

                // UtilityBase.Current is dereferenced with the null-forgiving operator, so it must
                // be set up before any interactive token request reaches this point.
                UtilityBase.Current!.InvokeOnUIThread(owner, executionOptions,
                    @object => callback(@object), true,
                    "itgenoap082");
            }
            finally
            {
                // Releases in finally, so a thrown validation exception from the window flow still
                // frees the semaphore for the next waiting flow.
                if (oneAtATime)
                {
                    OAuthUIOAuthSemaphore(owner, executionOptions).Release(owner, executionOptions, "itgenoap031");
                }
            }

            // Every normal exit reports Successful together with whatever token the callback
            // stored.
            return (Draritix.Data.ActionResultStatus.Successful, retval);
        }

        /// <summary>
        /// Shows the OAuth window modally and maps its outcome. A dialog result of true with a
        /// token returns that token. A result of false turns the model's last-try flags into a
        /// specific ValidationException. Anything else ends in a system exception. Three nested
        /// catch blocks each add entries to Exception.Data and rethrow, so the caller receives the
        /// original exception with the added context.
        /// </summary>
        private Draritix.Data.OAuthToken? GetOAuthTokenInternal(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Draritix.Data.SerializableDatabase database, Draritix.Data.DataContainer dataContainer,
            Draritix.Data.OAuthInformation oauthInfo, Draritix.Data.Credentials credentials,
            Draritix.Data.OAuthTokenResponseType responseType)
        {
            // The capacity of 16 is only an initial size and the list grows past it. On failure
            // its contents are joined into a single Exception.Data entry by the outermost handler.
            var phases = new List<string>(16);
            // The first phase code is added before the try, so the phase trail is never empty when
            // the handler joins it.
            phases.Add("itgenoap032");

            try
            {
                phases.Add("itgenoap033");
                // When EnsureWebView2Installed returns false, the flow stops before any model or
                // window is built, with a translated validation message and hint.
                if (!UtilityBase.Current!.EnsureWebView2Installed(owner, executionOptions))
                {
                    phases.Add("itgenoap066");
                    throw new Draritix.Basics.ValidationException(owner, executionOptions,
                        "itgenoap016",
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_oap016_user_message,
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_oap016_hint);
                }

                phases.Add("itgenoap034");

                // A null or empty provider name yields a null short name instead of calling the
                // known-providers lookup, and the title formatter then receives null in that slot.
                var shortProvider =
                    string.IsNullOrEmpty(oauthInfo.ProviderName)
                        ? null
                        : Draritix.Basics.KnownProviders.GetCommercialNameShortForProvider(owner, executionOptions,
                            oauthInfo.ProviderName);

                // dataContainer is dereferenced here for its Description, so this path expects a
                // non-null container.
                var windowTitle = GenericUIHelper.FormatWindowTitle(owner, executionOptions,
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_connect,
                    oauthInfo.DatabaseName, shortProvider, oauthInfo.Alias, dataContainer.Description);

                {
                    // The trace activity is disposed when the using block ends, whether the window
                    // flow returns a token or throws.
                    using (Draritix.Basics.TraceActivity.Start(owner, executionOptions, "log on through browser"))
                    {
                        phases.Add("itgenoap035");

                        // The model receives this provider, the title, the OAuth settings and the
                        // credentials. After the dialog closes, it is the only source of the token
                        // and of every failure detail read below.
                        var model = new Draritix.Producer.Windows.Forms.OAuthViewModel(owner, executionOptions, this, windowTitle, oauthInfo, credentials);
                        phases.Add("itgenoap036");

                        var window = new Draritix.Producer.Windows.Forms.OAuthWindow(owner, executionOptions, model);

                        try
                        {
                            phases.Add("itgenoap037");

                            try
                            {
                                // Only records whether a WPF Application object exists, without
                                // changing the flow. Any exception from the probe is traced as a
                                // warning and swallowed, so it cannot stop the log on.
                                if (System.Windows.Application.Current != null)
                                {
                                    phases.Add("itgenoap078");
                                }
                                else
                                {
                                    phases.Add("itgenoap079");
                                }
                            }
                            catch (Exception x)
                            {
                                Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Ignore exception on WPF test: {x}",
                                    "itgenoap080",
                                    loggingLevel: Draritix.Basics.LoggingLevel.Warning
                                );

                                phases.Add("itgenoap081");
                            }

                            // ShowDialog returns a nullable bool. True, false and null each take a
                            // different path below.
                            var dialogResult = window.ShowDialog();

                            phases.Add("itgenoap038");

                            // The failure details are copied into locals right after the dialog
                            // closes. This lets the inner catch attach the error code and message
                            // even when the exception came from the mapping code itself.
                            var lastErrorCode = model.LastTryErrorCode;
                            var lastErrorMessage = model.LastTryErrorMessage;
                            var lastTryIsInvalidClientApplication = model.LastTryIsUnknownClientApplication;
                            var lastTryIsApplicationOffline = model.LastTryIsApplicationOffline;
                            var lastTryIsAuthorizingApplication = model.LastTryIsAuthorizingApplication;
                            var lastTryIsAuthenticatingUser = model.LastTryIsAuthenticatingUser;
                            var lastTryIsInvalidOAuthParameters = model.LastTryIsInvalidOAuthParameters;
                            var lastTryAuthenticationFailed = model.LastTryAuthenticationFailed;
                            var lastTryUnreachableUrl = model.LastTryUnreachableUrl;
                            var lastTryIsEmailAddressNotYetVerified = model.LastTryIsEmailAddressNotYetVerified;
                            var lastTryIsPasswordExpired = model.LastTryIsPasswordExpired;
                            var lastTryIsUserInactive = model.LastTryIsUserInactive;
                            var lastTryIsInvalidCallbackUrl = model.LastTryIsInvalidCallbackUrl;
                            var lastTryIsLoginMethodNotAvailable = model.LastTryIsLoginMethodNotAvailable;

                            phases.Add("itgenoap039");

                            // A provider-specific OAuth error is consulted only after every
                            // built-in flag below has been tested and found unset.
                            var customOAuthError = model.LastOAuthError;

                            try
                            {
                                phases.Add("itgenoap040");

                                // True means the window closed as a successful log on, yet a
                                // missing token is still treated as a failure.
                                if (dialogResult == true)
                                {
                                    phases.Add("itgenoap041");

                                    if (model.Token != null)
                                    {
                                        phases.Add("itgenoap042");
                                        Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                                            $"The OAuth window returned an OAuth token.",
                                            "itgenoap027",
                                            loggingLevel: Draritix.Basics.LoggingLevel.Debug);
                                        return model.Token;
                                    }

                                    phases.Add("itgenoap043");
                                    // A successful dialog with no token ends here with a system
                                    // exception rather than returning null.
                                    throw new Draritix.Basics.DraritixSystemException(owner, executionOptions,
                                        "itgenoap004",
                                        "The OAuth token could not be retrieved.");
                                }
                                else if (dialogResult == false)
                                {
                                    //The window failed while trying to log on.
                                    phases.Add("itgenoap044");

                                    // The flags are tested in a fixed order, and the first one set
                                    // decides the exception. When several are set, only the
                                    // earliest counts, so reordering these blocks changes which
                                    // message the user sees. The hint here joins two translated
                                    // texts with a newline.
                                    if (lastTryIsInvalidClientApplication)
                                    {
                                        phases.Add("itgenoap045");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap007",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_invalid_client_application_identification_message,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_invalid_client_application_identification_request +
                                            Environment.NewLine
                                            +
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_invalid_client_eol_hint2);
                                    }

                                    if (lastTryIsApplicationOffline)
                                    {
                                        phases.Add("itgenoap046");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap008",
                                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_app_offline);
                                    }

                                    if (lastTryIsAuthorizingApplication)
                                    {
                                        phases.Add("itgenoap047");

                                        // For this one provider name, the authorization case uses
                                        // a dedicated message pair; every other provider falls
                                        // through to the general pair below.
                                        if (oauthInfo.ProviderName == "ExactOnlineAll")
                                        {
                                            phases.Add("itgenoap048");
                                            throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                                "itgenoap022",
                                                Draritix.Producer.Data.DataContext.Current.Translations
                                                    .fenladex_oauth_oap022_msg,
                                                Draritix.Producer.Data.DataContext.Current.Translations
                                                    .fenladex_oauth_oap022_hint);
                                        }

                                        phases.Add("itgenoap049");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap017",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap017_msg,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap017_hint);
                                    }

                                    if (lastTryIsAuthenticatingUser)
                                    {
                                        phases.Add("itgenoap050");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap018",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap018_msg,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap018_hint);
                                    }

                                    if (lastTryIsInvalidOAuthParameters)
                                    {
                                        phases.Add("itgenoap051");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap009",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_app_wrong_configuration);
                                    }

                                    if (lastTryAuthenticationFailed)
                                    {
                                        phases.Add("itgenoap052");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap005",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_invalid_user_name_password);
                                    }

                                    if (lastTryUnreachableUrl)
                                    {
                                        phases.Add("itgenoap053");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap015",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_log_on_webiste_is_unreachable_currently_dot,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_please_try_again_later_dot);
                                    }

                                    if (lastTryIsPasswordExpired)
                                    {
                                        phases.Add("itgenoap054");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap025",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap025_msg,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap025_hint);
                                    }

                                    if (lastTryIsUserInactive)
                                    {
                                        phases.Add("itgenoap055");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap029",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap029_msg,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap029_hint);
                                    }

                                    // As with application authorization, this provider name gets
                                    // its own message pair for an unverified e-mail address, and
                                    // the rest share the general one.
                                    if (lastTryIsEmailAddressNotYetVerified)
                                    {
                                        if (oauthInfo.ProviderName == "ExactOnlineAll")
                                        {
                                            phases.Add("itgenoap056");
                                            throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                                "itgenoap023",
                                                Draritix.Producer.Data.DataContext.Current.Translations
                                                    .fenladex_oauth_oap023_msg,
                                                Draritix.Producer.Data.DataContext.Current.Translations
                                                    .fenladex_oauth_oap023_hint);
                                        }

                                        phases.Add("itgenoap057");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap019",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap019_msg,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap019_hint);
                                    }

                                    // Both invalid-callback exceptions also pass the configured
                                    // redirect URL as an extra argument, after a null.
                                    if (lastTryIsInvalidCallbackUrl)
                                    {
                                        if (oauthInfo.ProviderName == "ExactOnlineAll")
                                        {
                                            phases.Add("itgenoap058");
                                            throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                                "itgenoap024",
                                                Draritix.Producer.Data.DataContext.Current.Translations
                                                    .fenladex_oauth_oap024_msg,
                                                Draritix.Producer.Data.DataContext.Current.Translations
                                                    .fenladex_oauth_oap024_hint,
                                                null,
                                                oauthInfo.RedirectUrl);
                                        }

                                        phases.Add("itgenoap059");
                                        throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                            "itgenoap020",
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap020_msg,
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oauth_oap020_hint,
                                            null,
                                            oauthInfo.RedirectUrl);
                                    }

                                    // When no built-in flag matched, the custom error builds its
                                    // own exception. It uses the provider name, the alias, the
                                    // last error message and the window's current URL, which is
                                    // null when the model has no URL.
                                    if (customOAuthError != null)
                                    {
                                        phases.Add("itgenoap060");
                                        throw customOAuthError.GetValidationException(owner, executionOptions,
                                            sqlExecutionStep, oauthInfo.ProviderName, oauthInfo.Alias, model.LastTryErrorMessage, null, null, null, null, null,
                                            model.Url?.ToString());
                                    }

                                    string oaErrorMessage;

                                    // Without a custom error, the hint is the last error message
                                    // formatted into a translated template, or null when there is
                                    // no message.
                                    if (!string.IsNullOrEmpty(lastErrorMessage))
                                    {
                                        phases.Add("itgenoap061");
                                        oaErrorMessage = Draritix.Basics.StringifyFormat.FormatSafe(
                                            Draritix.Producer.Data.DataContext.Current.Translations
                                                .fenladex_oap014_user_message_par1,
                                            lastErrorMessage);
                                    }
                                    else
                                    {
                                        phases.Add("itgenoap062");
                                        oaErrorMessage = null;
                                    }

                                    // This generic could-not-log-on exception ends every false
                                    // result that no flag explained, and it carries the last error
                                    // code from the model.
                                    throw new Draritix.Basics.ValidationException(owner, executionOptions,
                                        "itgenoap014",
                                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_could_not_log_on_dot,
                                        oaErrorMessage,
                                        null,
                                        lastErrorCode
                                    );
                                }

                                // Reached only when ShowDialog returned null, because both the
                                // true and false branches end in a return or a throw.
                                phases.Add("itgenoap063");
                                Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                                    "The OAuth window returned NO OAuth token.",
                                    "itgenoap028",
                                    loggingLevel: Draritix.Basics.LoggingLevel.Error);

                                throw new Draritix.Basics.DraritixSystemException(owner, executionOptions,
                                    "itgenoap006",
                                    "The OAuth token could not be retrieved.");
                            }
                            catch (Exception e)
                            {
                                // Every exception leaving the mapping code gets the window's last
                                // error code and message, including the exceptions thrown
                                // deliberately above. The bare throw then rethrows the same object
                                // with its stack trace kept.
                                phases.Add("itgenoap064");

                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-ui-error-code",
                                    lastErrorCode);
                                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-ui-error-message",
                                    lastErrorMessage);

                                throw;
                            }
                        }
                        catch (Exception e)
                        {
                            // This handler also sees exceptions from ShowDialog and from reading
                            // the model's properties, which lie outside the inner try. It traces
                            // the full exception at error level and adds the window title.
                            Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                                $"Handling OAuth window failed: {e}",
                                "itgenoap077",
                                loggingLevel: Draritix.Basics.LoggingLevel.Error
                            );

                            phases.Add("itgenoap065");

                            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-window-title",
                                windowTitle);

                            throw;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Outermost handler, reached by every failure in this method, including the
                // WebView2 check. It adds provider, environment and credential details plus the
                // phase trail before rethrowing.
                phases.Add("itgenoap067");

                if (oauthInfo != null)
                {
                    phases.Add("itgenoap068");
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-ui-provider-name",
                        oauthInfo.ProviderName);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-ui-alias",
                        oauthInfo.Alias);
                    // The alias is stored twice, once under its own entry name and once as the
                    // natural key.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key",
                        oauthInfo.Alias);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-oauth-ui-client-id",
                        oauthInfo.ClientId);
                    // Only whether the client and TOTP secrets are set is recorded, never their
                    // values.
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-has-client-secret", oauthInfo.IsClientSecretSet);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-has-totp-secret", oauthInfo.IsTotpSecretSet);
                }

                try
                {
                    // Repeats the WPF probe for the exception data and records "true", "false", or
                    // "unknown" when the probe itself throws.
                    if (System.Windows.Application.Current != null)
                    {
                        phases.Add("itgenoap073");
                        e.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-producer-oauth-ui-has-wpf-app", "true");
                    }
                    else
                    {
                        phases.Add("itgenoap074");
                        e.Data.AddOrKeepUntyped(owner, executionOptions,
                            "draritix-producer-oauth-ui-has-wpf-app", "false");
                    }
                }
                catch (Exception x)
                {
                    Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                        $"Ignore exception on WPF test: {x}",
                        "itgenoap075",
                        loggingLevel: Draritix.Basics.LoggingLevel.Warning
                    );

                    phases.Add("itgenoap076");
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-has-wpf-app", "unknown");
                }

                // These two checks only add phase codes and attach no data of their own.
                if (dataContainer != null)
                {
                    phases.Add("itgenoap069");
                }

                if (database != null)
                {
                    phases.Add("itgenoap070");
                }

                // Credentials add identifiers, expiry and flags showing which secrets and tokens
                // are present. Token-based entries use ?., so a null OAuthToken records null
                // values instead of throwing inside the handler.
                if (credentials != null)
                {
                    phases.Add("itgenoap071");
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-user-code",
                        credentials.UserLogOnCode);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-data-container-id",
                        credentials.DataContainerId);
                    // Despite the entry name, only the HasPasswordSet flag is recorded here.
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-password",
                        credentials.HasPasswordSet);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-oauth-token",
                        credentials.HasOAuthTokenSet);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-token-value",
                        credentials.OAuthToken?.IsTokenValueSet);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-has-client-secret",
                        credentials.OAuthToken?.IsClientSecretSet);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-type",
                        credentials.OAuthToken?.Type?.Description);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-has-jwt-token",
                        credentials.OAuthToken?.IsJwtTokenSet);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-jwt-label",
                        credentials.OAuthToken?.JwtTokenLabel);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-client-id",
                        credentials.OAuthToken?.ClientId);
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-credentials-expires",
                        credentials.OAuthToken?.ExpiresUtc);

                    // Adds one pair of entries per provider attribute, keyed by the attribute
                    // name, so two attributes with the same name produce the same keys.
                    foreach (var attr in credentials.ProviderAttributeSettings)
                    {
                        e.Data.AddOrKeepUntyped(owner, executionOptions,
                            $"draritix-producer-oauth-ui-credentials-attr-{attr.Name}-function-source",
                            attr.FunctionSource);
                        e.Data.AddOrKeepUntyped(owner, executionOptions,
                            $"draritix-producer-oauth-ui-credentials-attr-{attr.Name}-value-source",
                            attr.ValueSource);
                    }
                }

                // The null test keeps the handler from failing on a null response type. It records
                // the type's code, whereas the debug trace in GetOAuthToken used its description.
                if (responseType != null)
                {
                    phases.Add("itgenoap072");
                    e.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-producer-oauth-ui-type", responseType.Code);
                }

                // Phases are joined with a comma and a space in the order they were reached. For
                // example, a missing WebView2 gives "itgenoap032, itgenoap033, itgenoap066,
                // itgenoap067", followed by the codes of whichever context blocks above ran.
                e.Data.AddOrKeepUntyped(owner, executionOptions,
                    "draritix-producer-oauth-ui-phases", Draritix.Basics.StringifyFormat.JoinNull(", ", phases));

                // The bare throw rethrows the original exception object, which now carries every
                // entry added by the three handlers.
                throw;
            }
        }

        /// <summary>
        /// Returns true only for an exact, case-sensitive match against five hard-coded provider
        /// names. Any other name, including null, returns false, and that flow then skips the
        /// shared semaphore.
        /// </summary>
        private bool IsProviderWithOneOAuthFlowAtATime(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, string providerName)
        {
            if (providerName == "ExactOnlineAll" ||
                providerName == "ExactOnlineForDraritixBusiness" ||
                providerName == "ExactOnlinePremium" ||
                providerName == "ExactOnlineRest" ||
                providerName == "ExactOnline")
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public override bool IsDataModelStatic => true;
        //@Override
        /// <inheritdoc/>
        protected override void OnAfterOpenInternal(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, string context)
        {
            // Runs the base behaviour first, then sets the data container id through a delegate
            // that returns Name, which is ProviderCode.
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

            SetDataContainerId(owner, executionOptions, () => Name);
        }

        //@Override
        /// <inheritdoc/>
        protected override void RegisterDataContainerMetadata(Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep,
            Draritix.Data.IConnection connection, Draritix.Data.DataContainerMetadata dataContainerMetadata)
        {
            // Visible is set after the base call, so it overrides whatever the base registration
            // left in the metadata.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection,
                dataContainerMetadata);

            // It isn't a real container.
            dataContainerMetadata.Visible = false;
        }

        /// <inheritdoc/>
        public override (Draritix.Data.ActionResultStatus, Draritix.Data.DatabaseColumnDefinitionCollection?)
            GetQueryMetadata(
                Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions,
                Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                string baseObject, string actionSql, Draritix.Data.ParameterList parameters)
        {
            // Query metadata is never offered: every request returns Incapable with no column
            // definitions, whatever the arguments.
            return (Draritix.Data.ActionResultStatus.Incapable, null);
        }
    }
}
