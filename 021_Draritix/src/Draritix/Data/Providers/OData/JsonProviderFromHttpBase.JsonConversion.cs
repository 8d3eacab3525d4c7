/*
 * Turns .NET values into OData literal text for request URLs, and turns JSON response text into
 * objects while attaching diagnostic data to any failure. ConvertValueToEdmTypeValue switches on a
 * lowercase .NET type name, converts the value through the shared data utilities, and formats the
 * result according to the type, an optional date format and the provider's SupportedEdmVersion.
 * DeserializeJson parses with System.Text.Json when JsonDocument or JsonNode is requested and with
 * the Newtonsoft serializer otherwise. On a parse error it checks for an HTML page, then for the
 * faulting fragment, before raising a wrapped exception. Any failure also evicts the cached HTTP
 * response, so that payload is not served from the cache again. IsJsonParseFailure lets callers
 * recognise these failures anywhere in an inner-exception chain.
 */
using System;
using System.Globalization;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// A data provider using the HTTP interface but consuming JSON as output.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase : HttpBasedProvider, IJsonConsumingProvider
    {
        /// <summary>
        /// Convert a system data type to a string that can be used to refer to a system data using OData.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">settings for the execution.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="dotnetDataType">The .NET data type to convert to.</param>
        /// <param name="naturalKey">The natural key to use for diagnostics.</param>
        /// <param name="minimumLength">The minimum length specified in the data type passed.</param>
        /// <param name="minimumLengthPadding">The padding to use when the value is shorter than the specified minimum length.</param>
        /// <param name="dataFormat">Specification of the expected data format (specialisation of data type).</param>
        public virtual string ConvertValueToEdmTypeValue(
                GlobalState owner,
                ExecutionOptions executionOptions,
                object value,
                string dotnetDataType,
                string naturalKey,
                int minimumLength,
                TextPadding minimumLengthPadding,
                DataFormat? dataFormat)
        {
            // The whole conversion sits inside the try so that the catch below can add the type
            // name, length, padding, natural key and value to any exception. This includes the
            // exceptions that the switch throws itself for unsupported types.
            try
            {
                // The match is exact and case-sensitive, so names such as "String" or "Int32" find
                // no case and reach the unsupported-type exception after the switch.
                switch (dotnetDataType)
                {
                    case "string":
                        {
                            // Strings go through the basic string conversion first, and a null
                            // result stands for an absent value.
                            var conventValue = DataBasicUtility.ConvertToString(owner, executionOptions, value);

                            // A null value becomes the bare OData keyword null, with no quotes, so
                            // it cannot be mistaken for the four-character string 'null'.
                            if (conventValue == null)
                            {
                                return "null";
                            }

                            // Padding happens only when the text is shorter than minimumLength,
                            // and longer text is never truncated. For example, "AB" with
                            // minimumLength 5 and Left padding becomes "   AB", and with Right
                            // padding it becomes "AB   ". A minimumLength of zero or less never
                            // pads.
                            if (minimumLength > conventValue.Length)
                            {
                                // The padding mode is checked only when padding is actually
                                // needed. An unknown TextPadding value therefore throws only for
                                // values shorter than minimumLength.
                                switch (minimumLengthPadding)
                                {
                                    case TextPadding.Left:
                                        conventValue = conventValue.PadLeft(minimumLength);
                                        break;
                                    case TextPadding.Right:
                                        conventValue = conventValue.PadRight(minimumLength);
                                        break;
                                    default:
                                        // Only Left and Right are handled, and any other enum
                                        // member stops the conversion with a system exception that
                                        // carries the natural key.
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenoda290",
                                            $"Unknown text padding '{minimumLengthPadding}'.",
                                            naturalKey: naturalKey);
                                }
                            }

                            // Single quotes are doubled first because OData delimits string
                            // literals with single quotes; for example, O'Neil becomes O''Neil.
                            // The doubled quotes are then URL-encoded together with the rest of
                            // the text in the next step.
                            conventValue = conventValue.Replace("'", "''");
                            // The text is URL-encoded after quote escaping so that it can be
                            // placed in a query string. The delimiting quotes added on the next
                            // line are not encoded.
                            conventValue = HttpHelper.UrlEncode(owner, executionOptions, conventValue, true);

                            // The result has the form 'text', with the escaped and encoded content
                            // between literal single quotes.
                            return $"'{conventValue}'";
                        }

                    case "boolean":
                        {
                            // The boolean conversion is nullable, so an absent value can be told
                            // apart from false.
                            var converted = DataUtility.ConvertToBoolean(owner, executionOptions, value);

                            if (converted == null)
                            {
                                return "null";
                            }

                            // Null has already returned above, so the default passed here is never
                            // used. The method writes the lowercase keywords true and false
                            // instead of using bool.ToString(), which gives True or False.
                            if (converted.GetValueOrDefault(false))
                            {
                                return "true";
                            }
                            else
                            {
                                return "false";
                            }
                        }

                    case "byte[]":
                        {
                            var converted = DataUtility.ConvertToByteArr(owner, executionOptions, value);
                            // Byte arrays become Base64 text between single quotes. This text does
                            // not pass through UrlEncode, unlike the string case.
                            return converted == null ? "null" : $"'{Encryption.ToBase64String(converted)}'";
                        }

                    case "datetime":
                        {
                            // The value is converted to a nullable DateTime, and null returns the
                            // null keyword before any formatting.
                            var converted = DataUtility.ConvertToDateTime(owner, executionOptions, value);

                            if (converted == null)
                            {
                                return "null";
                            }

                            // An explicit dataFormat takes precedence over the EDM version, and
                            // these three formats produce unquoted text. DateTimeAsYYYYMMDD gives
                            // eight digits with no separators, and the dashed variant gives
                            // year-month-day joined by hyphens.
                            if (dataFormat == DataFormat.DateTimeAsYYYYMMDD)
                            {
                                return $"{converted.Value:yyyyMMdd}";
                            }
                            else if (dataFormat == DataFormat.DateTimeAsYYYYMMDDDashed)
                            {
                                return $"{converted.Value:yyyy-MM-dd}";
                            }
                            else if (dataFormat == DataFormat.DateTimeAsRfc3339)
                            {
                                // The RFC 3339 form includes the zzz offset. A plus sign in the
                                // offset is replaced by %2B because a bare plus in a query string
                                // is read as a space. Negative offsets keep their minus sign
                                // unchanged.
                                return $"{converted.Value:yyyy-MM-ddTHH:mm:sszzz}".Replace("+", "%2B");
                            }

                            // Without an explicit format, the provider's EDM version decides the
                            // output. Version 4 yields the bare sortable form followed by a
                            // literal Z. A null version, versions 1 to 3, and any other number (5,
                            // for example) all fall through to the typed literal below.
                            var supportedEdmVersion = this.SupportedEdmVersion;
                            if (supportedEdmVersion != null)
                            {
                                switch (supportedEdmVersion.GetValueOrDefault())
                                {
                                    case 1:
                                    case 2:
                                    case 3:
                                        break;
                                    case 4:
                                        // The "s" format writes yyyy-MM-ddTHH:mm:ss with no
                                        // fractional seconds and no offset, so sub-second
                                        // precision is dropped. The Z is appended as text, and the
                                        // value itself is not converted here.
                                        return $"{converted.Value:s}Z";
                                }
                            }

                            // This is the typed literal form, datetime'yyyy-MM-ddTHH:mm:ss', used
                            // when no explicit format applies and the version is not 4.
                            return $"datetime'{converted.Value:s}'";
                        }

                    case "datetimeoffset":
                        {
                            // Values for datetimeoffset are converted through the same DateTime
                            // conversion as datetime, so the branches below give identical text
                            // except for the prefix of the typed literal.
                            var converted = DataUtility.ConvertToDateTime(owner, executionOptions, value);

                            if (converted == null)
                            {
                                return "null";
                            }

                            if (dataFormat == DataFormat.DateTimeAsYYYYMMDD)
                            {
                                return $"{converted.Value:yyyyMMdd}";
                            }
                            else if (dataFormat == DataFormat.DateTimeAsYYYYMMDDDashed)
                            {
                                return $"{converted.Value:yyyy-MM-dd}";
                            }
                            else if (dataFormat == DataFormat.DateTimeAsRfc3339)
                            {
                                return $"{converted.Value:yyyy-MM-ddTHH:mm:sszzz}".Replace("+", "%2B");
                            }

                            var supportedEdmVersion = this.SupportedEdmVersion;
                            if (supportedEdmVersion != null)
                            {
                                switch (supportedEdmVersion.GetValueOrDefault())
                                {
                                    case 1:
                                    case 2:
                                    case 3:
                                        break;
                                    case 4:
                                        return $"{converted.Value:s}Z";
                                }
                            }

                            // This is the same typed literal form as for datetime, but with the
                            // datetimeoffset prefix.
                            return $"datetimeoffset'{converted.Value:s}'";
                        }

                    case "decimal":
                        {
                            var converted = DataUtility.ConvertToDecimal(owner, executionOptions, value);
                            // The invariant culture always writes a period as the decimal
                            // separator, whatever the thread culture is, so 1234.5 becomes 1234.5
                            // and never 1234,5. No type suffix is added.
                            return converted == null ? "null" : $"{converted.Value.ToString(CultureInfo.InvariantCulture)}";
                        }

                    case "double":
                        {
                            // This branch does not use a numeric helper. The value is turned into
                            // text and parsed here, so a null or empty string becomes the null
                            // keyword instead of an error.
                            var s = DataBasicUtility.ConvertToString(owner, executionOptions, value);
                            double? converted;

                            if (!String.IsNullOrEmpty(s))
                            {
                                // The value is parsed with the invariant culture, which allows
                                // exponents, signs and thousands separators; for example,
                                // "1,234.5" parses to 1234.5 and "1e3" parses to 1000. A comma is
                                // always read as a thousands separator and never as a decimal
                                // point.
                                if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result))
                                {
                                    converted = result;
                                }
                                else
                                {
                                    // Text that cannot be parsed raises a validation error instead
                                    // of a system exception. The translated message is filled with
                                    // the original value and a type label, and the natural key is
                                    // attached.
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgenoda287",
                                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_conversion_to_some_type_par2"), value, "float"),
                                        naturalKey: naturalKey);
                                }
                            }
                            else
                            {
                                converted = null;
                            }

                            if (converted == null)
                            {
                                return "null";
                            }

                            // The number is written back with the invariant culture, so the
                            // separators match the parsing above.
                            return $"{converted.Value.ToString(CultureInfo.InvariantCulture)}";
                        }

                    case "float":
                        {
                            // The float case follows the double path step for step and parses into
                            // a double, so no single-precision rounding takes place before the
                            // value is written out.
                            var s = DataBasicUtility.ConvertToString(owner, executionOptions, value);
                            double? converted;

                            if (!string.IsNullOrEmpty(s))
                            {
                                if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result))
                                {
                                    converted = result;
                                }
                                else
                                {
                                    throw new ValidationException(
                                        owner,
                                        executionOptions,
                                        "itgenoda287",
                                        StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_conversion_to_some_type_par2"), value, "float"),
                                        naturalKey: naturalKey);
                                }
                            }
                            else
                            {
                                converted = null;
                            }

                            if (converted == null)
                            {
                                return "null";
                            }

                            return $"{converted.Value.ToString(CultureInfo.InvariantCulture)}";
                        }

                    case "guid":
                        // This case has no braces, so its locals share the scope of the whole
                        // switch block. That is why they use names distinct from s, converted and
                        // supportedEdmVersion in the braced cases.
                        var st = DataBasicUtility.ConvertToString(owner, executionOptions, value);
                        Guid? convertedGuid;

                        if (!String.IsNullOrEmpty(st))
                        {
                            // Guid.TryParse accepts several layouts, such as with or without
                            // braces or hyphens. Interpolating the Guid then writes the standard
                            // lowercase hyphenated form, so every accepted input is normalised.
                            if (Guid.TryParse(st, out var result))
                            {
                                convertedGuid = result;
                            }
                            else
                            {
                                // Non-empty text that is not a valid GUID fails with its own
                                // message code, and the translated message names the type as GUID.
                                throw new ValidationException(
                                    owner,
                                    executionOptions,
                                    "itgenoda288",
                                    StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_conversion_to_some_type_par2"), value, "GUID"),
                                    naturalKey: naturalKey);
                            }
                        }
                        else
                        {
                            convertedGuid = null;
                        }

                        if (convertedGuid == null)
                        {
                            return "null";
                        }

                        // As with dates, only EDM version 4 uses the bare value. A null version or
                        // any other number produces the guid'...' typed literal.
                        var supportedEdmVersion2 = this.SupportedEdmVersion;
                        if (supportedEdmVersion2 != null)
                        {
                            switch (supportedEdmVersion2.GetValueOrDefault())
                            {
                                case 1:
                                case 2:
                                case 3:
                                    break;
                                case 4:
                                    return $"{convertedGuid.Value}";
                            }
                        }

                        return $"guid'{convertedGuid.Value}'";

                    case "int16":
                        {
                            var converted = DataUtility.ConvertToShort(owner, executionOptions, value);
                            // The conversion helper supplies a nullable short, and the invariant
                            // culture keeps the sign and digits free of any culture-specific
                            // symbols.
                            return converted == null ? "null" : $"{converted.Value.ToString(CultureInfo.InvariantCulture)}";
                        }
                    case "int32":
                        {
                            var converted = DataUtility.ConvertToInt32(owner, executionOptions, value);
                            return converted == null ? "null" : $"{converted.Value.ToString(CultureInfo.InvariantCulture)}";
                        }
                    case "int64":
                        {
                            var converted = DataUtility.ConvertToLong(owner, executionOptions, value);
                            // 64-bit integers carry an L suffix in every EDM version, so 42
                            // becomes 42L, while int16 and int32 values are written without a
                            // suffix.
                            return converted == null ? "null" : $"{converted.Value.ToString(CultureInfo.InvariantCulture)}L";
                        }

                    case "sbyte":
                        {
                            // A null or empty string short-circuits to null before any numeric
                            // conversion. Otherwise the value goes through the Int32 conversion
                            // and is then cast to a nullable sbyte.
                            var converted = String.IsNullOrEmpty(DataBasicUtility.ConvertToString(owner, executionOptions, value)) ? (sbyte?)null : (sbyte?)DataUtility.ConvertToInt32(owner, executionOptions, value);
                            return converted == null ? "null" : $"{converted.Value.ToString(CultureInfo.InvariantCulture)}";
                        }

                    case "byte":
                        {
                            // The byte case uses the same empty-string guard and then the
                            // dedicated byte conversion.
                            var converted = String.IsNullOrEmpty(DataBasicUtility.ConvertToString(owner, executionOptions, value)) ? (byte?)null : (byte?)DataUtility.ConvertToByte(owner, executionOptions, value);
                            return converted == null ? "null" : $"{converted.Value.ToString(CultureInfo.InvariantCulture)}";
                        }

                    case "object":
                        {
                            // The object type is rejected explicitly with its own message code,
                            // and the message names the type.
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoda289",
                                StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unsupported_data_type_par1"), dotnetDataType),
                                naturalKey: naturalKey);
                        }

                    case "timespan":
                        {
                            // The timespan type is also rejected explicitly, but with a different
                            // message code, so the two rejections can be told apart.
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoda291",
                                StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unsupported_data_type_par1"), dotnetDataType),
                                naturalKey: naturalKey);
                        }
                }

                // Any type name not listed above, including differently cased names, ends here.
                // Every case either returns or throws, so execution reaches this line only when
                // nothing matched.
                throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgenoda292",
                                StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unsupported_data_type_par1"), dotnetDataType),
                                naturalKey: naturalKey);
            }
            catch (Exception e)
            {
                // The catch adds context to the exception's Data under fixed keys. All of these
                // keys use the same draritix-odata-convert-value-to-edm prefix.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-convert-value-to-edm-dotnet-data-type",
                    dotnetDataType);
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-convert-value-to-edm-minimum-length",
                    minimumLength);

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-convert-value-to-edm-text-padding",
                    minimumLengthPadding);

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-convert-value-to-edm-natural-key",
                    naturalKey);

                // The raw value is recorded only when it is non-null and its runtime type is
                // marked serializable.
                if (value != null && value.GetType().IsSerializable)
                {
                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-odata-convert-value-to-edm-value",
                        value);
                }

                // Using a bare throw rethrows the same exception object with its original stack
                // trace, now carrying the added Data entries.
                throw;
            }
        }

        /// <summary>
        /// Deserialize the JSON to an object.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">settings for the execution.</param>
        /// <param name="sqlExecutionStep">SQL execution step (for diagnostics).</param>
        /// <param name="httpMemoryCacheKey">Key in the internal cache of HTTP payloads.</param>
        /// <param name="json">JSON string.</param>
        /// <param name="url">Url from which the JSON was retrieved.</param>
        /// <param name="objectDefinition">OData object definition.</param>
        /// <param name="queryObject">Object in the query of the URL object.</param>
        /// <param name="partitionCode">Partition to retrieve (for providers with partitioned data).</param>
        /// <param name="parameters">Parameter to add to the query string.</param>
        /// <typeparam name="T">The type to deserialize to.</typeparam>
        /// <returns>The deserialized object, or the default value when the JSON is empty.</returns>
        /// <remarks>
        /// When <typeparamref name="T"/> is <see cref="JsonDocument"/> or <see cref="JsonNode"/>, the JSON is parsed
        /// with <see cref="JsonNodeExtensions.TolerantDocumentOptions"/>; otherwise the Newtonsoft JSON serializer is used.
        /// </remarks>
        protected T DeserializeJson<T>(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep,
                string httpMemoryCacheKey,
                [StringSyntax("Json")] string json,
                [StringSyntax("Uri")] string url,
                ObjectDefinition objectDefinition,
                QueryObject queryObject,
                string partitionCode,
                ParameterList parameters)
        {
            // A null or empty payload returns default(T) without parsing, which is null for
            // reference types and zero or false for value types. No cache eviction happens in that
            // case.
            var result = default(T);

            if (String.IsNullOrEmpty(json))
            {
                return result;
            }

            try
            {
                using (var sr = new StringReader(json))
                using (var jsonTextReader = new JsonTextReader(sr))
                {
                    // The reader takes its date handling from the provider's JsonDateParseHandling
                    // setting, which controls how Newtonsoft treats strings that look like dates.
                    jsonTextReader.DateParseHandling = JsonDateParseHandling;

                    // The timestamp is taken before parsing so that the slow-deserialization trace
                    // below can report the parse time. That trace runs only when parsing succeeds.
                    var start = DateTime.UtcNow;

                    try
                    {
                        // The type comparisons are exact, so types derived from these two, or any
                        // other requested type, go to the Newtonsoft serializer. A JsonDocument is
                        // IDisposable, and the caller becomes responsible for disposing the one
                        // returned here.
                        if (typeof(T) == typeof(JsonDocument))
                        {
                            // The double cast through object is needed because the compiler cannot
                            // convert JsonDocument directly to the generic T.
                            result = (T)(object)JsonDocument.Parse(json, JsonNodeExtensions.TolerantDocumentOptions);
                        }
                        else if (typeof(T) == typeof(JsonNode))
                        {
                            // JsonNode.Parse uses the same tolerant document options as the
                            // JsonDocument branch, so both System.Text.Json paths accept the same
                            // input.
                            result = (T)(object)JsonNode.Parse(json, documentOptions: JsonNodeExtensions.TolerantDocumentOptions);
                        }
                        else
                        {
                            // The serializer reads one top-level value from the reader created
                            // above.
                            result = jsonSerializer.Deserialize<T>(jsonTextReader);

                            // A reader depth above zero after deserialization means the reader
                            // stopped inside an open object or array. This is reported as
                            // unexpected end of content, with message code itgenoda925 as the
                            // inner system exception.
                            if (jsonTextReader.Depth > 0)
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenoda506",
                                    StringifyFormat.FormatSafe(
                                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2"),
                                        httpMemoryCacheKey,
                                        String.Empty),
                                    innerException: new DraritixSystemException(
                                        owner,
                                        executionOptions,
                                        "itgenoda925",
                                        "Unexpected end of content while loading the JSON document."));
                            }
                        }
                    }
                    catch (JsonReaderException e)
                    {
                        // Maybe it is HTML stating the API URL is incorrect.
                        // <html lang="en"><head><title>HTTP Status 404 – Not Found</title>...

                        var peek = Math.Max(
                                0,
                                Math.Min(
                                    json.Length - "<html".Length,
                                    64));
                        // peek limits the search to at most the first 64 characters and never
                        // beyond the payload length minus the length of "<html". A match must fit
                        // inside that window. For example, a 3-character payload gives peek 0 and
                        // never matches, a 10-character payload gives peek 5, and a long payload
                        // gives 64.
                        if (json.IndexOf("<html", startIndex: 0, peek, StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            // This call tries to build a specific error from the HTML page. The
                            // call is null-conditional, so a missing result leads to the generic
                            // itgenoda447 error instead of a null-reference failure.
                            var exceptionFromHtml = GetErrorFromResponseContent(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                json,
                                objectDefinition,
                                queryObject,
                                partitionCode,
                                null,
                                parameters,
                                url,
                                DateTime.UtcNow)?.GetException(owner, executionOptions, url);

                            if (exceptionFromHtml != null)
                            {
                                throw exceptionFromHtml;
                            }
                            else
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenoda447",
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda447_user_message"),
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda447_hint"),
                                    innerException: CreateInvalidJsonException(owner, executionOptions, e));
                            }
                        }

                        // The fragment around the reader's reported line and position is extracted
                        // so that both the consumer-specific hook and the message can show where
                        // parsing failed.
                        if (TryGetFaultingJsonFromException(owner, executionOptions, json, e, out var faultingPart, out var faultingPartWithPreText))
                        {
                            // This variable stays null and is passed as the last argument of the
                            // consumer hook.
                            bool? autoPrintInnerXmlException = null;
                            // The worker returns a tuple, and only its first item, the exception,
                            // is used here. The Newtonsoft exception and the faulting fragment are
                            // passed to it so that it can map the error to a provider-specific
                            // exception.
                            var exceptionFromCustomConsumer = HttpWorker.GetExceptionFromResponseContent(
                                owner,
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
                                e,
                                null,
                                faultingPart,
                                autoPrintInnerXmlException).Item1;

                            // The consumer's exception replaces the generic one only when it is a
                            // different object. Getting the original reader exception back counts
                            // as "no specific mapping".
                            if (exceptionFromCustomConsumer != null && exceptionFromCustomConsumer != e)
                            {
                                throw exceptionFromCustomConsumer;
                            }

                            // The generic invalid-payload message receives the cache key and the
                            // faulting fragment, and the inner exception records the JSON path,
                            // line and position.
                            throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenoda506",
                                    StringifyFormat.FormatSafe(
                                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2"),
                                        httpMemoryCacheKey,
                                        faultingPart),
                                    innerException: CreateInvalidJsonException(owner, executionOptions, e));
                        }

                        throw new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenoda506",
                                StringifyFormat.FormatSafe(
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2"),
                                    httpMemoryCacheKey,
                                    String.Empty),
                                innerException: CreateInvalidJsonException(owner, executionOptions, e));
                    }
                    catch (System.Text.Json.JsonException e)
                    {
                        // Maybe it is HTML stating the API URL is incorrect.
                        // <html lang="en"><head><title>HTTP Status 404 – Not Found</title>...
                        var peek = Math.Max(
                                0,
                                Math.Min(
                                    json.Length - "<html".Length,
                                    64));
                        if (json.IndexOf("<html", startIndex: 0, peek, StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            var exceptionFromHtml = GetErrorFromResponseContent(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                json,
                                objectDefinition,
                                queryObject,
                                partitionCode,
                                null,
                                parameters,
                                url,
                                DateTime.UtcNow)?.GetException(owner, executionOptions, url);

                            if (exceptionFromHtml != null)
                            {
                                throw exceptionFromHtml;
                            }
                            else
                            {
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenoda447",
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda447_user_message"),
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda447_hint"),
                                    innerException: CreateInvalidJsonException(owner, executionOptions, e));
                            }
                        }

                        // Without an HTML match, the message receives an empty fragment, and the
                        // inner exception holds the JSON path, line and byte position from
                        // System.Text.Json.
                        throw new DraritixSqlException(
                                owner,
                                executionOptions,
                                "itgenoda506",
                                StringifyFormat.FormatSafe(
                                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda506_user_message_par2"),
                                    httpMemoryCacheKey,
                                    String.Empty),
                                innerException: CreateInvalidJsonException(owner, executionOptions, e));
                    }

                    // Execution reaches this line only when parsing succeeded, because every catch
                    // above ends in a throw.
                    var elapsedMilliseconds = (DateTime.UtcNow - start).TotalMilliseconds;
                    var payloadSize = json?.Length ?? 0;

                    // The elapsed time and payload length go to the base class, which decides
                    // whether a warning about slow deserialization is traced.
                    base.TraceWarningWhenDeserializationSlow(
                            owner,
                            executionOptions,
                            elapsedMilliseconds,
                            payloadSize);
                }
            }
            catch (Exception e)
            {
                // This outer catch also receives the exceptions thrown by the inner handlers.
                // Eviction runs only when a cache key was supplied, which also stops an empty
                // string from being passed on for URL suffix matching, where it would match every
                // entry.
                if (!String.IsNullOrEmpty(httpMemoryCacheKey))
                {
                    HttpResponseCacheObject foundResponse;
                    // The entry stored under the key itself is removed first, and then entries
                    // whose URL matches the same string are removed.
                    HttpFetchAndCacheStatistics.HttpMemoryResponseCache.TryRemove(httpMemoryCacheKey, out foundResponse);
                    RemoveCachedResponsesByUrl(httpMemoryCacheKey);

                    e.Data.AddOrKeepUntyped(
                        owner,
                        executionOptions,
                        "draritix-odata-deserialize-cache-key",
                        httpMemoryCacheKey);
                }

                // Only a shortened start of the payload, limited by 1024, is stored, which keeps
                // large responses out of the exception data. The size entry below still records
                // the full length.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-deserialize-payload-start",
                    json == null ? null : json.CutOutWithEllipsis(1024));

                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-deserialize-payload-size",
                    json == null ? 0 : json.Length);

                // The original exception is rethrown unchanged apart from its added Data entries,
                // so callers see the specific message code chosen above.
                throw;
            }

            return result;
        }

        /// <summary>
        /// Removes every cached HTTP response whose URL equals or ends with the supplied URL.
        /// </summary>
        /// <param name="urlPart">The URL for which the matching cache entries must be removed.</param>
        private void RemoveCachedResponsesByUrl(string urlPart)
        {
            // Every cache entry is visited, and entries with a null value or a null URL are
            // skipped.
            foreach (var kv in HttpFetchAndCacheStatistics.HttpMemoryResponseCache)
            {
                var cachedUrl = kv.Value?.Url;
                if (cachedUrl == null)
                {
                    continue;
                }

                // The comparison is ordinal and case-sensitive, and exact equality is already
                // covered by EndsWith. For example, a cached URL ending in "/api/Items" matches a
                // urlPart of "api/Items", but a cached URL ending in "/api/items" does not.
                if (string.Equals(cachedUrl, urlPart, StringComparison.Ordinal)
                    || cachedUrl.EndsWith(urlPart, StringComparison.Ordinal))
                {
                    HttpResponseCacheObject removed;
                    // Entries are removed by their own key, which can differ from urlPart. Only
                    // the URL stored in the entry decides whether it is removed.
                    HttpFetchAndCacheStatistics.HttpMemoryResponseCache.TryRemove(kv.Key, out removed);
                }
            }
        }

        /// <summary>
        /// The method walks the exception and each of its inner exceptions and returns true at the
        /// first one that signals a JSON parse problem. A null argument returns false immediately.
        /// </summary>
        internal static bool IsJsonParseFailure(Exception e)
        {
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                // A Newtonsoft serialization error counts only when its message begins with the
                // unexpected-end text. Other serialization errors, such as type mismatches, do not
                // count.
                if (ex is JsonSerializationException serializationException
                    && ex.Message.StartsWith("Unexpected end when", StringComparison.Ordinal))
                {
                    return true;
                }

                // All reader errors from either library count. A ValidationException counts only
                // when its message code is one of the three listed codes.
                if (ex is JsonReaderException
                    || ex is System.Text.Json.JsonException
                    || (ex is ValidationException validationException
                        && (validationException.MessageCode is "itgenoda925" or "itgenoda926" or "itgenoda934")))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The Newtonsoft error is wrapped as a system exception with code itgenoda934. The
        /// reader's JSON path, one-based line number and character position are copied into Data so
        /// that the error can be located.
        /// </summary>
        private static DraritixSystemException CreateInvalidJsonException(
                GlobalState owner,
                ExecutionOptions executionOptions,
                JsonReaderException jre)
        {
            var newException = new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoda934",
                $"The answer is not valid JSON: {jre.Message}");

            newException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-json-path",
                jre.Path);
            newException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-json-line",
                jre.LineNumber);
            newException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-json-position",
                jre.LinePosition);

            return newException;
        }

        /// <summary>
        /// This overload handles System.Text.Json errors, whose LineNumber and BytePositionInLine
        /// are nullable and zero-based. The position is counted in bytes, so the stored values are
        /// not directly comparable with those from the Newtonsoft overload.
        /// </summary>
        private static DraritixSystemException CreateInvalidJsonException(
                GlobalState owner,
                ExecutionOptions executionOptions,
                System.Text.Json.JsonException jex)
        {
            var newException = new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoda934",
                $"The answer is not valid JSON: {jex.Message}");

            newException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-json-path",
                jex.Path);
            newException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-json-line",
                jex.LineNumber);
            newException.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-json-position",
                jex.BytePositionInLine);

            return newException;
        }
        /// <summary>
        /// The method cuts two windows out of the payload around the offset that the locator
        /// computes from the reader's line and position. faultingPart holds up to 400 characters
        /// starting at that offset. faultingPartWithPreText starts up to 100 characters earlier and
        /// holds up to 500.
        /// </summary>
        private bool TryGetFaultingJsonFromException(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string json,
                JsonReaderException jex,
                out string faultingPart,
                out string faultingPartWithPreText)
        {
            try
            {
                var startPos = global::Discretion.JsonPathLocator.GetOffset(json, jex.LineNumber, jex.LinePosition);

                var firstPos = startPos;
                // The length is clamped to the remaining text. For example, a 1000-character
                // payload with the offset at 950 gives a 50-character fragment.
                var length = Math.Min(400, json.Length - startPos);

                faultingPart = json.Substring(firstPos, length);

                // 100B before the faulting part.

                var firstPos2 = Math.Max(startPos - 100, 0);
                // The preceding window is clamped at the start of the payload. With the offset at
                // 950, the window starts at 850 and holds 150 characters. With the offset at 30,
                // it starts at 0 and holds 500 characters.
                var length2 = Math.Min(500, json.Length - firstPos2);

                faultingPartWithPreText = json.Substring(firstPos2, length2);

                return true;
            }
            catch (Exception e)
            {
                // When the offset lies outside the text and Substring throws, the failure is
                // tagged with the reader's line position and the full payload, and then rethrown
                // to the caller.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-faulting-start-pos",
                    jex.LinePosition);

                // Unlike the payload start stored in DeserializeJson, the whole payload is stored
                // here without shortening.
                e.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-faulting-json",
                    json);
                throw;
            }
        }
    }
}
