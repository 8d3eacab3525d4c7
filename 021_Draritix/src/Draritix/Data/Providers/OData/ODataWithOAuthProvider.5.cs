/*
 * Validates an OData provider's OAuth endpoint settings, renews OAuth access tokens with a
 * throttle shared across threads, and gathers the values needed to start an OAuth sign-in.
 * CheckUrls first runs the base URL checks. It then checks the OAuth endpoint only when
 * UseOAuthToken says OAuth applies; otherwise it just logs that OAuth is not used. Reauthenticate
 * keeps the time of the last renewal attempt in jsu and that attempt's outcome in jsv, and uses
 * jst as the lock. Any call within five seconds of an attempt returns the stored outcome instead
 * of asking for a new token. GetOAuthInformation and GetResponseType look up client settings in
 * the same order: connection string first, then the provider's own property, then the endpoint.
 */
using Draritix.Basics;
using Draritix.Basics.DraritixTraceHelpers;

using System;


namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// OData with support for OAuth.
    /// </summary>
  public abstract partial class ODataWithOAuthProvider
    : ODataProvider
    , ISupportsOAuth
  {
    /// <summary>
    /// Check the configured URLs.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep"><see cref="SqlExecutionStep"/> of the enclosing query requiring execution of this method.</param>
    /// <exception cref="ValidationException">Raised in case of invalid configuration parameters.</exception>
    protected override void CheckUrls(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep)
    {
      // The base checks run first, so the OAuth checks below only add rules on top of them and
      // never replace them.
      base.CheckUrls(owner, executionOptions, sqlExecutionStep);

      DraritixTrace.WriteLine(owner,
        executionOptions,
        $"Configure URLs of {this.DisplayName} provider.",
        "itgenoda581",
        null,
        null,
        null,
        null,
        LoggingLevel.Debug,
        LoggingTags.OAuthTags,
        this.Name,
        null,
        null,
        this.DataContainerAlias
      );

      // When UseOAuthToken returns false, none of the endpoint rules apply and the method only
      // writes a debug trace.
      if (UseOAuthToken(owner, executionOptions, sqlExecutionStep, Database, DataContainer))
      {
        // Passes false for ignoring decryption errors, and discards the flag that reports whether
        // such errors occurred.
        var connectionAttributes =
          DataContainer.GetConnectionAttributes(owner, executionOptions, false, out _);

        var oAuthAuthEndpoint
          = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        // A missing endpoint counts as a system error rather than a configuration error, so it
        // raises a different exception type from the checks that follow.
        if (oAuthAuthEndpoint == null)
          throw new DraritixSystemException(owner, executionOptions, "itgenexl042", $"No {this.DisplayName} OAuth endpoint information available.");

        // The authentication URL may be empty only for the two client-credentials response types;
        // every other type fails here with itgenerr025. For those two types, the trace that
        // follows logs an anonymized empty URL.
        if (string.IsNullOrEmpty(oAuthAuthEndpoint.AuthenticationUrl) &&
             oAuthAuthEndpoint.ResponseType != OAuthTokenResponseType.ClientCredentialsFlow &&
             oAuthAuthEndpoint.ResponseType != OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
          throw new ValidationException
          (
            owner,
            executionOptions,
            "itgenerr025",
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err025_user_message")
          );

        DraritixTrace.WriteLine(owner,
          executionOptions,
          $"OAuth authentication URL: {HttpHelper.AnonymizeUrl(owner, executionOptions, oAuthAuthEndpoint.AuthenticationUrl)}",
          "itgenoda582",
          null,
          null,
          null,
          null,
          LoggingLevel.Debug,
          LoggingTags.OAuthTags);

        // The token URL is required for every response type, including the client-credentials
        // flows that were allowed through the check above.
        if (string.IsNullOrEmpty(oAuthAuthEndpoint.TokenUrl))
          throw new ValidationException
            (
              owner,
              executionOptions,
              "itgenerr026",
              $"{Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err026_msg_par1").FormatSafe(Translations.GetTranslation(owner, executionOptions, this.DisplayName))}"
            );

        DraritixTrace.WriteLine(owner,
          executionOptions,
          $"{this.DisplayName} OAuth token URL: {HttpHelper.AnonymizeUrl(owner, executionOptions, oAuthAuthEndpoint.TokenUrl)}",
          "itgenoda583",
          null,
          null,
          null,
          null,
          LoggingLevel.Debug,
          LoggingTags.OAuthTags,
          this.Name,
          null,
          null,
          DataContainerAlias);

        // A missing client ID is only traced for the two client-credentials response types. Every
        // other type raises itgenerr027, with the translated message filled in with the provider's
        // display name.
        if (string.IsNullOrEmpty(oAuthAuthEndpoint.ClientId))
        {
          if (oAuthAuthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow ||
              oAuthAuthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
            DraritixTrace.WriteLine
            (
              owner,
              executionOptions,
              $"The {this.DisplayName} OAuth client ID could not be determined.",
              "itgenoda584",
              null,
              null,
              null,
              null,
              LoggingLevel.Debug,
              LoggingTags.OAuthTags,
              this.Name,
              null,
              null,
              this.DataContainerAlias
            );
          else
            throw new ValidationException
              (
                owner,
                executionOptions,
                "itgenerr027",
                $"{Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err027_msg_par1").FormatSafe(Translations.GetTranslation(owner, executionOptions, this.DisplayName))}"
              );
        }

        // Logs only whether a client secret is set, never its value; the client ID itself is
        // written in clear text.
        DraritixTrace.WriteLine(owner,
          executionOptions,
          $"{this.DisplayName} OAuth client ID: {oAuthAuthEndpoint.ClientId}, has client secret {oAuthAuthEndpoint.IsClientSecretSet}.",
          "itgenoda585",
          null,
          null,
          null,
          null,
          LoggingLevel.Debug,
          LoggingTags.OAuthTags,
          this.Name,
          null,
          null,
          this.DataContainerAlias
        );
      }
      else
      {
        DraritixTrace.WriteLine(owner,
          executionOptions,
          $"{this.DisplayName} does not use OAuth.",
          "itgenoda586",
          null,
          null,
          null,
          null,
          LoggingLevel.Debug,
          LoggingTags.OAuthTags,
          this.Name,
          null,
          null,
          this.DataContainerAlias
        );
      }
    }

    /// <summary>
    /// Re-authenticate with OAuth.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep"><see cref="SqlExecutionStep"/> of the enclosing query requiring execution of this method.</param>
    /// <returns>True if re-authentication was successful, false otherwise.</returns>
    /// <remarks>
    /// To prevent many threads asking simultaneously, check the time of the last successful or unsuccesful attempt.
    /// Should be very recent if there was one.
    /// </remarks>
    protected override bool Reauthenticate(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep)
    {
      // The outer try exists so that any exception, from the lock section or from a trace call,
      // leaves with the last attempt time and outcome attached to its Data.
      try
      {
        DraritixTrace.WriteLine(owner,
          executionOptions,
          $"Re-authenticating {this.DisplayName} OAuth; last renewal attempt was {jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}.",
          "itgenoda520",
          null,
          null,
          null,
          null,
          LoggingLevel.Debug,
          LoggingTags.OAuthTags,
          this.Name,
          null,
          null,
          this.DataContainerAlias
        );

        // This is an unlocked fast check before the locked one. For example, if the last attempt
        // was at t=100s, a call at t=103s skips the lock and returns jsv. A call at t=105s or
        // later goes on to take the lock, because 100+5 <= 105.
        if (jsu == null
            || jsu.Value.AddSeconds(5) <= DateTime.UtcNow)
        {
          // The same test is repeated after the lock is taken. Another thread may have made an
          // attempt while this one was waiting, and without the repeat both threads would request
          // a token.
          lock (jst)
          {
            if (jsu == null
                || jsu.Value.AddSeconds(5) <= DateTime.UtcNow)
            {
              // A null jsu means no attempt has been made yet, so the trace reports an initial
              // token request instead of an expired one.
              if (jsu == null)
                DraritixTrace.WriteLine(owner,
                  executionOptions,
                  $"Get initial {this.DisplayName} OAuth access token.",
                  "itgenoda723",
                  null,
                  null,
                  null,
                  null,
                  LoggingLevel.Debug,
                  LoggingTags.OAuthTags,
                  this.Name,
                  null,
                  null,
                  this.DataContainerAlias
                );
              else
                DraritixTrace.WriteLine(owner,
                  executionOptions,
                  $"{this.DisplayName} OAuth access token renewed at '{jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")}' (UTC) expired. Try to get a new one.",
                  "itgenoda587",
                  null,
                  null,
                  null,
                  null,
                  LoggingLevel.Debug,
                  LoggingTags.OAuthTags,
                  this.Name,
                  null,
                  null,
                  this.DataContainerAlias);

              try
              {
                // The "Unlocked" call runs while jst is held, so only one thread per provider
                // instance requests a token at a time.
                if (AcquireOAuthAccessTokenUnlocked(owner, executionOptions, sqlExecutionStep))
                {
                  // The time is stamped on failure as well as on success, so a failed attempt also
                  // blocks new attempts for five seconds.
                  jsu = DateTime.UtcNow;
                  jsv = true;

                  DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"{this.DisplayName} OAuth access token refreshed on {jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                    "itgenoda588",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Debug,
                    LoggingTags.OAuthTags,
                    this.Name,
                    null,
                    null,
                    this.DataContainerAlias
                  );
                }
                else
                {
                  jsu = DateTime.UtcNow;
                  jsv = false;

                  DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"Failed to refresh {this.DisplayName} OAuth access token last refreshed on {jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                    "itgenoda589",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Debug,
                    LoggingTags.OAuthTags,
                    this.Name,
                    null,
                    null,
                    this.DataContainerAlias
                  );
                }

                // Returns the outcome that was just stored, which is the same value threads inside
                // the five-second window will receive.
                return jsv;
              }
              catch (Exception e)
              {
                DraritixTrace.WriteLine(owner,
                  executionOptions,
                  $"Failed to refresh {this.DisplayName} OAuth access token due to: {e}",
                  "itgenoda838",
                  null,
                  null,
                  null,
                  null,
                  LoggingLevel.Warning,
                  LoggingTags.OAuthTags,
                  this.Name,
                  null,
                  null,
                  this.DataContainerAlias
                );

                // On an exception, jsu is updated but jsv keeps its earlier value. Callers within
                // the next five seconds therefore get the outcome of the attempt before this one,
                // and the exception is rethrown to the outer handler.
                jsu = DateTime.UtcNow;

                throw;
              }
            }
            else
            {
              // Reached when another thread finished an attempt while this one waited on the lock.
              // The two traces differ only in reporting that thread's success or failure.
              if (jsv)
                DraritixTrace.WriteLine(owner,
                  executionOptions,
                  $"No need to refresh the {this.DisplayName} OAuth access token from OAuth provider since a request for a new access token was very recently SUCCESSFULLY tried by another thread at {jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                  "itgenoda590",
                  null,
                  null,
                  null,
                  null,
                  LoggingLevel.Debug,
                  LoggingTags.OAuthTags,
                  this.Name,
                  null,
                  null,
                  this.DataContainerAlias
                );
              else
                DraritixTrace.WriteLine(owner,
                  executionOptions,
                  $"No need to refresh the {this.DisplayName} OAuth access token from OAuth provider since a request for a new access token was very recently tried WITHOUT success by another thread at {jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                  "itgenoda778",
                  null,
                  null,
                  null,
                  null,
                  LoggingLevel.Debug,
                  LoggingTags.OAuthTags,
                  this.Name,
                  null,
                  null,
                  this.DataContainerAlias
                );

              return jsv;
            }
          }
        }
        else
        {
          // Fast-path result: no lock was taken, and the stored outcome of the recent attempt is
          // returned as is.
          if (jsv)
            DraritixTrace.WriteLine(owner,
              executionOptions,
              $"No need to refresh the {this.DisplayName} OAuth access token since a request for a new access token was recently successfully tried by another thread at {jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
              "itgenoda591",
              null,
              null,
              null,
              null,
              LoggingLevel.Debug,
              LoggingTags.OAuthTags,
              this.Name,
              null,
              null,
              this.DataContainerAlias
            );
          else
            DraritixTrace.WriteLine(owner,
              executionOptions,
              $"No need to refresh the {this.DisplayName} OAuth access token since a request for a new access token was recently tried WITHOUT success by another thread at {jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
              "itgenoda777",
              null,
              null,
              null,
              null,
              LoggingLevel.Debug,
              LoggingTags.OAuthTags,
              this.Name,
              null,
              null,
              this.DataContainerAlias
            );

          return jsv;
        }
      }
      catch (Exception e)
      {
        // Adds the last attempt time, formatted like the trace messages, to the exception under a
        // fixed key. When no attempt was ever made, the value is null.
        e.Data.AddOrKeepUntyped
        (
          owner,
          executionOptions,
          "draritix-odata-reauthenticate-last-attempt-utc",
          jsu?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")
        );
        // Attaches the stored outcome, which may belong to an earlier attempt if the current one
        // threw before updating jsv.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-reauthenticate-last-attempt-success", jsv);

        throw;
      }
    }

    /// <summary>
    /// Indication whether the provider supports OAuth authentication.
    /// </summary>
    public override bool SupportsOAuthAuthentication => true;

    /// <summary>
    /// Implicit grant flow.
    /// </summary>
    protected virtual OAuthTokenResponseType ImplicitGrantFlow => jsw;

    /// <summary>
    /// Get the TOTP secret.
    /// </summary>
    /// <param name="owner">Owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="setting">The container with connection attributes.</param>
    /// <param name="ignoreDecryptionErrors">Indicates whether to ignore decryption errors (True) or not (False).</param>
    /// <param name="decryptionErrorsOccurred">Variable to set whether decryption errors occurred.</param>
    /// <returns>TOTP secret if a value is set, null otherwise.</returns>
    protected string GetTotpSecret(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SerializableDataContainer setting,
      bool ignoreDecryptionErrors,
      out bool decryptionErrorsOccurred)
    {
      // Decrypts the connection attributes, honouring ignoreDecryptionErrors and reporting any
      // decryption problem through the out parameter, then reads the secret from them.
      var connectionAttributes = setting
        .GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, out decryptionErrorsOccurred);
      return GetTotpSecretFromConnection(owner, executionOptions, connectionAttributes);
    }

    /// <summary>
    /// Get the TOTP secret from the connection.
    /// </summary>
    protected string GetTotpSecretFromConnection(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ConnectionStringAttributes connectionAttributes)
    {
      // Candidate key names are tried in array order and the first one present wins. At present
      // only TOTP_SECRET is tried.
      string[] keyNamesToTry = [ TOTP_SECRET ];

      foreach (string keyName in keyNamesToTry)
      {
        if (connectionAttributes.TryGetValue(owner, executionOptions, keyName, out string setting))
          return setting;
      }

      // Null when none of the candidate keys is present in the connection attributes.
      return null;
    }

    /// <summary>
    /// Get the information for OAuth authentication.
    /// </summary>
    public virtual OAuthInformation GetOAuthInformation(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SerializableDatabase database,
      DataContainer dataContainer,
      string state,
      string redirectUri,
      bool forceLogOff,
      bool ignoreDecryptionErrors,
      out bool decryptionErrorsOccurred
    )
    {
      // Both a null container and a container that is not a SerializableDataContainer raise a
      // system exception, because the serializable type is needed to read connection attributes.
      if (dataContainer == null)
        throw new DraritixSystemException(owner, executionOptions, "itgenoda498", $"Missing {this.DisplayName} data container.");

      if (dataContainer is not SerializableDataContainer setting)
        throw new DraritixSystemException(owner, executionOptions, "itgenoda499", $"Missing serializable {this.DisplayName} data container.");

      var connectionAttributes = setting
        .GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, out decryptionErrorsOccurred);

      // GetAuthenticationUrl also returns the endpoint through an out parameter. If that endpoint
      // is null, the method returns null and the url is discarded.
      var url = GetAuthenticationUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes, state, redirectUri, forceLogOff, out var oAuthAuthEndpoint);

      if (oAuthAuthEndpoint != null)
      {
        // The client ID is taken from the connection string first, then ClientIdOverride, then the
        // endpoint. For example, an empty connection-string value and a ClientIdOverride of "a"
        // give "a", whatever the endpoint holds.
        var clientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);
        if (string.IsNullOrEmpty(clientId))
          clientId = ClientIdOverride;

        if (string.IsNullOrEmpty(clientId))
          clientId = oAuthAuthEndpoint.ClientId;

        // The client secret follows the same order: connection string, then the ClientSecret
        // property, then the endpoint's secret.
        var clientSecret  = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
        if (string.IsNullOrEmpty(clientSecret))
          clientSecret = ClientSecret;

        if (string.IsNullOrEmpty(clientSecret))
          clientSecret = oAuthAuthEndpoint.ClientSecret;

        // The redirect URL follows the same order, using RedirectUrlOverride as the middle
        // fallback.
        var redirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);
        if (string.IsNullOrEmpty(redirectUrl))
          redirectUrl = RedirectUrlOverride;

        if (string.IsNullOrEmpty(redirectUrl))
          redirectUrl = oAuthAuthEndpoint.RedirectUrl;

        // Reads the connection attributes a second time through GetTotpSecret. Its decryption flag
        // goes to a local variable and does not change the caller's out parameter.
        var totpSecret = GetTotpSecret(owner, executionOptions, setting, ignoreDecryptionErrors, out var decryptionErrorsOccurredForTotp);

        // The fifth argument is true when GetOAuthToken currently returns null, meaning no token
        // is held yet.
        return new OAuthInformation
        (
          owner,
          executionOptions,
          this.Name,
          url,
          GetOAuthToken(owner, executionOptions) == null,
          oAuthAuthEndpoint.ResponseType,
          oAuthAuthEndpoint.Scope,
          database.Name,
          dataContainer.Alias,
          clientId,
          clientSecret,
          redirectUrl,
          GetAuthenticationLogOffUrl(),
          totpSecret,
          null
        );
      }

      return null;
    }

    /// <summary>
    /// Get the response type.
    /// </summary>
    protected OAuthTokenResponseType GetResponseType(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes, OAuthAuthEndpoint oAuthAuthEndpoint)
    {
      // With no connection attributes, no response type is chosen and the caller receives null.
      if (connectionAttributes != null)
      {
        // The secret is resolved in the same order as in GetOAuthInformation, and the endpoint may
        // be null here, hence the null-conditional access. Any non-empty secret selects the
        // authorization code flow. Without a secret, ImplicitGrantFlow is used, which returns jsw
        // unless a subclass overrides it.
        var clientSecret  = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
        if (string.IsNullOrEmpty(clientSecret))
          clientSecret = ClientSecret;

        if (string.IsNullOrEmpty(clientSecret))
          clientSecret = oAuthAuthEndpoint?.ClientSecret;

        if (!string.IsNullOrEmpty(clientSecret))
          return OAuthTokenResponseType.AuthorizationCodeGrantFlow;

        return ImplicitGrantFlow;
      }
      else
        return null;
    }
  }
}
