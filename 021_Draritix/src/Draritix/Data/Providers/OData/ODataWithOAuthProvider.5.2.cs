/*
 * Adds OAuth handling to an OData provider: it checks the configured OAuth endpoints before use,
 * refreshes the access token in a throttled, lock-guarded way, and builds the client settings a
 * caller needs to start an OAuth sign-in. CheckUrls runs after the base URL check and rejects
 * endpoint information that lacks the URLs or client ID its response type requires. Reauthenticate
 * shares hpx (time of the last refresh attempt), hpy (whether that attempt succeeded) and the lock
 * object hpw across threads, so callers within five seconds of an attempt reuse its outcome
 * instead of starting another. The information and token methods read connection attributes from a
 * SerializableDataContainer, and the information builder falls back from connection-string values
 * to provider properties to endpoint defaults.
 */
namespace Draritix.Data.Providers.OData;

using Draritix.Basics;
using Draritix.Data.Providers;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;

/// <summary>
/// OData with  OAuth provider.
/// </summary>
public abstract partial class ODataWithOAuthProvider : ODataProvider, ISupportsOAuth
{
  /// <summary>
  /// Check the URLs against HTTPS usage, etc.
  /// </summary>
  protected override void CheckUrls(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // The base checks run first, so the OAuth checks below are only reached when the general URL
    // checks did not throw.
    base.CheckUrls( owner, executionOptions, sqlExecutionStep );

    DraritixTrace.WriteLine( owner, executionOptions,
                              "Configure URLs of " + DisplayName + " provider.",
                              traceReferenceCode: "itgenoda581",
                              sqlProvider      : Name,
                              sqlDataContainer : DataContainerAlias,
                              loggingLevel     : LoggingLevel.Debug,
                              tags: LoggingTags.OAuthTags
                            );

    // Providers whose configuration does not call for an OAuth token skip every endpoint check, so
    // a missing token URL or client ID is only an error when OAuth is in use.
    if ( !UseOAuthToken( owner, executionOptions, sqlExecutionStep, Database, DataContainer ) )
    {
      DraritixTrace.WriteLine( owner, executionOptions,
                                DisplayName + " does not use OAuth.",
                                traceReferenceCode: "itgenoda586",
                                sqlProvider      : Name,
                                sqlDataContainer : DataContainerAlias,
                                loggingLevel     : LoggingLevel.Debug,
                                tags: LoggingTags.OAuthTags
                              );

      return;
    }


    // The attributes are read with false for ignoring decryption errors, and the out flag is
    // discarded, because they are only needed to resolve the endpoint information below.
    var connectionAttributes = DataContainer.GetConnectionAttributes(
                                 owner,
                                 executionOptions,
                                 false,
                                 out var _ );

    // The endpoint is resolved from the API base URL together with the container's connection
    // attributes, so the same provider can yield different endpoints per container.
    var oauthEndpointInfo = GetOAuthAuthenticationEndpoint( owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            ApiBaseUrl,
                                                            connectionAttributes
                                                          );

    // A null result means no endpoint could be determined at all; this is treated as a system
    // error rather than a user validation error.
    if ( oauthEndpointInfo == null )
    {
      throw new
        DraritixSystemException( owner,
                                  executionOptions,
                                  "itgenexl042",
                                  "No " + DisplayName + " OAuth endpoint information available."
                                );
    }

    // An empty authentication URL is only accepted for the two client-credentials response types,
    // which get a token directly from the token URL. For example, AuthorizationCodeGrantFlow with
    // an empty URL throws here, while ClientCredentialsFlow with an empty URL passes on to the
    // token URL check.
    if ( (String.IsNullOrEmpty( oauthEndpointInfo.AuthenticationUrl )) && (oauthEndpointInfo.ResponseType != OAuthTokenResponseType.ClientCredentialsFlow) && (oauthEndpointInfo.ResponseType != OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded) )
    {
      throw new
        ValidationException( owner,
                             executionOptions,
                             "itgenerr025",
                             Translations.GetTranslationOfKey( owner,
                                                               executionOptions,
                                                               "fenladex_sql_err025_user_message" )
                           );
    }

    // URLs go through HttpHelper.AnonymizeUrl before they are traced.
    DraritixTrace.WriteLine( owner, executionOptions,
                              "OAuth authentication URL: " + HttpHelper.AnonymizeUrl( owner, executionOptions, oauthEndpointInfo.AuthenticationUrl ),
                              traceReferenceCode: "itgenoda582",
                              loggingLevel: LoggingLevel.Debug,
                              tags: LoggingTags.OAuthTags
                            );

    // Unlike the authentication URL, a token URL is required for every response type.
    if ( String.IsNullOrEmpty( oauthEndpointInfo.TokenUrl ) )
    {
      throw new
        ValidationException( owner,
                             executionOptions,
                             "itgenerr026",
                             Translations.GetTranslationOfKey( owner,
                                                               executionOptions,
                                                               "fenladex_sql_err026_msg_par1" )
                                         .FormatSafe( DisplayName )
                           );
    }

    DraritixTrace.WriteLine( owner, executionOptions,
                              DisplayName + " OAuth token URL: " + HttpHelper.AnonymizeUrl( owner, executionOptions, oauthEndpointInfo.TokenUrl ),
                              traceReferenceCode: "itgenoda583",
                              sqlProvider: Name,
                              sqlDataContainer: DataContainerAlias,
                              loggingLevel: LoggingLevel.Debug,
                              tags: LoggingTags.OAuthTags
                            );

    // A missing client ID is tolerated only for the client-credentials types, where it is traced
    // at debug level; every other type fails with a translated validation message.
    if ( String.IsNullOrEmpty( oauthEndpointInfo.ClientId ) )
    {
      if ( oauthEndpointInfo.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow || oauthEndpointInfo.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded )
      {
        DraritixTrace.WriteLine( owner, executionOptions,
                                  "The " + DisplayName + " OAuth client ID could not be determined.",
                                  traceReferenceCode: "itgenoda584",
                                  sqlProvider: Name,
                                  sqlDataContainer: DataContainerAlias,
                                  loggingLevel: LoggingLevel.Debug,
                                  tags: LoggingTags.OAuthTags
                                );
      }
      else
      {
        throw new
          ValidationException( owner,
                               executionOptions,
                               "itgenerr027",
                               Translations.GetTranslationOfKey( owner,
                                                                 executionOptions,
                                                                 "fenladex_sql_err027_msg_par1" )
                                           .FormatSafe( DisplayName )
                             );
      }
    }

    // Only whether a client secret is set is logged, never its value; the client ID is logged as
    // is and may be empty for client-credentials flows.
    DraritixTrace.WriteLine( owner, executionOptions,
                              $"{DisplayName} OAuth client ID: {oauthEndpointInfo.ClientId}, has client secret {oauthEndpointInfo.IsClientSecretSet}.",
                              traceReferenceCode: "itgenoda585",
                              sqlProvider: Name,
                              sqlDataContainer: DataContainerAlias,
                              loggingLevel: LoggingLevel.Debug,
                              tags: LoggingTags.OAuthTags
                            );
  }

