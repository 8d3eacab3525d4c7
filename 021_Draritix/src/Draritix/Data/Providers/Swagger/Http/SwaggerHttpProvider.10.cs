/*
 * Resolves the Swagger (OpenAPI) specification for one configured source and publishes the
 * provider's Swagger settings as configuration attributes. GetSwaggerSpecificationSingleCached
 * builds a cache key from the provider type and the source. When fallback use is on, it returns a
 * stored fallback copy if one exists. Otherwise it fetches the raw text, cleans it, parses it
 * through OpenApiCache, wraps the result with lengths and checksums, and may store it as the new
 * fallback. Any failure is rethrown with the source details attached to Exception.Data.
 * GetProviderAttributes adds one attribute per setting to the base list, each wired to its getter
 * and setter. The URL getter joins the configured URLs with ';', and the shown setter splits a
 * value on ';'.
 */
namespace Draritix.Data.Providers.Swagger.Http;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Basics;
using Http;
using OData;
using Swagger;

/// <summary>
/// Specialisation of <see cref="JsonProviderFromHttpWithOAuthBase" /> for RESTful source estate requests.
/// </summary>
public abstract partial class SwaggerHttpProvider

    : JsonProviderFromHttpWithOAuthBase,
        ISwaggerProvider

{

    /// <summary>
    /// Cached specification in the given SQL execution step.
    /// </summary>
    /// <param name="owner" />
    /// <param name="executionOptions" />
    /// <param name="sqlExecutionStep" />
    /// <param name="swaggerSource" />
    /// <returns></returns>
    private SwaggerSpecification GetSwaggerSpecificationSingleCached(
        GlobalState                           owner,
        ExecutionOptions                      executionOptions,
        SqlExecutionStep?                     sqlExecutionStep,
        SwaggerSource                         swaggerSource)
    {
        // All source fields are read before any work starts, so the catch block can attach the URL
        // and identifier even when the failure happens in the first steps.
        var swaggerUniqueIdentifier = swaggerSource.UniqueIdentifier;
        var swaggerSpecificationUrl = swaggerSource.SpecificationUrl;
        var headerValues            = swaggerSource.HeaderValues;
        var swaggerServerVersion    = swaggerSource.Version;

        // These locals live outside the try so the catch block can report whatever was obtained
        // before the failure. A value that is still null means that step was never reached, for
        // example when the fallback path or the missing-URL branch throws.
        bool?    fromDiskCache         = null;
        DateTime? swaggerSpecificationDownloadDateUtc = null;
        string?   userLogonCode        = null;
        string?   contentType          = null;
        HttpStatusCode? statusDescription       = null;
        string?   swaggerSpecificationQuick = null;

        try
        {
            // A null or empty URL skips all retrieval and goes to the else branch, which throws a
            // DraritixSqlException with a translated message and hint. That exception also passes
            // through the catch below and gets the same diagnostic data.
            if (!string.IsNullOrEmpty(swaggerSpecificationUrl))
            {
              // The key separates fallback entries by concrete provider type, unique identifier,
              // URL and version. For example, type X.P, id a, URL u and version 1 give
              // "X.P|a|u|1". A null identifier or version becomes an empty segment, as in
              // "X.P||u|".
              var specificationCacheCompleteKey = $"{GetType().FullName}|{swaggerUniqueIdentifier}|{swaggerSpecificationUrl}|{swaggerServerVersion}";

              // When fallback use is enabled, a stored specification for this key is returned at
              // once. It skips the download, the parsing, the trace output and the fallback store
              // further down.
              if (SwaggerUseFallbackWhenAvailable)
              {
                var fallbackSwaggerSpecification =
                  GetSwaggerSpecificationSingleFallback(owner,
                                                        executionOptions,
                                                        specificationCacheCompleteKey);

                // A null result means nothing is stored under this key yet, so the normal
                // retrieval continues.
                if (fallbackSwaggerSpecification != null)
                {
                  return
                    fallbackSwaggerSpecification;
                }
              }

              // The cached retrieval returns the raw text together with its metadata as one tuple:
              // disk-cache origin, download date, logon code, content type and HTTP status.
              var (tmpFromDiskCache,
                   tmpSwaggerSpecificationDownloadDateUtc,
                   tmpUserLogonCode,
                   tmpContentType,
                   tmpStatusDescription,
                   tmpSpecificationUncleaned) =
                GetSwaggerSpecificationCached(owner,
                                              executionOptions,
                                              sqlExecutionStep,
                                              swaggerSpecificationUrl,
                                              headerValues);

              // The values are copied into the outer locals right away so that a failure later in
              // the try, such as during cleaning or parsing, still reports them.
              fromDiskCache         = tmpFromDiskCache;
              swaggerSpecificationDownloadDateUtc = tmpSwaggerSpecificationDownloadDateUtc;
              userLogonCode        = tmpUserLogonCode;
              contentType          = tmpContentType;
              statusDescription       = tmpStatusDescription;
              swaggerSpecificationQuick = tmpSpecificationUncleaned;

              // A null or empty body counts as a failed retrieval. The exception is thrown inside
              // the try, so the catch block adds the URL, content type and status code gathered
              // just above.
              if (string.IsNullOrEmpty(tmpSpecificationUncleaned))
              {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgensgr135",
                                                   StringifyFormat.FormatSafe("Could not retrieve Swagger specification from URL '{0}'.", swaggerSpecificationUrl));
              }

              // Only the cleaned text is parsed and stored as the specification. The uncleaned
              // text is kept solely for its length and checksum in the result.
              var swaggerSpecification =
                GetCleanedSwaggerSpecification(tmpSpecificationUncleaned);

              // The parsed document is obtained through OpenApiCache, keyed by this provider and
              // URL, and only the first tuple item, the document, is used.
              var deserializeTuple = OpenApiCache.GetOrCreateOpenApiDocument(owner,
                                                                            executionOptions,
                                                                            this,
                                                                            swaggerSpecificationUrl,
                                                                            swaggerSpecification);

              var swaggerDocument = deserializeTuple.Item1;

              // The identifier falls back to the URL when no unique identifier is set. A missing
              // download date becomes the current UTC time, and a missing disk-cache flag becomes
              // false. Lengths and checksums are recorded for both the raw and the cleaned text so
              // that cleaning effects can be compared.
              var specification =
                new SwaggerSpecification(
                  swaggerUniqueIdentifier ?? swaggerSpecificationUrl,
                  swaggerSpecificationUrl,
                  swaggerSpecification,
                  swaggerDocument,
                  swaggerServerVersion,
                  contentType,
                  statusDescription,
                  swaggerSpecificationDownloadDateUtc ?? DateTime.UtcNow,
                  fromDiskCache ?? false,
                  userLogonCode,
                  tmpSpecificationUncleaned.Length,
                  Encryption.DetermineChecksum(owner, executionOptions, tmpSpecificationUncleaned),
                  swaggerSpecification.Length,
                  Encryption.DetermineChecksum(owner, executionOptions, swaggerSpecification));

              // The specification is passed for storage only when the logon code is exactly
              // "FALLBACK". For any other code, including null, null is passed for the key instead
              // of the specification.
              SwaggerSetSwaggerSpecificationSingleFallback(owner,
                                                           executionOptions,
                                                           specificationCacheCompleteKey,
                                                           userLogonCode == "FALLBACK" ? specification : null);

              // The first debug trace reports the raw size and the second the size after cleaning.
              // For example, 120,000 raw characters might leave 95,000, printed with N0 group
              // separators.
              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"Retrieved Open API specification from '{swaggerSpecificationUrl}' dated '{specification.SwaggerSpecificationDownloadDateUtc}'. Specification is {tmpSpecificationUncleaned.Length:N0} characters.",
                                       "itgensgr079",
                                       LoggingLevel.Debug,
                                       length: tmpSpecificationUncleaned.Length);

              DraritixTrace.WriteLine(owner,
                                       executionOptions,
                                       $"After cleaning the Open API specification {swaggerSpecification.Length:N0} characters remained.",
                                       "itgensgr080",
                                       LoggingLevel.Debug,
                                       length: swaggerSpecification.Length);

              // This is reached only after a successful fetch, parse and fallback update, so every
              // returned specification has been traced.
              return specification;
            }
            else
            {
              // Both texts come from translation keys, so the user-facing wording is not kept in
              // code.
              throw new DraritixSqlException(owner,
                                              executionOptions,
                                              "itgensgr001",
                                              Helpers.Translations.GetTranslationOfKey(owner,
                                                                                       executionOptions,
                                                                                       "fenladex_sgr001_msg"),
                                              Helpers.Translations.GetTranslationOfKey(owner,
                                                                                       executionOptions,
                                                                                       "fenladex_sgr001_hint"));
            }
        }
        catch (Exception exception)
        {
          // The catch block attaches context under fixed "draritix-swagger-" keys and then
          // rethrows. It runs for the exceptions raised in this method as well as for failures in
          // the fallback lookup, download, cleaning and parsing.
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-spec-url",                       swaggerSpecificationUrl);
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-unique-id",                      swaggerUniqueIdentifier);
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-spec-from-disk-cache",           fromDiskCache);
          // The download date is written as a yyyyMMddHHmmssfff string: a 17-digit timestamp down
          // to milliseconds that sorts in time order.
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-spec-download-date-utc",        swaggerSpecificationDownloadDateUtc?.ToString("yyyyMMddHHmmssfff"));
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-spec-logon-code",                userLogonCode);
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-spec-content-type",              contentType);
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-spec-status-code",                statusDescription);
          // The uncleaned length stays null when the failure happened before the raw text was
          // obtained, for example on the fallback path.
          exception.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-swagger-spec-uncleaned-length",           swaggerSpecificationQuick?.Length);

          // A bare throw rethrows the same exception with its original stack trace, now carrying
          // the added Data entries.
          throw;
        }
    }

    /// <summary>
    /// Tries to download the Swagger specification this number of times.
    /// </summary>
    protected int SwaggerSpecificationDownloadTries
    {
      // The value passes straight through to the backing field. Its registered default in
      // GetProviderAttributes is 5.
      get
      {
        return kju;
      }
      set
      {
        kju = value;
      }
    }

    /// <summary>
    /// 'Maximum number of entities to conclude. Faulty Swagger specifications may (unfortunately) result in an inperformant system.'
    /// </summary>
    protected virtual int SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError
    {
      // The property is virtual, so subclasses can replace the stored limit with their own.
      get
      {
        return kjv;
      }
      set
      {
        kjv = value;
      }
    }

    /// <summary>
    /// 'Maximum number of operations concluded. Faulty Swagger specifications may (unfortunately) result in an inperformant system.'
    /// </summary>
    protected virtual int SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError
    {
      // The property is virtual like the entity limit above, and it uses its own backing field.
      get
      {
        return kjw;
      }
      set
      {
        kjw = value;
      }
    }

    /// <summary>
    /// Age in seconds an entry in the HTTP disk cache is still valid for. Default is 1 day.
    /// </summary>
    protected int SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec
    {
      // The value is in seconds. The registered default of 24 * 60 * 60 works out to 86,400.
      get
      {
        return kjx;
      }
      set
      {
        kjx = value;
      }
    }

    /// <summary>
    /// Require encryption of the Swagger specification in the HTTP disk cache.
    /// </summary>
    protected bool SwaggerSpecificationRetrieveFromHttpDiskCacheRequireEncryption
    {
      // The getter and setter pass straight through to the backing field, with no validation in
      // between.
      get
      {
        return kjy;
      }
      set
      {
        kjy = value;
      }
    }

    /// <summary>
    /// Toggle to avoid system calls to the Swagger specification servers.
    /// </summary>
    protected bool SwaggerUseFallbackWhenAvailable
    {
      // GetSwaggerSpecificationSingleCached reads this value before any download. When it is true,
      // a stored fallback specification wins over fetching.
      get
      {
        return kjz;
      }
      set
      {
        kjz = value;
      }
    }

    /// <summary>
    /// Compress the Swagger specification in the HTTP disk cache.
    /// </summary>
    protected bool SwaggerSpecificationHttpDiskCacheCompress
    {
      // The getter and setter pass straight through to the backing field, with no validation in
      // between.
      get
      {
        return kka;
      }
      set
      {
        kka = value;
      }
    }

    /// <summary>
    /// Only set to <b>true</b> when the resource contained in the disk cache is public data.
    /// </summary>
    protected virtual bool SwaggerSpecificationHttpDiskCacheIsPublicData
    {
      // The base class always returns false, so a subclass must override this to mark its cached
      // resource as public.
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Show the configuration entry for the Swagger specification URL to the end user.
    /// </summary>
    protected virtual bool ShowSwaggerSpecificationUrlEntry
    {
      // This value feeds pshowToEnd of the "swagger-specification-url" attribute. A subclass
      // returning false hides that entry from the end user.
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Show the configuration entry for the Swagger specification file to the end user.
    /// </summary>
    protected virtual bool ShowSwaggerSpecificationFileEntry
    {
      // This value feeds pshowToEnd of the "swagger-specification-file" attribute in the same way.
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Attributes representing the configuration of the current provider instance.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <returns></returns>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
      // The method starts from the base attributes, so inherited HTTP and OAuth settings stay in
      // the list and the Swagger ones are appended after them.
      var result = base.GetProviderAttributes(owner,
                                              executionOptions,
                                              sqlExecutionStep);

      // The download-tries setting defaults to 5. It is not shown to the end user but may still be
      // changed by them.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<int>(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            typeof(SwaggerHttpProvider),
                                            "swagger-specification-download-tries",
                                            pattributeDescription: @"{res:fenladex_pae_swagger_specification_download_tries}",
                                            pdefaultValueGetter:
                                              (_, _, _) =>
                                                5,
                                            pvalueGetter:
                                              (_, _, _) =>
                                                SwaggerSpecificationDownloadTries,
                                            pvalueSetter: SwaggerSetSwaggerSpecificationDownloadTries,
                                            pshowToEnd:false,
                                            pallowChangeByEndUser: true,
                                            pshowInTable:true,
                                            psecuredDataWhenTable: false));

      // The disk-cache max age defaults to 86,400 seconds. Like the tries setting, it is hidden
      // from the end user but changeable.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<int>(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            typeof(SwaggerHttpProvider),
                                            "swagger-specification-http-disk-cache-max-age-sec",
                                            pattributeDescription: @"{res:fenladex_pae_swagger_specification_http_disk_cache_max_age_sec}",
                                            pdefaultValueGetter:
                                              (_, _, _) =>
                                                24 * 60 * 60,
                                            pvalueGetter:
                                              (_, _, _) =>
                                                SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                                            pvalueSetter: SwaggerSetSwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                                            pshowToEnd:false,
                                            pallowChangeByEndUser: true,
                                            pshowInTable:true,
                                            psecuredDataWhenTable: false));

      // The URL setting has a null default. Its value comes from
      // GetSwaggerSpecificationUrlForUserInput, which joins all configured URLs with ';'.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<string>(owner,
                                               executionOptions,
                                               sqlExecutionStep,
                                               typeof(SwaggerHttpProvider),
                                               "swagger-specification-url",
                                               pattributeName: @"{res:fenladex_swagger_specification_url}",
                                               pattributeDescription: @"{res:fenladex_pae_swagger_specification_url}",
                                               pdefaultValueGetter:
                                                 (_, _, _) =>
                                                   null,
                                               pvalueGetter: GetSwaggerSpecificationUrlForUserInput,
                                               pvalueSetter: SwaggerSetSwaggerSpecificationUrlForUserInput,
                                               pshowToEnd:ShowSwaggerSpecificationUrlEntry,
                                               pshowInTable:true,
                                               psecuredDataWhenTable: false,
                                               pvalueOptions:[],
                                               plevel: 20,
                                               pcategoryName: ProviderAttributeCategories.Advanced));

      // The file setting accepts multi-line text so that a whole specification can be pasted in.
      // Its plevel of 25 places it after the URL entry at 20.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<string>(owner,
                                               executionOptions,
                                               sqlExecutionStep,
                                               typeof(SwaggerHttpProvider),
                                               "swagger-specification-file",
                                               pattributeName: @"{res:fenladex_swagger_specification_file}",
                                               pattributeDescription: @"{res:fenladex_pae_swagger_specification_file}",
                                               pdefaultValueGetter:
                                                 (_, _, _) =>
                                                   null,
                                               pvalueGetter: GetSwaggerSpecificationFileForUserInput,
                                               pvalueSetter: SetSwaggerSpecificationFileForUserInput,
                                               pshowToEnd:ShowSwaggerSpecificationFileEntry,
                                               pshowInTable:true,
                                               psecuredDataWhenTable: false,
                                               pvalueOptions:[],
                                               plevel: 25,
                                               pcategoryName: ProviderAttributeCategories.Advanced,
                                               pallowMultipleLines: true,
                                               pvalueKind: ProviderAttributeValueKind.MultipleLine));

      // The current value is read through ProviderParameters under the same key, with true used
      // when no value is set, which matches the default getter.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<bool>(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            typeof(SwaggerHttpProvider),
                                            "ignore-values-unknown-path",
                                            pattributeName: "{res:fenladex_swagger_ign_outside_path}",
                                            pattributeDescription: "{res:fenladex_pae_ignore_values_unknown_path}",
                                            pdefaultValueGetter:
                                              (_, _, _) =>
                                                true,
                                            pvalueGetter: (_, _, _) => ProviderParameters.Get(owner, executionOptions,this,"ignore-values-unknown-path", true),
                                            pvalueSetter: SwaggerSetSwaggerIgnoreValuesUnknownPath,
                                            pshowToEnd:true,
                                            pshowInTable:true,
                                            psecuredDataWhenTable: false,
                                            pvalueOptions:[],
                                            plevel:30,
                                            pcategoryName: ProviderAttributeCategories.Advanced,
                                            padvanced: true));

      // Like the previous setting, this one reads ProviderParameters with a default of true, under
      // its own key.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<bool>(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            typeof(SwaggerHttpProvider),
                                            "ignore-unknown-path-type",
                                            pattributeName: "{res:fenladex_swagger_ign_unknown_path}",
                                            pattributeDescription: "{res:fenladex_pae_ignore_unknown_path_type}",
                                            pdefaultValueGetter:
                                              (_, _, _) =>
                                                true,
                                            pvalueGetter: (_, _, _) => ProviderParameters.Get(owner, executionOptions, this, "ignore-unknown-path-type", true),
                                            pvalueSetter: SwaggerSetSwaggerIgnoreUnknownPathType,
                                            pshowToEnd:true,
                                            pshowInTable:true,
                                            psecuredDataWhenTable: false,
                                            pvalueOptions:[],
                                            plevel:40,
                                            pcategoryName: ProviderAttributeCategories.Advanced,
                                            padvanced: true));

      // The column limit defaults to 250. The alias lets the older, longer name
      // "maximum-discovered-column-count" set the same attribute.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<int>(owner,
                                            executionOptions,
                                            sqlExecutionStep,
                                            typeof(SwaggerHttpProvider),
                                            "max-discovered-column-count",
                                            pattributeName: "{res:fenladex_swagger_max_disc_cols}",
                                            pattributeDescription: "{res:fenladex_pae_maximum_discovered_column_count}",
                                            pdefaultValueGetter:
                                              (_, _, _) =>
                                                250,
                                            pvalueGetter: SwaggerDiscoveredColumnCountMaximum,
                                            pvalueSetter: SwaggerSetSwaggerDiscoveredColumnCountMaximum,
                                            pshowToEnd:true,
                                            pshowInTable:true,
                                            psecuredDataWhenTable: false,
                                            plevel:50,
                                            pcategoryName: ProviderAttributeCategories.Advanced,
                                            padvanced: true,
                                            paliases: [ "maximum-discovered-column-count" ]) );

      // The duplicate-row setting is the only one here with pdefaultValueGetter set to null, so
      // this code supplies no default value for it.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<string>(owner,
                                               executionOptions,
                                               sqlExecutionStep,
                                               typeof(SwaggerHttpProvider),
                                               "duplicate-row-mode",
                                               pattributeName: "{res:fenladex_swagger_behaviour_dup_rows}",
                                               pattributeDescription: "{res:fenladex_pae_duplicate_row_mode_desc}",
                                               pvalueExplanation: "{res:fenladex_pae_fail_on_duplicate_rows_explanation}.",
                                               pdefaultValueGetter: null,
                                               pvalueGetter: SwaggerDuplicateRowMode,
                                               pvalueSetter: SwaggerSetSwaggerDuplicateRowMode,
                                               pshowToEnd:true,
                                               pshowInTable:true,
                                               psecuredDataWhenTable: false,
                                               pvalueOptions:[],
                                               plevel:60,
                                               pcategoryName: ProviderAttributeCategories.Advanced,
                                               padvanced: true));

      // The fallback setting defaults to true. Its getter reads SwaggerUseFallbackWhenAvailable,
      // and it is the only Swagger setting here marked as not advanced.
      result.Add(owner,
                 executionOptions,
                 new ProviderAttribute<bool>(owner,
                                             executionOptions,
                                             sqlExecutionStep,
                                             typeof(SwaggerHttpProvider),
                                             "swagger-specification-allow-fallback",
                                             pattributeName: "{res:fenladex_swagger_specification_allow_fallback}",
                                             pattributeDescription: "{res:fenladex_pae_swagger_specification_allow_fallback}",
                                             pdefaultValueGetter:
                                               (_, _, _) =>
                                                 true,
                                             pvalueGetter: (_, _, _) => SwaggerUseFallbackWhenAvailable,
                                             pvalueSetter: SwaggerSetSwaggerUseFallbackWhenAvailable,
                                             pshowToEnd:true,
                                             pshowInTable:true,
                                             psecuredDataWhenTable: false,
                                             plevel:70,
                                             pcategoryName: ProviderAttributeCategories.Advanced,
                                             padvanced: false,
                                             pvisible:true));

      // The list holds the base attributes followed by the nine Swagger settings added above.
      return result;
    }

    /// <summary>
    /// Returns the definition of Swagger specfication to be used; set and used by the user.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <returns></returns>
    private string? GetSwaggerSpecificationUrlForUserInput(GlobalState       owner,
                                                           ExecutionOptions  executionOptions,
                                                           SqlExecutionStep? sqlExecutionStep)
    {
      // Connection attributes come from DataContainer, and null is passed when there is none. The
      // out value from GetConnectionAttributes is discarded.
      var options =
        GetSwaggerSpecificationUrls(owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    DataContainer?.GetConnectionAttributes(owner, executionOptions, true, out _),
                                    false);

      // Each source's SpecificationUrl is joined with ';'. For example, two sources with URLs a
      // and b give "a;b". When options is null, the null sequence is handed to JoinNull.
      return
        StringifyFormat.JoinNull(";",
                                 options?
                                   .Select(i => i.SpecificationUrl));
    }

    private void SetSwaggerSpecificationUrlForUserInput(GlobalState                     owner,
                                                        ExecutionOptions                executionOptions,
                                                        string?                         value,
                                                        Dictionary<string, object?>?    headerValues)
    {
      // Splitting on ';' reverses the getter's join, so "a;b" becomes two URLs. A null value
      // passes a null array. Empty segments are kept, so "a;;b" yields three entries, the middle
      // one empty.
      SetSwaggerSpecificationUrls(owner,
                                  executionOptions,
                                  value?.Split(';'),
                                  headerValues);
    }
}
