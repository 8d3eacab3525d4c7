/*
 * Exchanges a stored OAuth refresh token for an access token by posting a form-encoded refresh
 * request to a token endpoint, then stores the result and announces it.
 * ExchangeOAuthRefreshTokenForAccessToken checks the client secret, refresh token, token URL,
 * client ID and token type, posts the request, reads the access token, any new refresh token and
 * the expiry from the JSON reply, and saves them through SetOAuthToken and SetOAuthRefreshToken.
 * It then calls RaiseOAuthTokenRefreshEvent, which rebuilds the connection string, updates a
 * cloned data container where one can be made, and fires an OAuthTokenRefresh event through
 * Manager. RaiseOAuthTokenRefreshEvent throws when no access token is stored, so the token has to
 * be saved before it is called. Flow events are registered for each attempt and outcome, and they
 * are written to the trace when the request fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// Mixin for ODATA providers which requests the access token.
    /// </summary>
    public abstract partial class ODataWithOAuthProvider : ODataProvider, ISupportsOAuth
    {
        /// <summary>
        /// Exchanges the OAuth refresh token for an OAuth access token.
        /// </summary>
        /// <param name="owner">Owner for the connections made.</param>
        /// <param name="executionOptions">Draritix PERSEUS PROSPERO instance identification.</param>
        /// <param name="sqlExecutionStep">The step from which this exchange is executed.</param>
        /// <param name="oauthToken">Refresh token to use.</param>
        /// <param name="tokenUrl">URL to use for token exchange.</param>
        /// <param name="objectDefinition">Object definition for the OAuth token endpoint.</param>
        protected virtual void ExchangeOAuthRefreshTokenForAccessToken(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OAuthToken oauthToken, string tokenUrl, ObjectDefinition objectDefinition
        )
        {
            // The checks below run in a fixed order: secret, refresh token, URL, client ID, then
            // token type. The first check that fails decides which error code is raised.
            string oauthRefreshToken = oauthToken.TokenValue;
            string clientId          = oauthToken.ClientId;
            string clientSecret      = oauthToken.ClientSecret;

            // A missing value and a value that is too short raise different codes. A 5-character
            // secret passes IsNullOrEmpty but fails Length <= 5 with itgenoda334; a 6-character
            // secret is accepted.
            if (string.IsNullOrEmpty(clientSecret))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda335", "Missing " + DisplayName + " client secret.");
            }
            else if (clientSecret.Length <= 5)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda334", $"The {DisplayName} client secret has an unrealistic short value for security-sensitive information ({clientSecret.Length:N0} characters).");
            }

            // The refresh token must be longer than 8 characters, so a 9-character value passes.
            if (string.IsNullOrEmpty(oauthRefreshToken))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda205", "Missing original " + DisplayName + " refresh token.");
            }
            else if (oauthRefreshToken.Length <= 8)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda331", $"The {DisplayName} refresh token has an unrealistic short value for security-sensitive information ({oauthRefreshToken.Length:N0} characters).");
            }

            // The token URL must be longer than 12 characters.
            if (string.IsNullOrEmpty(tokenUrl))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda206", "Missing " + DisplayName + " token URL.");
            }
            else if (tokenUrl.Length <= 12)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda332", $"The {DisplayName} token URL has an unrealistic short value ({tokenUrl.Length:N0} characters).");
            }

            // The client ID must be longer than 4 characters.
            if (string.IsNullOrEmpty(clientId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda207", "Missing " + DisplayName + " client ID.");
            }
            else if (clientId.Length <= 4)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda333", $"The {DisplayName} client ID has an unrealistic short value ({clientId.Length:N0} characters).");
            }

            // The type is checked after the values, so a token of the wrong type with an empty
            // value reports the missing value rather than the wrong type.
            if (oauthToken.Type != OAuthTokenType.RefreshToken)
            {
                // Implementation error.
                throw new DraritixSystemException(owner, executionOptions, "itgenoda310", $"Wrong {DisplayName} token type '{oauthToken.Type}' instead of refresh token.");
            }

            // The URL and refresh token go through HttpHelper's anonymizing helpers before they
            // are written to this sensitive trace line.
            DraritixTrace.WriteSensitiveLine(
                owner, executionOptions,
                $"Retrieve {DisplayName} access token using refresh token from OAuth URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, tokenUrl)}' using refresh token '{HttpHelper.AnonymizeToken(owner, executionOptions, oauthRefreshToken)}'.",
                messageCode: "itgenoda711",
                dataContainerAlias: DataContainerAlias,
                providerName: Name
            );

            // The capacity matches the four form fields added below.
            Dictionary<string, string> parameters = new Dictionary<string, string>(4);

            // These four fields form the request body of a refresh-token grant. The client
            // credentials are sent in the form body rather than in a header.
            parameters.AddSafe(owner, executionOptions, "grant_type", "refresh_token");
            parameters.AddSafe(owner, executionOptions, "refresh_token", oauthRefreshToken);
            parameters.AddSafe(owner, executionOptions, "client_id", clientId);
            parameters.AddSafe(owner, executionOptions, "client_secret", clientSecret);

            // The start time is taken before the request, so the expiry counts from when the
            // request was sent. If the request starts at 10:00:00 and expires_in is 3600, the
            // token expires at 11:00:00 UTC, which errs early rather than late.
            DateTime queryStarted = DateTime.UtcNow;
            QueryObject endpointQueryObject  = null;
            CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.SourceResult_NoServerCache, IsPublicDataSource);
                
            string message;
            try
            {
                // The attempt is registered before posting, so the event table traced in the catch
                // block includes this request.
                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda215", "Request new " + DisplayName + " access token.", tokenUrl, clientId, clientSecret, refresh_token: oauthRefreshToken);

                // The response must be JSON, and error contents are not returned. The two out
                // values are discarded.
                message = PostFormUrlEncoded(
                    owner, executionOptions, sqlExecutionStep, tokenUrl, null, parameters,
                    cacheSettings,
                    objectDefinition,
                    endpointQueryObject,
                    false, out _, out _, returnErrorContents: false, expectJsonResponse: true, "DEFAULT", null, "application/json", "Token"
                );
            }
            catch (Exception)
            {
                // On any failure, the recorded flow events are written to the sensitive trace
                // first. The bare throw then rethrows the original exception with its stack trace
                // intact.
                DraritixTrace.WriteSensitiveLine(
                    owner, executionOptions,
                    OAuthFlowEvents.GetTableText(owner, executionOptions, 25),
                    messageCode: "itgenoda712",
                    providerName: Name,
                    dataContainerAlias: DataContainerAlias
                );
                throw;
            }

            if (!string.IsNullOrEmpty(message))
            {
                // JObject.Parse requires a JSON object. A reply that is not an object throws here
                // and never reaches the missing-token check.
                Newtonsoft.Json.Linq.JToken responseJson = Newtonsoft.Json.Linq.JObject.Parse(message);

                // accessToken starts as null, so the "token" lookup always runs first.
                // "access_token" is read only when "token" is absent or empty, so "token" wins
                // when both are present.
                string accessToken = null;

                if (string.IsNullOrEmpty(accessToken))
                {
                    string accessTokenAttributeName = "token";

                    if (!string.IsNullOrEmpty(accessTokenAttributeName))
                    {
                        accessToken = responseJson[accessTokenAttributeName]?.Value<string>();
                    }
                }

                if (string.IsNullOrEmpty(accessToken))
                {
                    string accessTokenAttributeName = "access_token";

                    if (!string.IsNullOrEmpty(accessTokenAttributeName))
                    {
                        accessToken = responseJson[accessTokenAttributeName]?.Value<string>();
                    }
                }

                // The field name comes from the token type. That type was checked above to be
                // RefreshToken, so this reads the refresh-token parameter name from the reply.
                string newRefreshToken = responseJson[oauthToken.Type.RequestQueryParameter]?.Value<string>();
                // When expires_in is absent, expiresOnUtc stays null and the log lines below print
                // an empty expiry.
                int? expiresInSeconds  = responseJson["expires_in"]?.Value<int>();

                // The whole reply is kept as raw attributes on the new access token.
                Dictionary<string, dynamic> accessTokenRawAttributes = responseJson.ToObject<Dictionary<string, dynamic>>();

                DateTime? expiresOnUtc = expiresInSeconds.HasValue ? queryStarted.AddSeconds(expiresInSeconds.Value) : (DateTime?)null;

                // A reply that parses but has no usable token in either field fails here. At that
                // point nothing has been stored yet.
                if (string.IsNullOrEmpty(accessToken))
                {
                    throw new ValidationException(owner, executionOptions, "itgenoda760", "Could not extract access token from OAuth response.");
                }

                // The new access token keeps the client ID, secret and redirect URI of the refresh
                // token. It must be stored before RaiseOAuthTokenRefreshEvent, which reads it back
                // and throws when it is missing.
                SetOAuthToken(owner, executionOptions, new OAuthToken(owner, executionOptions, accessToken, OAuthTokenType.AccessToken, expiresOnUtc, oauthToken.ClientId, clientSecret, oauthToken.RedirectUri, this, accessTokenRawAttributes));
                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda216", "Acquired new " + DisplayName + " access token.", tokenUrl, clientId, clientSecret, access_token: accessToken, refresh_token: oauthRefreshToken, expires_on_utc: expiresOnUtc);

                // The stored refresh token is replaced only when the reply carries a non-empty
                // value that differs from the current OAuthRefreshToken. A missing or identical
                // value keeps the old one.
                if (!string.IsNullOrEmpty(newRefreshToken) && OAuthRefreshToken != newRefreshToken)
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "A new " + DisplayName + " refresh token has been received.",
                        messageCode: "itgenoda574",
                        severityLevel: LoggingLevel.Info,
                        tags: LoggingTags.OAuthTags,
                        providerName: Name,
                        dataContainerAlias: DataContainerAlias
                    );

                    SetOAuthRefreshToken(owner, executionOptions, newRefreshToken);

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Retrieved {DisplayName} OAuth access token with new refresh token. The access token expires in {expiresInSeconds:N0} seconds at {expiresOnUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        messageCode: "itgenoda575",
                        severityLevel: LoggingLevel.Info,
                        tags: LoggingTags.OAuthTags,
                        dataContainerAlias: DataContainerAlias,
                        providerName: Name
                    );

                    OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda217", "Received new " + DisplayName + " refresh token when acquiring access token.", tokenUrl, clientId, clientSecret, accessToken, newRefreshToken, (string)null, expiresOnUtc);
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Retrieved OAuth {DisplayName} access token with NO new refresh token. The access token expires in {expiresInSeconds:N0} seconds at {expiresOnUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC).",
                        messageCode: "itgenoda576",
                        severityLevel: LoggingLevel.Info,
                        tags: LoggingTags.OAuthTags,
                        dataContainerAlias: DataContainerAlias,
                        providerName: Name
                    );
                }

                // The duration runs from before the request until now, so it covers posting,
                // parsing, storing and logging.
                RaiseOAuthTokenRefreshEvent(
                    owner, executionOptions,
                    sqlExecutionStep, "itgenoda496", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eventcontext_got_oauth_token_refresh"),
                    DateTime.UtcNow - queryStarted
                );
            }
            else
            {
                // An empty or null body is registered as a failed attempt, and itgenoda019 is
                // raised. Nothing is stored in this case.
                OAuthFlowEvents.RegisterEvent(owner, executionOptions, this, "itgenoda218", "Could not get " + DisplayName + " access token.", tokenUrl, clientId, clientSecret, refresh_token: oauthRefreshToken);

                throw new DraritixSystemException(owner, executionOptions, "itgenoda019", "No result from " + DisplayName + " endpoint.");
            }
        }

        /// <summary>
        /// Raises an event indicating the OAuth token has been refreshed.
        /// </summary>
        /// <param name="owner">Owner for the connections made.</param>
        /// <param name="executionOptions">Draritix PERSEUS PROSPERO instance identification.</param>
        /// <param name="sqlExecutionStep">The step from which this exchange is executed.</param>
        /// <param name="messageCode">Message code of the event.</param>
        /// <param name="actionText">Descriptive text of the event.</param>
        /// <param name="duration">How long the OAuth request took.</param>
        protected virtual void RaiseOAuthTokenRefreshEvent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, string actionText, TimeSpan? duration )
        {
            // This context describes the event to its listeners. The duration passed in may be
            // null.
            EventContext eventContext =
                new EventContext
                {
                    ActionName = actionText,
                    ProviderName = Name,
                    DataContainerAlias = DataContainerAlias,
                    Duration = duration
                };

            // We may need to replace the connection string in it
            // as the parent also does for simple things like PerseusConnection.
            ConnectionStringAttributes connectionAttributes = DataContainer.GetConnectionAttributes(owner, executionOptions, true, out _);

            // We only add attribute we can return.
            connectionAttributes.Merge(
                owner, executionOptions, sqlExecutionStep,
                ProviderAttributes.Where(h => h.HasGetter && h.HasSetter && h.Origin != ProviderAttributeNewValueOrigin.None)
            );

            // The connection string is composed after the merge. It therefore includes provider
            // attributes that have both a getter and a setter and whose origin is not None.
            string connectionString = connectionAttributes.ComposedConnectionString;

            DataContainer dataContainer;
            
            // Only serializable containers are cloned and given the new connection string. Any
            // other container is passed on unchanged, with its existing connection string.
            if (DataContainer is SerializableDataContainer serializableDataContainer)
            {
                // Deep clone to not reuse the to be closed connection.
                SerializableDataContainer dataContainerUpdated = serializableDataContainer.CloneAsSerializableDataContainer( owner, executionOptions);
                dataContainerUpdated.SetConnectionString(owner, executionOptions, connectionString);

                dataContainer = dataContainerUpdated;
            }
            else
            {
                dataContainer = DataContainer;
            }

            // This guard relies on the exchange having stored the access token first. The token is
            // read again below for the event data.
            if (GetOAuthToken(owner, executionOptions) == null)
            {
                throw new ValidationException(owner, executionOptions, "itgenoda762", "Could not extract access token from OAuth response.");
            }

            // The event carries the stored access token and OAuthRefreshToken. The latter is the
            // new refresh token when one was received, and the previous one otherwise.
            Manager.FireEvent(
                owner, executionOptions,
                sqlExecutionStep,
                messageCode,
                EventType.OAuthTokenRefresh,
                eventContext,
                new OAuthTokenRefreshData(
                    owner, executionOptions,
                    Database, dataContainer, GetOAuthToken(owner, executionOptions),
                    OAuthRefreshToken,
                    this
                )
            );
        }
    }
}
