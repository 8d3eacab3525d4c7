/*
 * Configures OAuth credentials for a SOAP provider and builds its browser login URL. SetOAuthToken
 * dispatches on the token type. For authorization-code, refresh-token and client-credentials
 * tokens it resolves the data container's connection attributes and derives the token URL from the
 * OAuth endpoint found for the "api-url" attribute. It then fills any missing redirect URI, client
 * ID and client secret on the token from the endpoint before calling the matching overload. Access
 * tokens go straight through, and a null token clears both the access and the refresh token.
 * GetAuthenticationUrl appends the query parameters of the login request to the endpoint's
 * authentication URL.
 */
using System;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Soap;


/// <summary>
/// Abstract SOAP provider template with OAuth.
/// </summary>
public abstract partial class SoapWithOAuthProvider
: SoapProvider, ISupportsOAuth
{
  #region ISupportsOAuth implementations

  /// <summary>
  /// Configures the specified token.
  /// </summary>
  /// <param name="owner">   Owner of the request; optional.</param>
  /// <param name="executionOptions">In which execution context must the primary , e.g. debug?</param>
  /// <param name="sqlExecutionStep">Execution step being processed; optional.</param>
  /// <param name="token">Token used to access data source.</param>
  public void SetOAuthToken(
    GlobalState       owner
  , ExecutionOptions  executionOptions
  , SqlExecutionStep? sqlExecutionStep
  , OAuthToken?       token
  )
  {
    // A null token takes the final else branch, which clears both the access token and the refresh
    // token instead of leaving earlier credentials in place.
    if (token != null)
    {
      // The three grant branches repeat the same preparation: resolve connection attributes,
      // derive the token URL, then fill gaps on the token from the configured OAuth endpoint. They
      // differ in their trace codes and in which overload receives the result.
      if (token.Type == OAuthTokenType.AuthorizationCode)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Configure {DisplayName} OAuth token using authorization code."
        , "itgenswr140"
        , LoggingLevel.Info
        , tags                   : LoggingTags.OAuthTags
        , programName            : Name
        , dataContainerAlias     : DataContainerAlias
        );

        // Throws when no data container is set; the cached flag is discarded because only the
        // attributes are needed.
        var connectionAttributes =
          ResolveConnectionAttributes(owner, executionOptions, out _);

        // The token URL comes from the endpoint looked up with the connection's "api-url"
        // attribute. It is null when no endpoint or no token URL is configured, and that null is
        // passed on unchanged.
        var apiUrl =
          GetTokenUrl(
            owner
          , executionOptions
          , sqlExecutionStep
          , connectionAttributes
          );
        
        // This lookup passes the provider's ApiBaseUrl property as the base URL, which need not
        // equal the "api-url" attribute used inside GetTokenUrl.
        var authenticationUrl =
          GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);

        // When no endpoint is found, the token keeps whatever redirect URI, client ID and secret
        // the caller supplied.
        if (authenticationUrl != null)
        {
          // Add authentication url information when not provided.
          // It is allowed to supply means for authentication explicit (i.e. a client ID to a generic SOAP connection).

          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            // Values already on the token take precedence and the endpoint only fills empty ones.
            // The token object is changed in place, so the caller sees the filled values
            // afterwards.
            token.RedirectUri = authenticationUrl.RedirectUrl;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}."
            , "itgenswr141"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = authenticationUrl.ClientId;

            // In this branch the client ID goes through the sensitive trace call, while the other
            // two branches log it with the ordinary info trace.
            DraritixTrace.WriteSensitiveLine(
              owner
            , executionOptions
            , $"{DisplayName} client ID: {token.ClientId}."
            , "itgenswr142"
            );
          }

          // Null and zero-length secrets are both treated as missing here.
          if ((token.ClientSecret?.Length ?? 0) == 0)
          {
            token.ClientSecret = authenticationUrl.ClientSecret;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"Assigned {DisplayName} client secret."
            , "itgenswr143"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }
        }

        // No object definition is passed on; the typed null variable fixes the argument type for
        // the overload call.
        var databaseObject =
          (ObjectDefinition?) null;
        
        // Passes the token value with the redirect URI, token URL and client credentials. A secret
        // that is still null after the fill step raises itgenswr208, while an empty one passes
        // through.
        SetOAuthToken(
          owner
        , executionOptions
        , sqlExecutionStep
        , token.TokenValue
        , token.RedirectUri
        , apiUrl
        , token.ClientId
        , token.ClientSecret ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr208", "Missing client secret.")
        , databaseObject
        );
      } 
      else if (token.Type == OAuthTokenType.RefreshToken)
      {
        // Same preparation as the authorization-code branch; the separate trace codes show in the
        // log which grant was taken.
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Configure {DisplayName} OAuth access token using received refresh token."
        , "itgenswr144"
        , LoggingLevel.Info
        , tags                   : LoggingTags.OAuthTags
        , programName            : Name
        , dataContainerAlias     : DataContainerAlias
        );

        var connection =
          ResolveConnectionAttributes(owner, executionOptions, out _);

        var apiUrl =
          GetTokenUrl(
            owner
          , executionOptions
          , sqlExecutionStep
          , connection
          );

        var authenticationUrl =
          GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connection);

        if (authenticationUrl != null)
        {
          // Add authentication url information when not provided.
          // It is allowed to supply means for authentication explicit (i.e. a client ID to a generic SOAP connection).

          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = authenticationUrl.RedirectUrl;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}."
            , "itgenswr145"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = authenticationUrl.ClientId;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"{DisplayName} client ID: {token.ClientId}."
            , "itgenswr146"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }

          if ((token.ClientSecret?.Length ?? 0) == 0)
          {
            token.ClientSecret = authenticationUrl.ClientSecret;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"Assigned {DisplayName} client secret."
            , "itgenswr147"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }
        }

        var databaseObject =
          (ObjectDefinition?) null;

        // Unlike the authorization-code branch, the whole token object is passed instead of its
        // separate fields, together with the token URL.
        SetOAuthRefreshToken(
          owner
        , executionOptions
        , sqlExecutionStep
        , token
        , apiUrl
        , databaseObject
        );
      }
      else if (token.Type == OAuthTokenType.ClientCredentials)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Configure {DisplayName} OAuth access token using received client credentials."
        , "itgenswr148"
        , LoggingLevel.Info
        , tags                   : LoggingTags.OAuthTags
        , programName            : Name
        , dataContainerAlias     : DataContainerAlias
        );

        var connection =
          ResolveConnectionAttributes(owner, executionOptions, out _);

        var apiUrl =
          GetTokenUrl(
            owner
          , executionOptions
          , sqlExecutionStep
          , connection
          );

        var authenticationUrl =
          GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connection);

        if (authenticationUrl != null)
        {
          // Add authentication url information when not provided.
          // It is allowed to supply means for authentication explicit (i.e. a client ID to a generic SOAP connection).

          if (string.IsNullOrEmpty(token.RedirectUri))
          {
            token.RedirectUri = authenticationUrl.RedirectUrl;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"{DisplayName} redirect URI: {HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri)}."
            , "itgenswr149"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }

          if (string.IsNullOrEmpty(token.ClientId))
          {
            token.ClientId = authenticationUrl.ClientId;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"{DisplayName} client ID: {token.ClientId}."
            , "itgenswr150"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }

          if ((token.ClientSecret?.Length ?? 0) == 0)
          {
            token.ClientSecret = authenticationUrl.ClientSecret;

            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , $"Assigned {DisplayName} client secret."
            , "itgenswr151"
            , LoggingLevel.Info
            , tags                   : LoggingTags.OAuthTags
            , programName            : Name
            , dataContainerAlias     : DataContainerAlias
            );
          }
        }

        var databaseObject =
          (ObjectDefinition?) null;

        // Client credentials also hand over the resolved endpoint, which is null when none is
        // configured.
        SetOAuthToken(
          owner
        , executionOptions
        , sqlExecutionStep
        , token
        , apiUrl
        , databaseObject
        , authenticationUrl
        );
      }
      else if (token.Type == OAuthTokenType.AccessToken)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Configure {DisplayName} OAuth token using received token."
        , "itgenswr152"
        , LoggingLevel.Info
        , tags                   : LoggingTags.OAuthTags
        , programName            : Name
        , dataContainerAlias     : DataContainerAlias
        );

        // An access token needs no token URL or endpoint lookup, so no connection attributes are
        // resolved and no data container is required on this path.
        SetOAuthToken(owner, executionOptions, token)
          ;
      }
      else
      {
        // Any token type not matched above is rejected instead of being ignored.
        throw new DraritixSystemException(
          owner
        , executionOptions
        , "itgenoda884"
        , $"Unknown {DisplayName} OAuth token type {token.Type}."
        );
      }
    }
    else
    {
      // The cast fixes which three-argument overload receives the null.
      SetOAuthToken(owner, executionOptions, (OAuthToken?) null);
      SetOAuthRefreshToken(owner, executionOptions, null);
    }
  }

  /// <summary>
  ///   Specificies whether to use the OAuth token in the database object connection attributes.
  /// </summary>
  /// <param name="owner">         Owner of the request; optional.</param>
  /// <param name="executionOptions">In which execution context must the primary , e.g. debug?</param>
  /// <param name="sqlExecutionStep">Execution step being processed; optional.</param>
  /// <param name="database">      Database component.</param>
  /// <param name="dataContainer"> Information from the container, e.g. DataSet.</param>
  public virtual bool UseOAuthToken(
      GlobalState               owner
    , ExecutionOptions          executionOptions
    , SqlExecutionStep?         sqlExecutionStep
    , SerializableDatabase?     database
    , DataContainer             dataContainer
  )
  {
    // Always true in this class, and none of the arguments are read; subclasses can override it to
    // decide per database or data container.
    return true;
  }
  #endregion

  /// <summary>
  /// Reads the connection attributes of the provider's current DataContainer and throws itgenswr202
  /// when there is none. The cached value from GetConnectionAttributes is passed back to the caller
  /// as is.
  /// </summary>
  private ConnectionStringAttributes ResolveConnectionAttributes(
    GlobalState  owner
  , ExecutionOptions  executionOptions
  , out bool   cached
  )
  {
    var dataContainer = DataContainer;

    if (dataContainer is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenswr202", "Missing data container.");
    }

    return
      dataContainer.GetConnectionAttributes(owner, executionOptions, false, out cached);
  }

  private string? GetTokenUrl(
    GlobalState             owner
  , ExecutionOptions        executionOptions
  , SqlExecutionStep?       sqlExecutionStep
  , ConnectionStringAttributes  connectionAttributes
  )
  {
    // The base URL is the "api-url" connection attribute, or null when it is missing, and is
    // passed into the endpoint lookup.
    var baseUrl =
      GetApiUrl(owner, executionOptions, connectionAttributes);

    var oAuthAuthenticationEndpoint =
      GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, baseUrl, connectionAttributes);

    // An empty token URL is turned into null, so callers only ever see a non-empty URL or null.
    var result =
      string.IsNullOrEmpty(oAuthAuthenticationEndpoint?.TokenUrl)
        ? null
        : oAuthAuthenticationEndpoint?.TokenUrl;

    return result;
  }

  /// <summary>
  /// Creates the authentication URL complete with pre-populated data.
  /// </summary>
  protected virtual string GetAuthenticationUrl(
    GlobalState               owner
  , ExecutionOptions          executionOptions
  , SqlExecutionStep?         sqlExecutionStep
  , ConnectionStringAttributes  connectionAttributes
  , string                    state
  , string?                   redirectUri
  , bool                      forceLogOff
  , out OAuthAuthEndpoint?    oauthEndpoint
  )
  {
    // Starts from the endpoint's authentication URL and appends response_type, client_id,
    // redirect_uri, scope and state in that fixed order. Each value is URL-encoded and added only
    // when present. The oauthEndpoint out value lets callers reuse the endpoint looked up here.
    var baseUrl =
      GetApiUrl(owner, executionOptions, connectionAttributes);

    var urlBuilder =
      new StringBuilder(32);

    oauthEndpoint =
      GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, baseUrl, connectionAttributes);

    // Without an authentication URL, client-credentials flows return null because there is no
    // browser step. Any other response type raises a translated validation error that names the
    // base URL.
    if (string.IsNullOrEmpty(oauthEndpoint.AuthenticationUrl))
    {
      if (oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow ||
          oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
      {
        return (null)!; // Gets the job done.
      }

      throw new ValidationException(owner
                                  , executionOptions
                                  , "itgenswr057"
                                  , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_swr057_user_message_par1").FormatSafe(baseUrl)
        );
    }

    urlBuilder.Append(oauthEndpoint.AuthenticationUrl);

    // containsQuery picks the separator. The first appended parameter uses '?' unless the
    // authentication URL already has one, and every later parameter uses '&'. For example, a URL
    // without '?' plus client ID "abc" and state "s1" ends in "?client_id=abc&state=s1".
    var containsQuery =
      oauthEndpoint.AuthenticationUrl.Contains(CharacterConstants.QuestionMark);

    if (oauthEndpoint.ResponseType !=null)
    {
      if (!containsQuery)
      {
        urlBuilder.Append(CharacterConstants.QuestionMark);
        containsQuery = true;
      }
      else
      {
        urlBuilder.Append(CharacterConstants.Ampersand);
      }

      urlBuilder.Append("response_type=");
      // The value sent is the response type's RequestQueryParameter, not the name or description
      // shown in the trace.
      urlBuilder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ResponseType.RequestQueryParameter));

      DraritixTrace.WriteLine(
        owner
      , executionOptions
      , $"Add response type '{oauthEndpoint.ResponseType}' to {DisplayName} authentication URL: {oauthEndpoint.ResponseType.Description}."
      , "itgensop076"
      , LoggingLevel.Info
      , tags                   : LoggingTags.OAuthTags
      , programName            : Name
      , dataContainerAlias     : DataContainerAlias
      );
    }
    else
    {
      DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Specify no specific response type in {DisplayName} authentication URL."
        , "itgenswr153"
        , LoggingLevel.Info
        , tags                   : LoggingTags.OAuthTags
        , programName            : Name
        , dataContainerAlias     : DataContainerAlias
        );
    }

    if (!string.IsNullOrEmpty(oauthEndpoint.ClientId))
    {
      if (!containsQuery)
      {
        urlBuilder.Append(CharacterConstants.QuestionMark);
        containsQuery = true;
      }
      else
      {
        urlBuilder.Append(CharacterConstants.Ampersand);
      }

      urlBuilder.Append("client_id");
      urlBuilder.Append("=");
      urlBuilder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ClientId));
    }

    // An explicit redirectUri argument wins over the endpoint's RedirectUrl, so at most one
    // redirect_uri parameter is emitted.
    if (!string.IsNullOrEmpty(redirectUri))
    {
      if (!containsQuery)
      {
        urlBuilder.Append(CharacterConstants.QuestionMark);
        containsQuery = true;
      }
      else
      {
        urlBuilder.Append(CharacterConstants.Ampersand);
      }

      urlBuilder.Append("redirect_uri=");
      urlBuilder.Append(HttpHelper.UrlEncode(owner, executionOptions, redirectUri));
    }
    else if (!string.IsNullOrEmpty(oauthEndpoint.RedirectUrl))
    {
      if (!containsQuery)
      {
        urlBuilder.Append(CharacterConstants.QuestionMark);
        containsQuery = true;
      }
      else
      {
        urlBuilder.Append(CharacterConstants.Ampersand);
      }

      urlBuilder.Append("redirect_uri=");
      urlBuilder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.RedirectUrl));
    }

    if (!string.IsNullOrEmpty(oauthEndpoint.Scope))
    {
      if (!containsQuery)
      {
        urlBuilder.Append(CharacterConstants.QuestionMark);
        containsQuery = true;
      }
      else
      {
        urlBuilder.Append(CharacterConstants.Ampersand);
      }

      urlBuilder.Append("scope=");
      urlBuilder.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.Scope));
    }

    // State is appended last, and an empty state adds nothing.
    if (!string.IsNullOrEmpty(state))
    {
      if (!containsQuery)
      {
        urlBuilder.Append(CharacterConstants.QuestionMark);
        containsQuery = true;
      }
      else
      {
        urlBuilder.Append(CharacterConstants.Ampersand);
      }

      urlBuilder.Append("state=");
      urlBuilder.Append(HttpHelper.UrlEncode(owner, executionOptions, state));
    }

    return urlBuilder.ToString();
  }

  private string? GetApiUrl(
    GlobalState           owner
  , ExecutionOptions      executionOptions
  , ConnectionStringAttributes connection
  )
  {
    // Returns the "api-url" attribute when present, otherwise null.
    var result =
      connection.TryGetValue(owner, executionOptions, "api-url", out string connectionApiUrl)
        ? connectionApiUrl
        : null;

    return result;
  }

  private string? GetNoValue()
  {
    return null;
  }
}
