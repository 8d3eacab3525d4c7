/*
 * Retrieves, caches and inspects the Swagger (OpenAPI) specification of an HTTP data provider, and
 * derives OAuth settings from it. GetSwaggerSpecificationCached first tries the HTTP disk cache,
 * otherwise downloads the text with a bounded number of retries and writes it to that cache, and
 * on two specific validation codes asks an overridable fallback source. UseOAuthToken loads the
 * first specification through that method, taking its source from an override object, a
 * connection-string URL or the provider's URL list, then parses it and reports whether any
 * security definition is OAuth2. GetOAuthAuthenticationEndpoint chooses an OAuth flow from the
 * specification's OAuth2 schemes and fills in the endpoint settings.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Net;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Vocabularies;
using Microsoft.OData.Edm.Vocabularies.V1;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NJsonSchema;
using NJsonSchema.Infrastructure;

using NSwag;

using YamlDotNet.Serialization;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// Base class for real (synchronous) HTTP-based with Swagger data providers.
/// </summary>
public abstract partial class SwaggerHttpProvider
  : JsonProviderFromHttpWithOAuthBase,
    ISwaggerProvider
{
  /// <summary>
  /// Returns the cached Swagger specification; retrieving if needed.
  /// </summary>
  /// <param name="owner">Global state to be used during operation.</param>
  /// <param name="executionOptions">Execution options for the operation.</param>
  /// <param name="sqlExecutionStep">Step in which the call takes place.</param>
  /// <param name="swaggerSpecificationUrl">URL of the Swagger specification.</param>
  /// <param name="headerValues">HTTP headers values for the Swagger specification request.</param>
  /// <returns>A combination of: Result retrieved from cached instead of remote, cache timestamp, body.</returns>
  protected (bool, DateTime, string, string, HttpStatusCode?, string) GetSwaggerSpecificationCached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string swaggerSpecificationUrl,
    Dictionary<string, object> headerValues)
  {
    // Read once, so the cache object's compression level and the ignore-write-errors flag further
    // down both come from this same configuration value.
    var httpWorkerConfig = HttpWorkerConfig;

    // Stays null when a failure happens before the disk cache lookup finishes; both catch blocks
    // attach it to the exception, so null means "not tried", false a miss and true a hit.
    bool? fromDiskCache = null;

    try
    {
      // Both maximum-age arguments use the same Swagger disk cache age setting; the prefix becomes
      // "spec" when the execution options give none.
      var cacheSettings =
        new CacheSettings(false,
                          false,
                          null,
                          true,
                          true,
                          SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                          SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                          SwaggerSpecificationRetrieveFromHttpDiskCacheRequireEncryption,
                          executionOptions.UserDiskCacheRootDirectory,
                          executionOptions.DiskCachePrefix ?? "spec",
                          SwaggerSpecificationHttpDiskCacheCompress,
                          SwaggerSpecificationHttpDiskCacheIsPublicData);

      // The specification URL is passed in two positions; the resulting id is used for both the
      // cache lookup and the later cache write, so both address the same entry.
      var resultCacheId =
        GetResultCacheId(owner,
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
                         swaggerSpecificationUrl,
                         true);

      // The out parameters return the cached response and its execution statistics; the statistics
      // are carried into the new cache object even on a miss.
      fromDiskCache = HttpWorker.TryGetHttpFromDiskCache(
        owner,
        executionOptions,
        sqlExecutionStep,
        this,
        null,
        null,
        "Swagger",
        null,
        cacheSettings,
        resultCacheId,
        swaggerSpecificationUrl,
        "Swagger",
        DataContainerAlias,
        true,
        null,
        null,
        out var swaggerFromCache,
        out var executionStatisticsCached);

      // A hit needs both the flag and a response object; otherwise control falls through to the
      // download.
      if (fromDiskCache == true && swaggerFromCache != null)
      {
        // From the disk.
        var cachedSwaggerString = swaggerFromCache.GetResponseTextBody(owner, executionOptions);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Swagger contents for '{swaggerSpecificationUrl}' retrieved from cache. The cache was loaded on {swaggerFromCache.CreationDateUtc}.",
          "itgensgr083");

        // Tuple order is: from cache, cache creation time (UTC), log-on code, content type, status
        // code, body. The download and fallback paths return the same order.
        return (true,
                swaggerFromCache.CreationDateUtc,
                swaggerFromCache.LogOnCode,
                swaggerFromCache.ResponseContentType,
                swaggerFromCache.ResponseStatusCode,
                cachedSwaggerString);
      }

      /*
       * Download the file from the internet.
       */

      var tryToDownload = true;
      // Incremented before each request, so the first attempt counts as 1.
      var tries         = 0;
      var swaggerString = (string)null;

      var swaggerEtag = (string)null;

      // Repeats until one request returns without throwing or the retry limit throws.
      while (tryToDownload)
      {
        try
        {
          tries++;

          // Asks for JSON first and YAML at lower preference; the response ETag is kept for the
          // cache entry.
          swaggerString = HttpHelper.Get(
            owner,
            executionOptions,
            (IBasicProviderManager)Manager,
            swaggerSpecificationUrl,
            null,
            out swaggerEtag,
            "application/json, application/yaml;q=0.9",
            null,
            null,
            headerValues);

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Downloaded new Swagger for {Name} from '{swaggerSpecificationUrl}' ({swaggerString?.Length:N0} characters).",
            "itgensgr288",
            LoggingLevel.Debug,
            null, null,
            null,
            swaggerString?.Length);

          // Reached whenever Get does not throw, so a null or empty body also ends the loop;
          // callers such as UseOAuthToken check for an empty body.
          tryToDownload = false;
        }
        catch (Exception e)
        {
          // With SwaggerSpecificationDownloadTries = 2, failures on tries 1 and 2 only log a
          // warning and retry, and the failure on try 3 throws. The setting therefore allows one
          // more attempt than its value; with 0, the first failure throws.
          if (tries > SwaggerSpecificationDownloadTries)
          {
            // The last failure is kept as the inner exception; the code itgensgr170 is one of the
            // two codes tested by the fallback catch filter below.
            throw new DraritixSqlException(owner, executionOptions, "itgensgr170",
                                            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr170_msg").FormatSafe(SwaggerSpecificationDownloadTries, swaggerSpecificationUrl),
                                            null, null,
                                            null,
                                            e);
          }

          // The next attempt starts immediately; there is no delay between tries.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"The download of the Swagger specification from '{swaggerSpecificationUrl}' failed on try #{tries:N0}.",
            "itgensgr171",
            LoggingLevel.Warning,
            null, null,
            null,
            tries);
        }
      }

      // Stored with status OK and the current user's log-on code, so later cache hits return these
      // values in the tuple.
      var cacheObject =
        new HttpResponseCacheObject(owner,
                                    executionOptions,
                                    swaggerString,
                                    null,
                                    swaggerSpecificationUrl,
                                    "GET",
                                    null,
                                    httpWorkerConfig.HttpDiskCacheCompressionLevel,
                                    resultCacheId,
                                    "Swagger",
                                    GetUserLogOnCode(owner, executionOptions),
                                    swaggerEtag,
                                    HttpStatusCode.OK,
                                    null,
                                    null,
                                    executionStatisticsCached);

      // The cache is written only after a successful download; the HTTP worker configuration
      // decides whether write errors are ignored.
      HttpWorker.MemorizeInHttpDiskCache(
        owner,
        executionOptions,
        sqlExecutionStep,
        this,
        cacheSettings,
        cacheObject,
        Name,
        "Swagger",
        DataContainerAlias,
        httpWorkerConfig.HttpDiskCacheIgnoreWriteErrors,
        true,
        null,
        null,
        "Swagger");

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Swagger contents retrieved over HTTP and memorized in cache for '{swaggerSpecificationUrl}'.",
        "itgensgr084");

      // False marks a fresh download; the body returned is the downloaded string itself.
      return (false,
              cacheObject.CreationDateUtc,
              cacheObject.LogOnCode,
              cacheObject.ResponseContentType,
              cacheObject.ResponseStatusCode,
              swaggerString);
    }
    catch (ValidationException v)
      when (v.MessageCode == "itgenhhr127" || v.MessageCode == "itgensgr170")
    {
      // Reached only for validation failures with code itgenhhr127, or with itgensgr170 as used
      // for exhausted retries; any other exception, including other validation codes, goes to the
      // general catch. The fallback source is asked only when it is enabled.
      if (SwaggerUseFallbackWhenAvailable)
      {
        // The base implementation returns null, so unless a subclass overrides it this path logs
        // itgensgr216 and rethrows.
        var swaggerString = GetSwaggerSpecificationFallback(owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            swaggerSpecificationUrl,
                                                            headerValues);

        if (!string.IsNullOrEmpty(swaggerString))
        {
          // A fallback result is reported as coming from cache, with a fixed date, log-on code
          // "FALLBACK", JSON content type and status RedirectKeepVerb in place of download values.
          return (true,
                  new DateTime(2000, 1, 1),
                  "FALLBACK",
                  "application/json",
                  HttpStatusCode.RedirectKeepVerb,
                  swaggerString);
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"No Swagger definition could be retrieved from fallback cache for '{swaggerSpecificationUrl}'.",
          "itgensgr216",
          LoggingLevel.Warning);
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Swagger fallback cache not enabled to possibly retrieve fallback contents of '{swaggerSpecificationUrl}'.",
          "itgensgr217");
      }

      // Diagnostics are attached before rethrowing; the bare throw keeps the original stack trace.
      v.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-url", swaggerSpecificationUrl);
      v.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-get-spec-disk-cache-success", fromDiskCache);

      throw;
    }
    catch (Exception e)
    {
      // Uses the same diagnostic keys as the validation path, so callers read them the same way
      // whichever catch handled the failure.
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-swagger-get-spec-url",
        swaggerSpecificationUrl);

      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-swagger-get-spec-disk-cache-success",
        fromDiskCache);

      throw;
    }
  }

  /// <inheritdoc />
  protected virtual string GetSwaggerSpecificationFallback(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string    swaggerSpecificationUrl,
    Dictionary<string, object> headerValues)
  {
    // No fallback source by default; a subclass can return specification text here, and a null or
    // empty result makes the caller rethrow the original error.
    return null;
  }

  /// <inheritdoc />
  protected virtual void CompleteOperations(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    SwaggerOperationGroup    entity)
  {
  }

  /// <inheritdoc />
  protected virtual string GetCatalogNameFromSwaggerSpecification(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ISwaggerProvider helper,
    SwaggerSpecificationBase swaggerSpecification)
  {
    // Delegates to the importer; a subclass can override it to derive the catalog name
    // differently.
    return SwaggerSchemaImporter.GetCatalogName(owner,
                                                executionOptions,
                                                helper,
                                                swaggerSpecification);
  }

  /// <inheritdoc />
  public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string                    apiUrl,
    ConnectionStringAttributes connectionAttributes)
  {
    // Only the first specification returned is inspected for security definitions.
    var swaggerSpecification =
      GetSwaggerSpecification(owner, executionOptions, sqlExecutionStep, connectionAttributes);

    var openApiSpecificationDocument =
      swaggerSpecification.FirstOrDefault()?.SwaggerDocument;

    if (openApiSpecificationDocument == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensgr005",
        "Swagger document undefined.");
    }

    // Only OAuth2 schemes matter here; with none, the method skips every branch and returns null.
    var oauth2SecuritySchemes = openApiSpecificationDocument.SecurityDefinitions.Values
                                                            .Where(
                                                              i => i.Type ==
                                                                   OpenApiSecuritySchemeType.OAuth2)
                                                            .ToArray();

    if (oauth2SecuritySchemes.Length > 0)
    {
      // The manager is checked only once OAuth2 is known to be needed, after the specification has
      // already been fetched.
      if (Manager == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensgr006",
          "The connection manager has not yet been initialized.",
          "Please initialize first and then get the OAuth authentication endpoint again.");
      }

      var clientId     = GetClientIdFromConnectionString(owner, executionOptions, connectionAttributes);
      var clientSecret = GetClientSecretFromConnectionString(owner, executionOptions, connectionAttributes);
      var redirectUrl  = GetRedirectUrlFromConnectionString(owner, executionOptions, connectionAttributes);
      var scopeOverride = GetScopeOverride(owner, executionOptions, connectionAttributes);

      // Flow preference: with a client secret, an access-code scheme gives the authorization code
      // grant; otherwise an implicit scheme; otherwise an access-code scheme without the secret;
      // anything else throws.
      if (!string.IsNullOrEmpty(clientSecret))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Non-empty client secret set.",
          "itgensgr085");

        // Selects the first scheme whose flow is AccessCode.
        var implicitGrantScheme =
          oauth2SecuritySchemes.FirstOrDefault(i => i.Flow == OpenApiOAuth2Flow.AccessCode);

        if (implicitGrantScheme != null)
        {
          var oAuthAuthEndpoint = new OAuthAuthEndpoint();
          oAuthAuthEndpoint.ClientId     = clientId;
          oAuthAuthEndpoint.ClientSecret = clientSecret;
          oAuthAuthEndpoint.RedirectUrl  = redirectUrl;

          oAuthAuthEndpoint.SetResponseType(owner, executionOptions, OAuthTokenResponseType.AuthorizationCodeGrantFlow);

          oAuthAuthEndpoint.TokenUrl = implicitGrantScheme.TokenUrl;
          oAuthAuthEndpoint.SetAuthenticationUrl(owner, executionOptions, implicitGrantScheme.AuthorizationUrl);
          // Scope precedence example: a run-time override "a" wins; with none, a class-level
          // ScopeOverride "b" is used; with neither, scheme scope keys read and write give
          // "read,write".
          oAuthAuthEndpoint.Scope = !string.IsNullOrEmpty(scopeOverride)
            ? scopeOverride // First override: run-time.
            : !string.IsNullOrEmpty(ScopeOverride)
              ? ScopeOverride // Class variable override.
              : StringifyFormat.JoinNull(",", implicitGrantScheme.Scopes?.Keys);

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"OAuth code-grant flow with client ID '{oAuthAuthEndpoint.ClientId}', has client secret {oAuthAuthEndpoint.IsClientSecretSet}.",
            "itgensgr086");

          return oAuthAuthEndpoint;
        }
      }

      // Reached when there is no client secret or no access-code scheme; the first implicit scheme
      // is used.
      var originalImplicitGrantScheme =
        oauth2SecuritySchemes.FirstOrDefault(i => i.Flow == OpenApiOAuth2Flow.Implicit);

      if (originalImplicitGrantScheme != null)
      {
        var oAuthAuthEndpoint = new OAuthAuthEndpoint();
        oAuthAuthEndpoint.ClientId     = clientId;
        oAuthAuthEndpoint.ClientSecret = clientSecret;
        oAuthAuthEndpoint.RedirectUrl  = redirectUrl;

        oAuthAuthEndpoint.SetResponseType(owner, executionOptions, OAuthTokenResponseType.ImplicitGrantFlow);

        oAuthAuthEndpoint.TokenUrl = originalImplicitGrantScheme.TokenUrl;
        oAuthAuthEndpoint.SetAuthenticationUrl(owner, executionOptions, originalImplicitGrantScheme.AuthorizationUrl);

        // Scopes here come only from the scheme; neither scope override is applied in the implicit
        // flow.
        oAuthAuthEndpoint.Scope = StringifyFormat.JoinNull(",", originalImplicitGrantScheme.Scopes?.Keys);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"OAuth implicit-grant flow with client ID '{oAuthAuthEndpoint.ClientId}', has client secret {oAuthAuthEndpoint.IsClientSecretSet}.",
          "itgensgr087");

        return oAuthAuthEndpoint;
      }

      // Reached only when no implicit scheme exists and the client-secret branch did not return,
      // for example when the secret is empty. The client secret is left unset and the response
      // type is the implicit one.
      var automobileCashierGatewayOAuthScheme =
        oauth2SecuritySchemes.FirstOrDefault(i => i.Flow == OpenApiOAuth2Flow.AccessCode);

      if (automobileCashierGatewayOAuthScheme != null)
      {
        var oAuthAuthEndpoint = new OAuthAuthEndpoint();
        oAuthAuthEndpoint.ClientId    = clientId;
        oAuthAuthEndpoint.RedirectUrl = redirectUrl;

        oAuthAuthEndpoint.SetResponseType(owner, executionOptions, OAuthTokenResponseType.ImplicitGrantFlow);

        oAuthAuthEndpoint.TokenUrl = automobileCashierGatewayOAuthScheme.TokenUrl;
        oAuthAuthEndpoint.SetAuthenticationUrl(
          owner,
          executionOptions,
          automobileCashierGatewayOAuthScheme.AuthorizationUrl);

        oAuthAuthEndpoint.Scope = StringifyFormat.JoinNull(",", automobileCashierGatewayOAuthScheme.Scopes?.Keys);

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"OAuth access token flow with client ID '{oAuthAuthEndpoint.ClientId}'.",
          "itgensgr145");

        return oAuthAuthEndpoint;
      }

      // Lists the flows of every OAuth2 scheme, for example "Password, Application", and puts that
      // list in the error.
      var flowsEncountered =
        StringifyFormat.JoinNull(", ", oauth2SecuritySchemes.Select(
          i => i.Flow.ToString()));

      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensgr007",
        "Unsupported OAuth configuration requested by the data provider.",
        null,
        null,
        flowsEncountered);
    }

    // No OAuth2 security scheme means no OAuth endpoint for this provider.
    return null;
  }

  /// <summary>
  /// Does one of the operations in this Swagger specification need an OAuth2 token?
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Step in SQL execution.</param>
  /// <param name="database">Database to be used.</param>
  /// <param name="dataContainer">Data container (almost always QUERY_BASE_TABLES).</param>
  /// <returns>true when using OAuth2; false otherwise.</returns>
  public override bool UseOAuthToken(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    SqlExecutionStep      sqlExecutionStep,
    SerializableDatabase  database,
    DataContainer dataContainer)
  {
    // Starts from a snapshot of the field; when it is already set, nothing is loaded or locked and
    // only the OAuth check at the end runs.
    var newSwaggerCached = cachedSpecifications;

    string swaggerUniqueIdentifier = null;
    string swaggerSource = null;
    Dictionary<string, object> headerValues = null;
    string specificationName = null;

    if (newSwaggerCached == null)
    {
      // Loading runs under specificationLock, so only one thread downloads and parses at a time;
      // the check inside tests the local snapshot taken before locking.
      lock (specificationLock)
      {
        if (newSwaggerCached == null)
        {
          var connectionAttributes =
            dataContainer.GetConnectionAttributes(owner,
                                                  executionOptions,
                                                  true,
                                                  out _);

          // Source order: an override specification object first, then the
          // 'swagger-specification-url' attribute, then the first entry of the provider's URL
          // list.
          var swaggerOverride = GetSwaggerSpecificationOverride(owner, executionOptions, sqlExecutionStep,
                                                                connectionAttributes);

          if (swaggerOverride != null)
          {
            newSwaggerCached = swaggerOverride;
            swaggerSource    = "override";
          }
          else
          {
            swaggerSource =
              GetSwaggerSpecificationUrlOverride(owner, executionOptions, connectionAttributes);

            // An empty attribute value counts as absent, so the URL list is used instead.
            if (string.IsNullOrEmpty(swaggerSource))
            {
              var swaggerUrls =
                GetSwaggerSpecificationUrls(owner, executionOptions, sqlExecutionStep, connectionAttributes, true);

              // Only the first URL is used; its unique identifier and version are kept for the
              // specification object.
              var firstSwaggerUrl =
                swaggerUrls?.FirstOrDefault();

              if (firstSwaggerUrl != null)
              {
                swaggerUniqueIdentifier = firstSwaggerUrl.UniqueIdentifier;
                swaggerSource = firstSwaggerUrl.SpecificationUrl;
                specificationName = firstSwaggerUrl.Version;
              }
              else
              {
                swaggerUniqueIdentifier = null;
                swaggerSource = null;
                specificationName = null;
              }
            }

            if (!string.IsNullOrEmpty(swaggerSource))
            {
              // Header values are still null here, so the request carries no extra headers; only
              // the date and the body of the result are used.
              var (_, swaggerDate, _, _, _, swaggerString) =
                GetSwaggerSpecificationCached(owner,
                                              executionOptions,
                                              sqlExecutionStep,
                                              swaggerSource,
                                              headerValues);

              // A null or empty body, which the download loop accepts, is rejected here with
              // itgensgr143, and the source is passed along with the error.
              if (string.IsNullOrEmpty(swaggerString))
              {
                throw new DraritixSqlException(owner, executionOptions, "itgensgr143",
                                                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sgr143_msg"),
                                                null, null,
                                                swaggerSource);
              }

              // Cleaning happens before parsing, and the cleaned text is what the specification
              // object stores.
              swaggerString = GetCleanedSwaggerSpecification(swaggerString);

              // LoadDocumentWithVersion returns a pair; only its parsed document is kept.
              var document =
                SwaggerSchemaImporter
                  .LoadDocumentWithVersion(owner, executionOptions, this, swaggerSource, swaggerString)
                  .Item1;

              // A single-element array, the same shape as the cached specifications.
              newSwaggerCached = new[]
                                 {
                                   new SwaggerSpecification(swaggerUniqueIdentifier, swaggerSource, swaggerString, document, specificationName)
                                 };

              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Retrieved Open API specification from '{swaggerSource}' dated '{swaggerDate}'. Specification is {newSwaggerCached?.Length ?? 0:N0} characters.",
                "itgensgr088",
                LoggingLevel.Debug,
                null, null,
                null,
                newSwaggerCached?.Length ?? 0);
            }
            else
            {
              // With no override, no URL attribute and no URL in the list, there is nothing to
              // load.
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensgr027",
                "Swagger specification URL undefined.");
            }
          }
        }
        else
        {
          swaggerSource = null;
        }
      }
    }
    else
    {
      // OAuth detection with previously cached Swagger.  
      swaggerSource = null;
    }

    // Still null only if none of the branches above produced a specification.
    if (newSwaggerCached == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensgr137",
        "Swagger definition undefined.");
    }

    var openApiSpecificationDocument =
      newSwaggerCached.FirstOrDefault()?.SwaggerDocument;

    if (openApiSpecificationDocument == null)
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgensgr138",
        "Swagger document undefined.");
    }

    // True when at least one security definition is OAuth2, whichever operations reference it.
    return openApiSpecificationDocument.SecurityDefinitions.Values
                                       .Any(i => i.Type == OpenApiSecuritySchemeType.OAuth2);
  }

  /// <summary>
  /// Retrieves the specification URL override from the connection attributes.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="connectionAttributes">Used connection attributes.</param>
  /// <returns>null or the URL to the Swagger specification.</returns>
  private string GetSwaggerSpecificationUrlOverride(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    ConnectionStringAttributes connectionAttributes)
  {
    // Returns the attribute value as found, which may be empty; the caller treats empty as absent.
    if (connectionAttributes.TryGetValue(owner, executionOptions,
                                         "swagger-specification-url",
                                         out string swaggerSpecificationOverride))
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Found override Swagger specification URL attribute 'swagger-specification-url' with 'value {swaggerSpecificationOverride}'.",
        "itgensgr089");
      return swaggerSpecificationOverride;
    }

    return null;
  }

  #region EDM

  /// <inheritdoc />
  public override int? SupportedEdmVersion => null;

  /// <summary>
  /// Adds the parent's fields to the child table.
  /// </summary>
  protected virtual bool AddParentFieldsOnNestedTables => true;

  /// <inheritdoc />
  protected override void RegisterDataContainerMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection,
    DataContainerMetadata dataContainerMetadata)
  {
    // Base registration runs first, then the Swagger-specific metadata is added to the same
    // container metadata.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
    RegisterDataContainerMetadataSwagger(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
  }

  #endregion EDM
}
