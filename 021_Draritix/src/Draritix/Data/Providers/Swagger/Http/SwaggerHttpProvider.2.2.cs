/*
 * Fetches a Swagger/OpenAPI specification text, first from the HTTP disk cache and otherwise by
 * downloading it with retries and storing the download back in that cache; when download fails, an
 * overridable fallback can supply the text instead. UseOAuthToken resolves a specification through
 * that cached fetch, parses it, and reports whether it declares any OAuth2 security schemes.
 * GetOAuthAuthenticationEndpoint reads the OAuth2 schemes of the first specification from
 * GetSwaggerSpecification and turns one of them into an OAuthAuthEndpoint filled with
 * connection-string credentials. The remaining virtual members are hooks with default behaviour
 * that derived providers can replace.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using Draritix.Basics;
using JetBrains.Annotations;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using NJsonSchema;
using NSwag;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace Draritix.Data.Providers.Swagger.Http
{
    public abstract partial class SwaggerHttpProvider : JsonProviderFromHttpWithOAuthBase, ISwaggerProvider
    {
        /// <summary>
        /// Returns the specification text together with the cache metadata that describes it. The
        /// first tuple element is true when the text came from the disk cache or from the fallback,
        /// and false when it was freshly downloaded. Every exception leaving this method carries
        /// the requested URL and the disk-cache outcome in its Data dictionary.
        /// </summary>
        protected (bool diskCacheSuccess, DateTime CreationDateUtc, string LogOnCode, string ResponseContentType, System.Net.HttpStatusCode? ResponseStatusCode, string swaggerSpecification) GetSwaggerSpecificationCached(
[NotNull] GlobalState owner,
[NotNull] ExecutionOptions executionOptions,
[NotNull] SqlExecutionStep sqlExecutionStep,
[NotNull] string swaggerSpecificationUrl,
[CanBeNull] Dictionary<string, object> headerValues)
        {
            // Captured once because two later steps read from it: the compression level of the new
            // cache entry and whether disk-cache write errors are ignored.
            var connectionConfig = HttpWorkerConfig;

            // Nullable so the catch blocks can record null when the failure happened before the
            // disk-cache lookup returned a result.
            bool? diskCacheSuccess = null;

            try
            {
                // With the data not public and no forced refresh, an existing cached copy may be
                // used instead of downloading again.
                const bool isPublicData = false;
                const bool refreshContent = false;

                // The disk cache and the HTTP output cache share the same maximum age. When the
                // execution options give no disk cache prefix, "spec" is used.
                var cacheSettings = new CacheSettings(
                    isPublicData: isPublicData,
                    refreshCaches: refreshContent,
                    fromDiskCache: null,
                    toHttpOutputCache: true,
                    toDiskCache: true,
                    maximumDiskCacheAgeSec: SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                    maximumHttpOutputCacheAgeSec: SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                    requireEncryption: SwaggerSpecificationRetrieveFromHttpDiskCacheRequireEncryption,
                    userDiskCacheRootDirectory: executionOptions.UserDiskCacheRootDirectory,
                    userDiskCachePrefix: executionOptions.DiskCachePrefix ?? "spec",
                    compressDiskCached: SwaggerSpecificationHttpDiskCacheCompress,
                    HttpDiskCacheIsPublicData: SwaggerSpecificationHttpDiskCacheIsPublicData
                );

                // The cache id is derived from the specification URL with the fixed operation
                // "Swagger". The same id is used for the lookup here and for the write further
                // down, so a later call for the same URL finds this entry.
                var cacheId = GetResultCacheId(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    cacheSettings,
                    swaggerSpecificationUrl,
                    null,
                    "DEFAULT",
                    "Swagger",
                    null,
                    null,
                    null,
                    swaggerSpecificationUrl
                );

                // The executionStatistics returned here are reused when a fresh download is
                // stored, even when the lookup misses.
                diskCacheSuccess = HttpWorker.TryGetHttpFromDiskCache(
                    owner: owner,
                    executionOptions: executionOptions,
                    sqlExecutionStep: sqlExecutionStep,
                    http: this,
                    tableAlias: null,
                    columnsUsed: null,
                    operation: "Swagger",
                    subcontainerAlias: null,
                    cacheSettings: cacheSettings,
                    cacheId: cacheId,
                    requestUri: swaggerSpecificationUrl,
                    apiContainer: "Swagger",
                    dataContainerAlias: DataContainerAlias,
                    refreshCacheLogging: true,
                    swaggerLog: null,
                    swaggerServiceCallType: null,
                    out var cachedRequest,
                    out var executionStatistics);

                // A reported success alone is not enough: a cached request object must also be
                // present before its body is read.
                if (diskCacheSuccess == true && cachedRequest != null)
                {
                    var cachedSwaggerSpecification = cachedRequest.GetResponseTextBody(owner, executionOptions);

                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Swagger contents for '{swaggerSpecificationUrl}' retrieved from cache. The cache was loaded on {cachedRequest.CreationDateUtc}.",
                        "itgensgr083",
                        LoggingLevel.Debug);

                    return (
                        true,
                        cachedRequest.CreationDateUtc,
                        cachedRequest.LogOnCode,
                        cachedRequest.ResponseContentType,
                        cachedRequest.ResponseStatusCode,
                        cachedSwaggerSpecification
                    );
                }

                // The download loop below has no delay between attempts and leaves only through
                // success or the exception thrown once the retry limit is exceeded.
                string swaggerSpecification = null;

                var downloadSucceeded = false;

                int tryCounter = 0;
                string effectiveUri = null;
                while (!downloadSucceeded)
                {
                    try
                    {
                        // Incremented before the request, so the counter equals the number of the
                        // attempt currently running.
                        ++tryCounter;

                        // The Accept header prefers JSON and accepts YAML with the lower weight
                        // 0.9. effectiveUri receives the address that actually answered, which is
                        // stored in the cache entry below.
                        swaggerSpecification = HttpHelper.Get(
                            owner,
                            executionOptions,
                            Manager,
                            swaggerSpecificationUrl,
                            null,
                            out effectiveUri,
                            "application/json, application/yaml;q=0.9",
                            null,
                            null,
                            headerValues
                        );

                        DraritixTrace.WriteLine(owner, executionOptions, $"Downloaded new Swagger for {Name} from '{swaggerSpecificationUrl}' ({swaggerSpecification?.Length:N0} characters).", "itgensgr288", LoggingLevel.Debug, longValue: swaggerSpecification?.Length);

                        downloadSucceeded = true;
                    }
                    catch (Exception e)
                    {
                        // The check is strictly greater than, so the limit counts retries, not
                        // attempts. With SwaggerSpecificationDownloadTries = 3, attempts 1 to 3
                        // only log a warning and loop, and the failure of attempt 4 throws. With
                        // 0, the first failure throws.
                        if (tryCounter > SwaggerSpecificationDownloadTries)
                        {
                            // This exception uses the code itgensgr170, which is one of the two
                            // message codes the first catch block below filters on.
                            throw new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgensgr170",
                                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr170_msg"), this.SwaggerSpecificationDownloadTries, swaggerSpecificationUrl),
                                innerException: e
                            );
                        }

                        DraritixTrace.WriteLine(owner, executionOptions, $"The download of the Swagger specification from '{swaggerSpecificationUrl}' failed on try #{tryCounter:N0}.", "itgensgr171", LoggingLevel.Warning, longValue: tryCounter);
                    }
                }

                // The entry is recorded with status OK and no response headers or content type,
                // because HttpHelper.Get returns only the body text.
                var cacheObject = new HttpResponseCacheObject(
                    owner: owner,
                    executionOptions: executionOptions,
                    responseBody: swaggerSpecification,
                    responseHeaders: null,
                    requestUrl: swaggerSpecificationUrl,
                    httpMethod: "GET",
                    requestContentType: null,
                    compressionLevel: connectionConfig.HttpDiskCacheCompressionLevel,
                    cacheId: cacheId,
                    gateway: "Swagger",
                    userLogOnCode: GetUserLogOnCode(owner, executionOptions),
                    effectiveUri: effectiveUri,
                    responseStatusCode: System.Net.HttpStatusCode.OK,
                    responseContentLocation: null,
                    responseContentType: null,
                    executionStatistics: executionStatistics
                );

                // HttpDiskCacheIgnoreWriteErrors from the connection config is passed on, and
                // exceptions during the write are logged.
                HttpWorker.MemorizeInHttpDiskCache(
                    owner: owner,
                    executionOptions: executionOptions,
                    sqlExecutionStep: sqlExecutionStep,
                    http: this,
                    cacheSettings: cacheSettings,
                    cachedResponse: cacheObject,
                    dataContainerAlias: this.Name,
                    apiContainer: "Swagger",
                    subcontainerAlias: this.DataContainerAlias,
                    managerConfigOptimistic: connectionConfig.HttpDiskCacheIgnoreWriteErrors,
                    logExceptions: true,
                    tableAlias: null,
                    null,
                    operation: "Swagger");

                DraritixTrace.WriteLine(owner, executionOptions, $"Swagger contents retrieved over HTTP and memorized in cache for '{swaggerSpecificationUrl}'.", "itgensgr084", LoggingLevel.Debug);

                // false marks the text as freshly downloaded, even though it has just been written
                // to the cache.
                return (
                    false,
                    cacheObject.CreationDateUtc,
                    cacheObject.LogOnCode,
                    cacheObject.ResponseContentType,
                    cacheObject.ResponseStatusCode,
                    swaggerSpecification
                );
            }
            catch (ValidationException problem) when (problem.MessageCode == "itgenhhr127"
                || problem.MessageCode == "itgensgr170")
            {
                // Only a ValidationException carrying one of the two listed message codes reaches
                // this block; all other exceptions go to the general catch below.
                if (SwaggerUseFallbackWhenAvailable)
                {
                    // The base implementation returns null, so content appears here only when a
                    // derived provider overrides the fallback.
                    var swaggerSpecification = GetSwaggerSpecificationFallback(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        swaggerSpecificationUrl,
                        headerValues
                    );

                    // When non-empty fallback content is returned, the exception is swallowed and
                    // the fallback text is returned in its place.
                    if (!string.IsNullOrEmpty(swaggerSpecification))
                    {
                        // Fixed values mark this result as fallback content: a creation date of
                        // 2000-01-01, the log-on code "FALLBACK", a JSON content type, and status
                        // 307 (RedirectKeepVerb).
                        return (
                            true,
                            new DateTime(2000, 1, 1),
                            "FALLBACK",
                            "application/json",
                            System.Net.HttpStatusCode.RedirectKeepVerb,
                            swaggerSpecification
                        );
                    }
                    else
                    {
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"No Swagger definition could be retrieved from fallback cache for '{swaggerSpecificationUrl}'.",
                            "itgensgr216",
                            LoggingLevel.Warning
                        );
                    }
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Swagger fallback cache not enabled to possibly retrieve fallback contents of '{swaggerSpecificationUrl}'.",
                        "itgensgr217",
                        LoggingLevel.Debug
                    );
                }

                // Adds context to the exception before it is rethrown, so handlers further up can
                // see which URL failed and whether the disk-cache lookup had succeeded.
                problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-url", swaggerSpecificationUrl);
                problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-disk-cache-success", diskCacheSuccess);

                // A bare throw rethrows the caught exception with its original stack trace intact.
                throw;
            }
            catch (Exception problem)
            {
                // Same context as in the block above, for every other exception type, including
                // failures in the disk-cache lookup and the cache write.
                problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-url", swaggerSpecificationUrl);
                problem.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-disk-cache-success", diskCacheSuccess);

                throw;
            }
        }

        /// <summary>
        /// Extension point used after download failure. Returning null or an empty string means no
        /// fallback is available, and the original exception is then rethrown.
        /// </summary>
        protected virtual string GetSwaggerSpecificationFallback(
            [NotNull] GlobalState owner,
            [NotNull] ExecutionOptions executionOptions,
            [NotNull] SqlExecutionStep sqlExecutionStep,
            [NotNull] string swaggerSpecificationUrl,
            [CanBeNull] Dictionary<string, object> headerValues)
        {
            return null;
        }

        /// <summary>
        /// Empty hook that derived providers can override to add to a SwaggerOperationGroup.
        /// </summary>
        protected virtual void CompleteOperations(
            [NotNull] GlobalState owner,
            [NotNull] ExecutionOptions executionOptions,
            [NotNull] SqlExecutionStep sqlExecutionStep,
            [NotNull] SwaggerOperationGroup entity)
        {
        }

        /// <summary>
        /// Delegates to the shared static implementation, so overrides can change the catalog name
        /// while still reusing that logic.
        /// </summary>
        protected virtual string GetCatalogNameFromSwaggerSpecification(
            [NotNull] GlobalState owner,
            [NotNull] ExecutionOptions executionOptions,
            [NotNull] ISwaggerProvider helper,
            [NotNull] SwaggerSpecificationBase swaggerSpecification)
        {
            return SwaggerStatics.GetCatalogNameFromSwaggerSpecificationStatics(owner, executionOptions, helper, swaggerSpecification);
        }

        /// <summary>
        /// Returns null when the first specification declares no OAuth2 schemes. Otherwise it
        /// returns settings for one chosen scheme, or throws when no scheme with a supported flow
        /// is found.
        /// </summary>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
            [NotNull] GlobalState owner,
            [NotNull] ExecutionOptions executionOptions,
            [CanBeNull] SqlExecutionStep sqlExecutionStep,
            [NotNull] string apiUrl,
            [NotNull] ConnectionStringAttributes connectionAttributes)
        {
            // Only the first specification is considered, even when several are returned.
            var swagger =
                GetSwaggerSpecification(owner, executionOptions, sqlExecutionStep, connectionAttributes)
                    .FirstOrDefault();

            var openApiDocument = swagger?.SwaggerDocument;

            if (openApiDocument == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensgr005", "Swagger document undefined.");
            }

            // Collects the OAuth2 schemes in the order of the document's security definitions, so
            // each FirstOrDefault below picks the earliest matching scheme.
            var oauth2Info =
                openApiDocument
                .SecurityDefinitions.Values
                    .Where(
                        i =>
                            i.Type == OpenApiSecuritySchemeType.OAuth2)
                    .ToArray();

            if (oauth2Info.Any())
            {
                // The manager is checked only when OAuth2 schemes exist, so specifications without
                // OAuth2 still return null before it is initialized.
                if (Manager == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensgr006", "The connection manager has not yet been initialized.", "Please initialize first and then get the OAuth authentication endpoint again.");
                }

                var clientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);
                var clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
                var redirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);
                var scopeOverrideAttribute = GetScopeOverride(owner, executionOptions, connectionAttributes);

                // The code-grant flow is chosen only when a client secret is configured. Without a
                // secret, the search moves on to the implicit flow.
                if (!string.IsNullOrEmpty(clientSecret))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Non-empty client secret set.", "itgensgr085");
                    var oAuthCodeFlow =
                        oauth2Info
                        .FirstOrDefault(
                            i =>
                                i.Flow == OpenApiOAuth2Flow.AccessCode);

                    if (oAuthCodeFlow != null)
                    {
                        var oAuth2Settings = new OAuthAuthEndpoint();

                        oAuth2Settings.ClientId = clientId;
                        oAuth2Settings.ClientSecret = clientSecret;
                        oAuth2Settings.RedirectUrl = redirectUrl;
                        oAuth2Settings.SetResponseType(owner, executionOptions, OAuthTokenResponseType.AuthorizationCodeGrantFlow);
                        oAuth2Settings.TokenUrl = oAuthCodeFlow.TokenUrl;
                        oAuth2Settings.SetAuthenticationUrl(owner, executionOptions, oAuthCodeFlow.AuthorizationUrl);
                        // Scope precedence: the connection-string scope override comes first, then
                        // the ScopeOverride property, then the scheme's scope keys joined with
                        // commas. For example, with no overrides and scopes "read" and "write",
                        // the scope becomes "read,write".
                        oAuth2Settings.Scope =
                            !string.IsNullOrEmpty(scopeOverrideAttribute)
                                ? scopeOverrideAttribute
                                : !string.IsNullOrEmpty(ScopeOverride)
                                    ? ScopeOverride
                                    : oAuthCodeFlow.Scopes != null ? StringifyFormat.JoinNull(",", oAuthCodeFlow.Scopes.Keys) : null;

                        DraritixTrace.WriteLine(owner, executionOptions, $"OAuth code-grant flow with client ID '{oAuth2Settings.ClientId}', has client secret {oAuth2Settings.IsClientSecretSet}.", "itgensgr086");

                        return oAuth2Settings;
                    }
                }

                // Reached when the client secret is empty, or when no access-code scheme exists.
                // Here the scope comes only from the scheme, and the override values are not
                // applied.
                var implicitGrantFlow =
                    oauth2Info
                    .FirstOrDefault(
                        i =>
                            i.Flow == OpenApiOAuth2Flow.Implicit);

                if (implicitGrantFlow != null)
                {
                    var oAuth2Settings = new OAuthAuthEndpoint();

                    oAuth2Settings.ClientId = clientId;
                    oAuth2Settings.ClientSecret = clientSecret;
                    oAuth2Settings.RedirectUrl = redirectUrl;
                    oAuth2Settings.SetResponseType(owner, executionOptions, OAuthTokenResponseType.ImplicitGrantFlow);
                    oAuth2Settings.TokenUrl = implicitGrantFlow.TokenUrl;
                    oAuth2Settings.SetAuthenticationUrl(owner, executionOptions, implicitGrantFlow.AuthorizationUrl);
                    oAuth2Settings.Scope = implicitGrantFlow.Scopes != null ? StringifyFormat.JoinNull(",", implicitGrantFlow.Scopes.Keys) : null;

                    DraritixTrace.WriteLine(owner, executionOptions, $"OAuth implicit-grant flow with client ID '{oAuth2Settings.ClientId}', has client secret {oAuth2Settings.IsClientSecretSet}.", "itgensgr087");

                    return oAuth2Settings;
                }

                // Reached only when the implicit search found nothing. This search again looks for
                // an access-code scheme, which can succeed only if the secret was empty. The
                // scheme found is configured with the implicit response type and without a client
                // secret.
                var passwordFlow =
                    oauth2Info
                    .FirstOrDefault(
                        i =>
                            i.Flow == OpenApiOAuth2Flow.AccessCode);

                if (passwordFlow != null)
                {
                    var oAuth2Settings = new OAuthAuthEndpoint();

                    oAuth2Settings.ClientId = clientId;
                    oAuth2Settings.RedirectUrl = redirectUrl;
                    oAuth2Settings.SetResponseType(owner, executionOptions, OAuthTokenResponseType.ImplicitGrantFlow);
                    oAuth2Settings.TokenUrl = passwordFlow.TokenUrl;
                    oAuth2Settings.SetAuthenticationUrl(owner, executionOptions, passwordFlow.AuthorizationUrl);
                    oAuth2Settings.Scope = passwordFlow.Scopes != null ? StringifyFormat.JoinNull(",", passwordFlow.Scopes.Keys) : null;

                    DraritixTrace.WriteLine(owner, executionOptions, $"OAuth access token flow with client ID '{oAuth2Settings.ClientId}'.", "itgensgr145");

                    return oAuth2Settings;
                }
                else
                {
                    // Lists the flows that were present for the error message, for example
                    // "Application, Password".
                    var flows = StringifyFormat.JoinNull(", ", oauth2Info.Select(i => i.Flow.ToString()));

                    throw new DraritixSystemException(owner, executionOptions, "itgensgr007", "Unsupported OAuth configuration requested by the data provider.", null, null, flows);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns whether the first resolved specification declares at least one OAuth2 security
        /// scheme. When kjm holds a value, that value is inspected directly. Otherwise the
        /// specification is resolved and parsed first, under a lock on kjn.
        /// </summary>
        public override bool UseOAuthToken(
            [NotNull] GlobalState owner,
            [NotNull] ExecutionOptions executionOptions,
            [CanBeNull] SqlExecutionStep sqlExecutionStep,
            [NotNull] SerializableDatabase database,
            [NotNull] DataContainer dataContainer)
        {
            // Copied into a local variable. Both null checks test this local, and the
            // specification built inside the lock is also assigned only to this local.
            var swaggerSpecifications = kjm;
            string id = null;
            string swaggerSpecificationUrl = null;
            // Stays null here, so the specification download sends no extra headers.
            Dictionary<string, object> headerValues = null;

            string version = null;

            if (swaggerSpecifications == null)
            {
                lock (kjn)
                {
                    if (swaggerSpecifications == null)
                    {
                        var connectionAttributes = dataContainer.GetConnectionAttributes(owner, executionOptions, true, out var modified);

                        // An override supplied by the provider takes precedence over any URL. In
                        // that case "override" only labels the source, and no download happens.
                        var swaggerSpecificationOverrule = GetSwaggerSpecificationOverride(
                            owner, executionOptions, sqlExecutionStep, connectionAttributes
                        );

                        if (swaggerSpecificationOverrule != null)
                        {
                            swaggerSpecifications = swaggerSpecificationOverrule;

                            swaggerSpecificationUrl = "override";
                        }
                        else
                        {
                            // A URL from the connection-string attribute wins over the provider's
                            // configured URLs. An empty attribute value is treated as absent by
                            // the check below.
                            swaggerSpecificationUrl = GetSwaggerSpecificationUrlOverride(owner, executionOptions, connectionAttributes);

                            if (string.IsNullOrEmpty(swaggerSpecificationUrl))
                            {
                                // Only the first configured URL is used. Its identifier and
                                // version are passed on to the specification object built below.
                                var urlSpecs = GetSwaggerSpecificationUrls(owner, executionOptions, sqlExecutionStep, connectionAttributes);

                                var urlSpec = urlSpecs
                                    ?.FirstOrDefault();

                                if (urlSpec != null)
                                {
                                    id = urlSpec.UniqueIdentifier;
                                    swaggerSpecificationUrl = urlSpec.SpecificationUrl;
                                    version = urlSpec.Version;
                                }
                                else
                                {
                                    id = null;
                                    swaggerSpecificationUrl = null;
                                    version = null;
                                }
                            }

                            if (!string.IsNullOrEmpty(swaggerSpecificationUrl))
                            {
                                (bool diskCacheSuccess, DateTime creationDateUtc, string LogOnCode, string responseContentType, var statusCode, var swaggerSpecificationRaw) =
                                    GetSwaggerSpecificationCached(owner, executionOptions, sqlExecutionStep, swaggerSpecificationUrl, headerValues);

                                // An empty text, whether from the cache, a download or the
                                // fallback, is rejected before it is parsed.
                                if (string.IsNullOrEmpty(swaggerSpecificationRaw))
                                {
                                    throw new DraritixSqlException(
                                        owner,
                                        executionOptions,
                                        "itgensgr143",
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr143_msg"),
                                        source: swaggerSpecificationUrl
                                    );
                                }

                                // The cleaned text, not the raw one, is both parsed and stored in
                                // the specification object.
                                var swaggerSpecificationCleanedRaw = GetCleanedSwaggerSpecification(swaggerSpecificationRaw);

                                var document = SwaggerStatics.GetOpenApiSpecificationStatics(owner, executionOptions, this, swaggerSpecificationUrl, swaggerSpecificationCleanedRaw).Item1;

                                // The URL's version value is passed as the mode argument of the
                                // specification object.
                                swaggerSpecifications = new[] { new SwaggerSpecification(id, swaggerSpecificationUrl, swaggerSpecificationCleanedRaw, document, mode: version) };

                                DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved Open API specification from '{swaggerSpecificationUrl}' dated '{creationDateUtc}'. Specification is {swaggerSpecificationCleanedRaw?.Length ?? 0:N0} characters.", "itgensgr088", LoggingLevel.Debug, longValue: swaggerSpecificationCleanedRaw?.Length ?? 0);
                            }
                            else
                            {
                                // Thrown when neither an override, the connection attribute nor
                                // the configured URLs supply a URL.
                                throw new DraritixSystemException(owner, executionOptions, "itgensgr027", $"Swagger specification URL undefined.");
                            }

                        }
                    }
                }
            }

            if (swaggerSpecifications == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensgr137", "Swagger definition undefined.");
            }

            var swagger = swaggerSpecifications.FirstOrDefault();

            var openApiDocument = swagger?.SwaggerDocument;

            if (openApiDocument == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensgr138", "Swagger document undefined.");
            }

            var oauth2Info = openApiDocument.SecurityDefinitions.Values.Where(i => i.Type == OpenApiSecuritySchemeType.OAuth2).ToArray();

            var hasOauth2Info = oauth2Info.Any();

            return hasOauth2Info;
        }

        /// <summary>
        /// Looks up the connection-string attribute "swagger-specification-url". It returns the
        /// attribute value when the attribute exists and null otherwise.
        /// </summary>
        private string GetSwaggerSpecificationUrlOverride(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ConnectionStringAttributes connectionAttributes)
        {
            if (connectionAttributes.TryGetValue(owner, executionOptions, "swagger-specification-url",
                    out string value))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Found override Swagger specification URL attribute '{"swagger-specification-url"}' with 'value {value}'.", "itgensgr089");

                return value;
            }

            return null;
        }

        /// <summary>
        /// Gets the supported EDM (SchemaElement) version.
        /// </summary>
        public override int? SupportedEdmVersion
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Defaults to true; derived providers can override it to return false.
        /// </summary>
        protected virtual bool AddParentFieldsOnNestedTables => true;

        /// <summary>
        /// The base registration runs first, and the Swagger-specific registration then runs on the
        /// same metadata object.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            RegisterDataContainerMetadataSwagger(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        }
    }
}
