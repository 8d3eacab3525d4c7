/*
 * Turns JSON payloads into result rows for a provider whose tables come from OpenAPI/Swagger
 * descriptions, and adds context to exceptions when that fails. DeserializeJson parses a raw
 * payload with the shared serializer. It turns reader failures into translated errors that quote
 * the text around the failure point, and it evicts the matching HTTP memory cache entry.
 * ReadDataFromJsonToken then walks a parsed token through ParameterTreeBuilder, fills
 * pseudo-columns for each row either serially or in parallel, and appends the rows to the caller's
 * list. A dictionary created per call is filled by the extractor and handed to the unmapped-value
 * logging after every row is processed. The protected virtual hooks for field extraction, cleaning
 * and path ignoring have neutral defaults and are reachable through the explicit
 * IJsonConsumingProvider and ISwaggerProvider implementations at the end.
 */
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.Swagger.File
{
    /// <summary>
    /// Abstract provider for connecting to files with information described with an OpenAPI/Swagger specification.
    ///
    /// CSV files and URL's are two examples.
    /// </summary>
    public abstract partial class SwaggerFileProvider : TextProviderFromFileBase, ISwaggerProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Converts the <code>token</code>s to rows and reports soft/hard <code>status</code> values and messages.
        /// Could throw exceptions on unexpected or invalid data.
        /// </summary>
        protected (bool, string?)
            ReadDataFromJsonToken(
                GlobalState                          owner,
                ExecutionOptions                     executionOptions,
                SqlExecutionStep                     sqlExecutionStep,
                JToken?                              token,
                ExecutionStatistics                  executionStatistics,
                string?                              basePath,
                List<JsonWalkInfo>                   allFieldTypes,
                List<NamedArray>                     rows,
                ObjectDefinition?                    objectDefinition,
                JsonDatabaseColumnDefinitionCollection fields,
                QueryObject?                         queryObject,
                ParameterList?                       parameters,
                ref long                             rowsRetrieved,
                AdditionalResultInformation?         additionalResultInformation,
                string?                              url,
                string                               partitionCode,
                HashSet<string> ?                    selectFields,
                string?                              fullQualifiedNameOverrule,
                NamedArrayPool?                      namedArrayPool,
                bool                                 rowWithoutValuesAllowed = false)
        {
            // Both the parallel and the serial path run inside this try, so any failure leaves
            // with the base path, row count, URL and partition code attached before it is rethrown
            // unchanged.
            try
            {
                // A null token adds no rows and leaves rowsRetrieved as it was, yet still yields
                // the (false, null) result, so the return value does not tell an absent payload
                // from an empty one.
                if (token != null)
                {
                    // The extractor fills this dictionary while walking the token, and
                    // LogUnmappedJsonValues reads it after the rows are done. It is created once
                    // per call, so entries from one payload never mix with another's.
                    var fieldsToDefaultToNull = new Dictionary<string, List<object?>>();

                    // The parallel branch runs only when the configured degree exceeds 1. A value
                    // of 1 or less falls through to the plain foreach below, which appends rows in
                    // the extractor's order and needs no locking.
                    if (GetMaxParallelFillPseudoColumns(owner, executionOptions) > 1)
                    {
                        // Private lock object that guards the caller's rows list, because
                        // List<T>.Add is not safe when several workers append at once.
                        object rowLock = new ();

                        try
                        {
                            // Taken from the execution options so that cancelling the query also
                            // stops the parallel pseudo-column fill.
                            var cancellationToken
                                = executionOptions.CancellationToken;

                            // The degree is read again through the same method with the same
                            // arguments, so the threshold test above and the limit here come from
                            // one setting.
                            var parallelOptions
                                = new ParallelOptions
                                  {
                                      MaxDegreeOfParallelism = GetMaxParallelFillPseudoColumns(owner, executionOptions),
                                      CancellationToken      = cancellationToken
                                  };

                            // Extraction itself is a single enumerable produced here. Only the
                            // per-row callback, which fills pseudo-columns and appends, is spread
                            // over workers, and worker failures are caught below as one
                            // AggregateException.
                            ParallelUtility.ForEachWithAggregatedExceptions(
                                owner,
                                executionOptions,
                                ParameterTreeBuilder.ExtractRowFromJsonData(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep, this, 
                                    objectDefinition, 
                                    queryObject, 
                                    parameters, 
                                    basePath,
                                    allFieldTypes,
                                    token,
                                    partitionCode, 
                                    url, 
                                    fullQualifiedNameOverrule, 
                                    GetJsonCheckRules(owner, executionOptions),
                                    fieldsToDefaultToNull,    // modified.
                                    namedArrayPool,
                                    rowWithoutValuesAllowed),
                                parallelOptions,
                                (r, _, _) =>
                                {
                                    // Item1 of each pair is the row and Item2 is the sub-token it
                                    // came from, matching the (row, subtoken) order used in the
                                    // serial loop.
                                    ParameterTreeBuilder.FillInPseudoColumnsDuringProcess(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        objectDefinition,
                                        r.Item2,
                                        r.Item1,
                                        fields,
                                        additionalResultInformation,
                                        selectFields,
                                        fullQualifiedNameOverrule);

                                    // Only the append is locked. The pseudo-column fill above runs
                                    // outside the lock, so workers overlap on the per-row
                                    // processing.
                                    lock (rowLock)
                                    {
                                        rows.Add(r.Item1);
                                    }
                                });
                        }
                        catch (AggregateException ae)
                        {
                            // Reduces the aggregate to a single exception and rethrows it through
                            // ExceptionDispatchInfo, which keeps that exception's original stack
                            // trace instead of starting a new one here.
                            ExceptionDispatchInfo.Capture (ErrorConstants.SimplifyAggregateException(owner, executionOptions, ae)).Throw();
                        }

                        // The counter is updated once, after all workers finish, from the list's
                        // count rather than per row inside the callback, where it would need its
                        // own synchronisation.
                        rowsRetrieved += rows.Count;
                    }
                    else
                    {
                        // Serial path: each row is extracted, completed and appended in the order
                        // the extractor yields it.
                        foreach (var (row, subtoken) in
                                 ParameterTreeBuilder.ExtractRowFromJsonData(
                                     owner,
                                     executionOptions,
                                     sqlExecutionStep, this, 
                                     objectDefinition, 
                                     queryObject, 
                                     parameters, 
                                     basePath, 
                                     allFieldTypes,
                                     token, 
                                     partitionCode, 
                                     url, 
                                     fullQualifiedNameOverrule, 
                                     GetJsonCheckRules(owner, executionOptions),
                                     fieldsToDefaultToNull,
                                     namedArrayPool,
                                     rowWithoutValuesAllowed))
                        {
                            // Pseudo-columns are filled before the row is added, so a row enters
                            // the list only after its pseudo-columns have been filled.
                            ParameterTreeBuilder.FillInPseudoColumnsDuringProcess(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                objectDefinition,
                                subtoken,
                                row,
                                fields,
                                additionalResultInformation,
                                selectFields,
                                fullQualifiedNameOverrule);

                            rows.Add(row);
                            // Incremented per row, so if a later row throws, the count attached to
                            // the exception includes the rows already added.
                            ++rowsRetrieved;
                        }
                    }

                    // Runs only after every row has been processed, because the dictionary is
                    // complete only then. The builder decides whether anything is written.
                    ParameterTreeBuilder.LogUnmappedJsonValues(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        this,
                        objectDefinition,
                        partitionCode,
                        url,
                        fullQualifiedNameOverrule,
                        fieldsToDefaultToNull);
                }

                // The success result is always false with no message. Failures are reported only
                // through exceptions.
                return (false, null);
            }
            catch (Exception ex)
            {
                // Context is attached under fixed keys with AddOrKeepUntyped, and the bare throw
                // below keeps the original exception type and stack.
                ex.Data.AddOrKeepUntyped (                       owner, executionOptions, "draritix-swagger-read-data-from-json-token-base-path",    basePath                 );
                ex.Data.AddOrKeepUntyped (                       owner, executionOptions, "draritix-swagger-read-json-rows-retrieved",              rowsRetrieved            );
                ex.Data.AddOrKeepUntyped (                       owner, executionOptions, "draritix-swagger-read-json-url",                         url                      );
                ex.Data.AddOrKeepUntyped (                       owner, executionOptions, "draritix-swagger-read-json-partition-code",               partitionCode            );

                throw;
            }
        }

        /// <summary>
        /// Specifies whether date-time values should be interpreted as a DateTime object or a DateTimeOffset object when deserializing JSON. See <see cref="DateParseHandling">DateParseHandling documentation</see> for the options to use.  Set to DateParseHandling.None if date-time parsing should be skipped; DateTime by default.
        /// </summary>
        protected virtual DateParseHandling JsonDateParseHandling => DateParseHandling.DateTime;

        /// <summary>
        /// Parses a JSON string into T with the shared jsonSerializer, timing the parse and turning
        /// reader failures into translated DraritixSqlException instances. Null or empty input
        /// returns default(T) without touching the serializer. Any failure removes the entry under
        /// httpMemoryCacheKey from the HTTP memory cache and attaches the key, a shortened start of
        /// the payload and its length to the exception.
        /// </summary>
        protected T?
            DeserializeJson<T>(
                GlobalState                          owner,
                ExecutionOptions                     executionOptions,
                SqlExecutionStep                     sqlExecutionStep,
                string?                              httpMemoryCacheKey,
                [StringSyntax("Json")]      string?  json,
                [StringSyntax("Uri")]       string?  url,
                ObjectDefinition?                    objectDefinition,
                QueryObject?                         queryObject,
                string?                              partitionCode,
                ParameterList?                       parameters)
        {
            // Null or empty payloads return at once: null for reference types, the default for
            // value types. No timing, warning or cache eviction happens.
            if (string.IsNullOrEmpty(json))
            {
                return default (T?);
            }
            
            try
            {
                // The using declaration disposes the reader even when deserialization throws into
                // the catch blocks below.
                using var jsonTextReader
                    = new JsonTextReader (new StringReader (json));

                // Set per reader so that a derived provider changes date handling by overriding
                // JsonDateParseHandling. With None, date-like strings stay strings.
                jsonTextReader.DateParseHandling
                    = JsonDateParseHandling;

                // Starts the timing window, which covers only the Deserialize call. A failed parse
                // never reaches the slow-parse warning.
                var startTimeUtc 
                    = DateTime.UtcNow;

                T? returnMe;

                try
                {
                    returnMe
                        = jsonSerializer.Deserialize<T?> (jsonTextReader);
                }
                catch (JsonReaderException jrl)
                {
                    // Looks for "<html" only near the start. The count passed is the smaller of 64
                    // and the length minus five, never below zero, so for a 1,000-character
                    // payload only the first 64 positions are examined. A hit means the response
                    // is an HTML page rather than JSON.
                    var isJsonHtml
                        = json.IndexOf("<html", 0, Math.Max(0, Math.Min(64, json.Length - "<html".Length)),
                                       StringComparison.OrdinalIgnoreCase);

                    if (isJsonHtml != -1)
                    {
                        // HTML responses get their own code, translated message and hint, with the
                        // reader exception kept as the inner exception.
                        throw new DraritixSqlException (owner, executionOptions, "itgensgr280",
                                                         Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_oda447_user_message"),
                                                         Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_oda447_hint"),
                                                         innerException: jrl);
                    }

                    // The helper returns two excerpts around the failure point. If it returns
                    // false, the original reader exception is rethrown untouched.
                    if (!IsParseErrorWhereObjectNotProperlyClosed(owner, executionOptions, json, jrl, out var processedUntil, out var lastJsonBit))
                    {
                        throw;
                    }

                    var latestDeserTime
                        = DateTime.UtcNow;

                    // Carries the excerpt that starts up to 100 characters before the failure
                    // offset, so the message shows the JSON around where parsing stopped.
                    Exception hintX
                        = new DraritixSqlException(owner, executionOptions, "itgensgr263", lastJsonBit);

                    if (hintX != null && !ReferenceEquals(hintX, jrl))
                    {
                        throw hintX;
                    }

                    throw new DraritixSqlException (owner, executionOptions, "itgensgr281",
                                                     StringifyFormat.FormatSafe(Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_oda506_user_message_par2"),
                                                                   httpMemoryCacheKey,
                                                                   processedUntil),
                                                     innerException: jrl);
                }

                var latestTime
                    = DateTime.UtcNow;

                // Elapsed wall-clock milliseconds between the two UtcNow readings, taken from the
                // system clock rather than a stopwatch.
                var duration
                    = (latestTime - startTimeUtc).TotalMilliseconds;

                var jsonPayloadLength
                    = json == null
                          ? 0
                          : json.Length;

                // The duration is passed together with the payload length, so the slow-parse check
                // can relate time to size.
                TraceWarningWhenDeserializationSlow(owner, executionOptions, duration, jsonPayloadLength);

                return returnMe;
            }
            catch (Exception ex)
            {
                // Evicts the cached HTTP response under this key, so a later request under the
                // same key no longer finds the payload that just failed. The key is also recorded
                // on the exception.
                if (!string.IsNullOrEmpty(httpMemoryCacheKey))
                {
                    HttpFetchAndCacheStatistics.HttpMemoryResponseCache.TryRemove(httpMemoryCacheKey, out _);

                    ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-deserialize-cache-key", httpMemoryCacheKey);
                }

                // The payload start is cut by CutOutWithEllipsis with a limit of 1024, which keeps
                // the exception data bounded for large responses. The full length is recorded
                // separately.
                ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-deserialize-payload-start", json == null ? null : json.CutOutWithEllipsis (1024));
                ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-deserialize-payload-size" , json == null ? 0 : json.Length);

                throw;
            }
        }

        /// <summary>
        /// Computes two excerpts of the JSON around the point where the reader failed, using the
        /// exception's line number and position. It returns true whenever both substrings can be
        /// taken. A failure while locating or cutting is rethrown with the failure position and the
        /// whole JSON attached.
        /// </summary>
        private bool IsParseErrorWhereObjectNotProperlyClosed(GlobalState                     owner,
                                                              ExecutionOptions                executionOptions,
                                                              [StringSyntax("Json")]
                                                              string                          json, 
                                                              JsonReaderException             jsonReaderException,
                                                              [StringSyntax("Json")]
                                                              out string                      processedUntil,
                                                              [StringSyntax("Json")]
                                                              out string                      lastJsonBit)
        {
            try
            {
                // Converts the reader's line number and line position into a character offset,
                // which serves as the start index for both excerpts.
                var offset
                    = global::Discretion.JsonPathLocator.GetOffset (json, jsonReaderException.LineNumber, jsonReaderException.LinePosition);

                var endPart
                    = offset;

                // Forward excerpt: at most 400 characters from the offset, clipped at the end of
                // the text. For an offset of 250 in a 1,000-character payload it covers characters
                // 250 to 649.
                var untilEndLength
                    = Math.Min (400, json.Length - offset);

                processedUntil
                    = json.Substring (endPart, untilEndLength);

                // The backward excerpt starts 100 characters earlier, not below 0, and spans at
                // most 500 characters. With offset 250 that is 150 to 649, so both excerpts end at
                // the same place. Near the end, offset 950 gives 950 to 999 forward and 850 to 999
                // backward.
                var startPart
                    = Math.Max (offset - 100, 0);

                var untilStartLength
                    = Math.Min (500, json.Length - startPart);

                lastJsonBit
                    = json.Substring (startPart, untilStartLength);

                return true;
            }
            catch (Exception ex)
            {
                // Records the failure position and the full payload when locating or cutting the
                // excerpts itself fails.
                ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-faulting-start-pos", jsonReaderException.LinePosition);
                ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-odata-faulting-json", json);

                throw;
            }
        }

        /// <summary>
        /// Extends the base exception enrichment with details of the Swagger specification in use,
        /// as returned by the cached-only specification lookup.
        /// </summary>
        protected override void AddProviderPropertiesToException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExecutionStatistics executionStatistics, Exception? ex)
        {
            // Base properties are added first, so the shared keys are present even when there is
            // no data container or specification.
            base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

            if (DataContainer != null)
            {
                // Connection attributes are requested with true, and the out value is discarded. A
                // null result skips all specification keys.
                var swaggerSpecifications
                    = GetSwaggerSpecificationCachedOnly(
                        owner, executionOptions, sqlExecutionStep,
                        DataContainer.GetConnectionAttributes (owner, executionOptions, true, out var _));

                if (swaggerSpecifications != null)
                {
                    // Takes one path per specification. Two specifications yield both paths joined
                    // by a comma.
                    var specificationFilePath
                        = swaggerSpecifications?.Select (i =>  i.Path);

                    var specificationFilePathAsString
                        = StringifyFormat.JoinNull (",", specificationFilePath);

                    // ex is dereferenced with the null-forgiving operator, so this branch requires
                    // a non-null exception.
                    ex!.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-swagger-spec-file-path", specificationFilePathAsString);

                    // Per-specification details are added only when exactly one specification
                    // exists, since each key below holds a single value.
                    if (swaggerSpecifications != null
                        && swaggerSpecifications.Length == 1)
                    {
                        var swaggerSpecification
                            = swaggerSpecifications[0];

                        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-swagger-spec-disk-cache-used",        swaggerSpecification.SwaggerSpecificationRetrievedFromDiskCache);
                        // The download date is written as a 17-digit stamp, year through
                        // milliseconds with no separators, or null when there is no date.
                        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-swagger-spec-download-date-utc",      swaggerSpecification.SwaggerSpecificationDownloadDateUtc?.ToString("yyyyMMddHHmmssfff"));
                        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-swagger-spec-uncleaned-size",          swaggerSpecification.SwaggerSpecificationUncleanedSize);
                        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-swagger-spec-uncleaned-md5",           swaggerSpecification.SwaggerSpecificationUncleanedMD5);
                        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-swagger-spec-cleaned-size",            swaggerSpecification.SwaggerSpecificationCleanedSize);
                        ex.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-swagger-spec-cleaned-md5",             swaggerSpecification.SwaggerSpecificationCleanedMD5);
                    }
                }

           }
        }

        /// <summary>
        /// Newtonsoft overload. It delegates to ParameterTreeBuilder and passes this provider
        /// along. It is virtual so a derived provider can intercept the conversion of single
        /// fields.
        /// </summary>
        protected virtual object?
            ExtractAndConvertField(
                GlobalState                          owner,
                ExecutionOptions                     executionOptions,
                SqlExecutionStep                     sqlExecutionStep,
                ObjectDefinition?                    objectDefinition,
                QueryObject?                         queryObject,
                ParameterList?                       parameters,
                JsonWalkInfo                         fieldType,
                JToken                               token,
                string                               partitionCode,
                bool                                 providerCanCleanSpecific,
                string?                              callSafeNameOverrule)
        {
            return ParameterTreeBuilder.ExtractAndConvertField (owner, executionOptions, sqlExecutionStep, this, objectDefinition, queryObject, parameters, fieldType, token, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
        }

        /// <summary>
        /// System.Text.Json overload. It takes the same parameters with a JsonNode and delegates to
        /// JsonFieldConversion instead of ParameterTreeBuilder.
        /// </summary>
        protected virtual object?
            ExtractAndConvertField(
                GlobalState                          owner,
                ExecutionOptions                     executionOptions,
                SqlExecutionStep                     sqlExecutionStep,
                ObjectDefinition?                    objectDefinition,
                QueryObject?                         queryObject,
                ParameterList?                       parameters,
                JsonWalkInfo                         fieldType,
                System.Text.Json.Nodes.JsonNode      node,
                string                               partitionCode,
                bool                                 providerCanCleanSpecific,
                string?                              callSafeNameOverrule)
        {
            return JsonFieldConversion.ExtractAndConvertField (owner, executionOptions, sqlExecutionStep, this, objectDefinition, queryObject, parameters, fieldType, node, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
        }

        /// <summary>
        /// Report in the output warnings about values in the JSON that could
        /// not be mapped to the metadata; mostly used for providing additional
        /// columns to enhance the information model against changes in the JSON.
        ///
        /// Disabled per default to prevent poluting the results.
        /// </summary>
        public virtual bool ReportUnmappedJsonValues
        {
            // Reads and writes a backing field. The property is virtual, so a derived provider can
            // return a fixed value instead.
            get => reportUnmappedJsonValues;
            set => reportUnmappedJsonValues = value;
        }
        /// <summary>
        /// Both System.Text.Json flags default to false. Derived providers override them to return
        /// true.
        /// </summary>
        public virtual bool UseSystemTextJson
        {
            get { return false; }
        }
        public virtual bool UseJsonDocument
        {
            get { return false; }
        }

        /// <summary>
        /// If <code>name</code> is part of <code>jsonPath</code>, then the content of that
        /// JSON object is copied to the upper JSON level and it is not explicitly
        /// defined by the parameter to ignore the call.
        ///
        /// This could/would be overruled by overriding this method.
        /// </summary>
        protected virtual bool IsJsonPathIgnoredForFields(GlobalState owner,
                                                          ExecutionOptions executionOptions,
                                                          SqlExecutionStep sqlExecutionStep,
                                                          ObjectDefinition? objectDefinition,
                                                          string? callSafeNameOverrule,
                                                          string jsonPath)
        {
            // By default no JSON path is ignored for fields.
            return false;
        }
        
        /// <summary>
        /// Returns false by default, so a provider that does not override it reports no
        /// provider-specific cleaning.
        /// </summary>
        protected virtual bool
            CanCleanFieldValueProviderSpecific(GlobalState                          owner,
                                               ExecutionOptions                     executionOptions, 
                                               SqlExecutionStep                     sqlExecutionStep, 
                                               ObjectDefinition?                    objectDefinition,
                                               string?                              fullQualifiedNameOverrule)
        {
            return false;
        }

        /// <summary>
        /// Returns the value unchanged by default. NotNullIfNotNull tells the compiler that a
        /// non-null input yields a non-null result, and overrides must keep that promise.
        /// </summary>
        [return: NotNullIfNotNull("value")]
        protected virtual object?
            CleanFieldValueProviderSpecific(GlobalState                          owner, 
                                            ExecutionOptions                     executionOptions, 
                                            SqlExecutionStep                     sqlExecutionStep, 
                                            JsonWalkInfo                         fieldType,
                                            object?                              value, 
                                            ObjectDefinition?                    objectDefinition,
                                            string?                              fullQualifiedNameOverrule)
        {
            return value;
        }

        /// <summary>
        /// Cleans a value to prepare it for storage, e.g. strips leading and trailing spaces.
        /// </summary>
        /// <param name="owner">Handle to the global state owner.</param>
        /// <param name="executionOptions">Execution environment.</param>
        /// <param name="fieldType">The type of the field (Date, String or Integer).</param>
        /// <param name="value">Local value to verify.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [return:NotNullIfNotNull("value")]
        protected object?
            CleanFieldValue(GlobalState                          owner, 
                            ExecutionOptions                     executionOptions, 
                            JsonWalkInfo                         fieldType,
                            object?                              value)
        {
            // Strings are trimmed twice, first of whitespace and then of NUL characters. For
            // example, "  abc\0\0 " becomes "abc\0\0" and then "abc".
            if (value is string stringValue)
            {
                stringValue
                    = stringValue.Trim ();

                stringValue
                    = stringValue.Trim ('\0');

                value
                    = stringValue;
            }
            else if (value is DateTime dateTimeValue)
            {
                // DateTime.MinValue becomes null only when the field's Nullable flag is true. When
                // the flag is false or unset, the value stays, and CheckFieldValue rejects it.
                if (dateTimeValue == DateTime.MinValue)
                {
                    if (fieldType.Nullable == true)
                    {
                        value
                            = null;
                    }
                }
            }
            
            // Values of other types, such as numbers and GUIDs, pass through unchanged.
            return value;
        }

        /// <summary>
        /// Rejects placeholder values. A default DateTime or an empty Guid throws a translated
        /// DraritixSqlException that names the field, the object's qualified name and the nullable
        /// flag. Null and every other type pass without a check.
        /// </summary>
        protected void
            CheckFieldValue(GlobalState                          owner,
                            ExecutionOptions                     executionOptions, 
                            SqlExecutionStep                     sqlExecutionStep, 
                            JsonWalkInfo                         fieldType,
                            object?                              value,
                            ObjectDefinition?                    objectDefinition)
        {
            if (value != null)
            {
                if (value is DateTime dateTimeValue)
                {
                    // default(DateTime) equals DateTime.MinValue, which is the same value
                    // CleanFieldValue turns into null for nullable fields, so an already cleaned
                    // nullable field passes here as null.
                    if (dateTimeValue == default (DateTime))
                    {
                        throw new DraritixSqlException (owner, executionOptions, "itgenodr044",
                                                         StringifyFormat.FormatSafe(Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_odr027_user_message_par3"),
                                                                       fieldType.Name,
                                                                       objectDefinition?.GetFullQualifiedName (owner, executionOptions, sqlExecutionStep),
                                                                       fieldType.Nullable),
                                                         Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_odr027_hint"));
                    }
                }
                else if (value is Guid guidValue)
                {
                    // Guid.Empty has its own error code and translation keys, separate from the
                    // date case.
                    if (guidValue == default (Guid))
                    {
                        throw new DraritixSqlException (owner, executionOptions, "itgenodr045",
                                                         StringifyFormat.FormatSafe(Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_odr028_user_message_par3"),
                                                                       fieldType.Name,
                                                                       objectDefinition?.GetFullQualifiedName (owner, executionOptions, sqlExecutionStep),
                                                                       fieldType.Nullable),
                                                         Translations.GetTranslationOfKey (owner, executionOptions, "fenladex_sql_odr028_hint"));
                    }
                }
            }
        }

        /// <summary>
        /// These explicit implementations forward to the protected members, so code that holds this
        /// provider through IJsonConsumingProvider can reach the hooks, which stay protected on the
        /// class itself.
        /// </summary>
        bool IJsonConsumingProvider.                        UseNewJsonPathSyntax                                                  => UseNewJsonPathSyntax;
        DateTime?                                           IJsonConsumingProvider.ConvertUnixEpochToDateTime                     (GlobalState owner, ExecutionOptions executionOptions, long? unixEpochInSeconds)                                                      => ConvertUnixEpochToDateTime                    (owner, executionOptions, unixEpochInSeconds);
        DateTime?                                           IJsonConsumingProvider.ConvertUnixEpochMilliToDateTime                (GlobalState owner, ExecutionOptions executionOptions, long? unixEpochInMilliSeconds)                                                 => ConvertUnixEpochMilliToDateTime               (owner, executionOptions, unixEpochInMilliSeconds);
        bool                                                IJsonConsumingProvider.CanCleanFieldValueProviderSpecific             (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition? objectDefinition, string? fullQualifiedNameOverrule) => CanCleanFieldValueProviderSpecific            (owner, executionOptions, sqlExecutionStep, objectDefinition, fullQualifiedNameOverrule);
        object?                                             IJsonConsumingProvider.CleanFieldValue                                (GlobalState owner, ExecutionOptions executionOptions, JsonWalkInfo fieldType, object? value)                                          => CleanFieldValue                               (owner, executionOptions, fieldType, value);
        object?                                             IJsonConsumingProvider.CleanFieldValueProviderSpecific                (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonWalkInfo fieldType, object? value, ObjectDefinition? objectDefinition, string? fullQualifiedNameOverrule) => CleanFieldValueProviderSpecific               (owner, executionOptions, sqlExecutionStep, fieldType, value, objectDefinition, fullQualifiedNameOverrule);
        void                                                IJsonConsumingProvider.CheckFieldValue                                (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonWalkInfo fieldType, object? value, ObjectDefinition? objectDefinition)                          => CheckFieldValue                               (owner, executionOptions, sqlExecutionStep, fieldType, value, objectDefinition);
        object?                                             IJsonConsumingProvider.ExtractAndConvertField                         (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,  ObjectDefinition? objectDefinition, QueryObject? queryObject, ParameterList? parameters, JsonWalkInfo fieldType, JToken token, string partitionCode, bool providerCanCleanSpecific, string? callSafeNameOverrule) => ExtractAndConvertField                            (owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, fieldType, token, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
        object?                                             IJsonConsumingProvider.ExtractAndConvertField                         (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,  ObjectDefinition? objectDefinition, QueryObject? queryObject, ParameterList? parameters, JsonWalkInfo fieldType, System.Text.Json.Nodes.JsonNode node, string partitionCode, bool providerCanCleanSpecific, string? callSafeNameOverrule) => ExtractAndConvertField                            (owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, fieldType, node, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
        bool                                                IJsonConsumingProvider.IsJsonPathIgnoredForFields                     (GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition? objectDefinition, string? callSafeNameOverrule, string jsonPath) => IsJsonPathIgnoredForFields                    (owner, executionOptions, sqlExecutionStep, objectDefinition, callSafeNameOverrule, jsonPath);

        /// <summary>
        /// Swagger settings are exposed to interface callers by forwarding to the class's own
        /// members.
        /// </summary>
        string ISwaggerProvider.MainCatalog => MainCatalog;
        string ISwaggerProvider.ShortNameResourceLower => ShortNameResourceLower;
        bool ISwaggerProvider.AddParentFieldsOnNestedTables => AddParentFieldsOnNestedTables;
        int ISwaggerProvider.PartitionCodeMaximumLength => PartitionCodeMaximumLength;
        string ISwaggerProvider.PartitionNameColumnName => PartitionNameColumnName;
        int ISwaggerProvider.PartitionNameMaximumLength => PartitionNameMaximumLength;
        int ISwaggerProvider.SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError => SwaggerMaxmimumNumberEntitiesIgnoredDueToSpecificationError;
        int ISwaggerProvider.SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError => SwaggerMaxmimumNumberOperationsIgnoredDueToSpecificationError;
        bool ISwaggerProvider.AddPackageFunctionForTableFunctionDmlActions => AddPackageFunctionForTableFunctionDmlActions;
        string[] ISwaggerProvider.SwaggerParametersIgnoreRequired => SwaggerParametersIgnoreRequired;
        string[] ISwaggerProvider.SwaggerParametersToIgnore => SwaggerParametersToIgnore;
        string ISwaggerProvider.SwaggerBodyParameterFormat => SwaggerBodyParameterFormat;
        bool ISwaggerProvider.IgnoreUnknownPathType => IgnoreUnknownPathType;
        int ISwaggerProvider.MaximumCallDepth => MaximumCallDepth;
        /// <summary>
        /// Fixed to true, independent of any setting on the provider.
        /// </summary>
        bool ISwaggerProvider.ExposeScalarArraysAsJsonText => true;
        /// <summary>
        /// Returns null for every input, whatever the row, field or result information.
        /// </summary>
        private static object? GetNoPseudoColumnValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition? objectDefinition, JsonValueRef valueRef, string fieldName, AdditionalResultInformation? additionalResultInformation, NamedArray row, JsonDatabaseColumnDefinitionCollection? fields, JsonDatabaseColumnDefinition? @field) => null;
        /// <summary>
        /// Each of the three file columns is set only when selectFields is null, meaning all
        /// columns, or when it names that column. With only the file name column selected, the path
        /// and row number are left untouched.
        /// </summary>
        private static void FillFileColumns(NamedArray row, HashSet<string>? selectFields, string? filePath, string? fileName, long rowNumber) { if (selectFields == null || selectFields.Contains (FILE_PATH_COLUMN_NAME)) { row[FILE_PATH_COLUMN_NAME] = filePath; } if (selectFields == null || selectFields.Contains (FILE_NAME_COLUMN_NAME)) { row[FILE_NAME_COLUMN_NAME] = fileName; } if (selectFields == null || selectFields.Contains (FILE_ROW_NUMBER_COLUMN_NAME)) { row[FILE_ROW_NUMBER_COLUMN_NAME] = rowNumber; } }
    }
}