  /// <summary>
  /// Re-authenticate using OAuth.
  /// </summary>
  /// <param name="owner">Owning connection.</param>
  /// <param name="executionOptions">General execution options.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan.</param>
  /// <returns>Indication whether OAuth authentication was successful.</returns>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  protected override Boolean Reauthenticate( GlobalState                      owner
                                           , ExecutionOptions                 executionOptions
                                           , SqlExecutionStep                 sqlExecutionStep
                                           )
  {
    // Double-checked refresh: the five-second window is tested once without the lock and again
    // inside it, so threads arriving together trigger one token request and the rest return that
    // attempt's result held in hpy.
    DraritixTrace.WriteLine( owner, executionOptions,
                              "Re-authenticating " + DisplayName + " OAuth.",
                              traceReferenceCode: "itgenoda520",
                              sqlProvider: Name,
                              sqlDataContainer: DataContainerAlias,
                              loggingLevel: LoggingLevel.Debug,
                              tags: LoggingTags.OAuthTags
                            );

    // Double-check before acquiring lock.
    if ( hpx.GetValueOrDefault().AddSeconds( 5 ) <= DateTime.UtcNow )
    {
      // The lock on hpw means only one thread at a time can run the refresh below.
      lock ( hpw )
      {
        // Checked again because another thread may have finished an attempt while this one waited
        // for the lock. When hpx is null, GetValueOrDefault yields DateTime.MinValue, so the test
        // is true and the first token is requested. With hpx at 10:00:00, a call at 10:00:03 sees
        // 10:00:05 > now and skips, while a call at 10:00:06 refreshes.
        if ( hpx.GetValueOrDefault().AddSeconds( 5 ) <= DateTime.UtcNow )
        {
          // hpx is still null only when no attempt has been recorded yet, which picks the trace
          // message for an initial token rather than for a renewal.
          if ( hpx == null )
          {
            DraritixTrace.WriteLine( owner, executionOptions,
                                          "Get initial " + DisplayName + " OAuth access token.",
                                          traceReferenceCode: "itgenoda723",
                                          sqlProvider  : Name,
                                          sqlDataContainer : DataContainerAlias,
                                          loggingLevel : LoggingLevel.Debug,
                                          tags: LoggingTags.OAuthTags
                                          );
          }
          else
          {
            DraritixTrace.WriteLine( owner, executionOptions,
                                      DisplayName + " OAuth access token renewed at '" + hpx?.ToString( "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff" ) + "' (UTC) expired. Try to get a new one.",
                                      traceReferenceCode: "itgenoda587",
                                      sqlProvider  : Name,
                                      sqlDataContainer : DataContainerAlias,
                                      loggingLevel : LoggingLevel.Debug,
                                      tags: LoggingTags.OAuthTags
                                      );
          }

          try
          {
            // Both outcomes stamp hpx with the current time, so a failed request also starts a new
            // five-second window, and callers inside it get false without retrying.
            if ( AcquireOAuthAccessTokenUnlocked( owner, executionOptions, sqlExecutionStep ) )
            {
              hpx = DateTime.UtcNow;
              // hpy records the outcome so threads skipped by the window check can return it.
              hpy = true;

              DraritixTrace.WriteLine( owner, executionOptions,
                                        DisplayName + " OAuth access token refreshed on " + hpx?.ToString( "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff" ) + " (UTC).",
                                        traceReferenceCode: "itgenoda588",
                                        sqlProvider: Name,
                                        sqlDataContainer: DataContainerAlias,
                                        loggingLevel: LoggingLevel.Debug,
                                        tags: LoggingTags.OAuthTags
                                      );
            }
            else
            {
              // Failure is stamped just like success; without this, every caller would immediately
              // try again after a failure.
              hpx = DateTime.UtcNow;
              hpy = false;

              DraritixTrace.WriteLine( owner, executionOptions,
                                        $"Failed to refresh {DisplayName} OAuth access token last refreshed on {hpx?.ToString( "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff" )} (UTC).",
                                        traceReferenceCode: "itgenoda589",
                                        sqlProvider: Name,
                                        sqlDataContainer: DataContainerAlias,
                                        loggingLevel: LoggingLevel.Debug,
                                        tags: LoggingTags.OAuthTags
                                      );
            }

            // The value returned is the one just stored, so this caller and the threads that
            // follow within the window all see the same result.
            return hpy;
          }
          catch ( Exception )
          {
            // Prevent 'busy loop'.
            hpx = DateTime.UtcNow;

            // The exception is rethrown unchanged after the timestamp update. hpy keeps the value
            // from the previous attempt, and callers within the next five seconds return that
            // value.
            throw;
          }
        }
        else
        {
          // Reached when another thread made an attempt while this one waited for the lock; no
          // request is made and that thread's outcome is reported.
          if ( hpy )
          {
            DraritixTrace.WriteLine( owner, executionOptions,
                                      $"No need to refresh the {DisplayName} OAuth access token from OAuth provider since a request for a new access token was very recently SUCCESSFULLY tried by another thread at {hpx?.ToString( "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff" )} (UTC).",
                                      traceReferenceCode: "itgenoda590",
                                      sqlProvider: Name,
                                      sqlDataContainer: DataContainerAlias,
                                      loggingLevel: LoggingLevel.Debug,
                                      tags: LoggingTags.OAuthTags
                                    );
          }
          else
          {
            DraritixTrace.WriteLine( owner, executionOptions,
                                      $"No need to refresh the {DisplayName} OAuth access token from OAuth provider since a request for a new access token was very recently tried WITHOUT success by another thread at {hpx?.ToString( "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff" )} (UTC).",
                                      traceReferenceCode: "itgenoda778",
                                      sqlProvider: Name,
                                      sqlDataContainer: DataContainerAlias,
                                      loggingLevel: LoggingLevel.Debug,
                                      tags: LoggingTags.OAuthTags
                                    );
          }

          // Returns the other thread's outcome without contacting the OAuth provider.
          return hpy;
        }
      }
    }
    else
    {
      // Fast path without taking the lock: the last attempt is under five seconds old, so its
      // stored outcome is returned directly.
      if ( hpy )
      {
        DraritixTrace.WriteLine( owner, executionOptions,
                                  $"No need to refresh the {DisplayName} OAuth access token since a request for a new access token was recently successfully tried by another thread at {hpx?.ToString( "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff" )} (UTC).",
                                  traceReferenceCode: "itgenoda591",
                                  sqlProvider: Name,
                                  sqlDataContainer: DataContainerAlias,
                                  loggingLevel: LoggingLevel.Debug,
                                  tags: LoggingTags.OAuthTags
                                );
      }
      else
      {
        DraritixTrace.WriteLine( owner, executionOptions,
                                  $"No need to refresh the {DisplayName} OAuth access token since a request for a new access token was recently tried WITHOUT success by another thread at {hpx?.ToString( "dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff" )} (UTC).",
                                  traceReferenceCode: "itgenoda777",
                                  sqlProvider: Name,
                                  sqlDataContainer: DataContainerAlias,
                                  loggingLevel: LoggingLevel.Debug,
                                  tags: LoggingTags.OAuthTags
                                );
      }

      // On this path hpy can be false, meaning a recent failed attempt; the caller gets false
      // until the window expires.
      return hpy;
    }
  }

  /// <summary>
  /// Indicates whether the connection provider supports OAuth authentication.
  /// </summary>
  public override Boolean SupportsOAuthAuthentication => true;

  /// <summary>
  /// Implicit grant flow if no client secret is available.
  /// </summary>
  protected virtual OAuthTokenResponseType ImplicitGrantFlow => hpz;

  /// <summary>
  /// TOTP secret to be used in an OAuth request.
  /// </summary>
  /// <param name="owner">Owning connection.</param>
  /// <param name="executionOptions">General execution options.</param>
  /// <param name="setting">Configuration attributes.</param>
  /// <param name="ignoreDecryptionErrors">Ignore errors while decrypting.</param>
  /// <param name="decryptionErrorsOccurred">Have errors occurred while decrypting?</param>
  /// <returns>TOTP secret.</returns>
  protected String GetTotpSecret(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SerializableDataContainer   setting,
    Boolean                     ignoreDecryptionErrors,
    out Boolean                 decryptionErrorsOccurred )
  {
    // The connection attributes are read from the given setting, so the decryption flag reflects
    // this read only; the secret lookup itself is delegated.
    var connectionAttributes = setting
                               .GetConnectionAttributes( owner,
                                                         executionOptions,
                                                         ignoreDecryptionErrors,
                                                         out decryptionErrorsOccurred );

    // Returns whatever the connection-level lookup finds, including null when no TOTP key is
    // present.
    return GetTotpSecretFromConnection( owner, executionOptions, connectionAttributes );
  }

  /// <summary>
  /// TOTP secret to be used in an OAuth request.
  /// </summary>
  /// <param name="owner">Owning connection.</param>
  /// <param name="executionOptions">General execution options.</param>
  /// <param name="connectionAttributes">Serializable connection settings.</param>
  /// <returns>TOTP secret.</returns>
  protected String? GetTotpSecretFromConnection(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    ConnectionStringAttributes  connectionAttributes )
  {
    // Keys are tried in array order; only TOTP_SECRET is listed, so adding keys here extends the
    // lookup with the first match winning.
    string []? possibleKeys = { TOTP_SECRET };

    foreach ( var possibleKey in possibleKeys )
    {
      var attributeWasPresent =
        connectionAttributes.TryGetValue( owner,
                                          executionOptions,
                                          possibleKey,
                                          out string? login );

      // Presence decides, not content: a key that is present with an empty value returns that
      // empty value rather than continuing to the next key.
      if ( attributeWasPresent )
      {
        return login;
      }
    }

    // Null when none of the keys appear in the connection attributes.
    return null;
  }

  /// <summary>
  /// Gets the OAuth authentication information for this connection.
  /// </summary>
  /// <param name="owner">Owning connection.</param>
  /// <param name="executionOptions">General execution options.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan.</param>
  /// <param name="database">Relevant <see cref="SerializableDatabase" />.</param>
  /// <param name="dataContainer">Relevant <see cref="DataContainer" />.</param>
  /// <param name="state">State to pass to the callback URL.</param>
  /// <param name="redirectUri">Callback URL to forward result to.</param>
  /// <param name="forceLogOff">Set to true to request 'log-off first' if possible.</param>
  /// <param name="ignoreDecryptionErrors">When true, does not throw exception when decryption determines.</param>
  /// <param name="decryptionErrorsOccurred">Is set to true when decryption errors have occurred, but were ignored.</param>
  /// <returns>OAuth information if container is present, <c>null</c> otherwise.</returns>
  public virtual OAuthInformation? GetOAuthInformation(
    GlobalState                     owner,
    ExecutionOptions                executionOptions,
    SqlExecutionStep                sqlExecutionStep,
    SerializableDatabase            database,
    DataContainer                   dataContainer,
    String?                         state,
    String?                         redirectUri,
    Boolean                         forceLogOff,
    Boolean                         ignoreDecryptionErrors,
    out Boolean                     decryptionErrorsOccurred )
  {
    // Two separate system errors distinguish a missing container from one of the wrong type, since
    // only a SerializableDataContainer can supply connection attributes.
    if ( dataContainer == null )
    {
      throw new
        DraritixSystemException( owner,
                                  executionOptions,
                                  "itgenoda498",
                                  "Missing " + DisplayName + " data container."
                                );
    }

    if ( !(dataContainer is SerializableDataContainer data) )
    {
      throw new
        DraritixSystemException( owner,
                                  executionOptions,
                                  "itgenoda499",
                                  "Missing serializable " + DisplayName + " data container."
                                );
    }

    // Decryption errors may be ignored here, and the out flag reports whether any occurred, so
    // callers can show partial information for a container with unreadable secrets.
    var connectionAttributes = data
                               .GetConnectionAttributes( owner,
                                                         executionOptions,
                                                         ignoreDecryptionErrors,
                                                         out decryptionErrorsOccurred );

    // Builds the sign-in URL from state, redirect URI and the log-off request, and returns the
    // endpoint information through the out parameter; the rest of the method depends on that info.
    var oauthUrl = GetAuthenticationUrl( owner,
                                         executionOptions,
                                         sqlExecutionStep,
                                         connectionAttributes,
                                         state,
                                         redirectUri,
                                         forceLogOff,
                                         out var oauthEndpointInfo
                                       );

    // Without endpoint information no OAuthInformation is built, and the method falls through to
    // return null.
    if ( oauthEndpointInfo != null )
    {
      // Client ID priority is connection string, then ClientIdOverride, then the endpoint default.
      // For example, if the connection string has none and ClientIdOverride is set, the override
      // is used and the endpoint value is ignored.
      var clientId = GetClientIdFromConnectionString( owner,
                                                      executionOptions,
                                                      connectionAttributes );

      if ( String.IsNullOrEmpty( clientId ) )
      {
        clientId = ClientIdOverride;
      }

      if ( String.IsNullOrEmpty( clientId ) )
      {
        clientId = oauthEndpointInfo.ClientId;
      }

      // The secret follows the same order, but its middle step is the ClientSecret property rather
      // than an override property.
      var clientSecret = GetClientSecretFromConnectionString( owner,
                                                              executionOptions,
                                                              connectionAttributes );

      if ( String.IsNullOrEmpty( clientSecret ) )
      {
        clientSecret = ClientSecret;
      }

      if ( String.IsNullOrEmpty( clientSecret ) )
      {
        clientSecret = oauthEndpointInfo.ClientSecret;
      }

      // The redirect URL falls back from the connection string to RedirectUrlOverride and then to
      // the endpoint's RedirectUrl.
      var redirectUrl = GetRedirectUrlFromConnectionString( owner,
                                                            executionOptions,
                                                            connectionAttributes );

      if ( String.IsNullOrEmpty( redirectUrl ) )
      {
        redirectUrl = RedirectUrlOverride;
      }

      if ( String.IsNullOrEmpty( redirectUrl ) )
      {
        redirectUrl = oauthEndpointInfo.RedirectUrl;
      }

      // The attributes are read again through GetTotpSecret, and its decryption flag is discarded;
      // only the flag set by the first read is returned to the caller.
      var totpSecrentOverride =
        GetTotpSecret( owner,
                       executionOptions,
                       data,
                       ignoreDecryptionErrors,
                       out var _ );

      // The fifth argument is true when no OAuthToken is held yet. Response type and scope come
      // straight from the endpoint information, while client ID, secret and redirect URL are the
      // resolved values from above.
      return new OAuthInformation( owner,
                                   executionOptions,
                                   Name,
                                   oauthUrl,
                                   OAuthToken == null,
                                   oauthEndpointInfo.ResponseType,
                                   oauthEndpointInfo.Scope,
                                   database.Name,
                                   dataContainer.Alias,
                                   clientId,
                                   clientSecret,
                                   redirectUrl,
                                   GetAuthenticationLogOffUrl(),
                                   totpSecrentOverride,
                                   null
                                 );
    }

    return null;
  }

  /// <summary>
  /// Response type for code response to be used in initial OAuth request..
  /// </summary>
  /// <param name="owner">Owning connection.</param>
  /// <param name="executionOptions">General execution options.</param>
  /// <param name="connectionAttributes">Configuration attributes.</param>
  /// <returns>Response type to request.</returns>
  protected OAuthTokenResponseType? GetResponseType(
    GlobalState                     owner,
    ExecutionOptions                executionOptions,
    ConnectionStringAttributes?     connectionAttributes )
  {
    // Without connection attributes no response type is chosen, and null is returned.
    if ( connectionAttributes != null )
    {
      // The secret is looked up in the connection string first and then in the ClientSecret
      // property; the endpoint default is not consulted here.
      var clientSecret = GetClientSecretFromConnectionString( owner,
                                                              executionOptions,
                                                              connectionAttributes );

      if ( String.IsNullOrEmpty( clientSecret ) )
      {
        clientSecret = ClientSecret;
      }

      // A secret selects AuthorizationCodeGrantFlow. Without one, the virtual ImplicitGrantFlow
      // decides, which by default returns hpz and can be overridden by derived providers.
      if ( !String.IsNullOrEmpty( clientSecret ) )
      {
        return OAuthTokenResponseType.AuthorizationCodeGrantFlow;
      }
      else
      {
        return ImplicitGrantFlow;
      }
    }

    return null;
  }

  /// <summary>
  /// Get OAuth client ID.
  /// </summary>
  /// <param name="owner">Owning connection.</param>
  /// <param name="executionOptions">General execution options.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan.</param>
  string ISupportsOAuth.GetClientId( GlobalState       owner,
                                    ExecutionOptions  executionOptions,
                                    SqlExecutionStep  sqlExecutionStep )
  {
    // Null is returned while either the database or the data container is unset; otherwise the
    // stored hpv is returned without further checks.
    if ( Database == null )
    {
      return null;
    }

    if ( DataContainer == null )
    {
      return null;
    }

    return hpv;
  }

  /// <summary>
  /// Get a new <see cref="!:OAuthToken" />.
  /// </summary>
  /// <param name="owner">Owning connection.</param>
  /// <param name="executionOptions">General execution options.</param>
  /// <param name="sqlExecutionStep">Step in the execution plan.</param>
  /// <param name="database">Relevant <see cref="SerializableDatabase" />.</param>
  /// <param name="dataContainer">Relevant <see cref="DataContainer" />.</param>
  /// <param name="credentials">Credentials to use.</param>
  /// <param name="ignoreDecryptionErrors">When true, does not throw exception when decryption determines.</param>
  /// <param name="decryptionErrorsOccurred">Is set to true when decryption errors have occurred, but were ignored.</param>
  /// <returns>The <see cref="OAuthToken" />.</returns>
  [Obfuscation( Feature = "renaming", Exclude = true )]
  OAuthToken? ISupportsOAuth.GetOAuthToken( GlobalState       owner
                                          , ExecutionOptions  executionOptions
                                          , SqlExecutionStep  sqlExecutionStep
                                          , SerializableDatabase    database
                                          , DataContainer dataContainer
                                          , Credentials       credentials
                                          , Boolean           ignoreDecryptionErrors
                                          , out Boolean       decryptionErrorsOccurred
                  )
  {
    // A direct cast, so a container that is not a SerializableDataContainer raises
    // InvalidCastException rather than returning null.
    var serializedDataContainer = (SerializableDataContainer) dataContainer;

    // Decryption errors may be suppressed, and the out flag reports whether any occurred.
    var connectionAttributes = serializedDataContainer
                               .GetConnectionAttributes( owner,
                                                         executionOptions,
                                                         ignoreDecryptionErrors,
                                                         out decryptionErrorsOccurred
                                                       );

    // The credentials' provider attribute settings are merged into the container's attributes
    // before the token request, so both reach it in one attribute set.
    connectionAttributes.Merge( owner, executionOptions, credentials.ProviderAttributeSettings );

    // Delegates to the overload that takes the merged attributes, passing the already cast
    // container.
    return GetOAuthToken( owner
                        , executionOptions
                        , sqlExecutionStep
                        , database
                        , serializedDataContainer
                        , credentials
                        , connectionAttributes
                        );
  }
}
