/*
 * Provides the column-definition, JSON, XML and POST helpers that an OData provider uses while
 * building object definitions and reading responses. AddFieldIfNonExisting forwards to AddField
 * only when a column name is new, and AddField checks its input, maps the EDM type, appends the
 * definition and counts successes in the shared jdn counter. PostTyped posts a request and passes
 * the text to DeserializeJson, which turns HTML or malformed payloads into mapped exceptions with
 * TryGetFaultingJsonFromException and evicts the failing entry from the HTTP memory response
 * cache. ExtractRowFromJsonData streams rows lazily, and CheckFieldValue and LoadXml validate
 * values and parse XML.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.OData;

public abstract partial class ODataProvider : HttpBasedProvider, IJsonConsumingProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Builds one column definition from an EDM type name and optional metadata, appends it at the
    /// end of the given collection and returns it. Unset nullable options get fixed defaults below,
    /// and any failure is rethrown with the field context attached.
    /// </summary>
    protected internal virtual JsonDatabaseColumnDefinition AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumnDefinitionCollection objectDefinitionFields, string fullQualifiedNameForLogging, string fieldName, string edmDataType, bool nullable, string displayControl = null, int? minLength = null, TextPadding? minLengthPadding = null, string sourcePath = null, DataFormat? format = null, string labelSingular = null, string updatePath = null, JsonGetValueDelegate getValue = null
        , bool canFilterServerSide = true
        , int? maxLength = null
        , string documentation = null
        , string example = null
        , short? precision = null
        , short? scale = null
        , string labelPlural = null
        , string labelSingularPrefix = null
        , string labelSingularPostfix = null
        , string labelPluralPrefix = null
        , string labelPluralPostfix = null
        , bool? userChangeable = null
        , bool? presenceRequiredOnUpdate = null
        , bool? influencesInsert = null
        , string sourceAdditionalInfo1 = null
        , string sourceAdditionalInfo2 = null
        , string sourceAdditionalInfo3 = null
        , string filterName = null
        , bool derivedValue = false
        , bool? canFilterServerSideLessThan = null
        , bool? canFilterServerSideLessThanOrEqual = null
        , bool? canFilterServerSideEquals = null
        , bool? canFilterServerSideNotEquals = null
        , bool? canFilterServerSideGreaterThan = null
        , bool? canFilterServerSideGreaterThanOrEqual = null
        , bool? canFilterServerSideContains = null
        , bool? canFilterServerSideAdjacentTerms = null
        , bool? canFilterServerSideAllTerms = null
        , bool? canFilterServerSideAnyTerm = null
        , bool? canScanServerSide = null
        , bool? canSortServerSide = null
        , object tag = null
    )
    {
        // The outer try covers the validation throws as well, so every failure from this method
        // carries the field context added in the catch.
        try
        {
            #region Reduce confusing debugging clutter
            // A nonzero value switches on the step-by-step trace lines guarded by this constant.
            const int dumpToTrace       = 0;
            #endregion Reduce confusing debugging clutter

            if (dumpToTrace != 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Pre-condition check on {fullQualifiedNameForLogging}.{fieldName}.", "itgenoda829");
            }

            // The inputs are checked in the order name, EDM type, collection, so the first missing
            // one decides the error code thrown.
            if (String.IsNullOrEmpty(fieldName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda830", $"The column name is not specified.");
            }

            if (String.IsNullOrEmpty(edmDataType))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda831", $"The EDM data type is missing on the field '{fieldName}'.");
            }

            if (null == objectDefinitionFields)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda832", $"Object definition missing.");
            }

            // jdn is shared by all calls on this instance and grows only after a successful add,
            // so only the first values up to 5 and then 1000, 2000 and so on are traced.
            if (jdn <= 5 || jdn % 1000 == 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Add field #{jdn:N0} ({fullQualifiedNameForLogging}.{fieldName}).", "itgenoda833");
            }

            // An empty mapping result means the EDM type is unknown, and the next check turns that
            // into a translated error that names the type and object.field.
            string dotnetDataType = EdmDataType.EdmDataTypeToDotnetDataType(edmDataType);

            if (!String.IsNullOrEmpty(edmDataType) && String.IsNullOrEmpty(dotnetDataType))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda834", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_data_type_field_par2").FormatSafe(edmDataType, "{0}.{1}".FormatSafe(fullQualifiedNameForLogging, fieldName)));
            }

            if (dumpToTrace != 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Get database data type on {fullQualifiedNameForLogging}.{fieldName}.", "itgenoda835");
            }

            // The database type comes from the same EDM type, and the field and object names are
            // passed along for that helper's own messages.
            string databaseDataType = EdmDataType.EdmDataTypeToDatabaseDataType(owner, executionOptions, edmDataType, fieldName, fullQualifiedNameForLogging);

            // The default label is a resource placeholder, e.g. field "OrderId" gives "{res:" +
            // ColumnLabelPrefix + "orderid}".
            if (string.IsNullOrEmpty(labelSingular))
            {
                labelSingular = "{res:" + ColumnLabelPrefix + fieldName.ToLower() + "}";
            }

            String computationOverrule = null;

            // The definition is created with position 0, and the real position is set just before
            // it is added; the trailing constructor arguments are fixed to false and null, with
            // tag last.
            var jsonFieldQualifiedDatatype
                = new JsonDatabaseColumnDefinition(owner, executionOptions, 0, fieldName, dotnetDataType, databaseDataType, sourcePath, updatePath, format, getValue, maxLength, documentation, example, displayControl, precision, scale, labelSingular, labelPlural, labelSingularPrefix, labelSingularPostfix, labelPluralPrefix, labelPluralPostfix, nullable, computationOverrule, canFilterServerSide, sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3, filterName, derivedValue
                    , false
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , tag
                );

            // An unset minimum length becomes 0, and an unset padding becomes right padding.
            jsonFieldQualifiedDatatype.MinimumLengthCharacters
                = minLength ?? 0;
            jsonFieldQualifiedDatatype.MinimumLengthPadding
                = minLengthPadding ?? TextPadding.Right;
            jsonFieldQualifiedDatatype.CanFilterServerSide
                = canFilterServerSide;

            // When not given, a field counts for inserts only if it has no getValue delegate: no
            // delegate gives true, a delegate gives false.
            jsonFieldQualifiedDatatype.InfluencesInsert
                = influencesInsert ?? getValue == null;

            // By default a field can be changed by users and need not be present on updates.
            jsonFieldQualifiedDatatype.UserChangeable = userChangeable ?? true;
            jsonFieldQualifiedDatatype.PresenceRequiredOnUpdate = presenceRequiredOnUpdate ?? false;

            if (dumpToTrace != 0)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Add to fields list: {fullQualifiedNameForLogging}.{fieldName}.", "itgenoda836");
            }

            try
            {
                // The position is the count before adding, which equals the zero-based index the
                // field takes, e.g. with 3 fields already present the new one gets position 3.
                jsonFieldQualifiedDatatype.Position
                    = objectDefinitionFields.Count;

                objectDefinitionFields.Add(owner, executionOptions, jsonFieldQualifiedDatatype);
            }
            catch (DraritixSystemException isex) when (isex.MessageCode == "itgendcr004")
            {
                // Only a collection failure with code itgendcr004 is wrapped into itgenoda837 with
                // the column and object names, keeping the original as inner exception; other
                // failures reach the outer catch unchanged.
                throw new DraritixSystemException(owner, executionOptions, "itgenoda837", $"Can not add column '{fieldName}' to '{fullQualifiedNameForLogging}'.", null, null, null, isex);
            }

            // The counter grows only here, so failed adds do not shift the trace sampling above.
            jdn++;
            return jsonFieldQualifiedDatatype;
        }
        catch (Exception toLog)
        {
            // With replace: false a value already stored under the same key is kept, so the first
            // context attached to the exception wins.
            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-object-full-qualified-name", fullQualifiedNameForLogging, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-field-name", fieldName, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-edm-data-type", edmDataType, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-path", sourcePath, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-nullable", nullable, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-update-path", updatePath, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-label-singular", labelSingular, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-add-field-documentation", documentation, replace: false);

            // A bare throw rethrows the same exception with its stack trace and the data just
            // added.
            throw;
        }
    }

    /// <summary>
    /// Adds the field only when the object has no column of that name yet, forwarding every
    /// argument unchanged. An existing column is left exactly as it is, and nothing is returned
    /// either way.
    /// </summary>
    protected void AddFieldIfNonExisting(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string fieldName, string edmDataType, bool nullable, string displayControl = null, int? minLength = null, TextPadding? minLengthPadding = null, string sourcePath = null, DataFormat? format = null, string labelSingular = null, string updatePath = null, JsonGetValueDelegate getValue = null
        , bool canFilterServerSide = true
        , int? maxLength = null
        , string documentation = null
        , string example = null
        , short? precision = null
        , short? scale = null
        , string labelPlural = null
        , string labelSingularPrefix = null
        , string labelSingularPostfix = null
        , string labelPluralPrefix = null
        , string labelPluralPostfix = null
        , bool? userChangeable = null
        , bool? presenceRequiredOnUpdate = null
        , bool? influencesInsert = null
        , string sourceAdditionalInfo1 = null
        , string sourceAdditionalInfo2 = null
        , string sourceAdditionalInfo3 = null
        , string filterName = null
        , bool derivedValue = false
        , bool? canFilterServerSideLessThan = null
        , bool? canFilterServerSideLessThanOrEqual = null
        , bool? canFilterServerSideEquals = null
        , bool? canFilterServerSideNotEquals = null
        , bool? canFilterServerSideGreaterThan = null
        , bool? canFilterServerSideGreaterThanOrEqual = null
        , bool? canFilterServerSideContains = null
        , bool? canFilterServerSideAdjacentTerms = null
        , bool? canFilterServerSideAllTerms = null
        , bool? canFilterServerSideAnyTerm = null
        , bool? canScanServerSide = null
        , bool? canSortServerSide = null
        , object tag = null
    )
    {
        var @object
            = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // A null lookup result is the only case that leads to an add, so repeated calls with the
        // same name add the column once.
        var field
            = @object.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldName, true);

        if (field == null)
        {
            // The object definition itself is passed as the collection that AddField appends to.
            AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, fieldName, edmDataType, nullable, displayControl, minLength, minLengthPadding, sourcePath,
                     format, labelSingular, updatePath, getValue, canFilterServerSide,
                     maxLength, documentation, example, precision,
                     scale, labelPlural, labelSingularPrefix, labelSingularPostfix,
                     labelPluralPrefix, labelPluralPostfix, userChangeable,
                     presenceRequiredOnUpdate, influencesInsert, sourceAdditionalInfo1,
                     sourceAdditionalInfo2, sourceAdditionalInfo3,
                     filterName, derivedValue,
                     canFilterServerSideLessThan
                     , canFilterServerSideLessThanOrEqual
                     , canFilterServerSideEquals
                     , canFilterServerSideNotEquals
                     , canFilterServerSideGreaterThan
                     , canFilterServerSideGreaterThanOrEqual
                     , canFilterServerSideContains
                     , canFilterServerSideAdjacentTerms
                     , canFilterServerSideAllTerms
                     , canFilterServerSideAnyTerm
                     , canScanServerSide
                     , canSortServerSide
                     , tag);
        }
    }

    /// <summary>
    /// Deserializes a JSON payload into T, returning default(T) for a null or empty payload without
    /// touching the cache. On success it reports the elapsed time and size to the
    /// slow-deserialization trace. On any failure it evicts the cache entry for httpMemoryCacheKey,
    /// attaches the payload start and size, and rethrows.
    /// </summary>
    protected T DeserializeJson<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string httpMemoryCacheKey, [StringSyntax("Json")] string json, [StringSyntax("Uri")] string url, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, ParameterList parameters)
    {
        if (string.IsNullOrEmpty(json))
        {
            return default(T);
        }

        try
        {
            using var jsonReader = new JsonTextReader(new StringReader(json));

            // Date strings are parsed according to the provider's JsonDateParseHandling setting.
            jsonReader.DateParseHandling = JsonDateParseHandling;

            // The timing starts here, so only deserializations that succeed are measured and
            // traced.
            var beforeTime = DateTime.UtcNow;

            T result;

            try
            {
                result = jdq.Deserialize<T>(jsonReader);
            }
            catch (JsonReaderException jex)
            {
                // The count keeps the search inside the string and is zero for payloads shorter
                // than the marker, e.g. length 3 gives 0 and length 1000 gives 64.
                var haystack
                    = Math.Max(0, Math.Min(64, json.Length - "<html".Length));

                // An HTML payload is passed to GetErrorFromResponseContent, and when that yields
                // no error a generic itgenoda447 exception wrapping the parse error is thrown
                // instead.
                if (-1 != json.IndexOf("<html", 0, haystack, StringComparison.OrdinalIgnoreCase))
                {
                    throw
                        GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, json, objectDefinition, queryObject, partitionCode, null, parameters, url, DateTime.UtcNow)?.GetException(owner, executionOptions, url) ??
                        new DraritixSqlException(owner,
                                                  executionOptions,
                                                  "itgenoda447",
                                                  Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda447_user_message"),
                                                  Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda447_hint"),
                                                  null,
                                                  null,
                                                  jex);
                }
                else
                {
                    // For other parse errors the text around the failure position is cut out and
                    // passed to the HTTP worker's response error mapping.
                    if (TryGetFaultingJsonFromException(owner, executionOptions, json, jex, out var faultingPart, out var faultingPartWithPreText))
                    {
                        bool? retryOnFailure = null;

                        // Only the mapped exception is used here; the retry flag returned by the
                        // worker is not used.
                        var (exceptionFromResponse, _, retryOnFailureFromResponse, _)
                            = HttpWorker.GetExceptionFromResponseContent(owner,
                                                                         executionOptions,
                                                                         sqlExecutionStep,
                                                                         this,
                                                                         null,
                                                                         url,
                                                                         objectDefinition,
                                                                         queryObject,
                                                                         partitionCode,
                                                                         parameters,
                                                                         null,
                                                                         DateTime.UtcNow,
                                                                         null,
                                                                         jex,
                                                                         null,
                                                                         faultingPart,
                                                                         retryOnFailure);

                        // The worker's exception is thrown only when it is a different object from
                        // the parse error; otherwise itgenoda506 reports the cache key and the
                        // faulting text.
                        if (exceptionFromResponse != null && exceptionFromResponse  != jex)
                        {
                            throw exceptionFromResponse;
                        }

                        throw new DraritixSqlException(owner,
                                                        executionOptions,
                                                        "itgenoda506",
                                                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2").FormatSafe(httpMemoryCacheKey, faultingPart),
                                                        null,
                                                        null,
                                                        null,
                                                        jex);
                    }

                    throw;
                }
            }

            // The elapsed milliseconds are truncated to a whole number, and the size is counted in
            // characters.
            var deserializationTotalTime
                = (long)(DateTime.UtcNow - beforeTime).TotalMilliseconds;

            var deserializationSize
                = json?.Length ?? 0;

            TraceWarningWhenDeserializationSlow(owner, executionOptions, deserializationTotalTime, deserializationSize);

            return result;
        }
        catch (Exception toLog)
        {
            // The outer catch also sees the mapped exceptions thrown above. Removing the cache
            // entry keeps a later request with the same key from getting the same failing payload
            // from memory.
            if (!String.IsNullOrEmpty(httpMemoryCacheKey))
            {
                HttpFetchAndCacheStatistics.HttpMemoryResponseCache.TryRemove(httpMemoryCacheKey, out _);

                toLog
                .Data
                .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-deserialize-cache-key", httpMemoryCacheKey, replace: false);
            }

            // At most the first 1024 characters of the payload are attached, together with its
            // full length.
            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-deserialize-payload-start", json?.CutOutWithEllipsis(1024), replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-deserialize-payload-size", json?.Length ?? 0, replace: false);

            throw;
        }
    }

    /// <summary>
    /// Cuts the text around a parse error out of the payload. It returns true or throws: an
    /// out-of-range position makes Substring throw, and the exception is rethrown with the position
    /// and the whole payload attached.
    /// </summary>
    private bool TryGetFaultingJsonFromException(GlobalState owner, ExecutionOptions executionOptions, string json, JsonReaderException jex,
                                                 out string faultingPart, out string faultingPartWithPreText)
    {
        try
        {
            // jex.LinePosition is used as an offset into the whole string, e.g. length 1000 and
            // position 250 give characters 250 to 649.
            var startPos
                = jex.LinePosition;

            var length
                = Math.Min(400, json.Length - jex.LinePosition);

            faultingPart
                = json.Substring(startPos, length);

            // The wider slice starts up to 100 characters earlier, e.g. 150 for position 250, and
            // takes at most 500 characters, giving 150 to 649.
            var startPos2
                = Math.Max(jex.LinePosition - 100, 0);

            var length2
                = Math.Min(500, json.Length - jex.LinePosition);

            faultingPartWithPreText
                = json.Substring(startPos2, length2);

            return true;
        }
        catch (Exception toLog)
        {
            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-faulting-start-pos", jex.LinePosition, replace: false);

            toLog
            .Data
            .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-faulting-json", json, replace: false);

            throw;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected IEnumerable<(NamedArray, JToken)> ExtractRowFromJsonData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string basePath, List<JsonWalkInfo> allFieldTypes, JToken token, string partitionCode, string url, string fullQualifiedNameOverrule, NamedArrayPool namedArrayPool)
    {
        // The dictionary is created when enumeration starts, so each enumeration gets its own.
        var unmappedValuesPerPath = new Dictionary<string, List<object>> ();

        try
        {
            // Rows are yielded one at a time as the caller asks for them, checked with the
            // provider's JSON check rules.
            foreach (var item in global::A.H.ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, this, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule, GetJsonCheckRules(owner, executionOptions), unmappedValuesPerPath, namedArrayPool))
            {
                yield return item;
            }
        }
        finally
        {
            // The finally block runs when enumeration ends, fails, or stops early and the
            // enumerator is disposed, but not if the sequence is never enumerated.
            global::A.H.A(owner, executionOptions, sqlExecutionStep, this, objectDefinition, partitionCode, url, fullQualifiedNameOverrule, unmappedValuesPerPath);
        }
    }

    /// <summary>
    /// Rejects the default DateTime (DateTime.MinValue) and Guid.Empty, since both mean a value was
    /// not really filled. Null and all other types pass, and the message names the field, the
    /// object and the field's nullability.
    /// </summary>
    protected void CheckFieldValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, JsonWalkInfo fieldType, object value, ObjectDefinition objectDefinition)
    {
        if (value != null)
        {
            if (value is DateTime)
            {
                var dt = (DateTime)value;

                if (default(DateTime) == dt)
                {
                    throw new DraritixSqlException(owner,
                                                    executionOptions,
                                                    "itgenodr027", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr027_user_message_par3").FormatSafe(fieldType.Name,
                                                                                                                                                                                           objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                                                                                                                                                                           fieldType.Nullable),
                                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr027_hint"));
                }
            }
            else if (value is Guid)
            {
                var gd = (Guid)value;

                if (default(Guid) == gd)
                {
                    throw new DraritixSqlException(owner,
                                                    executionOptions,
                                                    "itgenodr028", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr028_user_message_par3").FormatSafe(fieldType.Name,
                                                                                                                                                                                           objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                                                                                                                                                                           fieldType.Nullable),
                                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr028_hint"));
                }
            }
        }
    }

    /// <summary>
    /// Parses XML text into a document. Character checking applies only when both check settings
    /// are on; otherwise a reader with CheckCharacters off is used.
    /// </summary>
    private XmlDocument LoadXml(GlobalState owner, ExecutionOptions executionOptions, string xml)
    {
        var xmlDocument = new XmlDocument();

        // With both checks on, LoadXml applies standard character checking, and invalid characters
        // make the load throw.
        if (CheckXmlOnInvalidCharacterReferences && CheckXmlOnInvalidCharacters)
        {
            xmlDocument.LoadXml(xml);
        }
        else
        {
            // With CheckCharacters off, character references such as &#x1; are accepted instead of
            // failing the load.
            var xmlReaderSettings = new XmlReaderSettings() { CheckCharacters = false };

            // When the invalid-character check is off, vertical tab characters are turned into
            // line feeds before parsing.
            if (!CheckXmlOnInvalidCharacters)
            {
                xml = xml
                      .Replace('\u000B', '\n');
            }

            using var stringReader = new StringReader(xml);

            using var reader
                = XmlReader.Create(stringReader, xmlReaderSettings);

            // MoveToContent skips the declaration, comments and whitespace before the root
            // element, so loading starts at the root.
            reader.MoveToContent();

            xmlDocument.Load(reader);
        }

        return xmlDocument;
    }

    /// <summary>
    /// Posts a request and deserializes the response into T, retrying with growing, randomized
    /// pauses when a JsonReaderException comes back. A null response gives default(T). The out
    /// values come from the last post made.
    /// </summary>
    protected T PostTyped<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                       string relativeUrl, Dictionary<string, string> inHeaders, Dictionary<string, string> postValues,
                                       CacheSettings cacheSettings, ObjectDefinition objectDefinition, QueryObject queryObject,
                                       bool allowRetry, out ExecutionStatistics executionStatistics,
                                       out ODataErrorProcessingInstructions oDataErrorProcessingInstructions,
                                       bool authenticate = true, bool preventRetryOnAuthenticationFailure = false, string partitionCode = null, string method = null, string acceptMimeType = "application/json", string contentType = "application/json; charset=utf-8", string callSafeNameOverrule = null, string publicQueryParameters = null)
    {
        var cfg
            = HttpWorkerConfig;

        string jsonString;

        T result = default;

        executionStatistics = null;
        oDataErrorProcessingInstructions = null;

        var currentTry = 0;
        // The base pause starts at the configured initial value and grows after each retry.
        long nextAdditionalMsBetweenTries = cfg.invalidJsonOnPostSleepInitialMs;

        // bla holds the object's full name and is used only in the sleep call.
        var bla
            = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        var okay = false;

        while (!okay)
        {
            // Each pass posts again, so the out statistics and error instructions always describe
            // the latest attempt.
            jsonString
                = PostFormUrlEncoded(owner, executionOptions, sqlExecutionStep, relativeUrl, postValues, inHeaders, cacheSettings, objectDefinition, queryObject, authenticate, out executionStatistics, out oDataErrorProcessingInstructions, preventRetryOnAuthenticationFailure, allowRetry, partitionCode, method, acceptMimeType, callSafeNameOverrule, true);

            if (jsonString != null)
            {
                try
                {
                    // relativeUrl serves as both the cache key and the URL, so a failed
                    // deserialization evicts the cache entry under that URL.
                    result = DeserializeJson<T>(owner, executionOptions, sqlExecutionStep, relativeUrl, jsonString, relativeUrl, objectDefinition, queryObject, partitionCode, null);
                    okay   = true;
                }
                catch (JsonReaderException jex)
                {
                    // Retries happen while currentTry is below the maximum, e.g. a maximum of 3
                    // allows up to 4 posts in all.
                    if (currentTry < cfg.invalidJsonOnPostMaxTries)
                    {
                        var correctionAttemptId
                            = Guid.NewGuid();

                        var messageToLog
                            = $"Try again on receiving invalid JSON: try #{currentTry:N0}, maximum tries {cfg.invalidJsonOnPostMaxTries:N0}.";

                        var exceptionToLog =
                            new DraritixSystemException(owner,
                                                         executionOptions,
                                                         "itgenoda337",
                                                         messageToLog,
                                                         null,
                                                         null,
                                                         currentTry.ToString(),
                                                         jex,
                                                         false,
                                                         correctionAttemptId);

                        ((IBasicProviderManager)Manager).HandleUnexpectedException(owner, executionOptions, null, exceptionToLog, false, null, false, null, LoggingLevel.Warning, null, null, null, this);

                        // The pause is the base times a factor from 1 up to 2, e.g. a base of 500
                        // ms sleeps between 500 and 1000 ms.
                        ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, (int)(nextAdditionalMsBetweenTries * (1.0 + rndTimeVariationsOnException.NextDouble())),
                                            "itgenoda793", "invalid json rate limit odata api", partitionCode, bla, 0);

                        // The base grows by the multiplier and is capped, e.g. 500 ms with
                        // multiplier 2 and cap 4000 ms goes 1000, 2000, 4000, 4000.
                        nextAdditionalMsBetweenTries = (int)(nextAdditionalMsBetweenTries * cfg.invalidJsonOnPostSleepMultiplicator);

                        if (nextAdditionalMsBetweenTries > cfg.invalidJsonOnPostSleepMaxMs)
                        {
                            nextAdditionalMsBetweenTries = cfg.invalidJsonOnPostSleepMaxMs;
                        }

                        okay = false;
                    }
                    else
                    {
                        okay = true;

                        // When retries run out, the response text is attached to the parse error
                        // before it is rethrown.
                        jex
                        .Data
                        .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-json", jsonString, replace: false);

                        throw;
                    }
                }
                catch (Exception toLog)
                {
                    // Any other failure is not retried; the response text is attached and the
                    // exception is rethrown.
                    toLog
                    .Data
                    .AddOrKeepUntyped(owner, executionOptions, "draritix-odata-post-json", jsonString, replace: false);

                    okay = true;

                    throw;
                }
            }
            else
            {
                result = default;
                okay   = true;
            }

            // The counter increases after every pass, so the retry limit counts posts rather than
            // failures only.
            currentTry += 1;
        }

        return result;
    }
}
