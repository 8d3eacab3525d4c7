/*
 * Turns ActiveCampaign JSON tokens into field values, holds accessor pairs over the account name,
 * account ID, event key and retry flag, builds pieces of the request query string, and posts rows
 * inserted into a table as form-encoded requests. ExtractFieldValue picks a conversion from the
 * field's DataFormat first, then falls back to its .NET type and optional converter. InsertInto
 * runs in parallel over the parameter list's load variations and checks each parameter against the
 * primary key fields. It fills missing key and account fields from the EventKey and AccountID
 * properties, then posts and reads a StatusResponse whose Success must be 1. The EnrichOptions
 * overloads share the flags of one OptionsFacts passed by ref, so the first call writes "?" and
 * later calls write "&".
 */
using System.Globalization;
using Draritix.Basics;
using Draritix.Data.Providers.ActiveCampaign.TrackEvent;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ActiveCampaign;

/// <summary>
///   Provider for the ActiveCampaign API.
/// </summary>
public partial class ActiveCampaignProvider : ODataProvider
{
    /// <summary>
    /// Extracts a value from a JToken.
    /// </summary>
    /// <param name="_owner">Identification of who is providing the facilities.</param>
    /// <param name="executionOptions">Options of the current execution.</param>
    /// <param name="jsonWalkInfo">Information on the extract to execute.</param>
    /// <param name="o">Object to extract the value from.</param>
    /// <returns>Converted value.</returns>
    private object ExtractFieldValue(
        GlobalState                  _owner,
        ExecutionOptions             executionOptions,
        Data.Providers.OData.JsonWalkInfo jsonWalkInfo,
        JToken                       o
        )
    {
        // Two catch layers are used: the inner one wraps only failures of the type-based
        // conversion as itgenacn010, while the outer one adds field context to every exception,
        // including the data-format errors, before rethrowing it.
        try
        {
            object? result;

            // Arrays are joined into one string with ", " as separator. This happens ahead of the
            // field's data format or type, except for the PHP-serialized array formats.
            if (o is JArray oArray
                && jsonWalkInfo.DataFormat is not (DataFormat.PhpSerializedStringArray or DataFormat.PhpSerializedInt64Array or DataFormat.PhpSerializedInt64ArraySorted))
            {
                // A generic array such as ["a", "b"] becomes "a, b". The PHP-serialized formats
                // are excluded here because their own cases below join with "," and no space.
                result = StringifyFormat.JoinNull(", ", oArray.ToObject<object[]>());
            }
            else if (jsonWalkInfo.DataFormat != null)
            {
                // Once a DataFormat is set, it decides the conversion completely: Type and
                // Converter are not consulted in this branch.
                switch (jsonWalkInfo .DataFormat)
                {
                    case DataFormat.UnixEpoch:

                        // A JSON null becomes a null long and is passed on as is, so whether it
                        // yields null is up to the conversion method.
                        long? unixEpoch = o.ToObject<long?>();
                        result = ConvertUnixEpochToDateTime(_owner, executionOptions, unixEpoch);
                        break;

                    case DataFormat.UnixEpochMilli:

                        long? unixEpochMilli = o.ToObject<long?>();
                        result = ConvertUnixEpochMilliToDateTime(_owner, executionOptions, unixEpochMilli);
                        break;

                    // The text is parsed with the nl-NL culture, whose decimal separator is a
                    // comma. Null or empty text gives null instead of a parse error.
                    case DataFormat.DecimalDotOrCommaSeparatedWithPossibleDotsElsewhere:

                        var valueStringDecimalDotOrComma = o.ToObject<string>();
                        if (!string.IsNullOrEmpty(valueStringDecimalDotOrComma))
                            result = DataUtility.ConvertToDecimal(_owner, executionOptions, valueStringDecimalDotOrComma, CultureInfo.GetCultureInfo("nl-nl"));
                        else
                            result = null;

                        break;

                    case DataFormat.PhpSerializedStringArray:

                        // Only an actual JSON array is joined, e.g. ["x","y"] gives "x,y". Any
                        // other token, including a plain string, gives null.
                        result = o is JArray
                            ? (
                                    StringifyFormat.JoinNull(
                                                ",",
                                                o
                                                    .Values()
                                                    .Select(va => va.Value<string>())
                                               )
                              )
                            : null
                            ;

                        break;

                    case DataFormat.PhpSerializedInt64Array:
                    case DataFormat.PhpSerializedInt64ArraySorted:

                        // Each element is read as a nullable long, so an element that is not
                        // numeric makes Value<long?> throw, and the outer catch adds field
                        // context.
                        if (o is JArray)
                        {
                            IEnumerable<long?> values = o
                                                        .Values()
                                                        .Select(sVal => sVal.Value<long?>());

                            // OrderBy on long? puts nulls first, so [3, null, 1] becomes null, 1,
                            // 3 before joining. The unsorted format keeps the JSON order.
                            if (jsonWalkInfo.DataFormat == DataFormat.PhpSerializedInt64ArraySorted)
                                values = values.OrderBy(pos => pos);

                            result = StringifyFormat.JoinNull(",", values);
                        }
                        else
                            result = null;

                        break;

                    case DataFormat.TwoValueIntegerAsBoolean:
                        // The token is read as text, so 0 and "0" both become false and 1 and "1"
                        // both become true. Null or empty gives null, and any other value such as
                        // "2" throws itgenacn071.
                        var valueString = o.ToObject<string>();
                        if (!string.IsNullOrEmpty(valueString))
                        {
                            if (valueString == "0")
                                result = false;
                            else if (valueString == "1")
                                result = true;
                            else
                                throw new DraritixSystemException(
                                                                   _owner,
                                                                   executionOptions,
                                                                   "itgenacn071",
                                                                   $"Unexpected value for {jsonWalkInfo.Name} with data format '{jsonWalkInfo.DataFormat}': '{valueString}'.");
                        }
                        else
                            result = null;

                        break;

                    default:

                        // Every DataFormat value without its own case ends here, so adding a
                        // format means adding a case above.
                        throw new DraritixSystemException(
                                                           _owner,
                                                           executionOptions,
                                                           "itgenacn008",
                                                           $"Unspecified conversion for data format '{jsonWalkInfo.DataFormat}'.");

                }
            }
            else
            {
                try
                {
                    object? value;

                    if (o is JValue jValue)
                    {
                        // Null and empty strings become null before conversion, so an empty string
                        // never reaches ToObject for a numeric or date type.
                        if (jValue.Value is null or string { Length: 0 })
                            value = null;
                        else
                        {
                            if (jsonWalkInfo.Type == typeof(DateTime?))
                            {
                                // All-zero dates cannot be represented as a DateTime, so both the
                                // date-only and date-time zero forms are turned into null instead
                                // of failing the conversion.
                                if (    jValue.Value as string == "0000-00-00"
                                     || jValue.Value as string == "0000-00-00 00:00:00"
                                   )
                                    value = null;
                                else
                                    value = o.ToObject(jsonWalkInfo.Type);
                            }
                            else
                                value = o.ToObject(jsonWalkInfo.Type);
                        }
                    }
                    else if (o is JObject)
                    {
                        // A nested object is passed on unconverted, so a Converter, if any,
                        // receives the JObject itself.
                        value = o;
                    }
                    else
                    {
                        // Arrays never reach this point because the first branch joins them. Any
                        // other token kind throws here, and the catch below rewraps it as
                        // itgenacn010.
                        throw new DraritixSystemException(
                                                           _owner,
                                                           executionOptions,
                                                           "itgenacn009",
                                                           "Unsupported JToken type " + o.GetType().Name + ".");
                    }

                    // The converter runs after the null, empty and zero-date handling, so it can
                    // receive null.
                    if (jsonWalkInfo.Converter != null)
                    {
                        result = jsonWalkInfo.Converter(value);
                    }
                    else
                    {
                        result = value;
                    }

                    // Trimming happens after the converter, so a converter that returns a string
                    // also gets its whitespace stripped.
                    if (result is string resultString)
                        result = resultString.Trim();
                }
                catch (Exception e)
                {
                    string? originalStringValue;

                    // Reading the value as a string can itself throw, for instance on a JObject.
                    // The message then shows "(unknown)" so the original failure is not hidden by
                    // a second one.
                    try
                    {
                        originalStringValue = o.Value<string>();
                    }
                    catch (Exception)
                    {
                        originalStringValue = "(unknown)";
                    }

                    // The original exception is kept as the inner exception of the itgenacn010
                    // error, so its cause stays visible.
                    throw new DraritixSystemException(
                                                       _owner,
                                                       executionOptions,
                                                       "itgenacn010",
                                                       $"Can't convert field '{jsonWalkInfo.Name}' with value '{originalStringValue}' to type '{jsonWalkInfo.Type.FullName}'.",
                                                       exception: e);
                }
            }

            return result;
        }
        catch (Exception e)
        {
            // Context is attached to the exception's Data under fixed keys. The bare throw then
            // rethrows it with its original stack trace, whether it came from a format case or
            // from the itgenacn010 wrap.
            e.Data.AddOrKeepUntyped(_owner, executionOptions, "draritix-active-campaign-extract-field-name", jsonWalkInfo.Name);
            e.Data.AddOrKeepUntyped(_owner, executionOptions, "draritix-active-campaign-extract-field-type-name", jsonWalkInfo.Type.FullName);
            e.Data.AddOrKeepUntyped(_owner, executionOptions, "draritix-active-campaign-extract-field-dotnet-type", jsonWalkInfo.DotnetDataType);
            e.Data.AddOrKeepUntyped(_owner, executionOptions, "draritix-active-campaign-extract-field-path", jsonWalkInfo.Path);
            e.Data.AddOrKeepUntyped(_owner, executionOptions, "draritix-active-campaign-extract-field-format", jsonWalkInfo.DataFormat);
            e.Data.AddOrKeepUntyped(_owner, executionOptions, "draritix-active-campaign-extract-field-name-origin", jsonWalkInfo.BackingField.NameWithOrigin);

            throw;
        }
    }

