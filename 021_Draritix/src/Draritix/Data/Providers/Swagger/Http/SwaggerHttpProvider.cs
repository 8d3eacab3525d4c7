/*
 * Loads one Swagger/OpenAPI source into a parsed specification and registers the connection
 * attributes that configure that loading. Loading builds a cache key from the provider type,
 * source identifier, URL and version. When fallback use is enabled, a stored fallback
 * specification for that key is returned first. Otherwise the raw text is fetched through the
 * cached download, cleaned, parsed by SwaggerSchemaImporter and wrapped with its lengths and
 * checksums. GetProviderAttributes binds each attribute to a default, a getter and a setter over
 * the protected properties that the loading code reads.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Mime;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Xml.XPath;
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;
using NJsonSchema;
using NSwag;
using App.Discretion;
using OpenApiParameter = NSwag.OpenApiParameter;

namespace Draritix.Data.Providers.Swagger.Http
{
    public abstract partial class SwaggerHttpProvider
      : JsonProviderFromHttpWithOAuthBase
      , ISwaggerProvider
    {

        /// <summary>
        /// Returns the parsed specification for a single source. It uses the fallback copy when
        /// that is allowed and present, and downloads through the cache otherwise. Any failure is
        /// rethrown after the known download details are attached to the exception data.
        /// </summary>
        private SwaggerSpecification GetSwaggerSpecificationSingleCached(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                SwaggerSource swaggerSource
            ) {
            // The source's values are copied into locals so that the catch block can still report
            // them after a failure at any step.
            string
                swaggerSourceUniqueIdentifier = swaggerSource.UniqueIdentifier;
            string
                swaggerSourceSpecificationUrl = swaggerSource.SpecificationUrl;
            Dictionary<string, object>
                headerValues = swaggerSource.HeaderValues;
            string
                swaggerSourceVersion = swaggerSource.Version;
            // These are declared outside the try and start as null, so the catch block can see how
            // far the work got. For example, if the download fails, the download date and content
            // type are still null when the diagnostics are attached.
            bool? specificationRetrievedInRun = null;
            DateTime? swaggerSpecificationDownloadDateUtc = null;
            string openApiLogonCode = null;
            string openApiSpecificationContentType = null;
            HttpStatusCode? openApiSpecificationHttpStatusCode = null;
            string actualOpenApiSpecification = null;

            // An empty or null specification URL skips the whole block and ends in the translated
            // SQL exception below, which also passes through the catch.
            try {
                if (!string.IsNullOrEmpty(swaggerSourceSpecificationUrl))
                {
                    // The key joins type name, unique identifier, URL and version with '|'. For
                    // example, type Ns.P, id src1, URL spec-url and version 1.0 give
                    // "Ns.P|src1|spec-url|1.0". A null identifier or version concatenates as an
                    // empty string, giving "Ns.P||spec-url|".
                    string swaggerSpecificationCacheKey =
                        this.GetType().FullName + "|" +
                            swaggerSourceUniqueIdentifier + "|" +
                            swaggerSourceSpecificationUrl + "|" +
                            swaggerSourceVersion;

                    // Either disk cache or fallback.
                    if (SwaggerUseFallbackWhenAvailable)
                    {
                        // Attempt to get fallback without retries.
                        SwaggerSpecification
                            fallbackSpecification
                                = FallbackGetSwaggerSpecification(owner, executionOptions, swaggerSpecificationCacheKey);

                        // If available, return it.
                        if (fallbackSpecification != null)
                        {
                            // An early return here skips the download, the cleaning, the fallback
                            // store and both trace lines, so the fallback copy is returned exactly
                            // as it was stored.
                            return fallbackSpecification;
                        }
                    }

                    (
                        bool,
                        DateTime,
                        string openApiLogonCode,
                        string openApiSpecificationContentType,
                        HttpStatusCode? openApiSpecificationHttpStatusCode,
                        string openApiSpecification
                        )
                        rawSwaggerSpecification =
                            GetSwaggerSpecificationCached(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                swaggerSourceSpecificationUrl,
                                headerValues
                                );
                    // The first two tuple elements have no names and are read by position: Item1
                    // is the retrieval flag and Item2 the download date.
                    specificationRetrievedInRun = rawSwaggerSpecification.Item1;
                    swaggerSpecificationDownloadDateUtc = rawSwaggerSpecification.Item2;
                    openApiLogonCode = rawSwaggerSpecification.openApiLogonCode;
                    openApiSpecificationContentType = rawSwaggerSpecification.openApiSpecificationContentType;
                    openApiSpecificationHttpStatusCode = rawSwaggerSpecification.openApiSpecificationHttpStatusCode;
                    string openApiSpecification = rawSwaggerSpecification.openApiSpecification;
                    // The raw text is copied to the outer variable so that the catch block can
                    // report its uncleaned length if cleaning or parsing throws.
                    actualOpenApiSpecification = openApiSpecification;

                    // A null or empty body counts as a failed retrieval. The system exception
                    // raised here then gets the diagnostics added in the catch.
                    if (string.IsNullOrEmpty(openApiSpecification))
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgensgr135",
                            StringifyFormat.FormatSafe(
                                "Could not retrieve Swagger specification from URL '{0}'.",
                                swaggerSourceSpecificationUrl));
                    }

                    // The nswag source generator does not like non-generatable code.
                    string cleanedOpenApiSpecification
                        = GetCleanedSwaggerSpecification(openApiSpecification);

                    (OpenApiDocument swaggerSpecification,
                        string) resultSwaggerSpecification =
                            SwaggerSchemaImporter.LoadDocumentWithVersion(owner, executionOptions, this, swaggerSourceSpecificationUrl, cleanedOpenApiSpecification);

                    // Only the parsed document is kept from the importer's result; the string
                    // element of the tuple is not read here.
                    OpenApiDocument learnedSwaggerSpecification = resultSwaggerSpecification.swaggerSpecification;

                    // The identifier falls back to the URL when the source has no unique
                    // identifier. The download date falls back to the current UTC time and the
                    // retrieval flag to false. Lengths and checksums are recorded for both the raw
                    // and the cleaned text. The definition is then passed to the fallback store
                    // only when the logon code equals "FALLBACK"; for any other code, null is
                    // passed for the same key.
                    SwaggerSpecification swaggerDefinition =
                        new SwaggerSpecification(
                            swaggerSourceUniqueIdentifier ?? swaggerSourceSpecificationUrl,
                            swaggerSourceSpecificationUrl,
                            cleanedOpenApiSpecification,
                            learnedSwaggerSpecification,
                            swaggerSourceVersion,
                            openApiSpecificationContentType,
                            openApiSpecificationHttpStatusCode,
                            swaggerSpecificationDownloadDateUtc ?? DateTime.UtcNow,
                            specificationRetrievedInRun ?? false,
                            openApiLogonCode,
                            openApiSpecification.Length,
                            Encryption.DetermineChecksum(owner, executionOptions, openApiSpecification),
                            cleanedOpenApiSpecification.Length,
                            Encryption.DetermineChecksum(owner, executionOptions, cleanedOpenApiSpecification)
                            );

                    // Store in fallback in case retrieval fails next time around.
                    StoreSwaggerSpecificationFallback(
                        owner,
                        executionOptions,
                        swaggerSpecificationCacheKey,
                        openApiLogonCode == "FALLBACK" ? swaggerDefinition : null
                    );

                    // The raw length is formatted with N0, so 12345 characters print as "12,345"
                    // under a culture that uses a comma as group separator. The length is also
                    // passed as a separate structured value.
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"Retrieved Open API specification from '{swaggerSourceSpecificationUrl}' dated '{swaggerDefinition.SwaggerSpecificationDownloadDateUtc}'. Specification is {openApiSpecification.Length:N0} characters."
                        , "itgensgr079"
                        , LoggingLevel.Debug
                        , length: openApiSpecification.Length
                    );

                    // The cleaned length is logged next to the raw length so the two can be
                    // compared; a drop from 12,345 to 11,000 means 1,345 characters were removed
                    // by cleaning.
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"After cleaning the Open API specification {cleanedOpenApiSpecification.Length:N0} characters remained."
                        , "itgensgr080"
                        , LoggingLevel.Debug
                        , length: cleanedOpenApiSpecification.Length
                    );

                    // Only this path and the fallback return produce a result; every other path
                    // throws.
                    return swaggerDefinition;
                }

                // Reached only when the specification URL is null or empty. Both the message and
                // the hint come from translation keys, not from literal text.
                throw new DraritixSqlException(
                        owner,
                        executionOptions,
                        "itgensgr001",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr001_msg"),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sgr001_hint"));
            }
            catch (Exception exception) {
                // Provide diagnostics.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-spec-url", swaggerSourceSpecificationUrl);
                // Every diagnostic is added with AddOrKeepUntyped under a fixed key. Values that
                // were never assigned before the failure are stored as null, and the key prefix
                // keeps them grouped for this provider.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-unique-id", swaggerSourceUniqueIdentifier);
                // The retrieval flag from the download tuple is reported under the disk-cache key.
                // It stays null when the failure happened before the download returned.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-spec-from-disk-cache", specificationRetrievedInRun);
                // The date is written as a 17-digit yyyyMMddHHmmssfff stamp, which sorts in time
                // order as plain text. It is null when no download completed.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-spec-download-date-utc", swaggerSpecificationDownloadDateUtc?.ToString("yyyyMMddHHmmssfff"));
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-spec-logon-code", openApiLogonCode);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-spec-content-type", openApiSpecificationContentType);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-spec-status-code", openApiSpecificationHttpStatusCode);
                // The null-conditional call reports a null length when no raw text was received,
                // rather than throwing inside the catch.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-spec-uncleaned-length", actualOpenApiSpecification?.Length);

                // A bare throw rethrows the same exception with its original stack trace, now
                // carrying the added data entries.
                throw;
            }
        }

        /// <summary>
        /// These properties wrap private fields. The attribute getters and setters in
        /// GetProviderAttributes read and write these fields through them, and the loading code
        /// reads them from there.
        /// </summary>
        protected int SwaggerSpecificationDownloadTries { get { return downloadTries; } set { downloadTries = value; } }
        /// <summary>
        /// This limit is virtual, so a derived provider can override it instead of relying on the
        /// stored field.
        /// </summary>
        protected virtual int SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError { get { return maxEntitiesIgnoredDueToSpecificationError; } set { maxEntitiesIgnoredDueToSpecificationError = value; } }
        protected virtual int SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError { get { return maxOperationsIgnoredDueToSpecificationError; } set { maxOperationsIgnoredDueToSpecificationError = value; } }
        protected int SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec { get { return httpDiskCacheMaxAgeSec; } set { httpDiskCacheMaxAgeSec = value; } }
        protected bool SwaggerSpecificationRetrieveFromHttpDiskCacheRequireEncryption { get { return httpDiskCacheRequireEncryption; } set { httpDiskCacheRequireEncryption = value; } }
        /// <summary>
        /// Read at the start of each specification load. When true, a stored fallback is tried
        /// before any download.
        /// </summary>
        protected bool SwaggerUseFallbackWhenAvailable { get { return useFallbackWhenAvailable; } set { useFallbackWhenAvailable = value; } }
        protected bool SwaggerSpecificationHttpDiskCacheCompress { get { return httpDiskCacheCompress; } set { httpDiskCacheCompress = value; } }
        /// <summary>
        /// Getter-only with a default of false. Only an override in a derived provider can mark the
        /// cached specification as public data.
        /// </summary>
        protected virtual bool SwaggerSpecificationHttpDiskCacheIsPublicData { get; } = false;

        /// <summary>
        /// Decides whether the URL attribute below is shown or hidden, and is evaluated each time
        /// the attributes are built.
        /// </summary>
        protected virtual bool ShowSwaggerSpecificationUrlEntry { get; } = true;
        protected virtual bool ShowSwaggerSpecificationFileEntry { get; } = true;


        /// <summary>
        /// Gets the provider attributes of the connection to a Swagger provider.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The base attributes come first, and the Swagger-specific entries are appended to the
            // same collection.
            var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            #region swagger-specification-download-tries
            // Defaults to 5 tries and is stored in SwaggerSpecificationDownloadTries.
            result.Add(owner, executionOptions, new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "swagger-specification-download-tries",
                null,
                "{res:fenladex_pae_swagger_specification_download_tries}",
                null,
                (i, j, _sqlExecutionStep) => 5,
                (i,j,_sqlExecutionStep) => SwaggerSpecificationDownloadTries,
                (i, j, _sqlExecutionStep, value) => SwaggerSpecificationDownloadTries = value,
                true, true, true, false));
            #endregion swagger-specification-download-tries

            #region swagger-specification-http-disk-cache-max-age-sec
            // Defaults to 24 * 3600 = 86,400 seconds, which is one day of cache age.
            result.Add(owner, executionOptions, new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "swagger-specification-http-disk-cache-max-age-sec",
                null,
                "{res:fenladex_pae_swagger_specification_http_disk_cache_max_age_sec}",
                null,
                (i, j, _sqlExecutionStep) => 24 * 3600,
                (i,j,_sqlExecutionStep) => SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec,
                (i, j, _sqlExecutionStep, value) => SwaggerSpecificationRetrieveFromHttpDiskCacheMaxAgeSec = value,
                true, true, true, false));
            #endregion swagger-specification-http-disk-cache-max-age-sec

            #region swagger-specification-url
            // Several URLs are held in one attribute value. The getter joins the sources' URLs
            // with ';' and the setter splits on ';'. Header values are passed as null when the URL
            // is set this way.
            result.Add(owner, executionOptions, new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "swagger-specification-url",
                "{res:fenladex_swagger_specification_url}",
                "{res:fenladex_pae_swagger_specification_url}",
                null,
                (i, j, _sqlExecutionStep) => null,
                GetSwaggerSpecificationUrlForUserInput,
                (i, j, _sqlExecutionStep, value) => SetSwaggerSpecificationUrlForUserInput(i, j, value, null),
                true,
                true,
                true,
                true,
                valueDisplaySecurityLevel: ShowSwaggerSpecificationUrlEntry
                                            ? ProviderAttributeValueDisplaySecurityLevel.Show
                                            : ProviderAttributeValueDisplaySecurityLevel.Hide,
                alternativeCodes: new string[0],
                displayOrder: 20,
                category: ProviderAttributeCategories.Advanced
                ));
            #endregion swagger-specification-url

            #region swagger-specification-file
            // This attribute is marked with the File value kind and uses display order 25, which
            // places it directly after the URL entry. Its visibility comes from
            // ShowSwaggerSpecificationFileEntry.
            result.Add(owner, executionOptions, new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "swagger-specification-file",
                "{res:fenladex_swagger_specification_file}",
                "{res:fenladex_pae_swagger_specification_file}",
                null,
                (i, j, _sqlExecutionStep) => null,
                GetSwaggerSpecificationFile,
                (i, j, _sqlExecutionStep, value) => SetSwaggerSpecificationFile(i, j, value),
                true,
                true,
                true,
                true,
                valueDisplaySecurityLevel: ShowSwaggerSpecificationFileEntry
                                            ? ProviderAttributeValueDisplaySecurityLevel.Show
                                            : ProviderAttributeValueDisplaySecurityLevel.Hide,
                alternativeCodes: new string[0],
                displayOrder: 25,
                category: ProviderAttributeCategories.Advanced,
                valueKind: ProviderAttributeValueKind.File
                ));
            #endregion swagger-specification-file

            #region ignore-values-unknown-path
            // Defaults to true. It reads and writes IgnoreValuesUnknownPath directly.
            result.Add(owner, executionOptions, new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "ignore-values-unknown-path",
                "{res:fenladex_swagger_ign_outside_path}",
                "{res:fenladex_pae_ignore_values_unknown_path}",
                null,
                (i, j, _sqlExecutionStep) => true,
                (i,j,_sqlExecutionStep) => IgnoreValuesUnknownPath,
                (i, j, _sqlExecutionStep, value) => IgnoreValuesUnknownPath = value,
                true, true, true, true,
                valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                alternativeCodes: new string[0],
                displayOrder: 30,
                category: ProviderAttributeCategories.Advanced));
            #endregion ignore-values-unknown-path

            #region ignore-unknown-path-type
            // Defaults to true. It reads and writes IgnoreUnknownPathType directly.
            result.Add(owner, executionOptions, new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "ignore-unknown-path-type",
                "{res:fenladex_swagger_ign_unknown_path}",
                "{res:fenladex_pae_ignore_unknown_path_type}",
                null,
                (i, j, _sqlExecutionStep) => true,
                (i,j,_sqlExecutionStep) => IgnoreUnknownPathType,
                (i, j, _sqlExecutionStep, value) => IgnoreUnknownPathType = value,
                true, true, true, true,
                valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                alternativeCodes: new string[0],
                displayOrder: 40,
                category: ProviderAttributeCategories.Advanced));
            #endregion ignore-unknown-path-type

            #region maximum-discovered-column-count
            // Defaults to 250 columns and is set through SetMaximumDiscoveredColumnCount, not by
            // direct assignment. The code "maximum-discovered-column-count" is listed as an
            // alternative code for this same attribute.
            result.Add(owner, executionOptions, new ProviderAttribute<int>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "max-discovered-column-count",
                "{res:fenladex_swagger_max_disc_cols}",
                "{res:fenladex_pae_maximum_discovered_column_count}",
                null,
                (i, j, _sqlExecutionStep) => 250,
                (i,j,_sqlExecutionStep) => MaximumDiscoveredColumnCount,
                (i, j, _sqlExecutionStep, value) => SetMaximumDiscoveredColumnCount(i, j, value),
                true, true, true, true,
                valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                displayOrder: 50,
                alternativeCodes: new string[] { "maximum-discovered-column-count" },
                category: ProviderAttributeCategories.Advanced));
            #endregion maximum-discovered-column-count

            #region swagger-specification-mode-on-duplicate-rows
            // The default lambda is null here, unlike the other entries, and an extra explanation
            // resource fills the fourth text argument.
            result.Add(owner, executionOptions, new ProviderAttribute<string>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "duplicate-row-mode",
                "{res:fenladex_swagger_behaviour_dup_rows}",
                "{res:fenladex_pae_duplicate_row_mode_desc}",
                "{res:fenladex_pae_fail_on_duplicate_rows_explanation}.",
                null,
                GetDuplicateRowMode,
                (i, j, _sqlExecutionStep, value) => SetDuplicateRowMode(i, j, value),
                true, true, true, true,
                valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                alternativeCodes: new string[0],
                displayOrder: 60,
                category: ProviderAttributeCategories.Advanced));
            #endregion swagger-specification-mode-on-duplicate-rows

            #region swagger-specification-use-fallback-when-available
            // Defaults to true. Unlike the other Swagger entries, its first flag is false.
            result.Add(owner, executionOptions, new ProviderAttribute<bool>(
                owner,
                executionOptions,
                sqlExecutionStep,
                typeof(SwaggerHttpProvider),
                "swagger-specification-allow-fallback",
                "{res:fenladex_swagger_specification_allow_fallback}",
                "{res:fenladex_pae_swagger_specification_allow_fallback}",
                null,
                (i, j, _sqlExecutionStep) => true,
                GetSwaggerSpecificationAllowsFallback,
                (i, j, _sqlExecutionStep, value) => SetSwaggerSpecificationAllowsFallback(i, j, value),
                false, true, true, true,
                valueDisplaySecurityLevel: ProviderAttributeValueDisplaySecurityLevel.Show,
                displayOrder: 70,
                category: ProviderAttributeCategories.Advanced));
            #endregion swagger-specification-use-fallback-when-available

            // The collection holds the base attributes followed by the Swagger entries, each
            // carrying its own display order.
            return result;
        }


        /// <summary>
        /// Rebuilds the user-facing URL text from the configured sources. It passes the connection
        /// attributes, or null when there is no data container, together with false. The URLs are
        /// then joined with ';', so sources "a" and "b" give "a;b".
        /// </summary>
        private string GetSwaggerSpecificationUrlForUserInput(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            ) {
            SwaggerSources
                urls = GetSwaggerSpecificationUrls(owner, executionOptions, sqlExecutionStep, this.DataContainer?.GetConnectionAttributes(owner, executionOptions, true, out bool found),false);

            return StringifyFormat.JoinNull(";", urls?.Select(i => i.SpecificationUrl));
        }

        /// <summary>
        /// This is the inverse of the getter: "a;b" becomes ["a", "b"] and a null value passes null
        /// through. With default splitting, "a;;b" yields three entries, the middle one empty.
        /// </summary>
        private void SetSwaggerSpecificationUrlForUserInput(GlobalState owner, ExecutionOptions executionOptions, string value, Dictionary<string,object> headerValues) {
            SetSwaggerSpecificationUrls(owner, executionOptions, value?.Split(';'), headerValues);
        }
    }
}
