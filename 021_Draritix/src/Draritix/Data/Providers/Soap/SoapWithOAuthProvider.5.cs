/*
 * Turns an incoming OAuth token into stored credentials for the provider's data container, and
 * builds the browser authentication URL for the authorization step. SetOAuthToken branches on the
 * token type. Access tokens are stored directly. Authorization-code, refresh-token and
 * client-credentials tokens first have a blank redirect URI, client ID and client secret filled
 * from the OAuth endpoint resolved for the container's connection attributes, and are then
 * exchanged at the token URL by the matching acquire method. Connection attributes come from
 * DataContainer, which must be set, and the api-url attribute feeds both the token URL lookup and
 * the authentication URL.
 */
using Draritix.Basics;
using System;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.Soap
{
    public abstract partial class SoapWithOAuthProvider : SoapProvider, ISupportsOAuth
    {
        /// <summary>
        /// Request a new OAuth token and store this in the connection to the container.
        /// </summary>
        /// <param name="owner">Thread owner.</param>
        /// <param name="executionOptions">Options for this request.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="token">The security token for this OAuth authentication.</param>
        public void SetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OAuthToken token)
        {
            // A null token resets OAuth state: null is passed to the setters for both the access
            // token and the refresh token, and the method returns before any endpoint is
            // contacted.
            if (token == null)
            {
                SetOAuthToken(owner, executionOptions, null);
                SetOAuthRefreshToken(owner, executionOptions, null);

                return;
            }

            // In this branch TokenValue holds the authorization code itself. It is exchanged at
            // the token URL after the token's blank fields are completed from the endpoint
            // configuration.
            if (token.Type == OAuthTokenType.AuthorizationCode)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Configure " + DisplayName + " OAuth token using authorization code.",
                    "itgenswr140",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.OAuthTags,
                    Name,
                    null,
                    null,
                    DataContainerAlias
                    );

                // The warnings flag from the container is discarded because only the attributes
                // are needed to locate the endpoint. This call throws itgenswr202 when no
                // DataContainer is attached.
                var connectionAttributes = GetConnectionAttributes(owner, executionOptions, out var _);
                // GetOAuthTokenUrl resolves the endpoint from the api-url connection attribute. It
                // yields null when that endpoint is missing or has no token URL, and that null is
                // passed on unchanged to the acquire call.
                var tokenUrl = GetOAuthTokenUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

                // This second endpoint lookup uses ApiBaseUrl rather than the api-url attribute.
                // When it yields null nothing is filled in, and the token goes on with whatever
                // values the caller supplied.
                var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);
                if (oauthEndpoint != null)
                {
                    // Values already on the token take precedence, so only a null or empty
                    // redirect URI is replaced. The token object passed in is changed in place,
                    // which means the caller sees the filled values afterwards.
                    if (string.IsNullOrEmpty(token.RedirectUri))
                    {
                        token.RedirectUri = oauthEndpoint.RedirectUrl;
                        // The redirect URI goes through AnonymizeUrl before it reaches the trace,
                        // so it is not logged verbatim.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            DisplayName + " redirect URI: " + HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri) + ".",
                            "itgenswr141",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }

                    if (string.IsNullOrEmpty(token.ClientId))
                    {
                        token.ClientId = oauthEndpoint.ClientId;

                        DraritixTrace.WriteSensitiveLine(
                            owner,
                            executionOptions,
                            DisplayName + " client ID: " + token.ClientId + ".",
                            "itgenswr142",
                            LoggingLevel.Info
                            );
                    }

                    // Null and zero-length secrets both count as missing here, so either is
                    // replaced by the endpoint's secret. The trace records only that a secret was
                    // assigned, not its value.
                    if ((token.ClientSecret?.Length ?? 0) == 0)
                    {
                        token.ClientSecret = oauthEndpoint.ClientSecret;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Assigned " + DisplayName + " client secret.",
                            "itgenswr143",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }
                }

                // No object definition is available at this point, so null is handed to the
                // acquire call.
                ObjectDefinition definition = null;

                AcquireAccessTokenUsingAuthorizationCode(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    token.TokenValue,
                    token.RedirectUri,
                    tokenUrl
                    , token.ClientId
                    , token.ClientSecret ?? throw new DraritixSystemException(owner, executionOptions, "itgenswr208", "Missing client secret.", null, null, null, null)
                    , definition
                );

                return;
            }

            // A refresh token goes through the same fill-in steps as an authorization code. It
            // then hands the whole token object, with its filled-in fields, to the acquire call
            // instead of separate values, and no client secret is demanded before the call.
            if (token.Type == OAuthTokenType.RefreshToken)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Configure " + DisplayName + " OAuth access token using received refresh token.",
                    "itgenswr144",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.OAuthTags,
                    Name,
                    null,
                    null,
                    DataContainerAlias
                    );

                // Attribute and endpoint resolution match the authorization-code branch. The trace
                // codes differ per branch (itgenswr144 to itgenswr147 here), so each path can be
                // told apart in the logs.
                var connectionAttributes = GetConnectionAttributes(owner, executionOptions, out var _);
                var tokenUrl = GetOAuthTokenUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

                var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);
                if (oauthEndpoint != null)
                {
                    if (string.IsNullOrEmpty(token.RedirectUri))
                    {
                        token.RedirectUri = oauthEndpoint.RedirectUrl;
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            DisplayName + " redirect URI: " + HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri) + ".",
                            "itgenswr145",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }

                    if (string.IsNullOrEmpty(token.ClientId))
                    {
                        token.ClientId = oauthEndpoint.ClientId;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            DisplayName + " client ID: " + token.ClientId + ".",
                            "itgenswr146",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }

                    if ((token.ClientSecret?.Length ?? 0) == 0)
                    {
                        token.ClientSecret = oauthEndpoint.ClientSecret;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Assigned " + DisplayName + " client secret.",
                            "itgenswr147",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }
                }

                ObjectDefinition definition = null;

                AcquireAccessTokenUsingRefreshToken(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    token,
                    tokenUrl,
                    definition
                );

                return;
            }

            // Client credentials use the same fill-in steps. The resolved endpoint, which may be
            // null, is also passed to the acquire call together with the token and token URL.
            if (token.Type == OAuthTokenType.ClientCredentials)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Configure " + DisplayName + " OAuth access token using received client credentials.",
                    "itgenswr148",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.OAuthTags,
                    Name,
                    null,
                    null,
                    DataContainerAlias
                    );

                var connectionAttributes = GetConnectionAttributes(owner, executionOptions, out var _);
                var tokenUrl = GetOAuthTokenUrl(owner, executionOptions, sqlExecutionStep, connectionAttributes);

                var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, ApiBaseUrl, connectionAttributes);
                if (oauthEndpoint != null)
                {
                    if (string.IsNullOrEmpty(token.RedirectUri))
                    {
                        token.RedirectUri = oauthEndpoint.RedirectUrl;
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            DisplayName + " redirect URI: " + HttpHelper.AnonymizeUrl(owner, executionOptions, token.RedirectUri) + ".",
                            "itgenswr149",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }

                    if (string.IsNullOrEmpty(token.ClientId))
                    {
                        token.ClientId = oauthEndpoint.ClientId;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            DisplayName + " client ID: " + token.ClientId + ".",
                            "itgenswr150",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }

                    if ((token.ClientSecret?.Length ?? 0) == 0)
                    {
                        token.ClientSecret = oauthEndpoint.ClientSecret;

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "Assigned " + DisplayName + " client secret.",
                            "itgenswr151",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.OAuthTags,
                            Name,
                            null,
                            null,
                            DataContainerAlias
                            );
                    }
                }

                ObjectDefinition definition = null;

                AcquireAccessTokenUsingClientCredentials(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    token,
                    tokenUrl,
                    definition,
                    oauthEndpoint
                    );

                return;
            }

            // An access token needs no exchange. It is stored as received through the
            // three-argument overload, without reading connection attributes or resolving an
            // endpoint.
            if (token.Type == OAuthTokenType.AccessToken)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Configure " + DisplayName + " OAuth token using received token.",
                    "itgenswr152",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.OAuthTags,
                    Name,
                    null,
                    null,
                    DataContainerAlias
                    );

                SetOAuthToken(owner, executionOptions, token);
                return;
            }

            // Any type outside the four handled above ends here. The message carries the
            // provider's display name and the unmatched type value.
            throw new DraritixSystemException(owner, executionOptions, "itgenoda884", $"Unknown {DisplayName} OAuth token type {token.Type}.", null, null, null, null);
        }

        /// <summary>
        /// Can an OAuth token be used?
        /// </summary>
        /// <param name="owner">Thread owner.</param>
        /// <param name="executionOptions">Options for this request.</param>
        /// <param name="sqlExecutionStep">SQL execution step.</param>
        /// <param name="database">Available database.</param>
        /// <param name="dataContainer">Container to discover in.</param>
        /// <returns>True if applicable, else false.</returns>
        public virtual bool UseOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer)
        {
            // The base class accepts OAuth tokens in every case, whatever database or container is
            // given. Because the method is virtual, derived providers can override it to decline.
            return true;
        }


        /// <summary>
        /// Shared lookup for connection attributes. A missing DataContainer raises itgenswr202
        /// instead of a null reference, and the container's attribute reader supplies the warnings
        /// flag through the out parameter.
        /// </summary>
        private ConnectionStringAttributes GetConnectionAttributes(GlobalState owner, ExecutionOptions executionOptions, out bool issueWarnings)
        {
            var dataContainer = DataContainer;
            if (dataContainer == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenswr202", "Missing data container.", null, null, null, null);
            }

            var connectionAttributes = dataContainer.GetConnectionAttributes(owner, executionOptions, false, out issueWarnings);

            return connectionAttributes;
        }

        /// <summary>
        /// Returns the endpoint's token URL, or null when the endpoint is null or its TokenUrl is
        /// null or empty. Callers therefore never receive an empty string from here.
        /// </summary>
        private string GetOAuthTokenUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes connectionAttributes)
        {
            var apiUrl       = GetOAuthApiUrl(owner, executionOptions, connectionAttributes);

            var oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl, connectionAttributes);

            if (!string.IsNullOrEmpty(oauthEndpoint?.TokenUrl))
            {
                return oauthEndpoint.TokenUrl;
            }

            return null;
        }

        /// <summary>
        /// Builds the browser authorization URL from the resolved endpoint and returns that
        /// endpoint through the out parameter, so the caller can reuse it. Parameters are appended
        /// in a fixed order: response_type, client_id, redirect_uri, scope, state. Each value is
        /// URL-encoded, and each parameter is skipped when its value is null or empty.
        /// </summary>
        protected virtual string GetAuthenticationUrl(
            GlobalState             owner,
            ExecutionOptions        executionOptions,
            SqlExecutionStep        sqlExecutionStep,
            ConnectionStringAttributes connectionAttributes,
            string                  state,
            string                  redirectUri,
            bool                    forceLogOff,
            out OAuthAuthEndpoint   oauthEndpoint)
        {
            // apiUrl is null when the connection has no api-url attribute. It is still passed on
            // to the endpoint lookup.
            var apiUrl = GetOAuthApiUrl(owner, executionOptions, connectionAttributes);

            // 32 is only the starting capacity; the builder grows as parameters are appended.
            var authenticationUrl = new StringBuilder(32);

            oauthEndpoint = GetOAuthAuthenticationEndpoint(owner, executionOptions, sqlExecutionStep, apiUrl, connectionAttributes);

            // Without an authentication URL, only the two client-credentials response types are
            // accepted, and they return null because those flows have no authorization page. Any
            // other type raises a ValidationException whose translated message is formatted with
            // apiUrl, which may itself be null.
            if (string.IsNullOrEmpty(oauthEndpoint.AuthenticationUrl))
            {
                if (oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlow ||
                    oauthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
                {
                    return null;
                }

                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenswr057"
                    , StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_swr057_user_message_par1"), apiUrl)
                    );
            }

            authenticationUrl.Append(oauthEndpoint.AuthenticationUrl);

            // isFirstParameter is true once the URL holds a '?', meaning the query has begun and
            // the next parameter needs '&'. Example: a base ending in /authorize, a response type
            // whose query parameter is code, client ID abc and state s1 give
            // /authorize?response_type=code&client_id=abc&state=s1. A base already containing '?'
            // would get &response_type=code instead.
            var isFirstParameter = oauthEndpoint.AuthenticationUrl.Contains('?');

            // A null response type leaves response_type out of the URL entirely, and that choice
            // is logged instead.
            if (oauthEndpoint.ResponseType != null)
            {
                if (!isFirstParameter)
                {
                    authenticationUrl.Append('?');
                    isFirstParameter = true;
                }
                else
                {
                    authenticationUrl.Append('&');
                }

                authenticationUrl.Append("response_type=");
                // The query value comes from RequestQueryParameter, while the trace line shows the
                // response type and its Description.
                authenticationUrl.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ResponseType.RequestQueryParameter));

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Add response type '{oauthEndpoint.ResponseType}' to {DisplayName} authentication URL: {oauthEndpoint.ResponseType.Description}.",
                    "itgensop076",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.OAuthTags,
                    Name,
                    null,
                    null,
                    DataContainerAlias
                );
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Specify no specific response type in " + DisplayName + " authentication URL.",
                    "itgenswr153",
                    LoggingLevel.Info,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.OAuthTags,
                    Name,
                    null,
                    null,
                    DataContainerAlias
                    );
            }

            // client_id is added only when the endpoint defines one. Unlike SetOAuthToken, this
            // method considers no client ID supplied by the caller.
            if (!string.IsNullOrEmpty(oauthEndpoint.ClientId))
            {
                if (!isFirstParameter)
                {
                    authenticationUrl.Append('?');
                    isFirstParameter = true;
                }
                else
                {
                    authenticationUrl.Append('&');
                }

                authenticationUrl.Append("client_id");
                authenticationUrl.Append("=");
                authenticationUrl.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.ClientId));
            }

            // The redirectUri argument wins over the endpoint's RedirectUrl. At most one
            // redirect_uri is appended, and none when both are empty.
            if (!string.IsNullOrEmpty(redirectUri))
            {
                if (!isFirstParameter)
                {
                    authenticationUrl.Append('?');
                    isFirstParameter = true;
                }
                else
                {
                    authenticationUrl.Append('&');
                }

                authenticationUrl.Append("redirect_uri=");
                authenticationUrl.Append(HttpHelper.UrlEncode(owner, executionOptions, redirectUri));
            }
            else if (!string.IsNullOrEmpty(oauthEndpoint.RedirectUrl))
            {
                if (!isFirstParameter)
                {
                    authenticationUrl.Append('?');
                    isFirstParameter = true;
                }
                else
                {
                    authenticationUrl.Append('&');
                }

                authenticationUrl.Append("redirect_uri=");
                authenticationUrl.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.RedirectUrl));
            }

            // The scope string is encoded and appended as a single value.
            if (!string.IsNullOrEmpty(oauthEndpoint.Scope))
            {
                if (!isFirstParameter)
                {
                    authenticationUrl.Append('?');
                    isFirstParameter = true;
                }
                else
                {
                    authenticationUrl.Append('&');
                }

                authenticationUrl.Append("scope=");
                authenticationUrl.Append(HttpHelper.UrlEncode(owner, executionOptions, oauthEndpoint.Scope));
            }

            // state is the last parameter, and it is added only when the caller passes a non-empty
            // value.
            if (!string.IsNullOrEmpty(state))
            {
                if (!isFirstParameter)
                {
                    authenticationUrl.Append('?');
                    isFirstParameter = true;
                }
                else
                {
                    authenticationUrl.Append('&');
                }

                authenticationUrl.Append("state=");
                authenticationUrl.Append(HttpHelper.UrlEncode(owner, executionOptions, state));
            }

            // When no parameter applies, the endpoint's authentication URL is returned unchanged.
            return authenticationUrl.ToString();
        }

        /// <summary>
        /// Reads the api-url connection attribute. When it is absent the result is null, which then
        /// flows into the endpoint lookup and into the itgenswr057 message.
        /// </summary>
        private string GetOAuthApiUrl(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes connectionAttributes)
        {
            string requestUrlRaw;

            if (connectionAttributes.TryGetValue(owner, executionOptions, "api-url", out requestUrlRaw))
            {
                return requestUrlRaw;
            }

            return null;
        }

        /// <summary>
        /// Returns null in every case. Because it is private, derived providers cannot override it.
        /// </summary>
        private string GetApiKey()
        {
            return null;
        }
    }
}
