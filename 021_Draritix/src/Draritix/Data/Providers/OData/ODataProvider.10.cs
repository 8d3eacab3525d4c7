/*
 * Converts one JSON token from an OData response into a typed field value, choosing the conversion
 * by the field's DataFormat. Every result then passes through a general cleaning step, an optional
 * provider-specific cleaning hook, and a check that rejects default DateTime and Guid values. Any
 * failure in conversion, cleaning or checking is caught and rethrown as a new exception whose Data
 * carries the field name, path, type, table name, partition and raw value. Subclasses can override
 * the provider-specific hooks; the base versions answer false and return the value unchanged. A
 * short GetAndDeserializeJson overload forwards to a fuller overload with a JSON content type and
 * fixed trailing arguments.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Draritix.Data.Providers.Http;
using Draritix.Basics;
using System.Globalization;
using System.Reflection;
using System.Net;
using System.Runtime.CompilerServices;
using Draritix.Data.Providers.Generic;
using System.Linq;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    /// This class implements all OData specific logic. For specific implementations of services using OData, see the
    /// specialized classes of that service.
    /// </summary>
    public abstract partial class ODataProvider
        : HttpBasedProvider
    {
        /// <summary>
        /// Converts the token to a value.
        /// </summary>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="queryObject">The query object.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="fieldType">Type of the field info.</param>
        /// <param name="token">JSON token.</param>
        /// <param name="partitionCode">Shard identification.</param>
        /// <param name="providerCanCleanSpecific">When true, provider specific cleaning is requested.</param>
        /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
        /// <returns>Converted value.</returns>
        /// <exception cref="DraritixSystemException">
        /// itgenodr013;JSON field info is missing.
        /// or
        /// itgenodr014;JSON token is missing.
        /// or
        /// itgenoda269;Unexpected value for data format '{fieldType.DataFormat}': '{@string}'.
        /// or
        /// itgenoda269;Unspecified conversion for data format '{fieldType.DataFormat}'.
        /// or
        /// itgenoda463;Unexpected value for data format '{fieldType.DataFormat}': '{token}'.
        /// or
        /// itgenoda086;Unsupported JToken type {token.GetType().Name}.
        /// or
        /// itgenoda467;The data type of '{fieldType.Name}' ({fieldType.Type}) is missing precision, which results in the value being truncated. Value '{jValue.Value}'.
        /// or
        /// itgenodr007;Can't convert field '{fieldType.Name}' to type '{simplifiedTypeName}'.
        /// or
        /// itgenodr017;Can't convert field '{fieldType.Name}' with non-parseable value to type '{simplifiedTypeName}'.
        /// </exception>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        protected virtual object ExtractAndConvertField(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            ParameterList parameters,
            JsonWalkInfo fieldType,
            JToken token,
            string partitionCode,
            bool providerCanCleanSpecific,
            string callSafeNameOverrule
            )
        {
            // Divisor used only by the StorageDimension case, where the value is divided as a
            // decimal: a token of 12345 becomes 123.45, and 2500 becomes 25.
            const int showStorageDimensionFigures = 100;

            // Checked before the try block, so this exception reaches the caller unwrapped; the
            // catch block below reads fieldType.Name and fieldType.Type and relies on this check
            // having passed.
            if (fieldType == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodr013",
                    "JSON field info is missing.");
            }

            // Only a missing C# reference fails here; a JSON null literal arrives as a JValue of
            // type Null and passes on to the format-specific handling.
            if (token == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenodr014",
                    "JSON token is missing.");
            }

            // Every branch of the switch below either assigns this or throws, so it is always set
            // before cleaning starts.
            Object convertedToken;
            // Everything inside this block, including the DraritixSystemExceptions thrown by the
            // cases below (such as itgenoda269, itgenoda463 or itgenoda467), is caught by the
            // outer catch and rethrown as itgenodr007 or itgenodr017 with the original as inner
            // exception.
            try
            {
                // DataFormat can be null, which selects the generic conversion by target type
                // further down; any value not listed here reaches the default case and fails.
                switch (fieldType.DataFormat)
                {
                    // Seconds since the Unix epoch; the numeric value is read first and the date
                    // conversion is left to ConvertUnixEpochToDateTime.
                    case DataFormat.UnixEpoch:
                        var valueForEpoch = token as JValue;
                        // The property pattern matches only when the JValue holds a string, so an
                        // empty string is treated as missing instead of being handed to ToObject;
                        // a JSON null has a null Value, skips the pattern and becomes null through
                        // the nullable Int64 conversion.
                        long? unixEpoch = valueForEpoch is { Value: string epochString } && string.IsNullOrEmpty(epochString)
                            ? null
                            : token.ToObject<Int64?>();
                        // A null epoch is passed on as is, so how a missing value is represented
                        // is decided by ConvertUnixEpochToDateTime.
                        convertedToken = this.ConvertUnixEpochToDateTime(owner, executionOptions, unixEpoch);
                        break;

                    // Same handling as UnixEpoch, but the number is read as milliseconds and
                    // passed to the millisecond converter.
                    case DataFormat.UnixEpochMilli:
                        var valueForUnixEpochMilli = token as JValue;
                        long? unixEpochMilli = valueForUnixEpochMilli is { Value: string epochMilliString } && string.IsNullOrEmpty(epochMilliString)
                            ? null
                            : token.ToObject<Int64?>();
                        convertedToken = this.ConvertUnixEpochMilliToDateTime(owner, executionOptions, unixEpochMilli);
                        break;

                    // Day-first text parsed with the exact pattern dd/MM/yyyy; an empty string or
                    // JSON null gives null before ConvertToDateTime is called.
                    case DataFormat.DanishDate:
                        var valueForD = token as JValue;
                        string? dso = valueForD is { Value: string danishString } && string.IsNullOrEmpty(danishString)
                            ? null
                            : token.ToObject<string>();
                        // The second emptiness test also covers a JSON null, for which
                        // ToObject<string> returns null, so ConvertToDateTime only ever sees
                        // non-empty text.
                        convertedToken = string.IsNullOrEmpty(dso)
                            ? null
                            : DataUtility.ConvertToDateTime(owner, executionOptions, dso, "dd/MM/yyyy");
                        break;

                    // Same as DanishDate but month-first, using the pattern MM/dd/yyyy.
                    case DataFormat.EnglishDate:
                        var valueForE = token as JValue;
                        string? eso = valueForE is { Value: string englishString } && string.IsNullOrEmpty(englishString)
                            ? null
                            : token.ToObject<string>();
                        convertedToken = string.IsNullOrEmpty(eso)
                            ? null
                            : DataUtility.ConvertToDateTime(owner, executionOptions, eso, "MM/dd/yyyy");
                        break;

                    // Compact date text that may or may not carry a time part; empty strings and
                    // JSON null give null.
                    case DataFormat.Distress12YYYYMMDDHHMMSS:
                        var valueForDistress12 = token as JValue;
                        string? distress12String = valueForDistress12 is { Value: string distress12Value } && string.IsNullOrEmpty(distress12Value)
                            ? null
                            : token.ToObject<string>();

                        if (!string.IsNullOrEmpty(distress12String))
                        {
                            // The pattern is chosen by length alone: "yyyyMMddHHmmss" has 14
                            // characters, so a 14-character value is parsed with time, and every
                            // other length, for example an 8-character value, is parsed with
                            // "yyyyMMdd".
                            convertedToken = distress12String.Length == "yyyyMMddHHmmss".Length
                                ? DataUtility.ConvertToDateTime(owner, executionOptions, distress12String, "yyyyMMddHHmmss")
                                : DataUtility.ConvertToDateTime(owner, executionOptions, distress12String, "yyyyMMdd");
                        }
                        else
                        {
                            convertedToken = null;
                        }

                        break;

                    // Unlike the other date formats, a value that cannot be parsed here does not
                    // fail: TryParseRfc3339Date returning false yields null.
                    case DataFormat.Rfc3339:
                        var valueR = token as JValue;
                        string? rfc3339String = valueR is { Value: string rfc3339Value } && string.IsNullOrEmpty(rfc3339Value)
                            ? null
                            : token.ToObject<string>();

                        // An empty string or JSON null skips parsing and gives null.
                        if (!string.IsNullOrEmpty(rfc3339String))
                        {
                            if (DataUtility.TryParseRfc3339Date(owner, executionOptions, rfc3339String, out DateTime? parsedDate))
                            {
                                convertedToken = parsedDate;
                            }
                            else
                            {
                                convertedToken = null;
                            }
                        }
                        else
                        {
                            convertedToken = null;
                        }

                        break;

                    // No special empty-string pattern here; an empty string or JSON null still
                    // gives null through the IsNullOrEmpty test below.
                    case DataFormat.DutchNumeral:
                        string dn = token.ToObject<string>();
                        // The nl-nl culture is passed to ConvertToDecimal; in that culture ',' is
                        // the decimal separator and '.' groups thousands.
                        convertedToken = string.IsNullOrEmpty(dn)
                            ? null
                            : DataUtility.ConvertToDecimal(owner, executionOptions, dn, CultureInfo.GetCultureInfo("nl-nl"));
                        break;

                    // HTML entities are decoded by WebUtility.HtmlDecode, so "a &amp; b" becomes
                    // "a & b"; empty or null gives null.
                    case DataFormat.DecodeHTML:
                        string htmlEncodedString = token.ToObject<string>();
                        convertedToken = string.IsNullOrEmpty(htmlEncodedString)
                            ? null
                            : WebUtility.HtmlDecode(htmlEncodedString);
                        break;

                    // Produces a byte array; text that is not valid Base64 makes
                    // Convert.FromBase64String throw a FormatException, which the outer catch
                    // rethrows as itgenodr007.
                    case DataFormat.FromBase64String:
                        string base64EncodedString = token.ToObject<string>();
                        convertedToken = string.IsNullOrEmpty(base64EncodedString)
                            ? null
                            : Convert.FromBase64String(base64EncodedString);
                        break;

                    // Both array formats serialise each element compactly with Formatting.None, so
                    // string elements keep their JSON quotes and nested objects keep their braces.
                    case DataFormat.JArrayAsString:
                    case DataFormat.JArrayAsSortedString:
                        var jArray = token as JArray;

                        // Any token that is not a JArray, including a JSON null, gives null rather
                        // than an error.
                        if (jArray != null)
                        {
                            var valueStrings = jArray.Children()
                                .Select(s => s.ToString(Formatting.None));

                            // Sorting compares the serialised element texts, so ["b","a"] becomes
                            // "\"a\",\"b\"" while the unsorted format keeps "\"b\",\"a\"".
                            if (fieldType.DataFormat == DataFormat.JArrayAsSortedString)
                            {
                                valueStrings = valueStrings.OrderBy(s => s);
                            }

                            convertedToken = StringifyFormat.JoinNull(",", valueStrings);
                        }
                        else
                        {
                            convertedToken = null;
                        }

                        break;

                    // Both integer-array formats read each element as a nullable long and join
                    // them with commas; a token that is not a JArray gives null.
                    case DataFormat.JArrayAsIntegerSeconds:
                    case DataFormat.JArrayAsSortedIntegerSeconds:
                        if (token is JArray jArrayOfIntegers)
                        {
                            var valueNumbers = jArrayOfIntegers
                                .Values()
                                .Select(s => s.ToObject<long?>());

                            // Sorting is numeric on the nullable longs, and the default comparer
                            // puts null before any number, so [30, null, 10] is ordered null, 10,
                            // 30 before joining.
                            if (fieldType.DataFormat == DataFormat.JArrayAsSortedIntegerSeconds)
                            {
                                valueNumbers = valueNumbers.OrderBy(s => s);
                            }

                            convertedToken = StringifyFormat.JoinNull<long?>(",", valueNumbers);
                        }
                        else
                        {
                            convertedToken = null;
                        }

                        break;

                    // Only the exact texts "0" and "1" are accepted; empty or null gives null and
                    // any other text, such as "true", throws itgenoda269, which the outer catch
                    // then wraps.
                    case DataFormat.Boolean0Or1:
                        var stringToInterpretAsBool = token.ToObject<string>();
                        if (!string.IsNullOrEmpty(stringToInterpretAsBool))
                        {
                            if (stringToInterpretAsBool == "0")
                            {
                                convertedToken = false;
                            }
                            else if (stringToInterpretAsBool == "1")
                            {
                                convertedToken = true;
                            }
                            else
                            {
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenoda269",
                                    $"Unexpected value for data format '{fieldType.DataFormat}': '{stringToInterpretAsBool}'.");
                            }
                        }
                        else
                        {
                            convertedToken = null;
                        }

                        break;

                    // The raw number is read according to the JSON token type and then divided by
                    // showStorageDimensionFigures below.
                    case DataFormat.StorageDimension:
                        Decimal? storageDimension;
                        switch (token.Type)
                        {
                            // A JSON float is read as a float and then converted to decimal.
                            case JTokenType.Float:
                                var vafloat = token as JValue;
                                storageDimension = (decimal?)vafloat?.ToObject<float?>();

                                break;

                            // A JSON integer is read as an int and widened to decimal.
                            case JTokenType.Integer:
                                var vaint = token as JValue;
                                storageDimension = vaint?.ToObject<int?>();

                                break;

                            // A string token is parsed by ConvertToDecimal without an explicit
                            // culture; an empty string gives null.
                            case JTokenType.String:
                                var vastr = token as JValue;
                                string storageDimensionString = vastr.ToObject<string>();

                                storageDimension = string.IsNullOrEmpty(storageDimensionString)
                                    ? null
                                    : DataUtility.ConvertToDecimal(owner, executionOptions, storageDimensionString);

                                break;

                            // Every other token type fails here, including a JSON null, so unlike
                            // most formats a missing storage value is an error rather than null.
                            default:
                                throw new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenoda463",
                                    $"Unexpected value for data format '{fieldType.DataFormat}': '{token}'.");
                        }

                        // Worked example: the string "12345" parses to 12345 and is returned as
                        // 123.45; a null from an empty string stays null.
                        if (storageDimension != null)
                        {
                            convertedToken = storageDimension.Value / showStorageDimensionFigures;
                        }
                        else
                        {
                            convertedToken = null;
                        }

                        break;

                    // Only string JValues are parsed; numbers, JSON null and other tokens give
                    // null instead of failing.
                    case DataFormat.TimeSpan:
                        var jTValueAsString = token as JValue;
                        if (jTValueAsString != null && jTValueAsString.Type == JTokenType.String)
                        {
                            // The parsed span is returned as whole seconds: "01:30:00" gives 5400,
                            // and the cast to long drops fractions, so "00:00:01.9" gives 1. Text
                            // that TimeSpan.TryParse rejects gives null.
                            if (System.TimeSpan.TryParse(token.Value<string>(), out var x))
                            {
                                convertedToken = (long)x.TotalSeconds;
                            }
                            else
                            {
                                convertedToken = null;
                            }
                        }
                        else
                        {
                            convertedToken = null;
                        }

                        break;

                    // Generic path: the token is converted to fieldType.Type according to its JSON
                    // shape, with workarounds for booleans, integer precision and empty strings.
                    case null:
                        var jTokenAsArray = token as JArray;

                        // An array is joined into one text only when the target type is string,
                        // using ", " as separator, so ["a","b"] becomes "a, b"; the Converter
                        // below is not applied in this branch.
                        if (jTokenAsArray != null && fieldType.Type == typeof(string))
                        {
                            convertedToken = StringifyFormat.JoinNull(", ", jTokenAsArray.ToObject<string[]>());
                        }
                        else
                        {
                            var jTokenAsValue = token as JValue;
                            object convertedTokenValue;

                            if (jTokenAsValue != null)
                            {
                                // An empty string becomes null whatever the target type, so an
                                // empty value never reaches ToObject.
                                if (jTokenAsValue.Type == JTokenType.String)
                                {
                                    string stringToInterpretAsBoolIfRequested = jTokenAsValue.Value<string>();

                                    if (string.IsNullOrEmpty(stringToInterpretAsBoolIfRequested))
                                    {
                                        convertedTokenValue = null;
                                    }
                                    // OData/SharePoint 2010 bool demands. Unsure when properly implemented. Now it seems nullable bool is converted here.
                                    else if (fieldType.Type == typeof(bool) || fieldType.Type == typeof(bool?))
                                    {
                                        // For bool and nullable bool targets, "0" and "1" are
                                        // mapped directly; other texts such as "true" fall through
                                        // to ToObject.
                                        if (stringToInterpretAsBoolIfRequested == "0")
                                        {
                                            convertedTokenValue = false;
                                        }
                                        else if (stringToInterpretAsBoolIfRequested == "1")
                                        {
                                            convertedTokenValue = true;
                                        }
                                        else
                                        {
                                            convertedTokenValue = jTokenAsValue.ToObject(fieldType.Type);
                                        }
                                    }
                                    else
                                    {
                                        // Any other target type is converted by Newtonsoft's
                                        // ToObject, and a conversion error surfaces through the
                                        // outer catch.
                                        convertedTokenValue = jTokenAsValue.ToObject(fieldType.Type);
                                    }
                                }
                                else if (jTokenAsValue.Type == JTokenType.Float)
                                {
                                    // A JSON float going into Int16, Int32 or Int64, nullable or
                                    // not, always fails instead of being truncated; even 3.0 is a
                                    // Float token in JSON and takes this branch.
                                    if (fieldType.Type == typeof(Int16) || fieldType.Type == typeof(Int16?) ||
                                        fieldType.Type == typeof(Int32) || fieldType.Type == typeof(Int32?) ||
                                        fieldType.Type == typeof(Int64) || fieldType.Type == typeof(Int64?))
                                    {
                                        // OData/SharePoint 2010 precision demands.
                                        Exception integerPrecisionException = new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenoda467",
                                            $"The data type of '{fieldType.Name}' ({fieldType.Type}) is missing precision, which results in the value being truncated. Value '{jTokenAsValue.Value}'.");

                                        // These Data entries identify the field on this exception;
                                        // because it is thrown inside the try block, it becomes
                                        // the inner exception of the wrapper built in the catch,
                                        // which carries the same keys.
                                        integerPrecisionException.Data.AddOrKeepUntyped(
                                                owner,
                                                executionOptions,
                                                "draritix-odata-extract-field-name", fieldType.Name);
                                        integerPrecisionException.Data.AddOrKeepUntyped(
                                                owner,
                                                executionOptions,
                                                "draritix-odata-extract-field-path", fieldType.Path);
                                        integerPrecisionException.Data.AddOrKeepUntyped(
                                                owner,
                                                executionOptions,
                                                "draritix-odata-extract-field-type-name", fieldType.Type.FullName);
                                        // objectDefinition may be null, in which case the table
                                        // name entry is null.
                                        integerPrecisionException.Data.AddOrKeepUntyped(
                                                owner,
                                                executionOptions,
                                                "draritix-odata-extract-table-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                        integerPrecisionException.Data.AddOrKeepUntyped(
                                                owner,
                                                executionOptions,
                                                "draritix-exception-partition", partitionCode);

                                        throw integerPrecisionException;
                                    }
                                    else
                                    {
                                        // Floats going into any non-integer type, such as decimal
                                        // or double, are converted normally.
                                        convertedTokenValue = jTokenAsValue.ToObject(fieldType.Type);
                                    }
                                }
                                else
                                {
                                    // Integer, boolean, null and every other JValue type are
                                    // handed straight to ToObject for the target type.
                                    convertedTokenValue = jTokenAsValue.ToObject(fieldType.Type);
                                }
                            }
                            else
                            {
                                // A JProperty is unwrapped and its Value converted; an empty
                                // string value gives null.
                                var jTokenAsProperty = token as JProperty;

                                if (jTokenAsProperty != null)
                                {
                                    if (jTokenAsProperty.Value.Type == JTokenType.String && string.IsNullOrEmpty(jTokenAsProperty.Value.Value<string>()))
                                    {
                                        // OData/SharePoint 2010 nullable string demands.
                                        convertedTokenValue = null; // to be generic
                                    }
                                    else
                                    {
                                        convertedTokenValue = jTokenAsProperty.Value.ToObject(fieldType.Type);
                                    }
                                }
                                else
                                {
                                    var jTokenAsObject = token as JObject;

                                    if (jTokenAsObject != null)
                                    {
                                        // A JObject is returned as the token itself, not
                                        // converted, so the Converter below or later code receives
                                        // a JObject.
                                        convertedTokenValue = token;
                                    }
                                    else
                                    {
                                        // Any other token shape, such as a JArray whose target
                                        // type is not string, fails with itgenoda086.
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenoda086",
                                            "Unsupported JToken type " + (token == null ? "(null)" : token.GetType().Name) + ".");
                                    }
                                }
                            }

                            // The Converter, when set, gets the value after all the JValue,
                            // JProperty and JObject handling above and its result replaces it; it
                            // only runs on this generic path.
                            if (fieldType.Converter != null)
                            {
                                convertedToken = fieldType.Converter(convertedTokenValue);
                            }
                            else
                            {
                                convertedToken = convertedTokenValue;
                            }
                        }

                        break;

                    // A DataFormat value without a case above fails here and is then wrapped by
                    // the outer catch like any other conversion error.
                    default:
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda269",
                            $"Unspecified conversion for data format '{fieldType.DataFormat}'.");
                }

                // Cleaning runs for every format's result, so strings from any case are trimmed
                // and a DateTime.MinValue on a nullable field becomes null.
                convertedToken = this.CleanFieldValue(owner, executionOptions, fieldType, convertedToken);

                // The flag comes from the caller; the base CanCleanFieldValueProviderSpecific
                // answers false and the base CleanFieldValueProviderSpecific returns the value
                // unchanged, so only overriding subclasses change anything here.
                if (providerCanCleanSpecific)
                {
                    convertedToken = this.CleanFieldValueProviderSpecific(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fieldType,
                        convertedToken,
                        objectDefinition,
                        callSafeNameOverrule);
                }

                // The check runs after cleaning, so a DateTime.MinValue on a field with Nullable
                // true has already become null and passes, while the same value on a non-nullable
                // field is rejected as itgenodr027.
                this.CheckFieldValue(owner, executionOptions, sqlExecutionStep, fieldType, convertedToken, objectDefinition);
            }
            catch (Exception ex)
            {
                // fieldType is known to be non-null here because the check before the try block
                // throws outside this catch.
                string simplifiedTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, fieldType.Type);
                string valueAsString = null;
                string parseExceptionMessage;
                DraritixSystemException exceptionToThrow;

                // token.ToString() is guarded separately so that a failure while rendering the raw
                // value still produces a wrapper exception, the itgenodr017 variant without a
                // value.
                try
                {
                    // The full text is kept for the Data entry added after this block.
                    valueAsString = token.ToString();

                    parseExceptionMessage = null;

                    // Only a version shortened by CutOutWithEllipsis(128) goes into the exception,
                    // while the full text is stored in Data under
                    // draritix-odata-extract-field-value.
                    exceptionToThrow = new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenodr007",
                        $"Can't convert field '{fieldType.Name}' to type '{simplifiedTypeName}'.",
                        null,
                        null,
                        valueAsString?.CutOutWithEllipsis(128),
                        ex);
                }
                catch (Exception exAsString)
                {
                    // Rendering failed, so no raw value is available and the message of the
                    // rendering failure is kept instead.
                    valueAsString = null;
                    parseExceptionMessage = exAsString.Message;

                    // The rendering failure is written to the trace with code itgenoda423 in
                    // addition to being stored in the exception Data.
                    DraritixTrace.WriteLine(owner, executionOptions, "Parse exception when converting to string: " + parseExceptionMessage, "itgenoda423");

                    exceptionToThrow = new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenodr017",
                        $"Can't convert field '{fieldType.Name}' with non-parseable value to type '{simplifiedTypeName}'.",
                        null,
                        null,
                        null,
                        ex);
                    // Only in this fallback case is the rendering failure message stored in Data.
                    exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-exception", parseExceptionMessage);
                }

                // In the fallback case valueAsString is null, so this entry is null while the
                // other keys are filled the same way as for itgenodr007.
                exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-value", valueAsString);
                exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-name", fieldType.Name);
                exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-path", fieldType.Path);
                exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-type-name", simplifiedTypeName);
                // The table name is only available when objectDefinition is set; otherwise the
                // entry is null.
                exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-table-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                exceptionToThrow.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);

                // The original exception ex was passed as the last constructor argument, so the
                // cause of the failure travels with the wrapper.
                throw exceptionToThrow;
            }

            // Reached only when conversion, cleaning and checking all succeeded.
            return convertedToken;
        }

        /// <summary>
        /// Can the specific provider clean the field values.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="fullQualifiedNameOverrule">The call safe name overrule.</param>
        /// <returns>The field value and maybe an adjusted JToken.</returns>
        protected virtual bool CanCleanFieldValueProviderSpecific(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            string fullQualifiedNameOverrule)
        {
#pragma warning disable S3956
            // Base providers do no provider-specific cleaning; a subclass overrides this to opt
            // in.
            return false;
#pragma warning restore S3956
        }

        /// <summary>
        /// Provider specific clean field values.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="fieldType">The data format.</param>
        /// <param name="value">The converted token.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="fullQualifiedNameOverrule">The call safe name overrule.</param>
        /// <returns>The field value and maybe an adjusted JToken.</returns>
        protected virtual object? CleanFieldValueProviderSpecific(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JsonWalkInfo fieldType,
            object? value,
            ObjectDefinition objectDefinition,
            string fullQualifiedNameOverrule)
        {
            // Base implementation leaves the value as converted and cleaned by CleanFieldValue.
            return value;
        }

        /// <summary>
        /// Cleans the specific data type.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="fieldType">The data format.</param>
        /// <param name="value">The converted value.</param>
        /// <returns>Cleaned result.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected object? CleanFieldValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            JsonWalkInfo fieldType,
            object? value)
        {
            // Only strings and DateTime values are changed; every other type, including null, is
            // returned as passed in.
            if (value is String s)
            {
                // Whitespace is removed before NUL characters, so "  ab\0 " becomes "ab\0" and
                // then "ab"; since '\0' is not whitespace, "\0 ab" ends as " ab" with its space
                // kept. A string that trims to nothing stays "" rather than becoming null.
                s = s.Trim();
                s = s.Trim('\0');

                value = s;
            }
            else if (value is DateTime valueAsDateTime)
            {
                // DateTime.MinValue is only replaced by null when Nullable is true; when Nullable
                // is false or null the value is kept and CheckFieldValue then rejects it.
                if (valueAsDateTime == DateTime.MinValue)
                {
                    // Assume OData bug.
                    if (fieldType.Nullable == true)
                    {
                        value = null;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Checks the specific data type for invalid values not allowed by Draritix Data Hub.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="fieldType">The data format.</param>
        /// <param name="value">The converted value.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <exception cref="DraritixSqlException">
        /// itgenodr027
        /// or
        /// itgenodr028
        /// </exception>
        protected void CheckFieldValue(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            JsonWalkInfo fieldType,
            object value,
            ObjectDefinition objectDefinition)
        {
            // Null values always pass; only DateTime and Guid values are inspected.
            if (value != null)
            {
                if (value is DateTime valueAsDateTime)
                {
                    // default(DateTime) equals DateTime.MinValue, so this catches any MinValue
                    // that CleanFieldValue did not turn into null.
                    if (valueAsDateTime == default(DateTime))
                    {
                        // The user message is taken from a translation key and filled with the
                        // field name, the table name and the field's nullability, with a separate
                        // translated hint.
                        throw new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenodr027",
                            ((ITranslator)Draritix.Basics.Helpers.Translations)
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr027_user_message_par3")
                                .FormatSafe(
                                    fieldType.Name,
                                    objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                    fieldType.Nullable),
                            ((ITranslator)Draritix.Basics.Helpers.Translations)
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr027_hint")
                        );
                    }
                }
                else if (value is Guid valueAsGuid)
                {
                    // Guid.Empty is rejected in every case, since CleanFieldValue has no nullable
                    // exception for Guid values.
                    if (valueAsGuid == default(Guid))
                    {
                        throw new DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgenodr028",
                            ((ITranslator)Draritix.Basics.Helpers.Translations)
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr028_user_message_par3")
                                .FormatSafe(
                                    fieldType.Name,
                                    objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                                    fieldType.Nullable),
                            ((ITranslator)Draritix.Basics.Helpers.Translations)
                                .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_odr028_hint"));
                    }
                }
            }
        }

        /// <summary>
        /// Same as base, but uses translation dictionaries of the OData endpoint.
        /// </summary>
        /// <typeparam name="T">The return type.</typeparam>
        /// <param name="owner">Owner of the connection.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The SQL execution step.</param>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <param name="objectDefinition">The object definition.</param>
        /// <param name="queryObject">The query object.</param>
        /// <param name="partitionCode">Shard identification.</param>
        /// <param name="cacheSettings">The cache settings.</param>
        /// <param name="allowRetryOnConnectionLoss">if set to <c>true</c> [allow retry on connection loss].</param>
        /// <param name="preventRetryOnAuthenticationFailure">Indicates whether to prevent retry on authentication failure.</param>
        /// <param name="parameters">The parameters.</param>
        /// <param name="executionStatistics">The accumulated execution statistics.</param>
        /// <param name="callSafeNameOverrule">The call safe name overrule.</param>
        /// <param name="dataContainerIdOverrule">The data container identifier overrule.</param>
        /// <param name="publicQueryParameters">The public query parameters.</param>
        /// <returns>Object of requested type.</returns>
        public T GetAndDeserializeJson<T>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string relativeUrl,
            ObjectDefinition objectDefinition,
            QueryObject queryObject,
            string partitionCode,
            CacheSettings cacheSettings,
            bool allowRetryOnConnectionLoss,
            bool preventRetryOnAuthenticationFailure,
            ParameterList parameters,
            out ExecutionStatistics executionStatistics,
            string callSafeNameOverrule = null,
            string dataContainerIdOverrule = null,
            string publicQueryParameters = null
            )
        {
            // Forwards to the fuller overload with "application/json" as content type, discards
            // the OData error processing instructions, and passes null, true and null for the
            // trailing arguments.
            return GetAndDeserializeJson<T>(
                owner,
                executionOptions,
                sqlExecutionStep,
                relativeUrl,
                parameters,
                out executionStatistics,
                out ODataErrorProcessingInstructions _,
                objectDefinition,
                queryObject,
                partitionCode,
                cacheSettings,
                allowRetryOnConnectionLoss,
                preventRetryOnAuthenticationFailure,
                "application/json",
                callSafeNameOverrule,
                dataContainerIdOverrule,
                null,
                true,
                null);
        }
    }
}
