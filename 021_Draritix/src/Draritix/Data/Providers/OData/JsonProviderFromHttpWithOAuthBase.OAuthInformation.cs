using System;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using FFSql = System.FormattableString;
using System.Collections.Immutable;
using NJsonSchema;

namespace Draritix.Data.Providers.OData
{
    public abstract partial class JsonProviderFromHttpWithOAuthBase: JsonProviderFromHttpBase, ISupportsOAuth
    {
#region IDataProvider

        /// <summary>
        /// Gets the OAuth information.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">SQL processing step.</param>
        /// <param name="database">Database</param>
        /// <param name="dataContainer">Container with settings.</param>
        /// <param name="state">Code to validate against cross-site request forgery.</param>
        /// <param name="redirectUri">Redirect URI to use instead of one in connection attributes.</param>
        /// <param name="forceLogOff">When set to <c>true</c>, force obtaining authentication information from user.</param>
        /// <param name="ignoreDecryptionErrors">When set to <c>true</c> ignore decryption errors and just return empty strings.</param>
        /// <param name="decryptionErrorsOccurred">When set to <c>true</c> decryption errors occurred and have been ignored.</param>
        /// <returns>OAuth information.</returns>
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
            out bool decryptionErrorsOccurred)
        {
            // A null container is rejected here with its own code; without this check, the pattern
            // match below would also fail on null and report the "serializable" message instead.
            if (dataContainer == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda498",
                    $"Missing {this.DisplayName} data container.",
                    null,
                    null);
            }

