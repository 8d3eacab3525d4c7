using System.Net;
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Base for JSON data providers over HTTP using OAuth authentication.
/// </summary>
public abstract partial class JsonProviderFromHttpWithOAuthBase : JsonProviderFromHttpBase, ISupportsOAuth
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    public JsonProviderFromHttpWithOAuthBase(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
      )
      : base( owner, executionOptions, sqlExecutionStep )
      {
      }

    #region OAuth token management

    #region Token update

    /// <summary>
    /// Last time the OAuth token was set.
    /// </summary>
    public DateTime? LastTimeOAuthTokenSetUtc { get; private set; }

    private CookieContainer? _cookieContainer;

    private int? TokenExpirySecLocal
      {
      get;
      set;
      }

    /// <summary>
    /// Default number of seconds before expiration an OAuth token is refreshed.
    /// </summary>
    public virtual int DefaultPreTokenExpiryRefreshSec
      {
      // Subclasses may replace the 30-second default here. The pre-expiry connection setting
      // reports this value as its default.
      get;
      protected set;
      } = DEFAULT_TOKEN_EXPIRY_TICKS_REFRESH;

    /// <summary>
    /// Shared 30-second default for both DefaultPreTokenExpiryRefreshSec and
    /// RefreshOAuthTokenBeforeExpirationSec.
    /// </summary>
    private const int DEFAULT_TOKEN_EXPIRY_TICKS_REFRESH = 30;

    /// <summary>
    /// Number of seconds before expiration an OAuth token is refreshed.
    /// </summary>
    public int RefreshOAuthTokenBeforeExpirationSec
      {
      get;
      private set;
      } = DEFAULT_TOKEN_EXPIRY_TICKS_REFRESH;

    private int myTokenUpdates;

    /// <summary>
    /// The number of times the OAuth token was changed.
    /// </summary>
    public int OAuthTokenUpdates
      {
      get => myTokenUpdates;
      private set => myTokenUpdates = value;
      }

    private OAuthToken? myCurrentOAuthToken;

    /// <summary>
    /// Whether to add the current cookie container to the requests.
    /// </summary>
    public virtual bool AddCookieContainerToRequest
      {
      get;
      protected set;
      } = true;

    /// <summary>
    /// Gets the OAuth token.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>OAuth token.</returns>
    public OAuthToken GetOAuthToken(
      GlobalState            owner,
      ExecutionOptions       executionOptions
      )
      {
      return myCurrentOAuthToken;
      }

    /// <summary>
    /// Sets the OAuth token.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="value">OAuth token.</param>
    public void SetOAuthToken(
      GlobalState            owner,
      ExecutionOptions       executionOptions,
      OAuthToken?            value
      )
      {
      // The null check only chooses the log message. Null is stored like any other value.
      if (value == null)
        {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Change OAuth token to null value.",
          "itgenoda521",
          LoggingLevel.Warning,
          tags: LoggingTags.OAuthTags,
          name: Name,
          connectionName: DataContainerAlias
          );
        }
      else
        {
        // Only the anonymized form of the token goes into the log, never the raw TokenValue.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Change OAuth token to new non-null value with token value '" + HttpHelper.AnonymizeToken( owner, executionOptions, value.TokenValue ) + "'.",
          "itgenoda522",
          LoggingLevel.Warning,
          tags: LoggingTags.OAuthTags,
          name: Name,
          connectionName: DataContainerAlias
          );
        }

      // The token, the time stamp and the counter are updated on every call, even when the same
      // token or null is passed again. Unlike the other setters in this class there is no equality
      // check, so OAuthTokenUpdates counts calls, not distinct values.
      myCurrentOAuthToken = value;

      LastTimeOAuthTokenSetUtc = DateTime.UtcNow;

      myTokenUpdates++;
      }


    /// <summary>
    /// Whether a value is set for the refresh token.
    /// </summary>
    public bool IsOAuthRefreshTokenSet => !string.IsNullOrEmpty( myCurrentRefreshToken );

    /// <summary>
    /// This refresh token from the OAuth flow is kept apart from ProviderAttributeRefreshToken,
    /// which comes from the connection setting. IsOAuthRefreshTokenSet checks this field, while
    /// IsRefreshTokenSet checks the other one.
    /// </summary>
    private string? myCurrentRefreshToken;

    /// <summary>
    /// Returns the OAuth refresh token.
    /// </summary>
    public string? OAuthRefreshToken => myCurrentRefreshToken;

    /// <summary>
    /// Set the OAuth refresh token.
    /// </summary>
    public void SetOAuthRefreshToken(
      GlobalState            owner,
      ExecutionOptions       executionOptions,
      string?                value
      )
      {
      // Plain string comparison, so going from null to an empty string counts as a change and logs
      // the "empty" message. IsOAuthRefreshTokenSet still treats both as unset.
      if (myCurrentRefreshToken != value)
        {
        if ( string.IsNullOrEmpty( value ) )
          {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Change OAuth refresh token to empty value.",
            "itgenoda523",
            LoggingLevel.Warning,
            tags: LoggingTags.OAuthTags,
            name: Name,
            connectionName: DataContainerAlias
            );
          }
        else
          {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Change OAuth refresh token to new non-empty value.",
            "itgenoda524",
            LoggingLevel.Warning,
            tags: LoggingTags.OAuthTags,
            name: Name,
            connectionName: DataContainerAlias
            );
          }

        // The counter and time stamp move only on a real change, unlike SetOAuthToken.
        OauthRefreshTokenUpdates++;

        LastTimeOauthRefreshTokenSetUtc = DateTime.UtcNow;

        // The flow event table is written only through the sensitive channel, and only when the
        // refresh token actually changed.
        DraritixTrace.WriteSensitiveLine(
          owner,
          executionOptions,
          OAuthFlowEvents.GetTableText(
            owner,
            executionOptions,
            25
          ),
          "itgenoda706",
          LoggingLevel.Warning
        );
        }


      // The assignment sits outside the change check. When the value is equal it just writes the
      // same value again, with no log entry and no count.
      myCurrentRefreshToken = value;
      }


    /// <summary>
    /// Last time the OAuth refresh token was set.
    /// </summary>
    public DateTime? LastTimeOauthRefreshTokenSetUtc { get; private set; }

    /// <summary>
    /// Number of times the refresh token was set.
    /// </summary>
    public int OauthRefreshTokenUpdates
      {
      get => myOauthRefreshTokenUpdates;
      private set => myOauthRefreshTokenUpdates = value;
      }

    private int myOauthRefreshTokenUpdates;


    private readonly OAuthTokenResponseType myGrantType = OAuthTokenResponseType.ImplicitGrantFlow;

    private string? myOAuthFlowStateText;

    private string? myOAuthFlowStateDetail;

    private const int MAX_OAUTH_ATTEMPTS = 4;

    private readonly object myOAuthLock = new object();

    private DateTime? myLastOAuthRefreshAttemptUtc;

    private bool myOAuthFlowActive;

    /// <summary>
    /// Client ID and redirect URL of the OAuth information taken on log on; the code of the code grant flow, if any.
    /// </summary>
    private string? logOnClientId, logOnRedirectUrl, codeGrantFlowCode;

    /// <summary>
    /// Number of changes of the client ID, redirect URL, token URL and pre-expiry refresh settings.
    /// </summary>
    private long ClientIdOverrideCount, RedirectUrlOverrideCount, TokenUrlOverrideCount, OverrideRefreshOAuthTokenBeforeExpirationSecCount;

    /// <summary>
    /// Gets the OAuth endpoint for authentication.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="apiUrl">API URL.</param>
    /// <param name="connectionAttributes">Connection attributes.</param>
    /// <returns>Endpoint information.</returns>
    public abstract OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string           apiUrl,
      ConnectionStringAttributes
      connectionAttributes
      );

    #endregion

    /// <summary>
    /// List of provider attributes which are allowed to contain a password.
    /// </summary>
    protected override string[] AllowedPasswordConnectionStringAttributes => _allowedPasswordAttributes;

    /// <summary>
    /// Both entries may hold a password-like value. TOTP_SECRET is the same constant that names the
    /// TOTP connection setting, so renaming it keeps both in step.
    /// </summary>
    private readonly string[] _allowedPasswordAttributes =
      {
      "Password",
      TOTP_SECRET
      };

    /// <summary>
    /// Returns the attributes which apply to this provider.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <returns>Attributes.</returns>
    public override ProviderAttributes
      GetProviderAttributes(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
        )
      {
      // The base attributes come first, and the OAuth settings are appended after them.
      var providerAttributes =
        base.GetProviderAttributes( owner, executionOptions, sqlExecutionStep );

      // The aliases let a connection string use "client-id" or "client_id" as well as
      // "api-client-id".
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-client-id",
          "{res:fenladex_oauth_client_id}",
          "{res:fenladex_pae_api_client_id}",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey( owner, executionOptions, "fenladex_pae_api_client_id_expl" ),
          null,
          ( o, e, s ) => ClientIdOverride,
          ( o, e, s, value ) =>
            {
            // Only a real change is logged and counted. The count is read before the increment, so
            // the first change logs as #0 and leaves the count at 1.
            if ( ClientIdOverride != value )
              {
              DraritixTrace.WriteLine(
                o,
                e,
                $"Change #{ClientIdOverrideCount:N0} of {DisplayName} OAuth client Id on provider.",
                "itgenoda524",
                LoggingLevel.Info,
                @long: ClientIdOverrideCount,
                tags: LoggingTags.OAuthTags,
                name: Name,
                connectionName: DataContainerAlias
                );

              ClientIdOverride = value;
              ClientIdOverrideCount++;
              }
            },
          false,
          true,
          true,
          true,
          ProviderAttributeValueDisplaySecurityLevel.Show,
          new[] { "client-id", "client_id" },
          100,
          ProviderAttributeCategories.Advanced
          )
        );


      // Writes go through SetClientSecret, so a connection-string change gets the same change
      // check and logging as a change made in code.
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-client-secret",
          "{res:fenladex_oauth_client_secret}",
          "{res:fenladex_pae_api_client_secret}",
          null,
          null,
          ( o, e, s ) => ClientSecret,
          ( o, e, s, value ) => SetClientSecret( o, e, value ),
          false,
          true,
          true,
          true,
          ProviderAttributeValueDisplaySecurityLevel.Obfuscate,
          new[] { "client-secret", "client_secret" },
          110,
          ProviderAttributeCategories.Advanced
          )
        );

      // The access token and refresh token settings share the order value 120.
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-access-token",
          "{res:fenladex_oauth_access_token}",
          "{res:fenladex_pae_api_access_token}",
          null,
          null,
          ( o, e, s ) => ProviderAttributeAccessToken,
          ( o, e, s, value ) => SetProviderAttributeAccessToken( o, e, value ),
          true,
          true,
          true,
          true,
          ProviderAttributeValueDisplaySecurityLevel.Obfuscate,
          null,
          120,
          ProviderAttributeCategories.Advanced
          )
        );

      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-refresh-token",
          "{res:fenladex_oauth_refresh_token}",
          "{res:fenladex_pae_api_refresh_token}",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey( owner,
            executionOptions,
            "fenladex_pae_api_refresh_token_expl" ),
          null,
          ( o, e, s ) => ProviderAttributeRefreshToken,
          ( o, e, s, value ) => SetProviderAttributeRefreshToken( o, e, value ),
          false,
          true,
          true,
          true,
          ProviderAttributeValueDisplaySecurityLevel.Obfuscate,
          null,
          120,
          ProviderAttributeCategories.Advanced
          )
        );

      // The help text joins three translated strings with spaces.
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-redirect-url",
          "{res:fenladex_oauth_redirect_uri}",
          "{res:fenladex_pae_api_redirect_url}",
          $"{((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_redirect_url_expl")} {((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_redirect_onprem")} {((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_pae_api_redirect_shared")}",
          null,
          ( o, e, s ) => RedirectUrlOverride,
          ( o, e, s, value ) =>
            {
            // Same pattern as the client Id: log with the current count, then assign, then
            // increment. A repeated identical value leaves the count as it is.
            if ( RedirectUrlOverride != value )
              {
              DraritixTrace.WriteLine(
                o,
                e,
                $"Change #{RedirectUrlOverrideCount:N0} of {DisplayName} OAuth redirect URL on provider.",
                "itgenoda525",
                LoggingLevel.Info,
                @long: RedirectUrlOverrideCount,
                tags: LoggingTags.OAuthTags,
                name: Name,
                connectionName: DataContainerAlias
                );

              RedirectUrlOverride = value;
              RedirectUrlOverrideCount++;
              }
            },
          false,
          true,
          true,
          true,
          ProviderAttributeValueDisplaySecurityLevel.Show,
          null,
          130,
          ProviderAttributeCategories.Advanced
          )
        );

      // This setting passes fewer arguments than the others: no aliases, order or category, and
      // Advanced display level.
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-token-url",
          "{res:fenladex_oauth_token_uri}",
          "{res:fenladex_pae_api_token_url}",
          null,
          null,
          ( o, e, s ) => TokenUrlOverride,
          ( o, e, s, value ) =>
            {
            if ( TokenUrlOverride != value )
              {
              DraritixTrace.WriteLine(
                o,
                e,
                $"Change #{TokenUrlOverrideCount:N0} of {DisplayName} OAuth token URL on provider.",
                "itgenoda526",
                LoggingLevel.Info,
                @long: TokenUrlOverrideCount,
                tags: LoggingTags.OAuthTags,
                name: Name,
                connectionName: DataContainerAlias
                );

              TokenUrlOverride = value;
              TokenUrlOverrideCount++;
              }
            },
          false,
          true,
          true,
          false,
          ProviderAttributeValueDisplaySecurityLevel.Show
          )
        );

      // Scopes is set directly, with no change check, no log entry and no counter, unlike the
      // other settings.
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-scope",
          "{res:fenladex_oauth_scope}",
          "{res:fenladex_pae_api_scope}",
          null,
          null,
          ( o, e, s ) => Scopes,
          ( o, e, s, value ) => Scopes = value,
          false,
          true,
          true,
          false,
          ProviderAttributeValueDisplaySecurityLevel.Show
          )
        );

      // Reading and writing go through GetTotpSecret and SetTotpSecret, so every value from a
      // connection string passes CheckTotpSecret.
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          TOTP_SECRET,
          "{res:fenladex_two_step_secret}",
          "{res:fenladex_pae_totp_secret_desc}",
          null,
          null,
          ( o, e, s ) => GetTotpSecret( o, e ),
          ( o, e, s, value ) => SetTotpSecret( o, e, value ),
          false,
          true,
          true,
          true,
          ProviderAttributeValueDisplaySecurityLevel.Obfuscate,
          null,
          140,
          ProviderAttributeCategories.Advanced
          )
        );


      // For this int setting, the first lambda gives DefaultPreTokenExpiryRefreshSec, so an
      // override of that property in a subclass shows up as the default.
      providerAttributes.Add(
        owner,
        executionOptions,
        new ProviderAttribute<int>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof( JsonProviderFromHttpWithOAuthBase ),
          "api-pre-expiry-refresh-sec",
          "{res:fenladex_oauth_pretexprefresh_s}",
          "{res:fenladex_pae_api_pre_expiry_refresh_sec}",
          null,
          ( o, e, s ) => DefaultPreTokenExpiryRefreshSec,
          RefreshOAuthTokenBeforeExpirationSec_Get,
          ( o, e, s, value ) =>
            {
            // Only a differing value is logged and counted. The log line carries the count as it
            // was before the change.
            if ( RefreshOAuthTokenBeforeExpirationSec != value )
              {
              DraritixTrace.WriteLine(
                o,
                e,
                $"Change #{OverrideRefreshOAuthTokenBeforeExpirationSecCount:N0} of {DisplayName} override refresh OAuth token before expiration seconds on provider.",
                "itgenoda527",
                LoggingLevel.Info,
                @long: OverrideRefreshOAuthTokenBeforeExpirationSecCount,
                tags: LoggingTags.OAuthTags,
                name: Name,
                connectionName: DataContainerAlias
                );

              RefreshOAuthTokenBeforeExpirationSec = value;
              OverrideRefreshOAuthTokenBeforeExpirationSecCount++;
              }
            },
          true,
          true,
          true,
          false,
          ProviderAttributeValueDisplaySecurityLevel.Show
          )
        );

      return providerAttributes;
      }

    #endregion

    #region Provider attributes

    /// <summary>
    /// Client Id to authenticate with.
    /// </summary>
    public string? ClientIdOverride { get; protected set; }

    /// <summary>
    /// Scopes to request during authentication.
    /// </summary>
    public string? Scopes { get; protected set; }

    /// <summary>
    /// Returns false when no client secret is set.
    /// </summary>
    public bool IsClientSecretSet => !string.IsNullOrEmpty( ClientSecret );


    /// <summary>
    /// All scopes which should be authenticated when authenticating; default null.
    /// </summary>
    protected virtual string? AllScopes => null;

    /// <summary>
    /// The OAuth client secret.
    /// </summary>
    protected string? ClientSecret { get; private set; }

    /// <summary>
    /// Number of client secret updates.
    /// </summary>
    private int myClientSecretUpdates = 0;

    /// <summary>
    /// Sets the OAuth client secrent.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="value">New value for OAuth client secret.</param>
    protected void SetClientSecret(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      string?          value
    )
    {
      // The log line holds only the change number, never the secret itself. For example, the first
      // change logs "#0" and leaves the counter at 1.
      if (ClientSecret != value)
        {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Change #{myClientSecretUpdates:N0} of {DisplayName} OAuth client secret on provider.",
          "itgenoda525",
          LoggingLevel.Warning,
          tags: LoggingTags.OAuthTags,
          name: Name,
          connectionName: DataContainerAlias,
          @long: myClientSecretUpdates
        );

        ClientSecret = value;
        myClientSecretUpdates++;
        }
    }


    /// <summary>
    /// Returns false when no refresh token is set.
    /// </summary>
    public bool IsRefreshTokenSet => !string.IsNullOrEmpty( ProviderAttributeRefreshToken );


    /// <summary>
    /// Access token overridden specifically for this provider.
    /// </summary>
    protected string? ProviderAttributeAccessToken { get; private set; }

    /// <summary>
    /// Value changes of <see cref="ProviderAttributeAccessToken" />.
    /// </summary>
    private int myAccessTokenUpdates = 0;

    /// <summary>
    /// Set a new OAuth access token on the provider.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="value">New value for OAuth access token.</param>
    protected void SetProviderAttributeAccessToken(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      string?          value
    )
      {
      // Only a real change is logged, and the token value is never written to the log. The counter
      // is read before the increment.
      if (ProviderAttributeAccessToken != value)
        {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Change #{myAccessTokenUpdates:N0} of {DisplayName} OAuth access token on provider.",
          "itgenoda526",
          LoggingLevel.Warning,
          tags: LoggingTags.OAuthTags,
          name: Name,
          connectionName: DataContainerAlias,
          @long: myAccessTokenUpdates
        );

        ProviderAttributeAccessToken = value;
        myAccessTokenUpdates++;
        }
      }

    /// <summary>
    /// Refresh token overridden specifically for this provider.
    /// </summary>
    protected string? ProviderAttributeRefreshToken { get; private set; }

    /// <summary>
    /// Number of refresh token value changes.
    /// </summary>
    private int myRefreshTokenUpdates = 0;


    /// <summary>
    /// Set a new OAuth refresh token on the provider.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="value">New value for OAuth refresh token.</param>
    protected void SetProviderAttributeRefreshToken(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      string?          value
      )
      {
      // Applies only to the connection-setting refresh token. The OAuth flow token in
      // myCurrentRefreshToken is left alone.
      if ( ProviderAttributeRefreshToken != value )
        {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Change #{myRefreshTokenUpdates:N0} of {DisplayName} OAuth refresh token on provider.",
          "itgenoda527",
          LoggingLevel.Warning,
          tags: LoggingTags.OAuthTags,
          name: Name,
          connectionName: DataContainerAlias,
          @long: myRefreshTokenUpdates
          );

        ProviderAttributeRefreshToken = value;
        myRefreshTokenUpdates++;
        }
      }

    /// <summary>
    /// The redirect to return to after successful authentication.
    /// </summary>
    public string? RedirectUrlOverride { get; protected set; }

    /// <summary>
    /// Overridden token URL.
    /// </summary>
    public string? TokenUrlOverride { get; protected set; }

    /// <summary>
    /// Overridden scope.
    /// </summary>
    public string? ScopeOverride { get; protected set; }

    /// <summary>
    /// Retrieves the TOTP secret.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>TOTP secret.</returns>
    protected string? GetTotpSecret(
      GlobalState      owner,
      ExecutionOptions executionOptions
      )
      {
      return myTotpSecret;
      }

    /// <summary>
    /// Sets the TOTP secret.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="value">TOTP secret</param>
    protected void SetTotpSecret(
      GlobalState      owner,
      ExecutionOptions executionOptions,
      string?          value
      )
      {
      // The check runs before the assignment, so if it throws, the previous secret stays in place.
      TimebasedOnetimePasswordGenerator.CheckTotpSecret(
        owner,
        executionOptions,
        value
        );

      myTotpSecret = value;
      }

    /// <summary>
    /// Name of provider attribute to provide TOTP secret.
    /// </summary>
    public const string TOTP_SECRET = "totp-secret";

    private string? myTotpSecret;

    #endregion
    }
