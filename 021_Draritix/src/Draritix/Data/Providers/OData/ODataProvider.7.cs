using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Vocabularies;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Formatting = Newtonsoft.Json.Formatting;


namespace Draritix.Data.Providers.OData;

/// <summary>
/// OData provider.
/// </summary>
public abstract partial class ODataProvider
    : HttpBasedProvider, IJsonConsumingProvider
{
    /// <summary>
    /// Converts a value to the OData API literal for Entity Data Model type.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="value">Value with any .NET datatype.</param>
    /// <param name="dotnetDataType">Data type of the value if already known; while this can be deducted from the value, it protects against wrong deduction.</param>
    /// <param name="naturalKey">Representation of the value in the context of with the value was generated, typically the SQL literal with an error.</param>
    /// <param name="minimumLength">Minimum length of value, typically used for strings.</param>
    /// <param name="minimumLengthPadding">If the minimum length is not reached, any padding to use.</param>
    /// <param name="dataFormat">Use this format when applicable for the underlying data type.</param>
    /// <returns>Converted value.</returns>
    /// <exception cref="DraritixException">When the value or the data type is incompatible.</exception>
    public virtual string ConvertValueToEdmTypeValue(GlobalState? owner, ExecutionOptions? executionOptions, object value, string dotnetDataType, string naturalKey, int minimumLength = -1, TextPadding minimumLengthPadding = TextPadding.None, DataFormat? dataFormat = null)
    {
        try
        {
            // Type keys are lower-case names matched exactly; any other spelling falls through to
            // the default and throws. Whenever a conversion yields null, the result is the
            // unquoted literal null.
            switch (dotnetDataType)
            {
                case "boolean":
                {
                    var converted = DataUtility.ConvertToBoolean(owner, executionOptions, value);

                    return converted == null
                        ? "null"
                        : converted.Value ? "true" : "false";
                }

                case "byte[]":
                {
                    byte[]? converted = DataUtility.ConvertToByteArr(owner, executionOptions, value);

                    // The bytes are sent as Base64 in single quotes, the same for every protocol
                    // version.
                    return converted == null
                        ? "null"
                        : $"'{Encryption.ToBase64String(converted)}'";
                }

                case "datetime":
                {
                    var converted = DataUtility.ConvertToDateTime(owner, executionOptions, value);

                    // Without a format, versions 1 to 3, an unknown version, or no version at all
                    // produce the prefixed literal datetime'yyyy-MM-ddTHH:mm:ss'. Only version 4
                    // drops the prefix and quotes and appends Z. The "s" pattern has no fractional
                    // seconds and no offset, so sub-second parts are not sent. A format other than
                    // the three handled falls back to the same version rule. The zzz pattern on a
                    // DateTime renders the local machine's UTC offset, such as +02:00.
                    return converted == null
                        ? "null"
                        : 
                        dataFormat == null
                            ? SupportedEdmVersion == null
                                ? $"datetime'{converted.Value:s}'"
                                : SupportedEdmVersion switch
                                  {
                                      1 or 2 or 3 => $"datetime'{converted.Value:s}'",
                                      4           => $"{converted.Value:s}Z",
                                      _           => $"datetime'{converted.Value:s}'"
                                  }
                            : dataFormat == DataFormat.SapNetweaverCompactedDate
                                ? $"{converted.Value:yyyyMMdd}"
                                : dataFormat == DataFormat.SapNetweaverStandardDate
                                    ? $"{converted.Value:yyyy-MM-dd}"
                                    : dataFormat == DataFormat.Iso8601StandardDateTimeOffset
                                        ? $"{converted.Value:yyyy-MM-ddTHH:mm:sszzz}"
                                        : SupportedEdmVersion == null
                                            ? $"datetime'{converted.Value:s}'"
                                            : SupportedEdmVersion switch
                                              {
                                                  1 or 2 or 3 => $"datetime'{converted.Value:s}'",
                                                  4           => $"{converted.Value:s}Z",
                                                  _           => $"datetime'{converted.Value:s}'"
                                              };
                }

                case "datetimeoffset":
                {
                    var converted = DataUtility.ConvertToDateTime(owner, executionOptions, value);

                    // The rules match the datetime case, with the datetimeoffset prefix for every
                    // version except 4.
                    return converted == null
                        ? "null"
                        : 
                        dataFormat == null
                            ? SupportedEdmVersion == null
                                ? $"datetimeoffset'{converted.Value:s}'"
                                : SupportedEdmVersion switch
                                  {
                                      1 or 2 or 3 => $"datetimeoffset'{converted.Value:s}'",
                                      4           => $"{converted.Value:s}Z",
                                      _           => $"datetimeoffset'{converted.Value:s}'"
                                  }
                            : dataFormat == DataFormat.SapNetweaverCompactedDate
                                ? $"{converted.Value:yyyyMMdd}"
                                : dataFormat == DataFormat.SapNetweaverStandardDate
                                    ? $"{converted.Value:yyyy-MM-dd}"
                                    : dataFormat == DataFormat.Iso8601StandardDateTimeOffset
                                        ? $"{converted.Value:yyyy-MM-ddTHH:mm:sszzz}"
                                        : SupportedEdmVersion == null
                                            ? $"datetimeoffset'{converted.Value:s}'"
                                            : SupportedEdmVersion switch
                                              {
                                                  1 or 2 or 3 => $"datetimeoffset'{converted.Value:s}'",
                                                  4           => $"{converted.Value:s}Z",
                                                  _           => $"datetimeoffset'{converted.Value:s}'"
                                              };
                }


                case "decimal":
                {
                    var converted = DataUtility.ConvertToDecimal(owner, executionOptions, value);

                    // Invariant culture fixes the decimal separator as a dot whatever the thread
                    // culture, so 1.5 is never sent as 1,5.
                    return converted == null
                        ? "null"
                        : converted.Value.ToString(CultureInfo.InvariantCulture);
                }

                case "double":
                case "float":
                {
                    string? converted = DataBasicUtility.ConvertToString(owner, executionOptions, value);

                    // The value goes through its string form so that both null and empty map to
                    // null. Anything that does not parse as a double raises a validation error.
                    return string.IsNullOrEmpty(converted)
                        ? "null"
                        : double.TryParse(converted, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double converted2)
                            ? converted2.ToString(CultureInfo.InvariantCulture)
                            : throw new ValidationException(owner, executionOptions, "itgenoda287", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_conversion_to_some_type_par2"), value, "float"), null, null, naturalKey);
                }

                case "guid":
                {
                    string? converted = DataBasicUtility.ConvertToString(owner, executionOptions, value);
                    // A null or empty string maps to null instead of failing to parse.
                    Guid? converted2 = string.IsNullOrEmpty(converted)
                        ? null
                        : (Guid.TryParse(converted, out Guid converted3) ? converted3 : throw new ValidationException(owner, executionOptions, "itgenoda288", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_conversion_to_some_type_par2"), value, "GUID"), null, null, naturalKey));

                    // Version 4 sends the bare GUID; every other version, known or not, sends the
                    // guid'...' form.
                    return converted2 == null
                        ? "null"
                        : SupportedEdmVersion == null
                            ? $"guid'{converted2.Value}'"
                            : SupportedEdmVersion switch
                              {
                                  1 or 2 or 3 => $"guid'{converted2.Value}'",
                                  4           => $"{converted2.Value}",
                                  _           => $"guid'{converted2.Value}'"
                              };
                }

                case "int16":
                {
                    short? converted = DataUtility.ConvertToShort(owner, executionOptions, value);

                    return converted == null
                        ? "null"
                        : converted.Value.ToString(CultureInfo.InvariantCulture);
                }

                case "int32":
                {
                    int? converted = DataUtility.ConvertToInt32(owner, executionOptions, value);

                    return converted == null
                        ? "null"
                        : converted.Value.ToString(CultureInfo.InvariantCulture);
                }

                case "int64":
                {
                    long? converted = DataUtility.ConvertToLong(owner, executionOptions, value);

                    // The L suffix is added for every protocol version, so 42 becomes 42L. The
                    // other integer types get no suffix.
                    return converted == null
                        ? "null"
                        : $"{converted.Value.ToString(CultureInfo.InvariantCulture)}L";
                }

                // Object and timespan have no literal here and are rejected, each with its own
                // error code.
                case "object":
                    throw new ValidationException(owner, executionOptions, "itgenoda289", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unsupported_data_type_par1"), dotnetDataType), null, null, naturalKey);

                case "sbyte":
                {
                    string? converted = DataBasicUtility.ConvertToString(owner, executionOptions, value);
                    // An empty string form maps to null before the integer conversion is
                    // attempted.
                    sbyte? converted2 = string.IsNullOrEmpty(converted)
                        ? null
                        : DataUtility.ConvertToInt32(owner, executionOptions, value) is int { } converted3
                            ? (sbyte)converted3
                            : null;

                    return converted2 == null
                        ? "null"
                        : converted2.Value.ToString(CultureInfo.InvariantCulture);
                }

                case "string":
                {
                    string? converted = DataBasicUtility.ConvertToString(owner, executionOptions, value);

                    if (converted == null)
                    {
                        return "null";
                    }

                    // minimumLength defaults to -1, which is never greater than a length, so no
                    // padding happens unless a caller asks for it. Padding uses spaces: "AB" with
                    // minimum 4 becomes "  AB" on the left or "AB  " on the right.
                    if (minimumLength > converted.Length)
                    {
                        switch (minimumLengthPadding)
                        {
                            case TextPadding.Left:
                                converted = converted.PadLeft(minimumLength);
                                break;
                            case TextPadding.Right:
                                converted = converted.PadRight(minimumLength);
                                break;
                            // Any other padding, including None, raises a system exception, not a
                            // validation exception, when the value is shorter than minimumLength.
                            default:
                                throw new DraritixSystemException(owner, executionOptions, "itgenoda290", StringifyFormat.FormatSafe("Unknown text padding '{0}'.", minimumLengthPadding), null, null, naturalKey);
                        }
                    }

                    // Order matters here. Padding comes first, so minimumLength counts characters
                    // of the value and not of escapes. Single quotes are doubled next, the escape
                    // for a quote inside a string literal, so O'Brien becomes O''Brien. URL
                    // encoding follows, so the doubled quotes are encoded with the rest while the
                    // enclosing quotes added on return are not.
                    converted = converted.Replace("'", "''");
                    converted = HttpHelper.UrlEncode(owner, executionOptions, converted, true);

                    return $"'{converted}'";
                }

                case "byte":
                {
                    // An empty string form maps to null without calling the byte conversion.
                    byte? converted = string.IsNullOrEmpty(DataBasicUtility.ConvertToString(owner, executionOptions, value))
                        ? null
                        : DataUtility.ConvertToByte(owner, executionOptions, value);

                    return converted == null
                        ? "null"
                        : converted.Value.ToString(CultureInfo.InvariantCulture);
                }

                case "timespan":
                    throw new ValidationException(owner, executionOptions, "itgenoda291", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unsupported_data_type_par1"), $"{dotnetDataType}"), null, null, naturalKey);

                default:
                    throw new ValidationException(owner, executionOptions, "itgenoda292", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unsupported_data_type_par1"), dotnetDataType), null, null, naturalKey);
            }
        }
        catch (Exception ex)
        {
            // Context is attached before rethrowing with throw;, which keeps the original stack.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-dotnet-data-type", dotnetDataType, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-minimum-length", minimumLength, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-text-padding", minimumLengthPadding, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-natural-key", naturalKey, false);

            // The value itself is attached only when it is non-null and of a type marked
            // serializable.
            if (value != null && value.GetType().IsSerializable)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-value", value, false);
            }

            throw;
        }
    }

    /// <summary>
    /// Deserialize JSON into typed model.
    /// </summary>
    /// <typeparam name="T">Generic type to serialize into.</typeparam>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="httpMemoryCacheKey">Key of the cache object in memory, if any.</param>
    /// <param name="json">JSON to deserialize.</param>
    /// <param name="url">URL with origin of the JSON.</param>
    /// <param name="objectDefinition">Object being queried or modified.</param>
    /// <param name="queryObject">Metadata about the SQL being executed.</param>
    /// <param name="partitionCode">Code for SAP Client or similar to select tenant to fetch from.</param>
    /// <param name="parameters">SQL client provided arguments.</param>
    /// <returns>Object of generic type representing <paramref name="json"/>.</returns>
    /// <exception cref="DraritixException">In case of invalid JSON.</exception>
    protected T DeserializeJson<T>(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, string? httpMemoryCacheKey, [StringSyntax("Json")] string? json, [StringSyntax("Uri")] string url, ObjectDefinition objectDefinition, QueryObject? queryObject, string? partitionCode, ParameterList? parameters)
    {
        // A null or empty payload yields default(T), which is null for reference types, without
        // touching the cache or the timing.
        if (string.IsNullOrEmpty(json))
        {
            return default;
        }

        try
        {
            using JsonTextReader jsonReader = new(new StringReader(json));
            // This is set before the first read, so date strings in the payload are handled
            // according to the provider's date parse setting.
            jsonReader.DateParseHandling = JsonDateParseHandling;

            // The timer covers only successful deserialization; a failed parse never reaches the
            // trace below.
            DateTime queryStart = DateTime.UtcNow;
            T result;

            try
            {
                result = jdq.Deserialize<T>(jsonReader);
            }
            catch (JsonReaderException jsonReaderException)
            {
                // Only the first 64 characters are searched for an HTML start tag. The lower bound
                // of zero matters for very short payloads. A 3-character payload gives Min(64, 3 -
                // 5) = -2, which is clamped to 0, so IndexOf searches nothing and returns -1
                // instead of throwing on a negative count. A 1000-character payload gives a count
                // of 64.
                int lengthToInspect = Math.Max(0, Math.Min(64, json.Length - "<html".Length));

                if (json.IndexOf("<html", 0, lengthToInspect, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    //
                    // This payload is no JSON but an HTML page, typically in case of a denial by some security system.
                    // 
                    // Show nice message directly based on payload.
                    //
                    Exception? supportException = GetErrorFromResponseContent(owner, executionOptions, sqlExecutionStep, json, objectDefinition, queryObject, partitionCode, null, parameters, url, DateTime.UtcNow)?.GetException(owner, executionOptions, url);

                    // This is the fallback when no error could be derived from the HTML page.
                    throw supportException ??
                          new DraritixSqlException(owner, executionOptions, "itgenoda447",
                                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                                        "fenladex_sql_oda447_user_message"),
                                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
                                                        "fenladex_sql_oda447_hint"), jex: jsonReaderException);
                }

                if (TryGetFaultingJsonFromException(owner, executionOptions, json, jsonReaderException, out string? faultingPart, out string? faultingPartWithPreText))
                {
                    bool? supportProcess = null;

                    (Exception? exceptionFromResponseContent, ODataErrorProcessingInstructions _, supportProcess, bool _) = HttpWorker.GetExceptionFromResponseContent(owner, executionOptions, sqlExecutionStep, this, null, url, objectDefinition, queryObject, partitionCode, parameters, null, DateTime.UtcNow, null, jsonReaderException, null, faultingPart, supportProcess);

                    // Only a distinct exception replaces the reader error. When the worker returns
                    // the reader exception itself or nothing, a generic message carrying the cache
                    // key and the faulting excerpt is thrown instead, with the reader exception
                    // attached.
                    if (exceptionFromResponseContent != null && !ReferenceEquals(exceptionFromResponseContent, jsonReaderException))
                    {
                        throw exceptionFromResponseContent;
                    }

                    throw new DraritixSqlException(owner, executionOptions, "itgenoda506", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2"), httpMemoryCacheKey, faultingPart), jex: jsonReaderException);
                }
                else
                {
                    throw;
                }
            }

            long  deserializationMs     = (long)(DateTime.UtcNow - queryStart).TotalMilliseconds;
            int   deserializationLength = json == null ? 0 : json.Length;

            TraceWarningWhenDeserializationSlow(owner, executionOptions, deserializationMs, deserializationLength);

            return result;
        }
        catch (Exception deserializationException)
        {
            if (!string.IsNullOrEmpty(httpMemoryCacheKey))
            {
                //
                // Remove from cache because continuing to use for this would impose an infinite problem 
                // while the fix on the server is relatively easy.
                //
                HttpFetchAndCacheStatistics.HttpMemoryResponseCache.TryRemove(httpMemoryCacheKey, out _);

                deserializationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-deserialize-cache-key", httpMemoryCacheKey, false);
            }

            deserializationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-deserialize-payload-start", json == null ? null : json.CutOutWithEllipsis(1024), false);
            deserializationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-deserialize-payload-size", json == null ? 0 : json.Length, false);

            throw;
        }
    }

    /// <summary>
    /// Tries to extract faulting JSON from error.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="json">Complete JSON</param>
    /// <param name="jex">Deserialization exception.</param>
    /// <returns><b>True</b> if faulting JSON could be extracted, else <b>false</b>.</returns>
    private bool TryGetFaultingJsonFromException(GlobalState? owner, ExecutionOptions? executionOptions, string json, JsonReaderException jex, out string? faultingPart, out string? faultingPartWithPreText)
    {
        try
        {
            // LinePosition is used as the start offset into the whole payload. For position 250 in
            // a 1000-character payload, faultingPart covers characters 250 to 649 (400 long). The
            // pre-text starts at 150 with length Min(500, 750) = 500, so it covers 150 to 649: 100
            // characters before the fault plus the same excerpt. A Substring out of range throws
            // and is handled below.
            int startPos = jex.LinePosition;
            int length   = Math.Min(400, json.Length - jex.LinePosition);
            faultingPart = json.Substring(startPos, length);

            int startPosPreText = Math.Max(jex.LinePosition - 100, 0);
            int lengthPreText   = Math.Min(500, json.Length - jex.LinePosition);
            faultingPartWithPreText = json.Substring(startPosPreText, lengthPreText);

            return true;
        }
        catch (Exception ex)
        {
            // The start position and the complete payload are attached, then this exception is
            // rethrown. In that case it propagates from the caller's reader handler instead of the
            // reader exception.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-faulting-start-pos", jex.LinePosition, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-faulting-json", json, false);

            throw;
        }
    }

    /// <summary>
    /// Extracts rows from OData payload as returned by the server.
    /// Converts all types to .NET datatypes.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="objectDefinition">Object being queried or modified.</param>
    /// <param name="queryObject">Metadata about the SQL being executed.</param>
    /// <param name="parameters">SQL client provided arguments.</param>
    /// <param name="rows">List to fill.</param>
    /// <param name="basePath">The path from which to extract the data.</param>
    /// <param name="allFieldTypes">Field definitions.</param>
    /// <param name="dataToken">JSON token with the data.</param>
    /// <param name="fields">Field definitions in rows coming from queried object.</param>
    /// <param name="additionalInfo">Additional metadata supplied by provider.</param>
    /// <param name="partitionCode">Code for SAP Client or similar to select tenant to fetch from.</param>
    /// <param name="selectFields">Names of fields, in full-qualified name style, which should be extracted, or <b>null</b> for all.</param>
    /// <param name="url">URL with origin of the JSON.</param>
    /// <param name="callSafeNameOverrule">If given as opposed to <b>null</b> this name will be shown in log or exceptions, for example when called from SQL.</param>
    /// <param name="namedArrayPool">Pool to use for fetching arrays for new NameArray instances. If not given, arrays are pulled from the heap.</param>
    /// <returns>Count of extracted rows.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected long ExtractRowsFromJsonData(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject? queryObject, ParameterList? parameters, List<NamedArray> rows, string basePath, List<JsonWalkInfo> allFieldTypes, JToken dataToken, JsonDatabaseColumnDefinitionCollection fields, AdditionalResultInformation additionalInfo, string partitionCode, HashSet<string>? selectFields, string? url, string? callSafeNameOverrule, NamedArrayPool namedArrayPool)
    {
        // Rows are appended to the given list, and the check rules are fetched anew on each call.
        return
            OData.JsonHelper.ExtractRowsFromJsonData
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
                objectDefinition,
                queryObject,
                parameters,
                rows,
                basePath,
                allFieldTypes,
                dataToken,
                fields,
                additionalInfo,
                partitionCode,
                selectFields,
                url,
                callSafeNameOverrule,
                GetJsonCheckRules(owner, executionOptions),
                namedArrayPool
            );
    }

    /// <summary>
    /// Extracts rows from OData payload as returned by the server.
    /// Converts all types to .NET datatypes.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="objectDefinition">Object being queried or modified.</param>
    /// <param name="queryObject">Metadata about the SQL being executed.</param>
    /// <param name="parameters">SQL client provided arguments.</param>
    /// <param name="basePath">The path from which to extract the data.</param>
    /// <param name="allFieldTypes">Field definitions.</param>
    /// <param name="token">JSON token with the single row to extract.</param>
    /// <param name="partitionCode">Code for SAP Client or similar to select tenant to fetch from.</param>
    /// <param name="url">OData URL queried to generate data from.</param>
    /// <param name="fullQualifiedNameOverrule">When given, this name is used instead of the fully qualified name derived from <b>objectDefinition</b>, for example to report errors or logging.</param>
    /// <param name="namedArrayPool">Pool to use for fetching arrays for new NameArray instances. If not given, arrays are pulled from the heap.</param>
    /// <returns>List of rows.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected IEnumerable<(NamedArray namedArray, JToken token)> ExtractRowFromJsonData(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject? queryObject, ParameterList? parameters, string basePath, List<JsonWalkInfo> allFieldTypes, JToken token, string partitionCode, string? url, string? fullQualifiedNameOverrule, NamedArrayPool namedArrayPool)
    {
        // The iterator body, this line included, runs only when enumeration starts, so each
        // enumeration gets its own dictionary.
        Dictionary<string, List<object>> unmappedValuesPerPath = new();

        try
        {
            foreach (var row in
                     OData.JsonHelper.ExtractRowFromJsonData
                     (
                         owner,
                         executionOptions,
                         sqlExecutionStep,
                         this,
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
                         unmappedValuesPerPath,
                         namedArrayPool
                     ))
            {
                yield return row;
            }
        }
        finally
        {
            // This runs when enumeration finishes, when the consumer stops early and disposes the
            // enumerator, or when extraction throws, so the unmapped values collected up to that
            // point are processed. If the sequence is never enumerated, nothing runs.
            OData.JsonHelper.ProcessUnmappedValues(owner, executionOptions, sqlExecutionStep, this, objectDefinition, partitionCode, url, fullQualifiedNameOverrule!, unmappedValuesPerPath);
        }
    }

    /// <summary>
    /// Extracts rows from OData payload as returned by the server, collecting unmapped values in the given dictionary.
    /// Converts all types to .NET datatypes.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="objectDefinition">Object being queried or modified.</param>
    /// <param name="queryObject">Metadata about the SQL being executed.</param>
    /// <param name="parameters">SQL client provided arguments.</param>
    /// <param name="basePath">The path from which to extract the data.</param>
    /// <param name="allFieldTypes">Field definitions.</param>
    /// <param name="token">JSON token with the single row to extract.</param>
    /// <param name="partitionCode">Code for SAP Client or similar to select tenant to fetch from.</param>
    /// <param name="url">OData URL queried to generate data from.</param>
    /// <param name="fullQualifiedNameOverrule">When given, this name is used instead of the fully qualified name derived from <b>objectDefinition</b>, for example to report errors or logging.</param>
    /// <param name="unmappedValuesPerPath">Values found per JSON path that could not be mapped to a field.</param>
    /// <param name="namedArrayPool">Pool to use for fetching arrays for new NameArray instances. If not given, arrays are pulled from the heap.</param>
    /// <returns>List of rows.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected IEnumerable<(NamedArray namedArray, JToken token)> ExtractRowFromJsonData(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject? queryObject, ParameterList? parameters, string basePath, List<JsonWalkInfo> allFieldTypes, JToken token, string partitionCode, string? url, string? fullQualifiedNameOverrule, Dictionary<string, List<object>> unmappedValuesPerPath, NamedArrayPool namedArrayPool)
    {
        // Unlike the overload above, this one does not process unmapped values; processing the
        // caller's dictionary is left to the caller.
        return
            OData.JsonHelper.ExtractRowFromJsonData
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                this,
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
                unmappedValuesPerPath,
                namedArrayPool
            );
    }

    /// <summary>
    /// Type conversion from a .NET type to an OData compatible EDM type.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="objectDefinition">Object being queried or modified.</param>
    /// <param name="queryObject">Metadata about the SQL being executed.</param>
    /// <param name="parameters">SQL client provided arguments.</param>
    /// <param name="fieldType">Meta-data explaining the field to pick up.</param>
    /// <param name="token">Current JSON token being processed to extract the field.</param>
    /// <param name="partitionCode">Code for SAP Client or similar to select tenant to fetch from.</param>
    /// <param name="providerCanCleanSpecific">If <b>true</b> preference for provider specific clean resolving versus default clean resolving.</param>
    /// <param name="callSafeNameOverrule">If given as opposed to <b>null</b> this name will be shown in log or exceptions, for example when called from SQL.</param>
    /// <returns>Converted value.</returns>
    protected virtual object? ExtractAndConvertField(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject? queryObject, ParameterList? parameters, JsonWalkInfo fieldType, JToken token, string partitionCode, bool providerCanCleanSpecific, string? callSafeNameOverrule)
    {
        return OData.JsonHelper.ExtractAndConvertField(owner, executionOptions, sqlExecutionStep, this, objectDefinition, queryObject, parameters, fieldType, token, partitionCode, providerCanCleanSpecific, callSafeNameOverrule);
    }

    /// <summary>
    /// Resolve whether the current path in the JSON response should be ignored.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="objectDefinition">Definition of queried database object to finetune resolving.</param>
    /// <param name="callSafeNameOverrule">If given as opposed to <b>null</b> this name will be shown in log or exceptions, for example when called from SQL.</param>
    /// <param name="jsonPath">Path of JSON being extracted.</param>
    /// <returns>Should field be ignored.</returns>
    protected virtual bool IsJsonPathIgnoredForFields(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, string callSafeNameOverrule, string jsonPath)
    {
        // By default no path is ignored.
        return false;
    }

    /// <summary>
    /// Resolve whether the 'clean field value'- function can be applied to this database object.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="objectDefinition">Definition of queried database object to finetune resolving.</param>
    /// <param name="fullQualifiedNameOverrule">When given, this name is used instead of the fully qualified name derived from <b>objectDefinition</b>, for example to report errors or logging.</param>
    /// <returns>Should field cleaning method be called.</returns>
    protected virtual bool CanCleanFieldValueProviderSpecific(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, string fullQualifiedNameOverrule)
    {
        // By default provider-specific cleaning is off unless a derived provider overrides this.
        return false;
    }

    /// <summary>
    /// Field cleaning operation allowing for provider specific operations.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="sqlExecutionStep">Execution step to pass to processing of results.</param>
    /// <param name="fieldType">Tells about the type of the field to clean, including field and path of JSON.</param>
    /// <param name="value">Value to clean.</param>
    /// <param name="objectDefinition">Definition of queried database object to finetune resolving.</param>
    /// <param name="fullQualifiedNameOverrule">When given, this name is used instead of the fully qualified name derived from <b>objectDefinition</b>, for example to report errors or logging.</param>
    /// <returns>Clean value.</returns>
    protected virtual object? CleanFieldValueProviderSpecific(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, JsonWalkInfo fieldType, object? value, ObjectDefinition objectDefinition, string fullQualifiedNameOverrule)
    {
        // By default the value is returned unchanged.
        return value;
    }

    /// <summary>
    /// Cleanup a field value to be provider independent while preserving its semantics.
    /// </summary>
    /// <param name="owner">Owner of global state.</param>
    /// <param name="executionOptions">Options for execution of statement.</param>
    /// <param name="fieldType">Tells about the type of the field to clean, including field and path of JSON.</param>
    /// <param name="value">Value to clean.</param>
    /// <returns>Clean value.</returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    protected object? CleanFieldValue(GlobalState? owner, ExecutionOptions? executionOptions, JsonWalkInfo fieldType, object? value)
    {
        if (value is string stringValue)
        {
            // Whitespace is trimmed before NUL characters, and char.IsWhiteSpace('\0') is false,
            // so "\0 a \0" becomes " a " with its inner spaces kept. An all-whitespace string
            // becomes empty, not null.
            stringValue = stringValue.Trim();
            stringValue = stringValue.Trim('\0');
                
            return stringValue;
        }

        if (value is DateTime dateTimeValue)
        {
            // MinValue becomes null only when the field is declared nullable. When Nullable is
            // false or unset, MinValue is returned as is.
            if (dateTimeValue == DateTime.MinValue)
            {
                if (fieldType.Nullable == true)
                {
                    value = null;
                }
            }
                
            return value;
        }

        return value;
    }
}