            // Only a SerializableDataContainer can supply connection attributes here, so any other
            // DataContainer subtype stops with a separate error code before any attribute is read.
            if (!(dataContainer is SerializableDataContainer container))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda499",
                    $"Missing serializable {this.DisplayName} data container.",
                    null,
                    null);
            }

            // The caller's decryptionErrorsOccurred flag is assigned by this call alone and before
            // any later early return, so every path that does not throw has set it.
            var connectionAttributes = container.GetConnectionAttributes(
                owner,
                executionOptions,
                ignoreDecryptionErrors,
                out decryptionErrorsOccurred);

            // GetAuthenticationUrl returns the URL and also reports the endpoint through the out
            // variable; the endpoint, not the URL, decides below whether any OAuth information is
            // produced.
            var authenticationUrl = GetAuthenticationUrl(
                owner,
                executionOptions,
                sqlExecutionStep,
                connectionAttributes,
                state,
                redirectUri,
                forceLogOff,
                out var oAuthAuthEndpoint);

            // When no endpoint is reported, the method skips all credential work and returns null
            // rather than a partially filled OAuthInformation.
            if (oAuthAuthEndpoint != null)
            {
                // The client id falls back in three steps, treating null and empty alike at each
                // one: connection string, then ClientIdOverride, then the endpoint's ClientId.
                // Example: an empty connection value and a null override with an endpoint id of
                // "abc" yield "abc".
                var clientId = GetClientIdFromConnectionString(
                                   owner,
                                   executionOptions,
                                   connectionAttributes);

                if (String.IsNullOrEmpty(clientId))
                {
                    clientId = ClientIdOverride;
                }

                if (String.IsNullOrEmpty(clientId))
                {
                    clientId = oAuthAuthEndpoint.ClientId;
                }

                // The secret follows the same three-step precedence, with ClientSecret as the
                // middle step instead of an override member.
                var clientSecret = GetClientSecretFromConnectionString(
                                       owner,
                                       executionOptions,
                                       connectionAttributes);

                if (String.IsNullOrEmpty(clientSecret))
                {
                    clientSecret = ClientSecret;
                }

                if (String.IsNullOrEmpty(clientSecret))
                {
                    clientSecret = oAuthAuthEndpoint.ClientSecret;
                }

                // The redirect URL uses the same connection string, RedirectUrlOverride, endpoint
                // chain; the redirectUri parameter is not part of this chain and only reaches
                // GetAuthenticationUrl above.
                var redirectUrl =
                    GetRedirectUrlFromConnectionString(
                        owner,
                        executionOptions,
                        connectionAttributes);

                if (String.IsNullOrEmpty(redirectUrl))
                {
                    redirectUrl = RedirectUrlOverride;
                }

                if (String.IsNullOrEmpty(redirectUrl))
                {
                    redirectUrl = oAuthAuthEndpoint.RedirectUrl;
                }

                // The TOTP secret is read from the container itself rather than from
                // connectionAttributes, and its own decryption flag stays local; it is not
                // combined into decryptionErrorsOccurred.
                var totpSecret =
                    GetTotpSecret(
                        owner,
                        executionOptions,
                        container,
                        ignoreDecryptionErrors,
                        out var decryptionErrorsOccurredTotpSecret);

                // Arguments are evaluated left to right, so the two-argument GetOAuthToken check
                // runs before the response type and database name checks. A missing response type
                // or database name aborts construction with a system exception instead of
                // returning information. The TOTP password is always passed as null from here.
                var oAuthInformation = new OAuthInformation(
                    owner,
                    executionOptions,
                    Name,
                    authenticationUrl,
                    GetOAuthToken(owner, executionOptions) == null,
                    oAuthAuthEndpoint.ResponseType
                        ?? throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda918",
                            $"Missing response type.",
                            null,
                            null),
                    oAuthAuthEndpoint.Scope,
                    database.Name
                    ?? throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda919",
                        $"Missing database name.",
                        null,
                        null),
                    dataContainer.Alias,
                    clientId,
                    clientSecret,
                    redirectUrl,
                    logOffUrl: GetAuthenticationLogOffUrl(),
                    totpSecret: totpSecret,
                    totpPassword: null);

                return oAuthInformation;
            }

            return null;
        }

        /// <summary>
        /// Chooses the grant flow from whether any client secret is available. A non-empty secret
        /// from the connection string, ClientSecret or the endpoint selects
        /// AuthorizationCodeGrantFlow; otherwise the provider's ImplicitGrantFlow value is
        /// returned. Null connection attributes return null without consulting the endpoint.
        /// </summary>
        protected OAuthTokenResponseType GetResponseType(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ConnectionStringAttributes connectionAttributes,
            OAuthAuthEndpoint oAuthAuthEndpoint)
        {
            if (connectionAttributes != null)
            {
                var clientSecretFromConnectionString = GetClientSecretFromConnectionString(
                                                           owner,
                                                           executionOptions,
                                                           connectionAttributes);

                if (String.IsNullOrEmpty(clientSecretFromConnectionString))
                {
                    clientSecretFromConnectionString = ClientSecret;
                }

                if (String.IsNullOrEmpty(clientSecretFromConnectionString))
                {
                    // The endpoint may be null in this method, so the null-conditional access
                    // leaves the secret null and the implicit flow is chosen.
                    clientSecretFromConnectionString = oAuthAuthEndpoint?.ClientSecret;
                }

                if (!String.IsNullOrEmpty(clientSecretFromConnectionString))
                {
                    return OAuthTokenResponseType.AuthorizationCodeGrantFlow;
                }
                else
                {
                    return this.ImplicitGrantFlow;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null while Database or DataContainer is unset, and otherwise returns logOnClientId.
        /// </summary>
        string ISupportsOAuth.GetClientId(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Both checks only test for presence. The value returned is the logOnClientId field,
            // which this member reads but never assigns, so null can still come back when Database
            // and DataContainer are both set.
            var database = Database;

            if (database == null)
            {
                return null;
            }

            var connectionData = DataContainer;

            if (connectionData == null)
            {
                return null;
            }

            return this.logOnClientId;
        }

        /// <summary>
        /// Returns null while Database or DataContainer is unset, and otherwise returns logOnRedirectUrl.
        /// </summary>
        string ISupportsOAuth.GetRedirectUrl(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            // Same gating as GetClientId, returning the logOnRedirectUrl field; this member only
            // reads it.
            var database = Database;

            if (database == null)
            {
                return null;
            }

            var connectionData = DataContainer;

            if (connectionData == null)
            {
                return null;
            }

            return this.logOnRedirectUrl;
        }

#endregion

#region ISupportsOAuth

        OAuthToken ISupportsOAuth.GetOAuthToken(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SerializableDatabase database,
            DataContainer dataContainer,
            Credentials credentials,
            bool ignoreDecryptionErrors,
            out bool decryptionErrorsOccurred)
        {
            // The container is cast directly, without the null and type checks that
            // GetOAuthInformation performs before reading attributes.
            var container = (SerializableDataContainer)dataContainer;

            // The caller's decryptionErrorsOccurred is set from this call only; the token lookup
            // below reports no decryption state of its own.
            var connectionAttributes = container.GetConnectionAttributes(
                owner,
                executionOptions,
                ignoreDecryptionErrors,
                out decryptionErrorsOccurred);

            // Settings carried by the credentials are merged after decryption, so the token lookup
            // below sees the connection attributes together with
            // credentials.ProviderAttributeSettings.
            connectionAttributes.Merge(
                owner,
                executionOptions,
                credentials.ProviderAttributeSettings);

            return GetOAuthToken(
                owner,
                executionOptions,
                sqlExecutionStep,
                database,
                container,
                credentials,
                connectionAttributes);
        }
#endregion

        /// <summary>
        /// Returns the first token that applies, in this order: explicit access token, explicit
        /// refresh token, encoded client credentials. It returns null when the attributes are null,
        /// when no endpoint is found, or when the endpoint's response type is anything other than
        /// the encoded client credentials type.
        /// </summary>
        protected virtual OAuthToken GetOAuthToken(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SerializableDatabase database,
            SerializableDataContainer dataContainer,
            Credentials credentials,
            ConnectionStringAttributes connectionAttributes)
        {
            if (connectionAttributes != null)
            {
                var apiBaseUrl = GetApiUrlFromConnection(
                    owner,
                    executionOptions,
                    connectionAttributes);

                var clientId = GetClientIdFromConnectionString(
                                   owner,
                                   executionOptions,
                                   connectionAttributes);

                var clientSecret = GetClientSecretFromConnectionString(
                    owner,
                    executionOptions,
                    connectionAttributes);

                var accessTokenOverride = GetAccessTokenOverride(
                    owner,
                    executionOptions,
                    connectionAttributes);

                var refreshTokenOverride = GetRefreshTokenOverride(
                    owner,
                    executionOptions,
                    connectionAttributes);

                var redirectUri =
                    GetRedirectUrlFromConnectionString(
                        owner,
                        executionOptions,
                        connectionAttributes);

                // No path in this method sets an expiry, so every token built here carries a null
                // expiry time.
                DateTime? accessTokenExpiryUtc = null;

                // The endpoint is resolved from the API base URL read out of the same connection
                // attributes, so merged credential settings can affect which endpoint is used.
                var oAuthAuthEndpoint = GetOAuthAuthenticationEndpoint(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    apiBaseUrl,
                    connectionAttributes);

                if (oAuthAuthEndpoint != null)
                {
                    // An explicit access token takes precedence over everything else and is
                    // accepted without requiring a client id or secret.
                    if (!String.IsNullOrEmpty(accessTokenOverride))
                    {
                        // When the connection string has no client id, id and secret are both
                        // replaced from the endpoint together, so a connection-string secret given
                        // without an id is discarded.
                        if (String.IsNullOrEmpty(clientId))
                        {
                            clientId = oAuthAuthEndpoint.ClientId;
                            clientSecret = oAuthAuthEndpoint.ClientSecret;
                        }

                        var result = new OAuthToken(
                            owner,
                            executionOptions,
                            accessTokenOverride,
                            OAuthTokenType.AccessToken,
                            accessTokenExpiryUtc,
                            clientId,
                            clientSecret,
                            redirectUri,
                            this);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Use explicitly specified {this.DisplayName} access token to authenticate using OAuth.",
                            "itgenoda592",
                            LoggingLevel.Info,
                            provider: Name,
                            container: DataContainerAlias,
                            tags: LoggingTags.OAuthTags);

                        return result;
                    }

                    // A refresh token is used only when no access token override exists. Unlike
                    // the access token path, it requires both a client id and a secret, checked
                    // after the endpoint fallback.
                    if (!String.IsNullOrEmpty(refreshTokenOverride))
                    {
                        if (String.IsNullOrEmpty(clientId))
                        {
                            clientId = oAuthAuthEndpoint.ClientId;
                            clientSecret = oAuthAuthEndpoint.ClientSecret;
                        }

                        if (String.IsNullOrEmpty(clientId))
                        {
                            // A missing id raises a ValidationException with a translated message
                            // and hint, rather than the untranslated system exceptions used for
                            // the client credentials path.
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoda221",
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda221_user_message"),
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda221_hint"));
                        }

                        if (String.IsNullOrEmpty(clientSecret))
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoda222",
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda222_user_message"),
                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda222_hint"));
                        }

                        var result = new OAuthToken(
                            owner,
                            executionOptions,
                            refreshTokenOverride,
                            OAuthTokenType.RefreshToken,
                            accessTokenExpiryUtc,
                            clientId,
                            clientSecret,
                            redirectUri,
                            this);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Use explicitly specified {this.DisplayName} refresh token to authenticate using OAuth.",
                            "itgenoda593",
                            LoggingLevel.Info,
                            provider: this.Name,
                            container: DataContainerAlias,
                            tags: LoggingTags.OAuthTags);

                        return result;
                    }

                    // This is the only response type that yields a token without an override; the
                    // plain ClientCredentialsFlow and every other type fall through to the null
                    // return below.
                    if (oAuthAuthEndpoint.ResponseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded)
                    {
                        // Use provided identifiers.
                        //
                        if (String.IsNullOrEmpty(clientId))
                        {
                            // This path has no endpoint fallback: both the client id and the
                            // secret must come from the connection attributes.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda362",
                                $"Missing {this.DisplayName} client ID for client credentials validation.",
                                null,
                                null);
                        }

                        if (String.IsNullOrEmpty(clientSecret))
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda363",
                                $"Missing {this.DisplayName} client secret for client credentials validation.",
                                null,
                                null);
                        }

                        // The id and secret are joined with a colon and Base64-encoded from UTF-8
                        // without a byte order mark, the form used by HTTP Basic authentication.
                        // Example: id "app" and secret "s3" give "app:s3", which encodes to
                        // "YXBwOnMz".
                        var basicAuthValue = $"{clientId}:{clientSecret}";

                        var encodedClientCredentials = Convert.ToBase64String(
                            EncodingUtility.Utf8NoBom.GetBytes(basicAuthValue));

                        var result = new OAuthToken(
                            owner,
                            executionOptions,
                            encodedClientCredentials,
                            OAuthTokenType.ClientCredentials,
                            accessTokenExpiryUtc,
                            clientId,
                            clientSecret,
                            redirectUri,
                            this);

                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Use {this.DisplayName} client credentials to authenticate using OAuth.",
                            "itgenoda594",
                            LoggingLevel.Info,
                            tags: LoggingTags.OAuthTags);

                        return result;
                    }

                    // No authentication needed.
                    //
                    return null;
                }
            }

            return null;
        }

        protected SerializableDatabase GetDatabaseNotNull(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Database is read once into a local, so the null check and the returned value refer
            // to the same instance.
            var database = Database;

            if (database == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda915",
                    "Missing database.",
                    null,
                    null);
            }

            return database;
        }

        protected DataContainer GetDataContainerNotNull(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Read once into a local like GetDatabaseNotNull; CreateAuthenticationException calls
            // this inside a try, so the exception thrown here is caught there.
            var dataContainer = DataContainer;

            if (dataContainer == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenoda916",
                    "Missing data container.",
                    null,
                    null);
            }

            return dataContainer;
        }


        public virtual bool UseOAuthToken(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            SerializableDatabase database,
            DataContainer dataContainer)
        {
            // Returns true for every input; the method is virtual, so derived classes can override
            // it.
            return true;
        }


        /// <summary>
        /// True once codeGrantFlowCode holds a non-empty value; it selects the message and tip
        /// texts in CreateAuthenticationException and is passed on to OAuthException.
        /// </summary>
        public bool IsUsingCodeGrantFlow => !String.IsNullOrEmpty(codeGrantFlowCode);

        /// <summary>
        /// Tries to read the response as an OAuth error body first and returns an OData3Error built
        /// from it. If the text is not JSON, lacks the expected prefix, or fails to parse, the
        /// result comes from the base class instead.
        /// </summary>
        public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string responseText,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCode,
            HttpWebResponsePayload httpWebResponse,
            ParameterList parameters,
            string url,
            DateTime occurredUtc)
        {
            // The text is cut to 1024 characters with an ellipsis for the trace message and the
            // exception data below; a null response stays null.
            var responseTextShortened = responseText != null ? responseText.CutOutWithEllipsis(1024) : null;

            try
            {
                // Only text that looks like JSON is inspected here; anything else skips straight
                // to the base handling after the try.
                if (DataUtility.IsTextPossiblyJson(responseText))
                {
                    var fullQualifiedName = objectDefinition?.GetFullQualifiedName(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

                    // The prefix test is literal: a body qualifies only when it starts with
                    // {"error":" or { "error":" and a string value. Other spacing, another leading
                    // key, or an object-valued error goes to base handling.
                    if (responseText.StartsWith("{\"error\":\"") ||
                        responseText.StartsWith("{ \"error\":\""))
                    {
                        try
                        {
                            OAuthError resultAuthenticationToken;
                            // A deserialization failure is turned into null rather than an
                            // exception, so an unparseable body also reaches base handling.
                            try
                            {
                                resultAuthenticationToken = Newtonsoft.Json.JsonConvert.DeserializeObject<OAuthError>(
                                    responseText,
                                    BasicJsonUtility.DefaultJsonSerializerSettings);
                            }
                            catch (Exception)
                            {
                                resultAuthenticationToken = null;
                            }

                            if (resultAuthenticationToken != null)
                            {
                                var webResponse = httpWebResponse;

                                // The code, description and kind are each taken from the parsed
                                // OAuth error with the full request context, so the object can
                                // derive them from the response, URL and parameters.
                                var errorCode = resultAuthenticationToken.GetErrorCodeDefault(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Name,
                                    DataContainerAlias,
                                    responseText,
                                    objectDefinition,
                                    queryObject,
                                    partitionCode,
                                    webResponse,
                                    parameters,
                                    url);

                                // When the OAuth error yields no code, this fixed code is used so
                                // the OData3Error always carries one.
                                if (String.IsNullOrEmpty(errorCode))
                                {
                                    errorCode = "itgenoer002";
                                }

                                var errorMessage = resultAuthenticationToken.GetErrorDescriptionDefault(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Name,
                                    DataContainerAlias,
                                    responseText,
                                    objectDefinition,
                                    queryObject,
                                    partitionCode,
                                    webResponse,
                                    parameters,
                                    url);

                                var errorKindRequest = resultAuthenticationToken.GetErrorKindRequestDefault(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    Name,
                                    DataContainerAlias,
                                    responseText,
                                    objectDefinition,
                                    queryObject,
                                    partitionCode,
                                    webResponse,
                                    parameters,
                                    url);

                                // The source label is built from the OAuth state and the partition
                                // code, appended with "-" as separator. A partition code of
                                // "DEFAULT" is left out, so only a non-default partition adds to
                                // the label.
                                var composed = new System.Text.StringBuilder(128);

                                if (!String.IsNullOrEmpty(resultAuthenticationToken.State))
                                {
                                    composed.AppendSeparated(resultAuthenticationToken.State, "-");
                                }

                                if (!String.IsNullOrEmpty(partitionCode) && partitionCode != "DEFAULT")
                                {
                                    composed.AppendSeparated(partitionCode, "-");
                                }

                                var source = composed.ToString();

                                var odataError = new OData3Error(
                                    owner,
                                    executionOptions,
                                    errorCode,
                                    errorMessage,
                                    null,
                                    errorKindRequest,
                                    source,
                                    occurredUtc,
                                    Name,
                                    fullQualifiedName,
                                    partitionCode);

                                DraritixTrace.WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Mapped OData with OAuth error to {odataError.Label}, from {responseTextShortened}",
                                    "itgenoda729",
                                    LoggingLevel.Info,
                                    tags: LoggingTags.OAuthTags);

                                // Returning here skips the base handling, so a recognized OAuth
                                // error body is never interpreted a second time.
                                return new ODataErrorProcessingInstructions(odataError);
                            }
                        }
                        catch (Exception)
                        {
                            // Any exception raised while mapping the parsed error is logged as a
                            // warning and swallowed, so control falls through to the base handling
                            // below.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Ignore JSON parse exception for {DisplayName} OAuth error format on: {responseText}",
                                "itgenoda596",
                                LoggingLevel.Warning,
                                provider: Name,
                                container: DataContainerAlias,
                                tags: LoggingTags.OAuthTags);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the outer part, such as the JSON check or name lookup, get the
                // shortened response, table name, query object, partition, parameters and URL
                // attached to Data before being rethrown.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-to-exception-content",
                    responseTextShortened);

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-to-exception-table-name",
                    objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-to-exception-query-object",
                    queryObject?.ToString());

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-to-exception-partition-code",
                    partitionCode);

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-to-exception-parameters",
                    parameters?.ToString());

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-to-exception-url",
                    url);

                // The bare throw keeps the original exception and its stack trace, now carrying
                // the added context entries.
                throw;
            }

            {
                // Reached when no OAuth error was mapped, whether because the text was not JSON,
                // did not match the prefix, or failed to parse.
                var basicHandling = base.GetErrorFromResponseContent(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        responseText,
                        objectDefinition,
                        queryObject,
                        partitionCode,
                        httpWebResponse,
                        parameters,
                        url,
                        occurredUtc);

                return basicHandling;
            }
        }

        /// <summary>
        /// Builds an OAuthException when the provider supports OAuth and a ValidationException
        /// otherwise. Non-empty caller values for messageCode, errorMessage and kindRequest are
        /// always kept; only empty ones are filled with defaults.
        /// </summary>
        public override Exception CreateAuthenticationException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string messageCode,
            Exception e,
            string errorMessage,
            string kindRequest,
            string url,
            ObjectDefinition objectDefinition,
            string partitionCode)
        {
            if (SupportsOAuthAuthentication)
            {
                OAuthTokenResponseType responseType;
                try
                {
                    // The connection attributes are read with decryption errors not ignored, and
                    // the whole endpoint lookup sits in a try block.
                    responseType = GetOAuthAuthenticationEndpoint(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        ApiBaseUrl,
                        GetDataContainerNotNull(owner, executionOptions).GetConnectionAttributes(
                            owner,
                            executionOptions,
                            false,
                            out _))?.ResponseType;
                }
                catch (Exception)
                {
                    // A failed lookup becomes an unknown response type, so the original
                    // authentication failure is still reported and falls to the generic default
                    // code.
                    responseType = null;
                }

                string alternativeErrorMessage;
                string alternativeErrorHint;

                // Each response type has its own default code, used only when the caller gave
                // none. Example: an empty messageCode with an AuthorizationCodeGrantFlow endpoint
                // becomes "itgenoda457"; a null or unrecognized type gives "itgenoda461".
                if (responseType == OAuthTokenResponseType.AuthorizationCodeGrantFlow)
                {
                    alternativeErrorMessage = null;
                    alternativeErrorHint = null;

                    if (String.IsNullOrEmpty(messageCode))
                    {
                        messageCode = "itgenoda457";
                    }
                }
                else if (responseType == OAuthTokenResponseType.ClientCredentialsFlow
                         || (responseType == OAuthTokenResponseType.ClientCredentialsFlowCredentialsEncoded))
                {
                    // Only the two client credentials types preset translated alternative texts;
                    // every other type leaves them null, so the log-on based texts from
                    // HttpHelperExtended are used below.
                    alternativeErrorMessage = Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odatawithoauth_alternativeerrormessage");

                    alternativeErrorHint = Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_odatawithoauth_alternativehint");

                    if (String.IsNullOrEmpty(messageCode))
                    {
                        messageCode = "itgenoda458";
                    }
                }
                else if (responseType == OAuthTokenResponseType.ImplicitGrantAlternativeFlow)
                {
                    alternativeErrorMessage = null;
                    alternativeErrorHint = null;

                    if (String.IsNullOrEmpty(messageCode))
                    {
                        messageCode = "itgenoda459";
                    }
                }
                else if (responseType == OAuthTokenResponseType.ImplicitGrantFlow)
                {
                    alternativeErrorMessage = null;
                    alternativeErrorHint = null;

                    if (String.IsNullOrEmpty(messageCode))
                    {
                        messageCode = "itgenoda460";
                    }
                }
                else
                {
                    alternativeErrorMessage = null;
                    alternativeErrorHint = null;

                    if (String.IsNullOrEmpty(messageCode))
                    {
                        messageCode = "itgenoda461";
                    }
                }

                // Message precedence is: the caller's message, then a flow-specific alternative,
                // then the generic log-on text that depends on IsUsingCodeGrantFlow.
                if (String.IsNullOrEmpty(errorMessage))
                {
                    if (String.IsNullOrEmpty(alternativeErrorMessage))
                    {
                        alternativeErrorMessage = HttpHelperExtended.GetOAuthCredentialsInvalidMessageAfterLogOn(
                            owner,
                            executionOptions,
                            Manager,
                            DisplayName,
                            IsUsingCodeGrantFlow);
                    }

                    errorMessage = alternativeErrorMessage;
                }

                // The hint follows the same order: the caller's kindRequest, then the
                // flow-specific alternative, then the generic log-on tip.
                if (String.IsNullOrEmpty(kindRequest))
                {
                    if (String.IsNullOrEmpty(alternativeErrorHint))
                    {
                        alternativeErrorHint = HttpHelperExtended.GetOAuthCredentialsInvalidTipAfterLogOn(
                            owner,
                            executionOptions,
                            Manager,
                            DisplayName,
                            IsUsingCodeGrantFlow);
                    }

                    kindRequest = alternativeErrorHint;
                }

                // The provider's logOnClientId travels with the OAuth exception as its final
                // argument, alongside the code grant flag and the original exception e.
                return new OAuthException(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Manager,
                    messageCode,
                    Name,
                    DisplayName,
                    IsUsingCodeGrantFlow,
                    null,
                    errorMessage,
                    kindRequest,
                    null,
                    null,
                    e,
                    url,
                    objectDefinition,
                    partitionCode,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    logOnClientId);
            }

            // Providers without OAuth support fall back to fixed defaults, and every translated
            // text here is independent of the response type.
            if (String.IsNullOrEmpty(messageCode))
            {
                messageCode = "itgenoda883";
            }

            if (String.IsNullOrEmpty(errorMessage))
            {
                // FormatSafe inserts the provider Name into the translated credentials-incorrect
                // text.
                errorMessage = Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_odatawithoauth_authenticationcredentialsincorrect_par1").FormatSafe(
                    Name);
            }

            if (String.IsNullOrEmpty(kindRequest))
            {
                kindRequest = Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_odatawithoauth_authenticationcredentialsincorrecthint");
            }

            // The returned ValidationException carries the partition code and the object's full
            // qualified name, or null when no object definition was given.
            return new ValidationException(
                owner,
                executionOptions,
                messageCode,
                errorMessage,
                kindRequest,
                null,
                null,
                e,
                false,
                null,
                null,
                null,
                null,
                null,
                partitionCode,
                objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                null,
                null,
                null,
                null,
                null,
                null);
        }
    }
}
