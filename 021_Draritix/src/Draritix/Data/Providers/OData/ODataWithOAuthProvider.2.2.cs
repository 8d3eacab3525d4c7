/*
 * Builds the OAuth authorization request URL and finds the token URL for OData providers, both
 * from an endpoint that a subclass supplies through GetOAuthAuthenticationEndpoint. The API URL
 * comes from the "api-url" connection attribute and is passed to that method, which each URL
 * builder calls afresh. The authentication URL starts from the endpoint's base address and adds
 * response_type, client_id, redirect_uri, scope and state as URL-encoded query parameters in that
 * order, leaving out absent ones. A null result means no authentication step.
 */
using System;
using Draritix.Basics;
using System.Linq;
using System.Net.Http;
using System.Reflection.Metadata;
using NSwag;
using System.Text;
using Draritix.Data.Providers.OData;
using System.Diagnostics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Common supertype for OData data providers using OAuth authentication.
/// </summary>
public abstract partial class ODataWithOAuthProvider : ODataProvider, ISupportsOAuth
{

    /// <summary>
    /// Get endpoint for authentication validation.
    /// </summary>
    /// <remarks>
    /// Return null for no authentication.
    /// </remarks>
    /// <returns>OAuth endpoint to validate with.</returns>
    public abstract OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes);

    /// <summary>
    /// Get URL for initial authentication URL to send the Authorization Code request to.
    /// </summary>
    /// <remarks>
    /// Return null for no authentication.
    /// </remarks>
    /// <returns>URL to initiate the authentication process at.</returns>
    protected virtual string GetAuthenticationUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes, string state, string redirectUri, bool forceLogOff, out OAuthAuthEndpoint oauthEndpoint)
    {
      // Null when the connection has no "api-url" attribute; it is still passed to the subclass
      // and shown in the validation error message.
      var apiUrl = GetApiUrlFromConnection(owner, executionOptions, connectionAttributes);

      var sb = new System.Text.StringBuilder(32);

      // The out parameter is set before any return, so callers get the endpoint even when the URL
      // returned is null.
      oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl, connectionAttributes);

      if (oauthEndpoint is not null)
      {
        if (string.IsNullOrEmpty(oauthEndpoint.AuthenticationUrl))
        {
          // Client credentials flows have no browser step, so a missing authentication URL yields
          // null here; any other response type without one raises a validation error naming the
          // API URL.
          if (oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow
            || oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
          {
            return null;
          }

          throw new ValidationException(owner, executionOptions, "itgenerr054", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_err054_user_message_par1").FormatSafe(apiUrl));
        }

        sb.Append(oauthEndpoint.AuthenticationUrl);

        // Tracks whether the next parameter needs '?' or '&'; a base such as "/authorize?tenant=x"
        // makes even the first added parameter start with '&'.
        var hasQueryInUrl = oauthEndpoint.AuthenticationUrl.Contains('?');

        if (oauthEndpoint.ResponseType is not null)
        {
          if (!hasQueryInUrl)
          {
            sb.Append('?');

            hasQueryInUrl = true;
          }
          else
          {
            sb.Append('&');
          }

          sb.Append("response_type=");
          // The query value is the response type's RequestQueryParameter, URL-encoded, not its
          // description.
          sb.Append(owner.UrlEncode(executionOptions, oauthEndpoint.ResponseType.RequestQueryParameter));

          DraritixTrace.WriteLine(owner, executionOptions, $"Add response type '{oauthEndpoint.ResponseType}' to authentication URL: {oauthEndpoint.ResponseType.Description}.", "itgenoda511", loggingLevel: LoggingLevel.Debug, tags: LoggingTags.OAuthTags, dataContainerName: Name, correspondingDataContainerName1: DataContainerAlias);
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Specify no specific response type in {DisplayName} authentication URL.", "itgenoda550", loggingLevel: LoggingLevel.Debug, tags: LoggingTags.OAuthTags, dataContainerName: Name, correspondingDataContainerName1: DataContainerAlias);
        }

        // Skipped when ClientId is null or empty, so no client_id parameter is sent.
        if (!string.IsNullOrEmpty(oauthEndpoint.ClientId))
        {
          if (!hasQueryInUrl)
          {
            sb.Append('?');

            hasQueryInUrl = true;
          }
          else
          {
            sb.Append('&');
          }

          sb.Append("client_id");
          sb.Append("=");
          sb.Append(owner.UrlEncode(executionOptions, oauthEndpoint.ClientId));
        }


        // An explicit redirectUri argument wins over the endpoint's RedirectUrl; at most one
        // redirect_uri parameter is ever appended.
        if (!String.IsNullOrEmpty(redirectUri))
        {
          if (!hasQueryInUrl)
          {
            sb.Append('?');

            hasQueryInUrl = true;
          }
          else
          {
            sb.Append('&');
          }

          sb.Append("redirect_uri=");
          sb.Append(owner.UrlEncode(executionOptions, redirectUri));
        }
        else if (!string.IsNullOrEmpty(oauthEndpoint.RedirectUrl))
        {
          if (!hasQueryInUrl)
          {
            sb.Append('?');

            hasQueryInUrl = true;
          }
          else
          {
            sb.Append('&');
          }

          sb.Append("redirect_uri=");
          sb.Append(owner.UrlEncode(executionOptions, oauthEndpoint.RedirectUrl));
        }

        if (!string.IsNullOrEmpty(oauthEndpoint.Scope))
        {
          if (!hasQueryInUrl)
          {
            sb.Append('?');

            hasQueryInUrl = true;
          }
          else
          {
            sb.Append('&');
          }

          sb.Append("scope=");
          sb.Append(owner.UrlEncode(executionOptions, oauthEndpoint.Scope));
        }

        // The caller's state value is appended only when non-empty and is not checked here.
        if (!string.IsNullOrEmpty(state))
        {
          if (!hasQueryInUrl)
          {
            sb.Append('?');

            hasQueryInUrl = true;
          }
          else
          {
            sb.Append('&');
          }

          sb.Append("state=");
          sb.Append(owner.UrlEncode(executionOptions, state));
        }

        // For base "/authorize", no response type, client "abc" and state "s1", this returns
        // "/authorize?client_id=abc&state=s1".
        return sb.ToString();
      }

      // Reached only when the subclass returned no endpoint, meaning the connection needs no
      // OAuth.
      return null;
    }

    /// <summary>
    /// Get URL for authorization server token endpoint.
    /// </summary>
    /// <remarks>
    /// Return null for no authentication.
    /// </remarks>
    /// <returns>URL to obtain access token at.</returns>
    protected virtual string GetAuthorizationServerTokenEndpointUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes)
    {
      var apiUrl = GetApiUrlFromConnection(owner, executionOptions, connectionAttributes);
      var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl, connectionAttributes);

      // The null-conditional covers a missing endpoint, and an empty TokenUrl is treated like a
      // missing one, so both return null.
      if (!string.IsNullOrEmpty(oauthEndpoint?.TokenUrl))
      {
        return oauthEndpoint.TokenUrl;
      }

      return null;
    }

    /// <summary>
    /// Construct API URL from connection attributes.
    /// </summary>
    /// <returns>API URL.</returns>
    protected virtual string GetApiUrlFromConnection(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
    {
      // Returns null rather than throwing when the attribute is absent; overrides can build the
      // URL from other attributes.
      return connectionAttributes.TryGetValue(owner, executionOptions, "api-url", out string apiUrl) ? apiUrl : null;
    }

    /// <summary>
    /// Get URL for authentication log off.
    /// </summary>
    /// <returns>URL to visit for logging off.</returns>
    protected virtual string GetAuthenticationLogOffUrl()
    {
      // No log-off URL by default; subclasses whose servers support logging off override this.
      return null;
    }
}