    /// <summary>
    /// Returns the AccountName property, which PrefixTenantPath builds its path from.
    /// </summary>
    private string GetAccountName(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return AccountName;
    }

    /// <summary>
    /// Stores the AccountName property that PrefixTenantPath reads.
    /// </summary>
    private void SetAccountName(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
    {
        AccountName = value;
    }

    /// <summary>
    /// Returns the AccountID property, which InsertInto posts under TRACK_EVENT_COLUMN_ACTID when
    /// the row does not supply that field.
    /// </summary>
    private string fGetActiveCampaignOwner(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return AccountID;
    }

    /// <summary>
    /// Stores the AccountID property used as the default account field of every posted row.
    /// </summary>
    private void setActiveCampaignOwner(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
    {
        AccountID = value;
    }

    /// <summary>
    /// Returns the EventKey property, which InsertInto posts under TRACK_EVENT_COLUMN_KEY when the
    /// row does not supply that field.
    /// </summary>
    private string get_ActiveCampaign_Key(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return EventKey;
    }

    /// <summary>
    /// Stores the EventKey property. Unlike a key given as a parameter, this value is not checked
    /// for length or hexadecimal form before it is posted.
    /// </summary>
    private void set_ActiveCampaign_Key(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string value)
    {
        EventKey = value;
    }

    /// <summary>
    /// Returns the RetryEventUpload flag that InsertInto passes to PostFormUrlEncoded for every
    /// post.
    /// </summary>
    private bool g_RetryEventUpload(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return RetryEventUpload;
    }

    /// <summary>
    /// Stores the RetryEventUpload flag read by each insert request.
    /// </summary>
    private void s_RetryEventUpload(GlobalState _owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool value)
    {
        RetryEventUpload = value;
    }
    
    /// <summary>
    /// For example, an AccountName of "demo" gives "activecampaign/demo". A null name gives
    /// "activecampaign/", because string concatenation treats null as empty.
    /// </summary>
    private string PrefixTenantPath()
    {
        return "activecampaign/" + AccountName;
    }

    /// <summary>
    /// Writes the separator before the next query parameter. On fresh facts it appends "?" and sets
    /// both flags, so each later call appends "&amp;". When StartedParameters is already set but
    /// Initialized is not, nothing is appended. The ref keeps the flag changes in the caller's
    /// copy.
    /// </summary>
    private static void EnrichOptions(ref OptionsFacts optionsFacts)
    {
        if (optionsFacts.Initialized)
        {
            optionsFacts.ParameterSeparator.Append("&");
        }
        else
        {
            if (!optionsFacts.StartedParameters)
            {
                optionsFacts.ParameterSeparator.Append("?");
                optionsFacts.StartedParameters   = true;
                optionsFacts.Initialized = true;
            }
        }

    }
    /// <summary>
    /// Appends one filter parameter key after the separator. With logicalOperator "name" and
    /// relationalOperator "eq" on fresh facts, it gives "?filters[name][eq]=". The text ends at "="
    /// and no value is written here.
    /// </summary>
    private static void EnrichOptions(string logicalOperator, string relationalOperator, ref OptionsFacts optionsFacts)
    {
        EnrichOptions(ref optionsFacts);

        optionsFacts.ParameterSeparator.Append("filters[");
        optionsFacts.ParameterSeparator.Append(logicalOperator);
        optionsFacts.ParameterSeparator.Append("]");
        optionsFacts.ParameterSeparator.Append("[");
        optionsFacts.ParameterSeparator.Append(relationalOperator);
        optionsFacts.ParameterSeparator.Append("]");
        optionsFacts.ParameterSeparator.Append("=");
    }
    /// <summary>
    /// Appends a plain parameter key after the separator. For example, "limit" on facts that
    /// already hold a parameter adds "&amp;limit=".
    /// </summary>
    private static void EnrichOptions(string comparison, ref OptionsFacts optionsFacts)
    {
        EnrichOptions(ref optionsFacts);

        optionsFacts.ParameterSeparator.Append(comparison);
        optionsFacts.ParameterSeparator.Append("=");
    }

    /// <summary>
    /// Splits a filter on commas: "a,b" gives ("a", "b"), "a" gives ("a", null), and null or empty
    /// gives (null, null). Three or more parts, such as "a,b,c", throw itgenacn061. The facts are
    /// read only for the state and options the error needs.
    /// </summary>
    private static (string?, string?) GetOptionsFilterFacts(string filter, ref OptionsFacts optionsFacts)
    {
        if (string.IsNullOrEmpty(filter))
            return (null, null);

        var segments = filter.Split(',');

        switch (segments.Length)
        {
            case > 2:

                throw new DraritixSystemException(
                                                   optionsFacts.GlobalState,
                                                   optionsFacts.ExecutionOptions,
                                                    "itgenacn061",
                                                   $"Invalid filter format '{filter}'."
                                                  );

            case 2:

                return (segments[0], segments[1]);

            case 1:

                return (segments[0], null);
            default:

                return (null, null);
        }
    }

    protected override IEnumerable<Data.Providers.OData.ODataObjectDefinition> InsertInto(
        GlobalState                                                                   _owner,
        ExecutionOptions                                                              executionOptions,
        SqlExecutionStep                                                              sqlExecutionStep,
        Data.Providers.OData.ODataObjectDefinition? tableDefinition,
        QueryObject?                                                                  queryObject,
        ParameterList?                                                                parameterList,
        JsonDatabaseColumnDefinitionCollection                                        primaryKeyFields,
        byte[]?                                                                       contents)
    {
        // Both a table definition and a parameter list are required. Without either, itgenacn0120
        // is thrown before any request is made.
        if (tableDefinition is null ||
            null == parameterList)
            throw new DraritixSystemException(
                                               _owner,
                                               executionOptions,
                                                "itgenacn0120",
                                               $"Invalid inputs received in insert for '{sqlExecutionStep.ProviderTableName}'."
                                              );

        var information = tableDefinition.ServiceUrlForInsert;

        // Each load variation is handled on its own, possibly concurrently. Apart from the
        // instance properties read below, the maps and the URL are locals of one iteration. An
        // exception thrown in the body reaches the caller wrapped in an AggregateException by
        // Parallel.ForEach.
        Parallel.ForEach(
                         parameterList.GetLoadVariations(),
                         (     iVariation2Base,
                             parallelLoopState,
                             _) =>
                         {
                             var partitionCodeParameterized = iVariation2Base.GetPartitionCode();

                             // The variation's partition code is resolved against the table, then
                             // checked by ValidatePartitionUse before it is placed in the URL and
                             // passed to the post.
                             var partitionCode =
                                 GetPartitionCodeNotNull(partitionCodeParameterized, tableDefinition);

                             ValidatePartitionUse(
                                                  _owner,
                                                  executionOptions,
                                                  sqlExecutionStep,
                                                  partitionCode,
                                                  tableDefinition,
                                                  queryObject,
                                                  parameterList,
                                                  true
                                                 );

                             var statement = information;
                             var owner     = partitionCode;

                             string url;

                             // When a partition placeholder is configured, every occurrence of it
                             // in the insert URL is replaced by the partition code. Otherwise the
                             // URL is used unchanged.
                             if (
                                 !string.IsNullOrEmpty(
                                                       ServiceUrlPartitionPlaceHolder)
                                )
                                 url =
                                     statement
                                         .Replace(ServiceUrlPartitionPlaceHolder, owner);
                             else
                                 url =
                                     statement;

                             // Maps each primary key field name to its .NET type, using the same
                             // column name comparer as the parameter lookup below, so both match
                             // names the same way.
                             var fieldsMap =
                                 new Dictionary<string, Type>(
                                                              primaryKeyFields.Count,
                                                              SqlUtility.ColumnNameComparer);

                             foreach (var field in primaryKeyFields.Fields)
                             {
                                 fieldsMap.AddSafe(_owner, executionOptions, field.Name, TypeUtility.GetType(_owner, executionOptions, field.DotnetDataTypeChecked, true));
                             }

                             Dictionary<string, string> parametersOptions;

                             parametersOptions = new Dictionary<string, string>(parameterList.Count);

                             // Each parameter becomes one form field. A failure for any parameter
                             // stops the whole variation, and the catch below tags the exception
                             // with the parameter's name.
                             foreach (var parameterRaw in parameterList)
                             {
                                 var parameterName = parameterRaw.Name;

                                 try
                                 {
                                     // SingleOrDefault throws if two fields match the parameter
                                     // name under the comparer. No match gives null, which the
                                     // check below turns into a user-facing error.
                                     var column =
                                         primaryKeyFields
                                             .Fields
                                             .Where(field => SqlUtility.ColumnNameComparer.Equals(field.Name, parameterName))
                                             .SingleOrDefault();

                                     var columnName = column?.Name;

                                     if (column == null || string.IsNullOrEmpty(columnName))
                                     {
                                         // Suggestions for similar column names are built and
                                         // added to the unknown-column message only when any are
                                         // found.
                                         var hints =
                                             GetHintsForColumn(
                                                               _owner,
                                                               executionOptions,
                                                               primaryKeyFields,
                                                               parameterName,
                                                               128);

                                         throw new ValidationException(
                                                                       _owner,
                                                                       executionOptions,
                                                                       "itgenacn033",
                                                                       StringifyFormat.FormatSafe(
                                                                                                  Translations.GetTranslationOfKey(
                                                                                                                                   _owner,
                                                                                                                                   executionOptions,
                                                                                                                                   "fenladex_unknown_column_with_tip_par3"),
                                                                                                  parameterName,
                                                                                                  tableDefinition?.GetFullQualifiedName(_owner, executionOptions, sqlExecutionStep),
                                                                                                  string.IsNullOrEmpty(hints)
                                                                                                      ? string.Empty
                                                                                                      : " " + StringifyFormat.FormatSafe(
                                                                                                                                         Translations.GetTranslationOfKey(
                                                                                                                                                                          _owner,
                                                                                                                                                                          executionOptions,
                                                                                                                                                                          "fenladex_unknown_column_tip_par1"),
                                                                                                                                         hints)));
                                     }

                                     switch (columnName)
                                     {
                                         case TRACK_EVENT_COLUMN_KEY:

                                             // A key must be a string of exactly 40 characters,
                                             // all hexadecimal. A value that is not a string
                                             // becomes null and fails the length check with
                                             // itgenacn036.
                                             var key = parameterRaw.Value as string;

                                             if (string.IsNullOrEmpty(key) || key.Length != 40)
                                                 throw new ValidationException(
                                                                               _owner,
                                                                               executionOptions,
                                                                               "itgenacn036",
                                                                               Translations.GetTranslationOfKey(_owner, executionOptions, "fenladex_sql_acn036_user_message"),
                                                                               Translations.GetTranslationOfKey(_owner, executionOptions, "fenladex_sql_acn036_hint"));

                                             if (!DataUtility.IsHexaDecimal(_owner, executionOptions, key))
                                                 throw new ValidationException(
                                                                               _owner,
                                                                               executionOptions,
                                                                               "itgenacn037",
                                                                               Translations.GetTranslationOfKey(_owner, executionOptions, "fenladex_sql_acn037_user_message"),
                                                                               Translations.GetTranslationOfKey(_owner, executionOptions, "fenladex_sql_acn037_hint"));

                                             break;

                                         case TRACK_EVENT_COLUMN_EVENT:

                                             var eventName = parameterRaw.Value as string;

                                             if (string.IsNullOrEmpty(eventName))
                                                 throw new ValidationException(
                                                                               _owner,
                                                                               executionOptions,
                                                                               "itgenacn060",
                                                                               "No value provided for key",
                                                                               null,
                                                                               null,
                                                                               eventName);

                                             // Only ASCII letters, digits, space, hyphen and
                                             // underscore are allowed. "sign-up 2" passes, while
                                             // "café" fails at 'é', and that first offending
                                             // character is named in the itgenacn038 message.
                                             foreach (var character in eventName)
                                             {
                                                 if (    (character >= 'a' && character <= 'z')
                                                      || (character >= 'A' && character <= 'Z')
                                                      || (character >= '0' && character <= '9')
                                                      || character == ' '
                                                      || character == '-'
                                                      || character == '_'
                                                    )
                                                     continue;

                                                 throw new ValidationException(
                                                                               _owner,
                                                                               executionOptions,
                                                                               "itgenacn038",
                                                                               StringifyFormat.FormatSafe(
                                                                                                          Translations.GetTranslationOfKey(_owner, executionOptions, "fenladex_sql_acn038_user_message_par1"),
                                                                                                          character),
                                                                               Translations.GetTranslationOfKey(_owner, executionOptions, "fenladex_sql_acn038_hint"),
                                                                               null,
                                                                               eventName);
                                             }

                                             break;

                                         case TRACK_EVENT_COLUMN_EMAIL:

                                             var email = parameterRaw.Value as string;

                                             // The only email check is that the value is non-empty
                                             // and contains "@".
                                             if (string.IsNullOrEmpty(email) || !email.Contains("@"))
                                                 throw new ValidationException(
                                                                               _owner,
                                                                               executionOptions,
                                                                               "itgenacn040",
                                                                               StringifyFormat.FormatSafe(
                                                                                                          Translations.GetTranslationOfKey(_owner, executionOptions, "fenladex_sql_acn040_user_message_par1"),
                                                                                                          email));

                                             break;
                                     }

                                     object? cellValue;

                                     if (    columnName == TRACK_EVENT_COLUMN_EMAIL
                                          && parameterRaw.Value is string emailValue
                                          && !string.IsNullOrEmpty(emailValue)
                                        )
                                     {
                                         cellValue = $"{{\"{TRACK_EVENT_COLUMN_EMAIL}\":\"{emailValue}\"}}";
                                     }
                                     else
                                     {
                                         // On this write path, no data format is converted back,
                                         // so any other column that has a DataFormat is rejected
                                         // with itgenacn041.
                                         if (column.DataFormat != null)
                                             throw new DraritixSystemException(
                                                                                _owner,
                                                                                executionOptions,
                                                                                "itgenacn041",
                                                                                $"Unsupported data format '{column.DataFormat}' on field '{column.Name}' while inserting/updating '{tableDefinition.GetFullQualifiedName(_owner, executionOptions, sqlExecutionStep)}'.");

                                         // Values are converted to the column's .NET type when the
                                         // map has one. Otherwise the raw parameter value is
                                         // posted.
                                         if (fieldsMap.TryGetValue(columnName, out var columnType) && columnType != null)
                                             cellValue = DataUtility.ConvertTo(_owner, executionOptions, columnType, parameterRaw.Value, null);
                                         else
                                             cellValue = parameterRaw.Value;
                                     }

                                     // A null cell stays null. Other values are sent as their
                                     // ToString text.
                                     var cellValueString = cellValue?.ToString();

                                     // The form field name is chosen in order UpdatePath, then
                                     // SourcePath, then the column name, taking the first that is
                                     // not empty.
                                     var path = column.UpdatePath;

                                     if (string.IsNullOrEmpty(path))
                                         path = column.SourcePath;

                                     if (string.IsNullOrEmpty(path))
                                         path = column.Name;

                                     parametersOptions.AddSafe(_owner, executionOptions, path, cellValueString);
                                 }
                                 catch (Exception e)
                                 {
                                     e.Data.AddOrKeepUntyped(_owner, executionOptions, "draritix-insert-returning-message-field-name", parameterName);

                                     throw;
                                 }
                             }

                             // The defaults are only added when no form field of that name came
                             // from the parameters and the property is non-empty, so a value given
                             // by the row always wins.
                             if (!parametersOptions.ContainsKey(TRACK_EVENT_COLUMN_KEY) && !string.IsNullOrEmpty(EventKey))
                                 parametersOptions.AddSafe(_owner, executionOptions, TRACK_EVENT_COLUMN_KEY, EventKey);

                             if (!parametersOptions.ContainsKey(TRACK_EVENT_COLUMN_ACTID) && !string.IsNullOrEmpty(AccountID))
                                 parametersOptions.AddSafe(_owner, executionOptions, TRACK_EVENT_COLUMN_ACTID, AccountID);

                             // Caching is switched off for these posts, and the settings of the
                             // current execution are merged on top.
                             var cacheSettings =
                                 PredefinedCacheSettings.AllDisabledSettings.ClonePredefinedAndMerge(
                                     executionOptions);

                             // The fields are sent form-url-encoded to the partition-specific URL.
                             // RetryEventUpload is passed on, so retrying is controlled by the
                             // instance flag.
                             var information2 =
                                 PostFormUrlEncoded(
                                                    _owner,
                                                    executionOptions,
                                                    sqlExecutionStep,
                                                    url,
                                                    parametersOptions,
                                                    cacheSettings,
                                                    tableDefinition,
                                                    queryObject,
                                                    RetryEventUpload,
                                                    out var _,
                                                    out var _,
                                                    true,
                                                    false,
                                                    partitionCode,
                                                    null,
                                                    "application/json",
                                                    null,
                                                    true
                                                   );

                             // The response body is read as a StatusResponse, with the URL, table
                             // and partition passed along.
                             var map =
                                 DeserializeJson<StatusResponse>(
                                                                 _owner,
                                                                 executionOptions,
                                                                 sqlExecutionStep,
                                                                 null,
                                                                 information2,
                                                                 url,
                                                                 tableDefinition,
                                                                 queryObject,
                                                                 partitionCode,
                                                                 parameterList);


                             // A response whose Success is anything but 1 becomes itgenacn039
                             // carrying the response Message. A null deserialization result is not
                             // treated as a failure.
                             if (null != map && 1 != map.Success)
                                 throw new ValidationException(
                                                               _owner,
                                                               executionOptions,
                                                                   "itgenacn039",
                                                               StringifyFormat.FormatSafe(
                                                                    Translations.GetTranslationOfKey(
                                                                        _owner, executionOptions,
                                                                        "fenladex_sql_acn039_user_message_par1"
                                                                       ),
                                                                    map.Message
                                                                   )
                                                              );
                         }
                        );

        // This is the only return. It is reached after every variation has been posted, and it
        // gives no rows back to the caller.
        return new List<Providers.OData.ODataObjectDefinition>();
    }
}
