/*
 * Publishes the Swagger settings of the provider as provider attributes, fetches specification
 * text over HTTP through an HTTP disk cache, parses specification text given as a constant, and
 * derives an OAuth endpoint from a parsed specification. The attribute getters and setters read
 * and write the instance properties that the download path later uses: the retry count, the cache
 * maximum age and the encryption and compression flags. A download first looks in the disk cache
 * under an identifier built from the URL. On a miss it retries HTTP GET and then writes the result
 * back to the cache. The OAuth lookup needs Manager to be initialized, and it picks a grant flow
 * from the security definitions of the first specification and from whether a client secret is
 * configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Vocabularies;

using NSwag;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// Provider to work with Swagger specifications.
/// </summary>
public abstract partial class SwaggerProvider : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Returns the Provider attributes for this instance.
    /// These values or changes are shown in the database comments to make the configuration visually understable to the user.
    /// Although not obligatory, every provider must at least list the Swagger specification.
    /// </summary>
    /// <param name="owner">SQL global state.</param>
    /// <param name="executionOptions">Execution information for instrumentation, ordering and profiling.</param>
    /// <param name="sqlExecutionStep">Repeatable SQL execution step.</param>
    /// <returns>Provider Attributes.</returns>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // The base attributes come first and the Swagger-specific attributes are appended to the
        // same collection, so callers see both sets together.
        var processed = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

        // The retry count set here bounds the download loop in
        // GetSwaggerSpecificationFromUrlWithDiskCache. Both getter lambdas return the live
        // property and the setter writes it back. allowDefaultAsUnset is set on this attribute.
        processed.Add
        (
            owner,
            executionOptions,
            new ProviderAttribute<int>
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerProvider),
                "swagger-specification-download-tries",
                null,
                "{res:fenladex_pae_swagger_specification_download_tries}",
                null,
                (_, _, _) => SwaggerSpecificationDownloadTries,
                (_, _, _) => SwaggerSpecificationDownloadTries,
                (_, _, _, value) => SwaggerSpecificationDownloadTries = value,
                allowDefaultAsUnset: true,
                isConnectionString: true
            ));

        // Both maximum-age arguments of the CacheSettings built for a specification download use
        // this value, so it governs how old a cached specification may be before it is fetched
        // again.
        processed.Add
        (
            owner,
            executionOptions,
            new ProviderAttribute<int>
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerProvider),
                "swagger-specification-http-disk-cache-max-age-sec",
                null,
                "{res:fenladex_pae_swagger_specification_http_disk_cache_max_age_sec}",
                null,
                (_, _, _) => SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                (_, _, _) => SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                (_, _, _, value) => SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec = value,
                allowDefaultAsUnset: true,
                isConnectionString: true
            ));

        // The setter does nothing, so assigning this attribute has no effect. Its value is
        // computed on demand by resolving the specification sources from the connection
        // attributes. Visibility is fixed from ShowSwaggerSpecificationUrlEntry at the moment the
        // attribute list is built.
        processed.Add
        (
            owner,
            executionOptions,
            new ProviderAttribute<string?>
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerProvider),
                "swagger-specification-url",
                "{res:fenladex_swagger_specification_url}",
                "{res:fenladex_pae_swagger_specification_url}",
                null,
                (_, _, _) => null,
                (stateOwner, options, step) => GetSwaggerSpecificationUrlsForAttributes(stateOwner, options, step),
                (_, _, _, value) => { },
                isConnectionString: true,
                isVisible: ShowSwaggerSpecificationUrlEntry ? ProviderAttributeValueDisplaySecurityLevel.Visible : ProviderAttributeValueDisplaySecurityLevel.Invisible,
                sortIndex: 20,
                category: ProviderAttributeCategories.Advanced
            ));

        // File references are read back from the connection string. Multiple values are allowed
        // and the attribute may come from an organization setting. As with the URL entry, the
        // setter is a no-op.
        processed.Add
        (
            owner,
            executionOptions,
            new ProviderAttribute<string?>
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerProvider),
                "swagger-specification-file",
                "{res:fenladex_swagger_specification_file}",
                "{res:fenladex_pae_swagger_specification_file}",
                null,
                (_, _, _) => null,
                (_, _, _) => GetSwaggerSpecificationFilenamesFromConnectionString(),
                (_, _, _, value) => { },
                isMultiValueSupported: true,
                isConnectionString: true,
                isVisible: ShowSwaggerSpecificationFileEntry ? ProviderAttributeValueDisplaySecurityLevel.Visible : ProviderAttributeValueDisplaySecurityLevel.Invisible,
                sortIndex: 25,
                category: ProviderAttributeCategories.Advanced,
                canBeOrganizationSetting: true
            ));

        // Exposes IgnoreValuesUnknownPath as a visible advanced boolean setting that can be read
        // and written through the connection string.
        processed.Add
        (
            owner, executionOptions,
            new ProviderAttribute<bool>
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerProvider),
                "ignore-values-unknown-path",
                "{res:fenladex_swagger_ign_outside_path}",
                "{res:fenladex_pae_ignore_values_unknown_path}",
                null,
                (_, _, _) => IgnoreValuesUnknownPath,
                (_, _, _) => IgnoreValuesUnknownPath,
                (_, _, _, value) => IgnoreValuesUnknownPath = value,
                isConnectionString: true,
                isVisible: ProviderAttributeValueDisplaySecurityLevel.Visible,
                sortIndex: 30,
                category: ProviderAttributeCategories.Advanced
            ));

        // Exposes IgnoreUnknownPathType the same way. Its sort index of 40 places it after the
        // previous entry at 30.
        processed.Add
        (
            owner, executionOptions,
            new ProviderAttribute<bool>
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerProvider),
                "ignore-unknown-path-type",
                "{res:fenladex_swagger_ign_unknown_path}",
                "{res:fenladex_pae_ignore_unknown_path_type}",
                null,
                (_, _, _) => IgnoreUnknownPathType,
                (_, _, _) => IgnoreUnknownPathType,
                (_, _, _, value) => IgnoreUnknownPathType = value,
                isConnectionString: true,
                isVisible: ProviderAttributeValueDisplaySecurityLevel.Visible,
                sortIndex: 40,
                category: ProviderAttributeCategories.Advanced
            ));

        // Exposes MaximumDiscoveredColumnCount as a visible, writable integer setting at sort
        // index 50.
        processed.Add
        (
            owner, executionOptions,
            new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(SwaggerProvider), "maximum-discovered-column-count", "{res:fenladex_swagger_max_disc_cols}", "{res:fenladex_pae_maximum_discovered_column_count}", null, (_, _, _) => MaximumDiscoveredColumnCount, (_, _, _) => MaximumDiscoveredColumnCount, (_, _, _, value) => MaximumDiscoveredColumnCount = value, isConnectionString: true,
                isVisible: ProviderAttributeValueDisplaySecurityLevel.Visible, sortIndex: 50, category: ProviderAttributeCategories.Advanced));

        // The first getter returns null and the second returns the enum name from ToString.
        // Incoming text is parsed by ODataDuplicateRowModeExtensions.ParseLowerUnderscore before
        // it is stored in DuplicateRowMode.
        processed.Add
        (
            owner, executionOptions,
            new ProviderAttribute<string>
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerProvider),
                "duplicate-row-mode",
                "{res:fenladex_swagger_behaviour_dup_rows}",
                "{res:fenladex_pae_duplicate_row_mode_desc}.",
                "{res:fenladex_pae_fail_on_duplicate_rows_explanation}.",
                null,
                (_, _, _) => DuplicateRowMode.ToString(),
                (_, _, _, value) => DuplicateRowMode = ODataDuplicateRowModeExtensions.ParseLowerUnderscore(value),
                isConnectionString: true,
                isVisible: ProviderAttributeValueDisplaySecurityLevel.Visible, sortIndex: 60, category: ProviderAttributeCategories.Advanced
            )
        );

        // The list holds the base attributes followed by the eight added here.
        return processed;
    }

    /// <summary>
    /// Returns semicolon-separated Swagger specification references.
    /// </summary>
    private string? GetSwaggerSpecificationUrlsForAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // Slow getting the swagger specification anew from connection items.
        SwaggerSources? swaggerSpecificationSources = GetSwaggerSpecificationUrls(owner, executionOptions, sqlExecutionStep, DataContainer?.GetConnectionAttributes(owner, executionOptions, true, out _), false);

        // Takes the Url of each resolved source in order and joins them with ';'. For example,
        // sources with URLs "a" and "b" give "a;b". The sources are resolved again on every call,
        // which is why the lookup is slow.
        return StringifyFormat.JoinNull(";", swaggerSpecificationSources?.Select(s => s.Url));
    }

    /// <summary>
    /// Sets semicolon-separated Swagger specification references.
    /// </summary>
    private void SetSwaggerSpecificationUrls(GlobalState owner, ExecutionOptions executionOptions, string? value, Dictionary<string, object?>? headerValues)
    {
        // Splits on ';' without trimming. For example, "a;b" gives ["a","b"], while "a; b" keeps
        // the leading space in " b". A null value passes a null array to the overload.
        SetSwaggerSpecificationUrls(owner, executionOptions, value?.Split(';'), headerValues);
    }

    /// <summary>
    /// Gets a swagger specification's source code.
    /// Tries disk cache.
    /// </summary>
    private (bool, DateTime, string? LogOnCode, string? ResponseContentType, HttpStatusCode?, string? Contents) GetSwaggerSpecificationFromUrlWithDiskCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string swaggerSpecificationUrl, Dictionary<string, object?> headerValues)
    {
        // Kept nullable and declared outside the try so that the catch block can record the lookup
        // result. It stays null if a failure happens before the cache lookup returns.
        bool? successFromDiskCache = null;

        try
        {
            // When executionOptions or its prefix is null, the cache prefix falls back to "spec".
            // The disk cache root directory comes from executionOptions.
            CacheSettings cacheSettings
                = new CacheSettings
                    (false, false, null,
                        true, true, SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec, SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                        SwaggerSpecificationRetrieveFromHttpDiskCacheRequireEncryption,
                        executionOptions?.DiskCacheRootDirectory,
                        executionOptions?.DiskCachePrefix ?? "spec",
                        SwaggerSpecificationHttpDiskCacheCompress
                    );

            // The same domain string goes into the cache id, the lookup, the stored object and the
            // write. A cached entry is only found again if all four agree.
            string domain = "Swagger";

            // The specification URL is passed twice as part of the key, so each URL gets its own
            // cache entry.
            string cacheId
                = GetResultCacheId(
                    owner, executionOptions, sqlExecutionStep,
                    cacheSettings, swaggerSpecificationUrl, null, "DEFAULT", domain, null, null, null, swaggerSpecificationUrl,
                    true
                );

            // A specification request has no object definition, parameters or filter. Only the
            // compatibility mode identifies it as a Swagger fetch.
            ObjectDefinition? objectDefinition     = null;
            ParameterList?    parameterList        = null;
            string?           httpCompatibilityMode = "Swagger";
            string?           filter               = null;
            // The lookup uses the maximum age and the encryption requirement taken from the
            // settings built above.
            successFromDiskCache
                = TryGetHttpFromDiskCache(owner, executionOptions, sqlExecutionStep, objectDefinition, parameterList, httpCompatibilityMode, filter,
                    cacheSettings, cacheId, cacheSettings.RetrieveFromDiskCacheMaxAgeSec, cacheSettings.RequireEncryption,
                    swaggerSpecificationUrl, domain,
                    true,
                    null, null,
                    out var cachedObject,
                    out var executionStatistics
                );

            // Each branch assigns all six result values, so the return statement sees them
            // definitely assigned.
            bool   fromCache;
            string contents;
            DateTime creationDateUtc;
            string? logOnCode;
            string? responseContentType;
            HttpStatusCode? responseStatusCode;

            // A hit needs both a true result and a non-null object. Any other outcome falls
            // through to the HTTP download.
            if (successFromDiskCache == true && cachedObject != null)
            {
                contents = cachedObject.ResponseTextBody;
                fromCache = true;
                creationDateUtc = cachedObject.CreationDateUtc;
                logOnCode = cachedObject.LogOnCode;
                responseContentType = cachedObject.ResponseContentType;
                responseStatusCode = cachedObject.ResponseStatusCode;

                DraritixTrace.WriteLine
                    (
                        owner, executionOptions,
                        $"Swagger contents retrieved from cache. The cache was loaded on {cachedObject.CreationDateUtc}.",
                        "itgensgr083"
                    );
            }
            else
            {
                // Get the information using HTTP.
                var isSuccessful = false;
                // Counts attempts. Because the throw test is iteration >
                // SwaggerSpecificationDownloadTries, a value of 3 allows up to four attempts:
                // failures 1 to 3 only log a warning and failure 4 throws. A value of 0 allows a
                // single attempt. There is no delay between attempts.
                var iteration    = 0;

                string? effectiveUrl       = null;
                contents = null;
                // The out value from the cache lookup is discarded on a miss. The object stored
                // below receives null statistics.
                executionStatistics = null;

                while (!isSuccessful)
                {
                    try
                    {
                        iteration++;
                        // The configured header values are sent with the request. effectiveUrl
                        // receives the URL actually used, which is stored in the cache object next
                        // to the requested URL.
                        contents = HttpHelper.Get(owner, executionOptions, Manager, swaggerSpecificationUrl, null, out effectiveUrl, null, null, null, headerValues);

                        isSuccessful = true;
                    }
                    catch (Exception exception)
                    {
                        // Throws once the attempts exceed the configured tries. The last download
                        // exception is attached as the inner exception and the message names the
                        // try count and the URL.
                        if (iteration > SwaggerSpecificationDownloadTries)
                        {
                            throw new DraritixSqlException
                            (
                                owner, executionOptions, "itgensgr170",
                                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr170_msg"), SwaggerSpecificationDownloadTries, swaggerSpecificationUrl),
                                null, null, null,
                                exception
                            );
                        }

                        // A failure below the limit is only logged as a warning and the loop tries
                        // again.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"The download of the Swagger specification from '{swaggerSpecificationUrl}' failed on try #{iteration:N0}.",
                            "itgensgr171", null, null, null, null, LoggingLevel.Warning
                        );
                    }
                }

                // The downloaded text is wrapped in a cache object with status OK, the GET method,
                // the current user's logon code and the cache id computed above, so a later lookup
                // with the same id can find it.
                var httpResponseCacheObject
                    = new HttpResponseCacheObject(owner, executionOptions, contents, null, swaggerSpecificationUrl, "GET", null, HttpDiskCacheCompressionLevel, cacheId, domain, GetUserLogOnCode(owner, executionOptions), effectiveUrl, HttpStatusCode.OK, null, null, executionStatistics);

                // Writes the fresh response to the disk cache, passing the encryption, compression
                // and ignore-write-errors settings of this provider.
                base.MemorizeInHttpDiskCache(
                    owner, executionOptions, sqlExecutionStep,
                    cacheSettings,
                    httpResponseCacheObject, domain,
                    SwaggerSpecificationRetrieveFromHttpDiskCacheRequireEncryption,
                    HttpDiskCacheIgnoreWriteErrors,
                    SwaggerSpecificationHttpDiskCacheCompress,
                    true,
                    null,
                    null,
                    httpCompatibilityMode
                );

                // Metadata is taken from the object just written, so a fresh download reports the
                // same fields a later cache hit would.
                fromCache = false;
                creationDateUtc = httpResponseCacheObject.CreationDateUtc;
                logOnCode = httpResponseCacheObject.LogOnCode;
                responseContentType = httpResponseCacheObject.ResponseContentType;
                responseStatusCode = httpResponseCacheObject.ResponseStatusCode;

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "Swagger contents retrieved over HTTP and memorized in cache.",
                    "itgensgr084"
                );
            }

            // The tuple order is: from-cache flag, creation time in UTC, logon code, content type,
            // status code and the specification text.
            return (fromCache, creationDateUtc, logOnCode, responseContentType, responseStatusCode, contents);
        }
        catch (Exception e)
        {
            // Adds the URL and the cache-lookup result to the exception data without replacing
            // existing keys. This also covers the exception thrown after retries run out. The bare
            // throw then rethrows with the original stack trace.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-url", swaggerSpecificationUrl, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-disk-cache-success", successFromDiskCache, false);

            throw;
        }
    }

    /// <summary>
    /// Returns the Swagger specification read from the given specification text.
    /// </summary>
    protected static SwaggerSpecification[] GetSwaggerSpecificationFromConstant(GlobalState owner, ExecutionOptions executionOptions, string specification)
    {
        // Parses the text straight away, so invalid specification text fails here rather than on
        // later use.
        OpenApiDocument swaggerDocument = ReadSpecification(owner, executionOptions, specification);

        // The first two arguments are left null, and both the raw text and the parsed document are
        // kept, so the result is always a one-element array.
        var item =  new SwaggerSpecification(null, null, specification, swaggerDocument);

        return new[] { item };
    }

    /// <summary>
    /// Returns the OAuth authentication endpoint based on the Swagger specification and provided variables.
    /// Could use the property to detemine whether the client secret has been set and is relevant.
    /// </summary>
    /// <param name="owner">SQL global state.</param>
    /// <param name="executionOptions">Execution information for instrumentation, ordering and profiling.</param>
    /// <param name="sqlExecutionStep">Repeatable SQL execution step.</param>
    /// <param name="apiUrl">API URL for the Swagger specification.</param>
    /// <param name="connectionAttributes">Attributes in the connection string.</param>
    public override OAuthAuthEndpoint? GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes)
    {
        // Only the first specification resolved from the connection attributes is considered. Any
        // later specifications play no part in choosing the endpoint.
        var firstSwaggerDocument = GetSwaggerSpecification(owner, executionOptions, sqlExecutionStep, connectionAttributes).FirstOrDefault()?.SwaggerDocument;

        // Covers both an empty specification list and a first entry without a parsed document.
        if (firstSwaggerDocument == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensgr005", "Swagger document undefined.");
        }

        // Filter down on the right flow.
        OpenApiSecurityScheme[] oauthSecuritySchemes
            = firstSwaggerDocument.SecurityDefinitions.Values
                .Where(p => p.Type == OpenApiSecuritySchemeType.OAuth2)
                .ToArray();

        // If the document defines no OAuth2 scheme, the method skips to the end and returns null,
        // meaning no OAuth endpoint applies.
        if (oauthSecuritySchemes?.Length > 0)
        {
            // Manager has to be initialized before the endpoint is requested. Without it the
            // method throws instead of returning an endpoint.
            if (Manager == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensgr006", "The connection manager has not yet been initialized.", "Please initialize first and then get the OAuth authentication endpoint again.");
            }

            // Client ID, secret, redirect URL and scope override are all read from the connection
            // attributes passed in, not from stored state.
            string? clientId = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);
            string? clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
            string? redirectUrl = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);
            string? scope = GetScopeOverride(owner, executionOptions, connectionAttributes);

            // A non-empty secret selects the access-code flow. If the document has no access-code
            // scheme, control falls through to the implicit and flow-less checks below, which
            // still carry the secret where they set it.
            if (!String.IsNullOrEmpty(clientSecret))
            {
                // Client secret set, so we must use the code grant flow.
                DraritixTrace.WriteLine(owner, executionOptions, "Non-empty client secret set.", "itgensgr085");

                OpenApiSecurityScheme? firstCodeOauthSecurityScheme
                    = oauthSecuritySchemes
                        .FirstOrDefault(p => p.Flow == OpenApiOAuth2Flow.AccessCode);

                if (firstCodeOauthSecurityScheme != null)
                {
                    OAuthAuthEndpoint codeEndpoint = new OAuthAuthEndpoint();

                    codeEndpoint.ClientId = clientId;
                    codeEndpoint.ClientSecret = clientSecret;
                    codeEndpoint.RedirectUrl = redirectUrl;
                    codeEndpoint.ResponseType = OAuthTokenResponseType.AuthorizationCodeGrantFlow;
                    codeEndpoint.TokenUrl = firstCodeOauthSecurityScheme.TokenUrl;
                    codeEndpoint.AuthenticationUrl = firstCodeOauthSecurityScheme.AuthorizationUrl;
                    // Scope precedence is the scope from the connection attributes, then the
                    // ScopeOverride property, then the scheme's scope names joined by commas. For
                    // example, scopes {read, write} with no overrides give "read,write".
                    codeEndpoint.Scope = !String.IsNullOrEmpty(scope) ? scope : (!String.IsNullOrEmpty(ScopeOverride) ? ScopeOverride : (firstCodeOauthSecurityScheme.Scopes == null ? null : string.Join(",", firstCodeOauthSecurityScheme.Scopes.Keys)));

                    DraritixTrace.WriteLine(owner, executionOptions, $"OAuth code-grant flow with client ID '{codeEndpoint.ClientId}', has client secret {codeEndpoint.IsClientSecretSet}.", "itgensgr086");

                    return codeEndpoint;
                }
            }

            // Reached when no secret is set or no access-code scheme exists.
            OpenApiSecurityScheme? firstImplicitOauthSecurityScheme
                = oauthSecuritySchemes
                    .FirstOrDefault(p => p.Flow == OpenApiOAuth2Flow.Implicit);

            if (firstImplicitOauthSecurityScheme != null)
            {
                OAuthAuthEndpoint codeEndpoint = new OAuthAuthEndpoint();

                codeEndpoint.ClientId = clientId;
                codeEndpoint.ClientSecret = clientSecret;
                codeEndpoint.RedirectUrl = redirectUrl;
                codeEndpoint.ResponseType = OAuthTokenResponseType.ImplicitGrantFlow;
                codeEndpoint.TokenUrl = firstImplicitOauthSecurityScheme.TokenUrl;
                codeEndpoint.AuthenticationUrl = firstImplicitOauthSecurityScheme.AuthorizationUrl;
                // The scope here comes only from the scheme's scope names. Neither the scope from
                // the connection attributes nor ScopeOverride is applied.
                codeEndpoint.Scope = firstImplicitOauthSecurityScheme.Scopes == null ? null : string.Join(",", firstImplicitOauthSecurityScheme.Scopes.Keys);
                DraritixTrace.WriteLine(owner, executionOptions, $"OAuth implicit-grant flow with client ID '{codeEndpoint.ClientId}', has client secret {codeEndpoint.IsClientSecretSet}.", "itgensgr087");

                return codeEndpoint;
            }

            // A scheme with no flow declared is the last fallback. It is also returned as an
            // implicit grant.
            OpenApiSecurityScheme? firstGenericOauthSecurityScheme
                = oauthSecuritySchemes
                    .FirstOrDefault(p => p.Flow == null);

            if (firstGenericOauthSecurityScheme != null)
            {
                OAuthAuthEndpoint codeEndpoint = new OAuthAuthEndpoint();

                codeEndpoint.ClientId = clientId;
                // codeEndpoint.ClientSecret must NOT to be set to overrule the client secret presence to decide the implicit flow.
                codeEndpoint.RedirectUrl = redirectUrl;
                codeEndpoint.ResponseType = OAuthTokenResponseType.ImplicitGrantFlow;
                codeEndpoint.TokenUrl = firstGenericOauthSecurityScheme.TokenUrl;
                codeEndpoint.AuthenticationUrl = firstGenericOauthSecurityScheme.AuthorizationUrl;
                codeEndpoint.Scope = firstGenericOauthSecurityScheme.Scopes == null ? null : string.Join(",", firstGenericOauthSecurityScheme.Scopes.Keys);
                DraritixTrace.WriteLine(owner, executionOptions, $"OAuth access token flow with client ID '{codeEndpoint.ClientId}'.", "itgensgr145");

                return codeEndpoint;
            }

            // Reached when OAuth2 schemes exist but none matches. For example, a document with
            // only access-code schemes and no client secret configured ends here.
            throw new DraritixSystemException(owner, executionOptions, "itgensgr007", "Unsupported OAuth configuration requested by the data provider.");
        }

        // No OAuth2 security scheme in the first document, so the caller gets no endpoint.
        return null;
    }

}
