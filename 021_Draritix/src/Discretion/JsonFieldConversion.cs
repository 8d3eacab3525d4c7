/*
 * Turns JSON nodes read from a provider into .NET values for single fields, and turns flat
 * parameter lists into nested string-keyed trees for writing back. ExtractAndConvertField applies
 * the field's DataFormat when one is set; otherwise it converts the node by its JSON kind to the
 * field's Type and then runs the DateTime kind stamping, the field Converter and the provider's
 * cleaning hooks. Both paths end in the provider's CheckFieldValue, and failures inside the
 * conversion are rethrown wrapped, with field, table and partition details in the exception's
 * Data. The two ParametersToTree overloads look up each parameter's column or table-function
 * parameter definition and convert the value in the opposite direction, for example multiplying
 * percentages by 100 or formatting dates as text. They then place each value at a dotted path,
 * where segments like name[2] create lists padded with nulls, and convert nested ListParameter
 * rows recursively through the column-based overload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Discretion;

/// <summary>
///   Conversion of JSON field values and of parameters into trees.
/// </summary>
internal static partial class JsonFieldConversion
{
    /// <summary>
    /// Splits a field's update or source path into nested tree levels in ParametersToTree, so a
    /// name such as a.b.c becomes three levels; brackets inside one segment are handled separately
    /// as list positions.
    /// </summary>
    public const char PathSeparator = '.';

    /// <summary>
    /// Returns the .NET value for one JSON field, or null when token is null. fieldType decides the
    /// route: its DataFormat when set, otherwise the token's JSON kind together with
    /// fieldType.Type. self supplies the epoch conversions, the cleaning hooks and CheckFieldValue.
    /// objectDefinition, sqlExecutionStep, partitionCode and callSafeNameOverrule feed the
    /// cleaning, the checks and the error details. providerCanCleanSpecific switches the
    /// provider-specific cleaning step on.
    /// </summary>
    public static object ExtractAndConvertField(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        IJsonConsumingProvider  self,
        ObjectDefinition        objectDefinition,
        QueryObject             queryObject,
        ParameterList           parameters,
        JsonWalkInfo            fieldType,
        JsonNode                token,
        string                  partitionCode,
        bool                    providerCanCleanSpecific,
        string                  callSafeNameOverrule)
    {
        // Divisor used by DataFormat.Percentage: a stored 25 becomes 0.25.
        int timeFactor = 100;

        // Checked before the try block, so this exception reaches the caller as it is instead of
        // being wrapped by the catch below, which itself reads fieldType.Name and fieldType.Type.
        if (fieldType == null)
        {
            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "JSON field info is missing.");
        }

        // A missing token yields null at once, so neither CheckFieldValue nor the cleaning hooks
        // run for it; a token holding JSON null goes on through the conversion below.
        if (token == null)
        {
            return null;
        }

        try
        {
            object value;

            // With a DataFormat set, the switch produces the final value and control goes straight
            // to CheckFieldValue: the DateTime kind stamping, fieldType.Converter and both
            // cleaning calls in the last else branch do not apply to these formats.
            if (fieldType.DataFormat != null)
            {
                switch (fieldType.DataFormat)
                {
                    case DataFormat.EpochSeconds:
                        // An empty raw string is passed on as null, so the provider's epoch
                        // conversion gets no value instead of a failed long read; any other token
                        // is read as long? and turned into a DateTime by the provider.
                        value = self.ConvertUnixEpochToDateTime(owner, executionOptions, (token as JsonValue)?.RawValue() as string == "" ? null : token.ValueOrDefault<long?>(owner, executionOptions));
                        break;

                    case DataFormat.EpochMilliSeconds:
                        // Same handling as EpochSeconds, but the number goes to the provider's
                        // millisecond conversion.
                        value = self.ConvertUnixEpochMilliToDateTime(owner, executionOptions, (token as JsonValue)?.RawValue() as string == "" ? null : token.ValueOrDefault<long?>(owner, executionOptions));
                        break;

                    case DataFormat.Dd_Mm_Yyyy:
                        {
                            // The raw value is used when it already is a string; other tokens go
                            // through ValueOrDefault<string>. Null or empty text gives a null
                            // DateTime, any other text is parsed by DataUtility.ConvertToDateTime
                            // with the day-first dd/MM/yyyy pattern.
                            string strDdMmYyyy = (token as JsonValue)?.RawValue() is string ddmmyyyy
                                ? ddmmyyyy
                                : token.ValueOrDefault<string>(owner, executionOptions);

                            value = !string.IsNullOrEmpty(strDdMmYyyy)
                                ? DataUtility.ConvertToDateTime(owner, executionOptions, strDdMmYyyy, "dd/MM/yyyy")
                                : (DateTime?)null;
                            break;
                        }

                    case DataFormat.Mm_Dd_Yyyy:
                        {
                            // Read the same way as the day-first case, but the pattern puts the
                            // month first, so 03/04/yyyy means the fourth day of the third month
                            // here.
                            string strMmDdYyyy = (token as JsonValue)?.RawValue() is string mmddyyyy
                                ? mmddyyyy
                                : token.ValueOrDefault<string>(owner, executionOptions);

                            value = !string.IsNullOrEmpty(strMmDdYyyy)
                                ? DataUtility.ConvertToDateTime(owner, executionOptions, strMmDdYyyy, "MM/dd/yyyy")
                                : (DateTime?)null;
                            break;
                        }

                    case DataFormat.Yyyymmdd:
                        {
                            string strYyyyMmDdhhMiss = (token as JsonValue)?.RawValue() is string yyyymmddhhmiss
                                ? yyyymmddhhmiss
                                : token.ValueOrDefault<string>(owner, executionOptions);

                            // The pattern is chosen by length: a 14-character value is read with
                            // its time part as yyyyMMddHHmmss, and a value of any other length is
                            // read as yyyyMMdd, for example an 8-character date.
                            value = !string.IsNullOrEmpty(strYyyyMmDdhhMiss)
                                ? (strYyyyMmDdhhMiss.Length == "yyyyMMddHHmmss".Length
                                    ? DataUtility.ConvertToDateTime(owner, executionOptions, strYyyyMmDdhhMiss, "yyyyMMddHHmmss")
                                    : DataUtility.ConvertToDateTime(owner, executionOptions, strYyyyMmDdhhMiss, "yyyyMMdd"))
                                : (DateTime?)null;
                            break;
                        }

                    case DataFormat.Datetime:
                        {
                            string strIsoDateTime = (token as JsonValue)?.RawValue() is string isoDateTime
                                ? isoDateTime
                                : token.ValueOrDefault<string>(owner, executionOptions);

                            // Empty text gives null; for other text a parse failure also gives
                            // null instead of an exception, so malformed text ends up as a null
                            // value.
                            if (string.IsNullOrEmpty(strIsoDateTime))
                            {
                                value = null;
                            }
                            else if (string.Equals(fieldType.DotnetDataType, "datetimeoffset", StringComparison.OrdinalIgnoreCase))
                            {
                                // When the column's DotnetDataType is datetimeoffset, compared
                                // case-insensitively, the text is parsed with its offset kept,
                                // using DataBasicUtility.DefaultCulture; every other target type
                                // uses the RFC 3339 parser, which yields a DateTime?.
                                value = DateTimeOffset.TryParse(strIsoDateTime, DataBasicUtility.DefaultCulture, DateTimeStyles.None, out DateTimeOffset dtoResult)
                                    ? dtoResult
                                    : null;
                            }
                            else
                            {
                                value = DataUtility.TryParseRfc3339Date(owner, executionOptions, strIsoDateTime, out DateTime? isoDateTimeParse)
                                    ? isoDateTimeParse
                                    : null;
                            }

                            break;
                        }

                    case DataFormat.DutchDecimal:
                        // Dutch formatting uses a comma as decimal separator and a dot for
                        // thousands, so the text 1.234,5 stands for 1234.5; the nl-nl culture is
                        // passed to DataUtility.ConvertToDecimal for that. Null or empty text
                        // gives null.
                        value = token.ValueOrDefault<string>(owner, executionOptions) is { } dutchDecimal && !string.IsNullOrEmpty(dutchDecimal)
                            ? DataUtility.ConvertToDecimal(owner, executionOptions, dutchDecimal, CultureInfo.GetCultureInfo("nl-nl"))
                            : null;
                        break;

                    case DataFormat.HtmlDecoded:
                        // Entities are decoded first and the result is trimmed afterwards, so the
                        // text ' a &amp; b ' becomes 'a & b'. Null or empty text gives null.
                        value = token.ValueOrDefault<string>(owner, executionOptions) is { } htmlEncoded && !string.IsNullOrEmpty(htmlEncoded)
                            ? WebUtility.HtmlDecode(htmlEncoded)?.Trim()
                            : null;
                        break;

                    case DataFormat.Binary:
                        // Base64 text becomes a byte array; text that is not valid base64 makes
                        // Convert.FromBase64String throw a FormatException, which the catch below
                        // wraps with the field details.
                        value = token.ValueOrDefault<string>(owner, executionOptions) is { } base64Encoded && !string.IsNullOrEmpty(base64Encoded)
                            ? Convert.FromBase64String(base64Encoded)
                            : null;
                        break;

                    case DataFormat.Array:
                    case DataFormat.ArraySorted:
                        {
                            // Only a JSON array produces a value for Array and ArraySorted; any
                            // other token, a single string included, gives null.
                            if (token is JsonArray jsonArray)
                            {
                                // Each element becomes its text through ToString and a null
                                // element stays null; ArraySorted sorts these strings before
                                // StringifyFormat.JoinNull joins them with commas.
                                List<string> hiProd = jsonArray.Select(jsonValue => jsonValue?.ToString()).ToList();

                                if (fieldType.DataFormat == DataFormat.ArraySorted)
                                {
                                    hiProd.Sort();
                                }

                                value = StringifyFormat.JoinNull(",", hiProd);
                            }
                            else
                            {
                                value = null;
                            }

                            break;
                        }

                    case DataFormat.ArrayInt:
                    case DataFormat.ArrayIntSorted:
                        {
                            if (token is JsonArray)
                            {
                                // Elements are read as long? through EnumerateArray and
                                // ValueOrDefault; ArrayIntSorted sorts them with nulls first, so
                                // [3, null, 1] is joined in the order null, 1, 3.
                                List<long?> hiProd = EnumerateArray(token).Select(jsonValue => jsonValue.ValueOrDefault<long?>(owner, executionOptions)).ToList();

                                if (fieldType.DataFormat == DataFormat.ArrayIntSorted)
                                {
                                    hiProd.Sort();
                                }

                                value = StringifyFormat.JoinNull(",", hiProd);
                            }
                            else
                            {
                                value = null;
                            }

                            break;
                        }

                    case DataFormat.Bool:
                        // Only the strings 0 and 1 are accepted, as false and true; null or empty
                        // gives null, and any other text such as yes throws, which the catch then
                        // wraps.
                        switch (token.ValueOrDefault<string>(owner, executionOptions))
                        {
                            case "0":
                                value = false;
                                break;

                            case "1":
                                value = true;
                                break;

                            case null or "":
                                value = null;
                                break;

                            default:
                                throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unexpected value for data format '{fieldType.DataFormat}': '{token.ValueOrDefault<string>(owner, executionOptions)}'.");
                        }

                        break;

                    case DataFormat.Percentage:
                        {
                            // A string is parsed as decimal, empty text giving null; a number is
                            // read as int? when RawValue() gives a long and as float? otherwise,
                            // then cast to decimal; any other JSON kind, such as a boolean,
                            // throws.
                            decimal? fieldValue = token.Kind() switch
                            {
                                JsonValueKind.String =>
                                    token.ValueOrDefault<string>(owner, executionOptions) is { } decimalAsString && !string.IsNullOrEmpty(decimalAsString)
                                        ? DataUtility.ConvertToDecimal(owner, executionOptions, decimalAsString)
                                        : null,

                                JsonValueKind.Number =>
                                    token.RawValue() is long
                                        ? (decimal?)token.ValueOrDefault<int?>(owner, executionOptions)
                                        : (decimal?)token.ValueOrDefault<float?>(owner, executionOptions),

                                _ => throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unexpected value for data format '{fieldType.DataFormat}': '{token}'.")
                            };

                            // The stored value is divided by timeFactor, so the string 12.5
                            // becomes 0.125 and the number 40 becomes 0.4, both as decimal?.
                            value = fieldValue.HasValue
                                ? fieldValue / timeFactor
                                : null;
                            break;
                        }

                    case DataFormat.DurationSeconds:
                        // Only string tokens accepted by TimeSpan.TryParse give a value: 01:30:00
                        // gives 5400, and any fraction of a second is cut off by the cast to long.
                        // Other kinds or unparseable text give null.
                        value = token is not null && token.Kind() == JsonValueKind.String &&
                                TimeSpan.TryParse(token.ValueOrDefault<string>(owner, executionOptions), out TimeSpan result)
                                    ? (long)result.TotalSeconds
                                    : null;
                        break;

                    default:
                        // A DataFormat without a case above throws, and the catch below wraps it
                        // like any other conversion failure.
                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unspecified conversion for data format '{fieldType.DataFormat}'.");
                }
            }
            //
            // Default: no specific data format required.
            //
            else if (token is JsonArray jsonArray2 && fieldType.Type == typeof(string))
            {
                // Without a DataFormat, an array is accepted only for a string field: the raw
                // element values are joined with comma and space, so [1, 2] becomes '1, 2'. This
                // branch also skips the converter and cleaning steps.
                value = StringifyFormat.JoinNull(", ", EnumerateArray(jsonArray2).Select<JsonNode, object>(jsonValue => jsonValue.RawValue()));
            }
            else
            {
                // Arrays for non-string fields get here and reach the default of the inner switch,
                // which throws because only JsonValue and JsonObject are handled there.
                switch (token?.Kind())
                {
                    // A JSON null token maps to null and still passes through the kind stamping,
                    // Converter and cleaning steps below.
                    case null or JsonValueKind.Null:
                        value = null;
                        break;

                    default:
                        switch (token)
                        {
                            case JsonValue jsonValue:
                                switch (jsonValue.Kind())
                                {
                                    case JsonValueKind.String:
                                        // A JsonValue backed by a JsonElement, as produced by
                                        // parsing, lets ValueEquals compare against the literals
                                        // without building a string; any other JsonValue is read
                                        // once as text through ValueOrDefault.
                                        bool fastUseJsonElement = jsonValue.TryGetValue(out JsonElement je);
                                        string valueAsString = fastUseJsonElement
                                            ? null
                                            : jsonValue.ValueOrDefault<string>(owner, executionOptions);

                                        // An empty string counts as no value and gives null
                                        // whatever the target type is.
                                        if (fastUseJsonElement
                                                ? je.ValueEquals("")
                                                : string.IsNullOrEmpty(valueAsString))
                                        {
                                            value = null;
                                        }
                                        else
                                        {
                                            // For bool targets the strings 0 and 1 map to false
                                            // and true; other text, such as true, is handed to
                                            // ValueAs for the normal conversion.
                                            if (fieldType.Type == typeof(bool) || fieldType.Type == typeof(bool?))
                                            {
                                                bool strZero = fastUseJsonElement ? je.ValueEquals("0") : valueAsString == "0";
                                                bool strOne  = fastUseJsonElement ? je.ValueEquals("1") : valueAsString == "1";

                                                if (strZero)
                                                {
                                                    value = false;
                                                }
                                                else if (strOne)
                                                {
                                                    value = true;
                                                }
                                                else
                                                {
                                                    value = jsonValue.ValueAs(owner, executionOptions, fieldType.Type);
                                                }
                                            }
                                            else
                                            {
                                                value = jsonValue.ValueAs(owner, executionOptions, fieldType.Type);
                                            }
                                        }

                                        break;

                                    case JsonValueKind.Number:
                                        // A number whose RawValue() is not a long would lose
                                        // digits in short, int or long, nullable or not, so such
                                        // targets throw here with field name, path, type, table
                                        // and partition in Data. A long raw value, or any other
                                        // target type, is converted by ValueAs.
                                        if (!(jsonValue.RawValue() is long))
                                        {
                                            if (fieldType.Type == typeof(short)   || fieldType.Type == typeof(short?) ||
                                                fieldType.Type == typeof(int)     || fieldType.Type == typeof(int?)   ||
                                                fieldType.Type == typeof(long)    || fieldType.Type == typeof(long?))
                                            {
                                                // Thrown inside the try, this exception is caught
                                                // below and becomes the inner exception of the
                                                // wrapper built there.
                                                DraritixSystemException exception = new(owner, executionOptions, GeneralUtility.GetMessageCode(), $"The data type of '{fieldType.Name}' ({fieldType.Type.GetReadableName()}) is missing precision, which results in the value being truncated. Value '{jsonValue.RawValue()}'.");

                                                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-name", fieldType.Name);
                                                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-path", fieldType.Path);
                                                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-type-name", fieldType.Type.FullName);
                                                // objectDefinition may be null, in which case the
                                                // full-name entry is stored as null.
                                                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-table-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);

                                                throw exception;
                                            }
                                        }

                                        value = jsonValue.ValueAs(owner, executionOptions, fieldType.Type);

                                        break;

                                    default:
                                        // Booleans and the remaining JsonValue kinds go through
                                        // ValueAs with the field's Type as target.
                                        value = jsonValue.ValueAs(owner, executionOptions, fieldType.Type);

                                        break;
                                }

                                break;

                            // A nested object is passed on as the JsonObject itself, without
                            // conversion, so the converter and cleaning steps receive the node.
                            case JsonObject:
                                value = token;
                                break;

                            default:
                                {
                                    throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Unsupported JsonNode type " + token.GetType().Name + ".");
                                }
                        }

                        break;
                }

                // A DateTime with an unspecified kind gets the provider's configured kind
                // stamped on it without shifting the clock value, so later comparisons and
                // serialization treat all times alike.
                if (value is DateTime jsonTime
                    && self is GenericProvider genericProvider
                    && jsonTime.Kind == DateTimeKind.Unspecified
                    && genericProvider.DateTimeKindWhenPlatformStatesNone != jsonTime.Kind)
                {
                    value = DateTime.SpecifyKind(jsonTime, genericProvider.DateTimeKindWhenPlatformStatesNone);
                }

                // The field's own Converter runs after the kind stamping and before cleaning, so
                // it sees a DateTime with its final kind, and its output is what both cleaning
                // calls receive.
                if (fieldType.Converter != null)
                {
                    value = fieldType.Converter(value);
                }

                // General cleaning runs first; the provider-specific cleaning follows only when
                // providerCanCleanSpecific is set, and it also gets the object definition and
                // callSafeNameOverrule.
                value = self.CleanFieldValue(owner, executionOptions, fieldType, value);

                if (providerCanCleanSpecific)
                {
                    value = self.CleanFieldValueProviderSpecific(owner, executionOptions, sqlExecutionStep, fieldType, value, objectDefinition, callSafeNameOverrule);
                }
            }

            // Both the DataFormat route and the kind-based route end here, so the provider's
            // checks apply to every non-null token; an exception thrown by the check is wrapped by
            // the catch like a conversion failure.
            self.CheckFieldValue(owner, executionOptions, sqlExecutionStep, fieldType, value, objectDefinition);

            return value;
        }
        catch (Exception exception)
        {
            // Any failure above, including the exceptions this method throws itself inside the
            // try, is replaced by an enriched exception that keeps the original one as its inner
            // exception.
            string fieldValueString;
            string fieldValueException;
            Exception enrichedException;
            string dotNetTypeName = DataBasicUtility.GetSimplifiedTypeName(owner, executionOptions, fieldType.Type);

            try
            {
                // Turning the token into text can itself fail, so it has its own try. On success
                // the message comes from a translation key filled with the field name and
                // simplified type name, and the value, cut to 128 characters with an ellipsis,
                // goes into the cut argument.
                fieldValueString = token?.ToString();
                fieldValueException = null;

                enrichedException = new DraritixSqlException(owner, executionOptions,
                    GeneralUtility.GetMessageCode(), StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_juy020_msg_par2"), fieldType.Name, dotNetTypeName),
                    cut: fieldValueString?.CutOutWithEllipsis(128),
                    innerException: exception);
            }
            catch (Exception convertException)
            {
                // When the token text cannot be produced, a plain system exception is built
                // instead; the message of the text failure is kept in Data, and the value entry
                // added below stays null.
                fieldValueString = null;
                fieldValueException = convertException.Message;
                DraritixTrace.WriteLine(owner, executionOptions, "Parse exception when converting to string: " + fieldValueException);

                enrichedException = new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Can't convert field '{fieldType.Name}' with non-parseable value to type '{dotNetTypeName}'.", innerException: exception);
                enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-exception", fieldValueException);
            }

            // Both kinds of wrapper carry the same Data entries, so a handler can read value,
            // field name, path, type name, table overrule, table name and partition in one place.
            enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-value", fieldValueString);
            enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-name", fieldType.Name);
            enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-path", fieldType.Path);
            enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-field-type-name", dotNetTypeName);
            enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-table-overrule", callSafeNameOverrule);
            enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-table-full-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            enrichedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-partition", partitionCode);

            // The new exception starts its own stack trace; the original failure stays reachable
            // through InnerException.
            throw enrichedException;
        }
    }

    /// <summary>
    /// Builds a nested tree from a flat list of parameters. Each parameter name is matched to a
    /// column in allFields, its value is converted by the column's DataFormat or to the type held
    /// in allFieldTypes, and the result is stored at the column's UpdatePath, SourcePath or Name.
    /// ListParameter values become sequences of child trees built from the list type's own fields.
    /// </summary>
    public static Tree<string, object> ParametersToTree(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        IJsonConsumingProvider  self,
        string                  fullQualifiedName,
        ParameterList           parameterList,
        JsonDatabaseColumnDefinitionCollection allFields,
        Dictionary<string,(Type, string)>         allFieldTypes )
    {
        // Root of the result; for each parameter the placement loop below starts again from here.
        Tree<string, object> j = new();

        foreach (Parameter parameter in parameterList)
        {
            // The name as given by the caller is kept for the error data in the catch, because
            // correctFieldName is later replaced by a path.
            string originalFieldName = parameter.Name;

            try
            {
                // Columns are matched with SqlUtility.ColumnNameComparer; SingleOrDefault gives
                // null when none matches and throws when two or more do, and that error also
                // receives the parameter name in the catch.
                JsonDatabaseColumnDefinition jsonDbTbFc = allFields.Fields.Where(aa => SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName)).SingleOrDefault();

                string  correctFieldName;
                object  correctFieldValue;

                // A ListParameter does not use the column found above: its value is a set of rows
                // for the object named by ListType, stored under the parameter's own name.
                if (parameter is ListParameter listParameter)
                {
                    string listType = listParameter.ListType;

                    (ActionResultStatus Status, DataContainerColumnMetadata Result, string providerUrl, string logicalAlias, string communicationWarning) fetchResult = self.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, listType, true);
                    DataContainerColumnMetadata elementListMetadata = fetchResult.Result;

                    // Metadata is requested with the last argument set to true; a null result or a
                    // status that is not a success stops the conversion with an error naming the
                    // list type.
                    if (elementListMetadata == null || !fetchResult.Status.IsSuccessState())
                    {
                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Requesting the metadata for object '" + listType + "' resulted in an invalid status.");
                    }

                    // Only the first object definition in the metadata is used; empty metadata
                    // gives a default pair whose Value is null, which is reported as not found.
                    KeyValuePair<string, ObjectDefinition> listObjectConv = elementListMetadata.FirstOrDefault();
                    ObjectDefinition listObjectDefinition = listObjectConv.Value;

                    if (listObjectDefinition == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Can't find object '" + listType + "'.");
                    }

                    correctFieldName = parameter.Name;

                    if (parameter.Value is ParameterList[] parameterLists)
                    {
                        // Each row list becomes its own tree by calling this method again with the
                        // list object's fields and an empty type map, so nested values are
                        // converted by DataFormat only or kept as given. Select is not
                        // materialised here: the child trees are built when the result is
                        // enumerated, after this try block has ended.
                        correctFieldValue = parameterLists
                            .Select(aa => ParametersToTree(owner, executionOptions, sqlExecutionStep, self, listObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), aa, new JsonDatabaseColumnDefinitionCollection(owner, executionOptions, listObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)), new Dictionary<string, (Type, string)>()));
                    }
                    else
                    {
                        // Any other value on a ListParameter, null included, stores null under its
                        // name.
                        correctFieldValue = null;
                    }
                }
                else
                {
                    // A plain parameter without a matching column is a validation error; the
                    // message comes from a translation key with the parameter name and table name,
                    // plus a hint sentence from a second key only when GetHintsForColumn returns
                    // text.
                    if (jsonDbTbFc == null)
                    {
                        string messageTips = GetHintsForColumn(owner, executionOptions, allFields, originalFieldName, 128);

                        ValidationException validationException = new(
                            owner, executionOptions, GeneralUtility.GetMessageCode(), StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                                originalFieldName, fullQualifiedName,
                                string.IsNullOrEmpty(messageTips)
                                    ? string.Empty
                                    : " " + StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), messageTips)));

                        throw validationException;
                    }

                    // Set to the column Name first because the null-format case looks up
                    // allFieldTypes by this name; the path the value is stored under is chosen
                    // after the switch.
                    correctFieldName = jsonDbTbFc.Name;

                    // Converts the caller's value into the form placed in the tree; formats
                    // without a case here, such as ArraySorted or the date formats, reach the
                    // default and throw.
                    switch (jsonDbTbFc.DataFormat)
                    {
                        case DataFormat.Array:
                            if (parameter.Value != null)
                            {
                                // The value is turned into text and split at each comma into a
                                // string array, so a,b,c gives three elements; empty text or a
                                // null value gives null. Pieces are not trimmed, so 'a, b' keeps
                                // the space before b.
                                string fieldValueSplit = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                correctFieldValue = !string.IsNullOrEmpty(fieldValueSplit)
                                    ? fieldValueSplit.Split(',')
                                    : null;
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case DataFormat.ArrayInt:
                        case DataFormat.ArrayIntSorted:
                            if (parameter.Value != null)
                            {
                                string fieldValueSplit = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                if (!string.IsNullOrEmpty(fieldValueSplit))
                                {
                                    // Each comma-separated piece goes through
                                    // DataUtility.ConvertToLong into a long?; with ArrayIntSorted
                                    // the list is sorted first, so 3,1,2 is stored as the array 1,
                                    // 2, 3.
                                    List<long?> fieldValueSplits = fieldValueSplit.Split(',')
                                        .Select(aa =>
                                            DataUtility.ConvertToLong(owner, executionOptions, aa))
                                        .ToList();

                                    if (jsonDbTbFc.DataFormat == DataFormat.ArrayIntSorted)
                                    {
                                        fieldValueSplits.Sort();
                                    }

                                    correctFieldValue = fieldValueSplits.ToArray();
                                }
                                else
                                {
                                    correctFieldValue = null;
                                }
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case DataFormat.Percentage:
                            if (parameter.Value != null)
                            {
                                int iv;

                                switch (parameter.Value)
                                {
                                    case decimal decVal:
                                        // The percentage goes back to its stored scale, the
                                        // counterpart of the division on reading: a decimal 0.125
                                        // becomes 12 because the cast to int drops the fraction,
                                        // and an int 3 becomes 300. Other value types, such as
                                        // double, throw.
                                        iv = (int)(decVal * 100);

                                        break;

                                    case int intVal:
                                        iv = intVal * 100;

                                        break;

                                    default:
                                        {
                                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unsupported data format '{jsonDbTbFc.DataFormat}' on field '{jsonDbTbFc.Name}' while inserting/updating '{fullQualifiedName}'.");
                                        }
                                }

                                correctFieldValue = iv;
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case null:
                            {
                                // Without a DataFormat, the value is converted to the type
                                // registered for this column name in allFieldTypes, with the
                                // tuple's second item passed as format; without an entry, or with
                                // a null type, the value is stored unchanged.
                                if (allFieldTypes.TryGetValue(correctFieldName, out (Type, string) fieldTypeAndFormat) && fieldTypeAndFormat.Item1 != null)
                                {
                                    correctFieldValue = DataUtility.ConvertTo(owner, executionOptions, fieldTypeAndFormat.Item1, parameter.Value, fieldTypeAndFormat.Item2, false);
                                }
                                else
                                {
                                    correctFieldValue = parameter.Value;
                                }

                                break;
                            }

                        default:
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unsupported data format '{jsonDbTbFc.DataFormat}' on field '{jsonDbTbFc.Name}' while inserting/updating '{fullQualifiedName}'.");
                    }

                    // The storage path prefers UpdatePath, then SourcePath, then the column Name,
                    // each taken only when the one before it is null or empty.
                    correctFieldName = jsonDbTbFc.UpdatePath;

                    if (string.IsNullOrEmpty(correctFieldName))
                    {
                        correctFieldName = jsonDbTbFc.SourcePath;
                    }

                    if (string.IsNullOrEmpty(correctFieldName))
                    {
                        correctFieldName = jsonDbTbFc.Name;
                    }
                }

                // From here both kinds of parameter share the same placement: the name is split at
                // dots, each part but the last selects or creates a nested tree, and the last part
                // receives the value. For example a.b[1].c stores the value under key c of the
                // second tree in the list b, inside tree a.
                string[] propertyParts = correctFieldName.Split(PathSeparator);

                Tree<string, object> root = j;

                // In an intermediate segment, lines[2] addresses an element of a list of trees,
                // while a plain segment addresses a child tree.
                foreach (string property in propertyParts.Take(propertyParts.Length - 1))
                {
                    int arrayOpen = property.IndexOf('[');

                    if (arrayOpen >= 0)
                    {
                        int arrayClose = property.IndexOf(']');

                        // A [ without a ] after it is rejected; the text between the first [ and
                        // the first ] is the position, and characters after the ] are not read.
                        if (arrayClose < 0 || arrayClose < arrayOpen)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid property array format '" + property + "'.");
                        }

                        string arrayNameWithoutArray = property.Substring(0, arrayOpen);
                        string arrayPositionString = property.Substring(arrayOpen + 1, arrayClose - arrayOpen - 1);
                        // When DataUtility.ConvertToInt32 yields null for the text between the
                        // brackets, the segment is rejected with the position text in the message.
                        int? arrayPositionNullableInt = DataUtility.ConvertToInt32(owner, executionOptions, arrayPositionString);

                        if (arrayPositionNullableInt == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid array position '" + arrayPositionString + "'.");
                        }

                        int arrayPositionInt = (int)arrayPositionNullableInt;

                        List<Tree<string, object>> trees;

                        // The first use of a list name creates a child tree whose Value holds a
                        // new list of trees; later parameters with the same list name reuse that
                        // list.
                        if (!root.TryGetValue(owner, executionOptions, arrayNameWithoutArray, out Tree<string, object> subtreeArray))
                        {
                            subtreeArray = new Tree<string, object>();

                            root.Add(owner, executionOptions, arrayNameWithoutArray, subtreeArray);

                            trees = new List<Tree<string, object>>();

                            subtreeArray.Value = trees;
                        }
                        else
                        {
                            // An existing child under this name must already hold a list of trees;
                            // a name first used for a last-segment value list, whose Value is a
                            // list of objects, fails here.
                            if (subtreeArray.Value is List<Tree<string, object>> treesArrays)
                            {
                                trees = treesArrays;
                            }
                            else
                            {
                                throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Invalid array position '{arrayPositionString}' on property '{arrayNameWithoutArray}'.");
                            }
                        }

                        // A position inside the list reuses the tree found there, replacing a null
                        // placeholder left by earlier padding with a new tree.
                        if (arrayPositionInt < trees.Count)
                        {
                            trees[arrayPositionInt] ??= new Tree<string, object>();

                            root = trees[arrayPositionInt];
                        }
                        else
                        {
                            // Positions beyond the end are reached by adding null placeholders:
                            // with 1 element and position 3, nulls go to indexes 1 and 2 and the
                            // new tree to index 3.
                            for (int treeIndex = trees.Count; treeIndex < arrayPositionInt; treeIndex++)
                            {
                                trees.Add(null);
                            }

                            Tree<string, object> newSubtree = new();

                            trees.Add(newSubtree);

                            root = newSubtree;
                        }
                    }
                    else
                    {
                        // A plain segment gets or creates the child tree of that name, so
                        // parameters sharing a prefix, such as a.x and a.y, end up in one tree a.
                        if (!root.TryGetValue(owner, executionOptions, property, out Tree<string, object> subtree))
                        {
                            subtree = new Tree<string, object>();

                            root.Add(owner, executionOptions, property, subtree);
                        }

                        root = subtree;
                    }
                }

                // The last segment holds the value itself, either as an element of a list of plain
                // values or as a direct entry.
                string lastProperty = propertyParts.Last();

                {
                    int arrayOpen = lastProperty.IndexOf('[');

                    if (arrayOpen >= 0)
                    {
                        int arrayClose = lastProperty.IndexOf(']');

                        if (arrayClose < 0 || arrayClose < arrayOpen)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid property array format '" + lastProperty + "'.");
                        }

                        string arrayNameWithoutArray = lastProperty.Substring(0, arrayOpen);
                        string arrayPositionString = lastProperty.Substring(arrayOpen + 1, arrayClose - arrayOpen - 1);
                        int? arrayPositionNullableInt = DataUtility.ConvertToInt32(owner, executionOptions, arrayPositionString);

                        if (arrayPositionNullableInt == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid array position '" + arrayPositionString + "'.");
                        }

                        int arrayPositionInt = (int)arrayPositionNullableInt;

                        List<object> values;

                        // The value list is a list of objects, unlike the list of trees used for
                        // intermediate segments, so one name cannot serve both ways across
                        // parameters: the type check below throws.
                        if (!root.TryGetValue(owner, executionOptions, arrayNameWithoutArray, out Tree<string, object> subtreeArray))
                        {
                            subtreeArray = new Tree<string, object>();

                            root.Add(owner, executionOptions, arrayNameWithoutArray, subtreeArray);

                            values = new List<object>();

                            subtreeArray.Value = values;
                        }
                        else
                        {
                            if (subtreeArray.Value is List<object> subtreeArrays)
                            {
                                values = subtreeArrays;
                            }
                            else
                            {
                                throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Invalid array position '{arrayPositionString}' on property '{arrayNameWithoutArray}'.");
                            }
                        }

                        //
                        // Korte implementatie die eventueel meer data alloceert dan nodig is.
                        // Indien meer dan 1000 blijkt veel RAM, dan efficienter maken.
                        //
                        if (arrayPositionInt < values.Count)
                        {
                            // A position already in the list is overwritten, so a later parameter
                            // with the same path and index replaces an earlier value or a null
                            // placeholder.
                            values[arrayPositionInt] = correctFieldValue;
                        }
                        else
                        {
                            // Padding works as for intermediate lists: tags[2] on an empty list
                            // gives null, null, value.
                            for (int valueIndex = values.Count; valueIndex < arrayPositionInt; valueIndex++)
                            {
                                values.Add(null);
                            }

                            values.Add(correctFieldValue);
                        }
                    }
                    else
                    {
                        // A plain last segment is added to the current tree under its name with
                        // the converted value, which may be null.
                        root.Add(owner, executionOptions, lastProperty, correctFieldValue);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure for this parameter, validation and placement errors included, gets
                // the caller's parameter name in Data and is rethrown with its stack intact.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-parameters-to-tree-field-name", originalFieldName);

                throw;
            }
        }

        // The finished tree holds one path per parameter; an empty parameterList gives an empty
        // tree.
        return j;
    }

    /// <summary>
    /// Tree conversion of tableFunctionParameters to the underlying provider syntax.
    /// </summary>
    public static Tree<string, object> ParametersToTree(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        SqlExecutionStep        sqlExecutionStep,
        IJsonConsumingProvider  self,
        string                  fullQualifiedName,
        ParameterList           parameterList,
        TableFunctionParameterList tableFunctionParameters)
    {
        // Places values the same way as the column-based overload, but definitions come from the
        // table function's parameters, and three date formats are written as text.
        Tree<string, object> j = new();

        foreach (Parameter parameter in parameterList)
        {
            string originalFieldName = parameter.Name;

            try
            {
                // Matched by SqlUtility.ColumnNameComparer as in the column-based overload; two
                // matches make SingleOrDefault throw, and the catch adds the parameter name.
                TableFunctionParameter table = tableFunctionParameters.Where(aa => SqlUtility.ColumnNameComparer.Equals(aa.Name, originalFieldName)).SingleOrDefault();

                string  correctFieldName;
                object  correctFieldValue;

                // List parameters are handled as in the column-based overload, with the list
                // type's metadata fetched from the provider.
                if (parameter is ListParameter listParameter)
                {
                    string listType = listParameter.ListType;

                    (ActionResultStatus Status, DataContainerColumnMetadata Result, string providerUrl, string logicalAlias, string communicationWarning) fetchResult = self.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, listType, true);
                    DataContainerColumnMetadata elementListMetadata = fetchResult.Result;

                    if (elementListMetadata == null || !fetchResult.Status.IsSuccessState())
                    {
                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Requesting the metadata for object '" + listType + "' resulted in an invalid status.");
                    }

                    KeyValuePair<string, ObjectDefinition> listObjectConv = elementListMetadata.FirstOrDefault();
                    ObjectDefinition listObjectDefinition = listObjectConv.Value;

                    if (listObjectDefinition == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Can't find object '" + listType + "'.");
                    }

                    correctFieldName = parameter.Name;

                    if (parameter.Value is ParameterList[] parameterLists)
                    {
                        // Each nested row list is converted by the column-based overload, using
                        // the list object's fields rather than table function parameters and an
                        // empty type map; as there, the sequence is built lazily.
                        correctFieldValue = parameterLists
                            .Select(aa => ParametersToTree(owner, executionOptions, sqlExecutionStep, self, listObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), aa, new JsonDatabaseColumnDefinitionCollection(owner, executionOptions, listObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)), new Dictionary<string, (Type, string)>()));
                    }
                    else
                    {
                        correctFieldValue = null;
                    }
                }
                else
                {
                    // An unknown parameter name fails validation, with hints computed by
                    // GetHintsForColumn from tableFunctionParameters.
                    if (table == null)
                    {
                        string messageTips = GetHintsForColumn(owner, executionOptions, tableFunctionParameters, originalFieldName, 128);

                        ValidationException validationException = new(
                            owner, executionOptions, GeneralUtility.GetMessageCode(), StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                                originalFieldName, fullQualifiedName,
                                string.IsNullOrEmpty(messageTips)
                                    ? string.Empty
                                    : " " + StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), messageTips)));

                        throw validationException;
                    }

                    // Array, ArrayInt, ArrayIntSorted and Percentage convert as in the
                    // column-based overload, and date formats are added; formats without a case
                    // here throw.
                    switch (table.DataFormat)
                    {
                        case DataFormat.Array:
                            if (parameter.Value != null)
                            {
                                string fieldValueSplit = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                correctFieldValue = !string.IsNullOrEmpty(fieldValueSplit)
                                    ? fieldValueSplit.Split(',')
                                    : null;
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case DataFormat.ArrayInt:
                        case DataFormat.ArrayIntSorted:
                            if (parameter.Value != null)
                            {
                                string fieldValueSplit = DataBasicUtility.ConvertToString(owner, executionOptions, parameter.Value);

                                if (!string.IsNullOrEmpty(fieldValueSplit))
                                {
                                    List<long?> fieldValueSplits = fieldValueSplit.Split(',')
                                        .Select(aa =>
                                            DataUtility.ConvertToLong(owner, executionOptions, aa))
                                        .ToList();

                                    if (table.DataFormat == DataFormat.ArrayIntSorted)
                                    {
                                        fieldValueSplits.Sort();
                                    }

                                    correctFieldValue = fieldValueSplits.ToArray();
                                }
                                else
                                {
                                    correctFieldValue = null;
                                }
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case DataFormat.Percentage:
                            if (parameter.Value != null)
                            {
                                int iv;

                                switch (parameter.Value)
                                {
                                    case decimal decVal:
                                        // The same truncation applies here: a decimal 0.999 gives
                                        // 99, and an int 2 gives 200.
                                        iv = (int)(decVal * 100);

                                        break;

                                    case int intVal:
                                        iv = intVal * 100;

                                        break;

                                    default:
                                        {
                                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unsupported data format '{table.DataFormat}' on field '{table.Name}' while inserting/updating '{fullQualifiedName}'.");
                                        }
                                }

                                correctFieldValue = iv;
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case DataFormat.Yyyymmdd:
                            if (parameter.Value != null)
                            {
                                // The date formats accept only DateTime and DateTimeOffset values;
                                // any other type, a string included, throws, while null stays
                                // null.
                                switch (parameter.Value)
                                {
                                    case DateTime dateTimeValueDtot:
                                        // Written as eight digits without separators; a
                                        // DateTimeOffset is formatted from its own clock time and
                                        // not shifted to UTC.
                                        correctFieldValue = dateTimeValueDtot.ToString("yyyyMMdd");

                                        break;
                                    case DateTimeOffset dateTimeValueDtodtot:
                                        correctFieldValue = dateTimeValueDtodtot.ToString("yyyyMMdd");

                                        break;

                                    default:
                                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unsupported data format '{table.DataFormat}' on field '{table.Name}' while inserting/updating '{fullQualifiedName}'.");
                                }
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case DataFormat.Yyyy_Mm_Dd:
                            if (parameter.Value != null)
                            {
                                switch (parameter.Value)
                                {
                                    case DateTime dateTimeValueDtot:
                                        // Same handling as Yyyymmdd, with dashes between year,
                                        // month and day.
                                        correctFieldValue = dateTimeValueDtot.ToString("yyyy-MM-dd");

                                        break;
                                    case DateTimeOffset dateTimeValueDtodtot:
                                        correctFieldValue = dateTimeValueDtodtot.ToString("yyyy-MM-dd");

                                        break;

                                    default:
                                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unsupported data format '{table.DataFormat}' on field '{table.Name}' while inserting/updating '{fullQualifiedName}'.");
                                }
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case DataFormat.Datetime:
                            if (parameter.Value != null)
                            {
                                switch (parameter.Value)
                                {
                                    case DateTime dateTimeValueDtot:
                                        // For a DateTime the zzz part writes the offset of the
                                        // machine's local time zone whatever the Kind; for a
                                        // DateTimeOffset it writes the value's own offset, so the
                                        // same clock time can carry different offsets depending on
                                        // the input type.
                                        correctFieldValue = dateTimeValueDtot.ToString("yyyy-MM-ddTHH:mm:sszzz");

                                        break;
                                    case DateTimeOffset dateTimeValueDtodtot:
                                        correctFieldValue = dateTimeValueDtodtot.ToString("yyyy-MM-ddTHH:mm:sszzz");

                                        break;

                                    default:
                                        throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unsupported data format '{table.DataFormat}' on field '{table.Name}' while inserting/updating '{fullQualifiedName}'.");
                                }
                            }
                            else
                            {
                                correctFieldValue = null;
                            }

                            break;

                        case null:
                            {
                                // Without a DataFormat, a non-empty DotnetDataType name drives
                                // DataUtility.ConvertTo with no format and the parameter's IsArray
                                // flag; otherwise the value is stored unchanged.
                                if (!string.IsNullOrEmpty(table.DotnetDataType))
                                {
                                    correctFieldValue = DataUtility.ConvertTo(owner, executionOptions, table.DotnetDataType, parameter.Value, null, table.IsArray);
                                }
                                else
                                {
                                    correctFieldValue = parameter.Value;
                                }

                                break;
                            }

                        default:
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Unsupported data format '{table.DataFormat}' on field '{table.Name}' while inserting/updating '{fullQualifiedName}'.");
                    }

                    // Table function values are stored under SourceDefaulted alone, with no
                    // UpdatePath or SourcePath fallback as used for columns.
                    correctFieldName = table.SourceDefaulted;
                }

                // From here placement matches the column-based overload step for step: dotted
                // segments become nested trees and bracketed positions become lists padded with
                // nulls.
                string[] propertyParts = correctFieldName.Split(PathSeparator);

                Tree<string, object> root = j;

                // Every segment but the last selects a child tree, creating it on first use.
                foreach (string property in propertyParts.Take(propertyParts.Length - 1))
                {
                    int arrayOpen = property.IndexOf('[');

                    if (arrayOpen >= 0)
                    {
                        int arrayClose = property.IndexOf(']');

                        if (arrayClose < 0 || arrayClose < arrayOpen)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid property array format '" + property + "'.");
                        }

                        string arrayNameWithoutArray = property.Substring(0, arrayOpen);
                        string arrayPositionString = property.Substring(arrayOpen + 1, arrayClose - arrayOpen - 1);
                        // A bracketed segment such as rows[0] splits into the list name rows and
                        // position 0; a position that does not convert to an int throws.
                        int? arrayPositionNullableInt = DataUtility.ConvertToInt32(owner, executionOptions, arrayPositionString);

                        if (arrayPositionNullableInt == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid array position '" + arrayPositionString + "'.");
                        }

                        int arrayPositionInt = (int)arrayPositionNullableInt;

                        List<Tree<string, object>> trees;

                        if (!root.TryGetValue(owner, executionOptions, arrayNameWithoutArray, out Tree<string, object> subtreeArray))
                        {
                            subtreeArray = new Tree<string, object>();

                            root.Add(owner, executionOptions, arrayNameWithoutArray, subtreeArray);

                            trees = new List<Tree<string, object>>();

                            subtreeArray.Value = trees;
                        }
                        else
                        {
                            // The child under this name must hold a list of trees from an earlier
                            // bracketed segment; any other Value makes the mixed use throw.
                            if (subtreeArray.Value is List<Tree<string, object>> treesArrays)
                            {
                                trees = treesArrays;
                            }
                            else
                            {
                                throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Invalid array position '{arrayPositionString}' on property '{arrayNameWithoutArray}'.");
                            }
                        }

                        if (arrayPositionInt < trees.Count)
                        {
                            trees[arrayPositionInt] ??= new Tree<string, object>();

                            root = trees[arrayPositionInt];
                        }
                        else
                        {
                            // Missing positions are filled with null before a new tree is appended
                            // at the requested index, so rows[2] on an empty list gives null,
                            // null, tree.
                            for (int treeIndex = trees.Count; treeIndex < arrayPositionInt; treeIndex++)
                            {
                                trees.Add(null);
                            }

                            Tree<string, object> newSubtree = new();

                            trees.Add(newSubtree);

                            root = newSubtree;
                        }
                    }
                    else
                    {
                        if (!root.TryGetValue(owner, executionOptions, property, out Tree<string, object> subtree))
                        {
                            subtree = new Tree<string, object>();

                            root.Add(owner, executionOptions, property, subtree);
                        }

                        root = subtree;
                    }
                }

                string lastProperty = propertyParts.Last();

                {
                    // The last segment stores the value either at a position of a plain value list
                    // or directly in the current tree.
                    int arrayOpen = lastProperty.IndexOf('[');

                    if (arrayOpen >= 0)
                    {
                        int arrayClose = lastProperty.IndexOf(']');

                        if (arrayClose < 0 || arrayClose < arrayOpen)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid property array format '" + lastProperty + "'.");
                        }

                        string arrayNameWithoutArray = lastProperty.Substring(0, arrayOpen);
                        string arrayPositionString = lastProperty.Substring(arrayOpen + 1, arrayClose - arrayOpen - 1);
                        int? arrayPositionNullableInt = DataUtility.ConvertToInt32(owner, executionOptions, arrayPositionString);

                        if (arrayPositionNullableInt == null)
                        {
                            throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), "Invalid array position '" + arrayPositionString + "'.");
                        }

                        int arrayPositionInt = (int)arrayPositionNullableInt;

                        List<object> values;

                        if (!root.TryGetValue(owner, executionOptions, arrayNameWithoutArray, out Tree<string, object> subtreeArray))
                        {
                            subtreeArray = new Tree<string, object>();

                            root.Add(owner, executionOptions, arrayNameWithoutArray, subtreeArray);

                            values = new List<object>();

                            subtreeArray.Value = values;
                        }
                        else
                        {
                            // A list created in this step holds plain values, so it cannot later
                            // serve as a list of trees for an intermediate segment with the same
                            // name.
                            if (subtreeArray.Value is List<object> subtreeArrays)
                            {
                                values = subtreeArrays;
                            }
                            else
                            {
                                throw new DraritixSystemException(owner, executionOptions, GeneralUtility.GetMessageCode(), $"Invalid array position '{arrayPositionString}' on property '{arrayNameWithoutArray}'.");
                            }
                        }

                        //
                        // Korte implementatie die eventueel meer data alloceert dan nodig is.
                        // Indien meer dan 1000 blijkt veel RAM, dan efficienter maken.
                        //
                        if (arrayPositionInt < values.Count)
                        {
                            // Writing to an existing position replaces what is there, a null
                            // placeholder included.
                            values[arrayPositionInt] = correctFieldValue;
                        }
                        else
                        {
                            for (int valueIndex = values.Count; valueIndex < arrayPositionInt; valueIndex++)
                            {
                                values.Add(null);
                            }

                            values.Add(correctFieldValue);
                        }
                    }
                    else
                    {
                        root.Add(owner, executionOptions, lastProperty, correctFieldValue);
                    }
                }
            }
            catch (Exception exception)
            {
                // As in the column-based overload, the caller's parameter name is added to Data
                // and the exception is rethrown unchanged.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-parameters-to-tree-field-name", originalFieldName);

                throw;
            }
        }

        // The returned tree mirrors the dotted paths of all parameters; nested ListParameter
        // values sit in it as sequences of trees.
        return j;
    }
}
