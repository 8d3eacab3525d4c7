using Draritix.Basics;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Http;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Reflection;
using System.Xml;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider for OData systems.
/// </summary>
public abstract partial class ODataProvider : HttpBasedProvider
{
    /// <summary>
    /// Fills in values for pseudo columns as required for this tokenName using the information
    /// specified in the EDMX document per specific OData service.
    /// As it also needs to be executed for the root element and therefore that element is addressed with
    /// the token -plus- column named <i>Value</i>.
    /// The C# delegate is called with the given parameters, so <paramref name="newRow"/> can be modified.
    /// While the model is obtained for each call, it is better to make sure the same model is being used later on.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="objectDefinition">Schema name of the table to be processed; never null or empty.</param>
    /// <param name="token">The JSON token for this row.</param>
    /// <param name="sqlExecutionStep">Step in execution reaching for data.</param>
    /// <param name="fields">Fields retrieved from the JsonText per row.</param>
    /// <param name="newRow">The new row to be filled in with missing pseudo fields; when null, nothing will be done.</param>
    /// <param name="additionalInfo">Retrieved metadata on response for result handling like paging or change detection.</param>
    /// <param name="selectFields">Fields to be retrieved of this result set; when given, only missing values could be retrieved.</param>
    /// <param name="callSafeNameOverrule">Optional overrule of name of result set used for call safety; used to replace subquery name with original name.</param>
    /// <exception cref="DraritixSystemException">When a programming error happened.</exception>
    protected void FillInPseudoColumnsDuringProcess(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JToken token, NamedArray newRow, JsonDatabaseColumnDefinitionCollection fields, AdditionalResultInformation additionalInfo, HashSet<string> selectFields, string? callSafeNameOverrule)
    {
        // This is resolved before the null checks so the name is ready for the exception data
        // below. The overrule wins over the object definition.
        var fullTableName = callSafeNameOverrule ?? objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

        // These checks run outside the try blocks, so their exceptions carry none of the context
        // data added below.
        if (fields == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenoda341", "Missing fields.");
        if (newRow == null)
            throw new DraritixSystemException(owner, executionOptions, "itgenoda342", "Missing new row.");

        try
        {
            // Process the post process properties.
            //
            foreach (var field in fields.PostProcessFields.Where(p => selectFields == null || selectFields.Contains(p.Name.ToUpperInvariant())))
                try
                {
                    // Fields flagged for post-process retrieval are skipped in this pass, and
                    // fields without a GetValue delegate are skipped too.
                    if (!field.PostProcessGetValue)
                    {
                        if (field.GetValue != null)
                        {
                            // Call the get value.
                            //
                            var columnName = field.Name;
                            try
                            {
                                // The delegate's result replaces any value already stored under
                                // this column. The delegate also receives the row, so it can set
                                // other columns as well.
                                newRow[columnName] = field.GetValue(owner, executionOptions, sqlExecutionStep, objectDefinition, token, columnName, additionalInfo, newRow, fields, field);
                            }
                            catch (ValidationException e)
                            {
                                // The original message code is kept. The text is replaced by one
                                // naming the column and the table, and the row text serves as the
                                // natural key.
                                throw new ValidationException(
                                    owner, executionOptions,
                                    e.MessageCode,
                                    FormatSafe(
                                        Helpers.Translations
                                            .GetTranslationOfKey(owner, executionOptions, "fenladex_sql_could_not_retrieve_the_value_par2"),
                                        columnName, fullTableName),
                                    naturalKey: newRow.ToString(),
                                    innerException: e);
                            }
                            catch (Exception e)
                            {
                                string messageCode;
                                // Newtonsoft reader and serialization errors derive from
                                // JsonException and get their own code. Every other failure gets
                                // the general code.
                                if (e is JsonException)
                                {
                                    messageCode = "itgenoda478";
                                }
                                else
                                {
                                    messageCode = "itgenoda198";
                                }

                                throw new ValidationException(
                                    owner, executionOptions,
                                    messageCode,
                                    FormatSafe(
                                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_could_not_retrieve_value_par2"),
                                        columnName, fullTableName),
                                    naturalKey: newRow.ToString(),
                                    innerException: e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Give informational data back.
                    //
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fill-pseudo-columns-field-name", field.Name, false);
                    // The inner catch adds field-level details to the exception and rethrows the
                    // same object. The outer catch then adds the table name to it.
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fill-pseudo-columns-field-type", field.DotnetDataType, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fill-pseudo-columns-field-nullable", field.Nullable, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-cfield-table-name", fullTableName, false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-cfield-columns", fields?.ToString(), false);
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fetch-cfield-row", newRow.ToString(), false);
                    throw;
                }
        }
        catch (Exception e)
        {
            // Every exception leaving the loop gets the table name, including those already
            // carrying field details.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-fill-pseudo-columns-object-name", fullTableName, false);
            throw;
        }
    }

    /// <summary>
    /// Fills in values for pseudo columns as required for this tokenName using the information
    /// specified in the EDMX document per specific OData service.
    /// The C# delegate is called with the given parameters, so <paramref name="newRow"/> can be modified.
    /// While the model is obtained for each call, it is better to make sure the same model is being used later on.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="objectDefinition">Schema name of the table to be processed; never null or empty.</param>
    /// <param name="node">The XML node for this row.</param>
    /// <param name="fields">Fields retrieved from the XML per row.</param>
    /// <param name="newRow">The new row to be filled in with missing pseudo fields; when null, nothing will be done.</param>
    /// <param name="additionalInfo">Retrieved metadata on response for result handling like paging or change detection.</param>
    /// <param name="selectFields">Fields to be retrieved of this result set; when given, only missing values could be retrieved.</param>
    protected void FillInPseudoColumnsDuringProcessXml(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, XmlNode node, NamedArray newRow, JsonDatabaseColumnDefinitionCollection fields, AdditionalResultInformation additionalInfo, HashSet<string> selectFields)
    {
    }

    /// <summary>
    /// Gets the data for added application tables.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="sqlExecutionStep">Step in execution reaching for data.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="allFields">All fields.</param>
    /// <param name="partitionCodeToQuery">The partition code to retrieve; never null nor empty.</param>
    /// <param name="queryObject">The query object.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="selectFields">The select fields.</param>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected virtual IEnumerable<NamedArray>? GetDataForAddedApplicationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, string partitionCodeToQuery, QueryObject queryObject, ParameterList parameters, HashSet<string> selectFields)
    {
        // The default has no added application tables and returns null. Subclasses override this
        // to supply rows.
        return null;
    }

    /// <summary>
    /// Inserts the data into added application tables.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="sqlExecutionStep">Step in execution reaching for data.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="allFields">All fields.</param>
    /// <param name="partitionCodeToQuery">The partition code to retrieve; never null nor empty.</param>
    /// <param name="values">Values to be inserted.</param>
    protected virtual bool InsertDataForAddedApplicationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection allFields, string partitionCodeToQuery, ParameterList values)
    {
        // The default handles no inserts and returns false, so the caller keeps its normal path.
        return false;
    }

    /// <summary>
    /// Converts a .NET value to a valid EDM-value for a function parameter using the EDM data type and name.
    /// Delegates actual value to conversion to <see cref="ConvertValueToEdmTypeValue"/> and adds the EDM parameter name.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="fieldName">Name of the field in the table.</param>
    /// <param name="value">The .NET value to be converted to the EDM value.</param>
    /// <param name="tableFunctionParameter">The EDM value.</param>
    public virtual string ConvertValueToEdmTypeValueAsServiceOperationParameter(GlobalState owner, ExecutionOptions executionOptions, string fieldName, object? value, TableFunctionParameter tableFunctionParameter)
    {
        // A null value gives an empty string, not "name=null". The caller receives no name/value
        // pair for it.
        if (value == null)
        {
            return string.Empty;
        }

        // fieldName becomes the key, while the parameter name is only passed as the natural key
        // for error messages. For example, fieldName "Id" with int32 value 5 gives "Id=5".
        return fieldName + "=" + ConvertValueToEdmTypeValue(owner, executionOptions, value, tableFunctionParameter.DotnetDataType, tableFunctionParameter.Name);
    }

    /// <summary>
    /// Converts a .NET value to a valid EDM-value using the EDM data type and name.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="value">The .NET value to be converted to the EDM value.</param>
    /// <param name="dotnetDataType">The EDM data type - see for supported values https://docs.microsoft.com/en-us/dotnet/api/microsoft.data.edm.edmprimitivetypekind?redirectedfrom=MSDN&view=ef-ado-edm-6.2.0.</param>
    /// <param name="naturalKey">The natural key to mention in exception messages; might be null.</param>
    /// <param name="minimumLength">The minimum length in case of a string value.</param>
    /// <param name="minimumLengthPadding">The string padding for minimum length in case of a string value.</param>
    /// <param name="dataFormat">Obtain the data type for data format handling; for example for retrieval via an update query with PATCH method</param>
    public virtual string ConvertValueToEdmTypeValue(GlobalState owner, ExecutionOptions executionOptions, object? value, string dotnetDataType, string? naturalKey, int minimumLength = 0, TextPadding minimumLengthPadding = TextPadding.Left, DataFormat? dataFormat = null)
    {
        try
        {
            if (dotnetDataType != null)
            {
                // Types are matched in three steps: by name length, then by one character, then by
                // the full name. For example "int64" has length 5 and '6' at index 3, and "sbyte"
                // has 't' at index 3. A new type must be added under its own length and the
                // character at the index used for that length, or it falls through to the
                // unsupported-type exception. Names are matched case-sensitively and in lower case
                // only.
                switch (dotnetDataType.Length)
                {
                    case 4:
                        switch (dotnetDataType[0])
                        {
                            case 'b':
                                switch (dotnetDataType)
                                {
                                    case "byte":
                                        // Text is checked before conversion, so null or empty
                                        // input gives the literal "null" instead of a conversion
                                        // attempt.
                                        byte? byteValue = string.IsNullOrEmpty(DataUtility.ConvertToString(owner, executionOptions, value)) ? null : DataUtility.ConvertToByte(owner, executionOptions, value);
                                        if (!byteValue.HasValue)
                                            return "null";

                                        var uintSingleValue = byteValue.Value;

                                        // Invariant formatting keeps the output free of
                                        // culture-specific characters.
                                        return uintSingleValue.ToString(CultureInfo.InvariantCulture);
                                }

                                break;
                            case 'g':
                                switch (dotnetDataType)
                                {
                                    case "guid":
                                        var stringValueAsGuid = DataUtility.ConvertToString(owner, executionOptions, value);
                                        Guid? guidValue;
                                        if (!string.IsNullOrEmpty(stringValueAsGuid))
                                        {
                                            if (Guid.TryParse(stringValueAsGuid, out var guidResult))
                                                guidValue = guidResult;
                                            else
                                                throw new ValidationException(
                                                    owner, executionOptions,
                                                    "itgenoda288",
                                                    FormatSafe(
                                                        Helpers.Translations
                                                            .GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_conversion_to_some_type_par2"),
                                                        value, "GUID"),
                                                    naturalKey: naturalKey);
                                        }
                                        else
                                            guidValue = null;

                                        if (!guidValue.HasValue)
                                            return "null";

                                        // Version 4 writes the bare GUID, and other versions wrap
                                        // it as guid'…'. In both cases the default hyphenated
                                        // format is used.
                                        switch (SupportedEdmVersion)
                                        {
                                            case 4:
                                                return $"{guidValue.Value}";
                                            default:
                                                return $"guid'{guidValue.Value}'";
                                        }
                                }

                                break;
                        }

                        break;

                    case 5:
                        switch (dotnetDataType[3])
                        {
                            case '1':
                                switch (dotnetDataType)
                                {
                                    case "int16":
                                        var shortValue = DataUtility.ConvertToShort(owner, executionOptions, value);
                                        if (!shortValue.HasValue)
                                            return "null";

                                        var shortSingleValue = shortValue.Value;

                                        return shortSingleValue.ToString(CultureInfo.InvariantCulture);
                                }

                                break;
                            case '3':
                                switch (dotnetDataType)
                                {
                                    case "int32":
                                        var intValue = DataUtility.ConvertToInt32(owner, executionOptions, value);
                                        if (!intValue.HasValue)
                                            return "null";

                                        var intSingleValue = intValue.Value;

                                        return intSingleValue.ToString(CultureInfo.InvariantCulture);
                                }

                                break;
                            case '6':
                                switch (dotnetDataType)
                                {
                                    case "int64":
                                        var int64Value = DataUtility.ConvertToLong(owner, executionOptions, value);
                                        if (!int64Value.HasValue)
                                            return "null";

                                        var int64SingleValue = int64Value.Value;

                                        // The "L" suffix marks an Int64 literal, for example 42
                                        // becomes "42L". The other integer types carry no suffix.
                                        return int64SingleValue.ToString(CultureInfo.InvariantCulture) + "L";
                                }

                                break;
                            case 'a':
                                switch (dotnetDataType)
                                {
                                    case "float":
                                        // "float" shares the double path, so float text is parsed
                                        // and formatted as a double.
                                        return ConvertDoubleToEdmTypeValue(owner, executionOptions, value, naturalKey);
                                }

                                break;
                            case 't':
                                switch (dotnetDataType)
                                {
                                    case "sbyte":
                                        var unsignedValue = DataUtility.ConvertToString(owner, executionOptions, value);
                                        // As with "byte", empty text gives "null". Otherwise the
                                        // value is converted as an Int32 and then cast to sbyte.
                                        sbyte? sbyteValue = string.IsNullOrEmpty(unsignedValue) ? null : (sbyte?)DataUtility.ConvertToInt32(owner, executionOptions, value);
                                        if (!sbyteValue.HasValue)
                                            return "null";

                                        var sbyteSingleValue = sbyteValue.Value;

                                        return sbyteSingleValue.ToString(CultureInfo.InvariantCulture);
                                }

                                break;
                        }

                        break;

                    case 6:
                        switch (dotnetDataType[0])
                        {
                            case 'b':
                                switch (dotnetDataType)
                                {
                                    case "byte[]":
                                        var byteArrayValue = DataUtility.ConvertToByteArr(owner, executionOptions, value);
                                        if (byteArrayValue == null)
                                            return "null";

                                        // Binary values are sent as Base64 text inside single
                                        // quotes.
                                        return $"'{Encryption.ToBase64String(byteArrayValue)}'";
                                }

                                break;
                            case 'd':
                                switch (dotnetDataType)
                                {
                                    case "double":
                                        return ConvertDoubleToEdmTypeValue(owner, executionOptions, value, naturalKey);
                                }

                                break;
                            case 'o':
                                switch (dotnetDataType)
                                {
                                    case "object":
                                        // Object and timespan values are rejected under their own
                                        // message codes. This keeps them apart from unknown type
                                        // names, which get the generic code further down.
                                        throw new ValidationException(
                                            owner, executionOptions,
                                            "itgenoda289",
                                            FormatSafe(
                                                Helpers.Translations.GetTranslationOfKey(
                                                    owner,
                                                    executionOptions,
                                                    "fenladex_unsupported_data_type_par1"),
                                                dotnetDataType),
                                            naturalKey: naturalKey);
                                }

                                break;
                            case 's':
                                switch (dotnetDataType)
                                {
                                    case "string":
                                        // Case case for string operation from https://www.odata.org/getting-started/basic-tutorial/#queryData
                                        //
                                        string? stringValue = DataUtility.ConvertToString(owner, executionOptions, value);
                                        if (stringValue == null)
                                            return "null";

                                        // Padding applies only when the text is shorter than the
                                        // minimum length; longer text is never cut. For example,
                                        // "ab" with minimum length 4 and left padding becomes "
                                        // ab".
                                        if (minimumLength > stringValue.Length)
                                            switch (minimumLengthPadding)
                                            {
                                                case TextPadding.Left:
                                                    stringValue = stringValue.PadLeft(minimumLength);
                                                    break;
                                                case TextPadding.Right:
                                                    stringValue = stringValue.PadRight(minimumLength);
                                                    break;
                                                default:
                                                    // Reached only for a TextPadding value other than
                                                    // Left or Right. This is treated as a programming
                                                    // error, not a validation error.
                                                    throw new DraritixSystemException(owner, executionOptions, "itgenoda290", FormatSafe("Unknown text padding '{0}'.", minimumLengthPadding), naturalKey: naturalKey);
                                            }

                                        // Avoid escaping; avoid encoding; 'ipsum''s value' is valid in OData; 'ipsum%27%27s value' is not.
                                        //
                                        stringValue = stringValue.Replace("'", "''");

                                        return $"'{HttpHelper.UrlEncode(owner, executionOptions, stringValue, false)}'";
                                }

                                break;
                        }

                        break;

                    case 7:
                        switch (dotnetDataType[0])
                        {
                            case 'b':
                                switch (dotnetDataType)
                                {
                                    case "boolean":
                                        var booleanValue = DataUtility.ConvertToBoolean(owner, executionOptions, value);
                                        if (!booleanValue.HasValue)
                                            return "null";

                                        // HasValue was checked above, so the default passed here
                                        // is never used.
                                        if (booleanValue.GetValueOrDefault(false))
                                            return "true";
                                        return "false";
                                }

                                break;
                            case 'd':
                                switch (dotnetDataType)
                                {
                                    case "decimal":
                                        var decimalValue = DataUtility.ConvertToDecimal(owner, executionOptions, value);
                                        if (!decimalValue.HasValue)
                                            return "null";

                                        var decimalSingleValue = decimalValue.Value;

                                        // InvariantCulture keeps the separator as '.'; decimals
                                        // carry no type suffix here.
                                        return decimalSingleValue.ToString(CultureInfo.InvariantCulture);
                                }

                                break;
                        }

                        break;

                    case 8:
                        switch (dotnetDataType[0])
                        {
                            case 'd':
                                switch (dotnetDataType)
                                {
                                    case "datetime":
                                        var dateTimeValue = DataUtility.ConvertToDateTime(owner, executionOptions, value);
                                        if (!dateTimeValue.HasValue)
                                            return "null";

                                        switch (SupportedEdmVersion)
                                        {
                                            case 4:
                                                // The "s" format gives yyyy-MM-ddTHH:mm:ss, so
                                                // fractional seconds are dropped. "Z" is appended as
                                                // is, and no time zone conversion happens here.
                                                return $"{dateTimeValue.Value:s}Z";
                                            default:
                                                return $"datetime'{dateTimeValue.Value:s}'";
                                        }
                                }

                                break;
                            case 't':
                                switch (dotnetDataType)
                                {
                                    case "timespan":
                                        throw new ValidationException(
                                            owner, executionOptions,
                                            "itgenoda291",
                                            FormatSafe(
                                                Helpers.Translations.GetTranslationOfKey(
                                                    owner,
                                                    executionOptions,
                                                    "fenladex_unsupported_data_type_par1"),
                                                dotnetDataType),
                                            naturalKey: naturalKey);
                                }

                                break;
                        }

                        break;

                    case 14:
                        switch (dotnetDataType)
                        {
                            case "datetimeoffset":
                                // The value goes through the DateTime conversion, so the output
                                // looks like that of "datetime". Only the prefix used for versions
                                // other than 4 differs.
                                var dateTimeOffsetValue = DataUtility.ConvertToDateTime(owner, executionOptions, value);
                                if (!dateTimeOffsetValue.HasValue)
                                    return "null";

                                switch (SupportedEdmVersion)
                                {
                                    case 4:
                                        return $"{dateTimeOffsetValue.Value:s}Z";
                                    default:
                                        return $"datetimeoffset'{dateTimeOffsetValue.Value:s}'";
                                }
                        }

                        break;
                }
            }

            // Reached when dotnetDataType is null or no case returned. Any type name that is not
            // listed ends here.
            throw new ValidationException(
                owner, executionOptions,
                "itgenoda292",
                FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_unsupported_data_type_par1"),
                    dotnetDataType),
                naturalKey: naturalKey);
        }
        catch (Exception e)
        {
            // Give informational data back.
            //
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-dotnet-data-type", dotnetDataType, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-minimum-length", minimumLength, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-text-padding", minimumLengthPadding, false);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-natural-key", naturalKey, false);
            // Only serializable values are attached to the exception data; other values are left
            // out.
            if (value != null && value.GetType().IsSerializable())
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-convert-value-to-edm-value", value, false);
            }

            // A bare throw keeps the original stack trace after the context has been attached.
            throw;
        }
    }

    /// <summary>
    /// Converts a .NET value to a valid EDM floating point value.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="value">The .NET value to be converted to the EDM value.</param>
    /// <param name="naturalKey">The natural key to mention in exception messages; might be null.</param>
    private static string ConvertDoubleToEdmTypeValue(GlobalState owner, ExecutionOptions executionOptions, object? value, string? naturalKey)
    {
        var stringValueAsDouble = DataUtility.ConvertToString(owner, executionOptions, value);
        double? doubleValue;
        if (!string.IsNullOrEmpty(stringValueAsDouble))
        {
            if (double.TryParse(stringValueAsDouble, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var doubleResult))
                doubleValue = doubleResult;
            else
                throw new ValidationException(
                    owner, executionOptions,
                    "itgenoda287",
                    FormatSafe(
                        Helpers.Translations
                            .GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_conversion_to_some_type_par2"),
                        value, "float"),
                    naturalKey: naturalKey);
        }
        else
            doubleValue = null;

        if (!doubleValue.HasValue)
            return "null";

        var doubleSingleValue = doubleValue.Value;

        // InvariantCulture always gives '.' as the decimal separator, for example 1.5 becomes
        // "1.5", whatever the thread culture is.
        return doubleSingleValue.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Extracts the rows from json data.
    /// </summary>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="sqlExecutionStep">Step in execution; null only valid if for intermediate operation.</param>
    /// <param name="objectDefinition">The object definition.</param>
    /// <param name="queryObject">Objects retrieved before.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="rows">The rows.</param>
    /// <param name="basePath">The base path.</param>
    /// <param name="allFieldTypes">All field types.</param>
    /// <param name="dataToken">The data token.</param>
    /// <param name="fields">The fields.</param>
    /// <param name="additionalInfo">Retrieved metadata on response for result handling like paging or change detection.</param>
    /// <param name="partitionCode">The code of the client being queried inside the server; null if not used.</param>
    /// <param name="selectFields">The select fields.</param>
    /// <param name="url">The URL.</param>
    /// <param name="callSafeNameOverrule">Optional overrule of name of result set used for call safety; used to replace subquery name with original name.</param>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected long ExtractRowsFromJsonData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, List<NamedArray> rows, string basePath, List<JsonWalkInfo> allFieldTypes, JToken dataToken, JsonDatabaseColumnDefinitionCollection fields, AdditionalResultInformation additionalInfo, string partitionCode, HashSet<string?> selectFields, string? url, string? callSafeNameOverrule)
    {
        // Both branches add one per row produced.
        long rowNumberAssignedAtRetrieval = 0;
        try
        {
            // A value of 1 or less selects the sequential loop below.
            var maxParallelFillPseudoColumns = GetMaxParallelFillPseudoColumns(owner, executionOptions);

            if (maxParallelFillPseudoColumns > 1)
            {
                // List<T> is not thread-safe, so this lock guards both the shared rows list and
                // the counter. In the parallel branch, rows are added in completion order, not in
                // source order.
                var lockObject = new object();

                var parallelOptions = new ParallelOptions { MaxDegreeOfParallelism = maxParallelFillPseudoColumns };

                try
                {
                    // Rows are extracted lazily through SelectMany while the parallel loop
                    // enumerates them, so extraction and pseudo column filling overlap.
                    // FillInPseudoColumnsDuringProcess runs outside the lock and must not touch
                    // shared state.
                    ParallelUtility.ForEachWithAggregatedExceptions(
                        owner,
                        executionOptions,
                        dataToken.SelectMany(token => ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, callSafeNameOverrule)),
                        parallelOptions,
                        (resultRowWithToken, _, rowAdded) =>
                        {
                            // row: Actual row.
                            // token: Information on source to assist with fill in pseudo columns; for example used for SAP Successfactors.
                            //
                            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, resultRowWithToken.TokenInformation, resultRowWithToken.Row, fields, additionalInfo, selectFields, callSafeNameOverrule);

                            lock (lockObject)
                            {
                                rows.Add(resultRowWithToken.Row);
                                rowNumberAssignedAtRetrieval++;
                            }
                        },
                        false,
                        true,
                        false);
                }
                catch (AggregateException e)
                {
                    // Failures from parallel workers arrive as one AggregateException. They are
                    // reduced here before the base path is added to the exception data.
                    throw ErrorConstants.SimplifyAggregateException(owner, executionOptions, e);
                }
            }
            else
                foreach (var token in dataToken)
                {
                    // In this branch the rows of one token are fully filled and added before the
                    // next token is read, so source order is kept.
                    var rowWithTokens = ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, callSafeNameOverrule);

                    // Column information required to retrieve assoications with the help of the JToken.
                    //
                    foreach (var resultRowWithToken in rowWithTokens)
                    {
                        // row: Actual row.
                        // token: Information on source to assist with fill in pseudo columns; for example used for SAP Successfactors.
                        //
                        FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, resultRowWithToken.TokenInformation, resultRowWithToken.Row, fields, additionalInfo, selectFields, callSafeNameOverrule);

                        rows.Add(resultRowWithToken.Row);
                        rowNumberAssignedAtRetrieval++;
                    }
                }
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-extract-rows-from-data-base-path", basePath, false);
            throw;
        }

        return rowNumberAssignedAtRetrieval;
    }

    /// <summary>
    /// Extract the rows from arrays or objects.
    /// </summary>
    /// <param name="allFieldTypes">The object definition with column information.</param>
    /// <param name="token">The token with row data.</param>
    /// <param name="owner">The owning transaction.</param>
    /// <param name="executionOptions">Options during execution.</param>
    /// <param name="sqlExecutionStep">Step in execution; null only valid if for intermediate operation.</param>
    /// <param name="objectDefinition">The virtual object definition for columns.</param>
    /// <param name="queryObject">Objects retrieved before.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="basePath">The base path.</param>
    /// <param name="partitionCode">The code of the client being queried inside the server; null if not used.</param>
    /// <param name="url">The URL to retrieve; used for error reporting.</param>
    /// <param name="fullQualifiedNameOverrule">Full qualified name to use in stead of the object definition.</param>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected IEnumerable<(NamedArray Row, JToken TokenInformation)> ExtractRowFromJsonData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string basePath, List<JsonWalkInfo> allFieldTypes, JToken token, string partitionCode, string url, string fullQualifiedNameOverrule)
    {
        // This is an iterator, so nothing runs until the caller enumerates it. Only properties
        // whose value is an array produce rows; all other token types are passed over.
        foreach (var tokenChild in token)
        {
            if (tokenChild is JProperty property)
                switch (property.Value.Type)
                {
                    case JTokenType.None:
                        break;
                    case JTokenType.Object:
                        break;
                    case JTokenType.Array:

                        // The first array-level walk entry whose table name matches the object
                        // definition's own full name is used. When none matches, the array
                        // property yields no rows.
                        JsonWalkInfo? fieldTypeSourceForArrayLevel = allFieldTypes.Find(p => p.TypeOfJsonObject == JsonWalkInfo.JsonWalkObjectType.Array && p.TableLevelFullName == objectDefinition.GetFullQualifiedName());
                        if (fieldTypeSourceForArrayLevel != null)
                        {
                            // An explicit partition code wins over the one in the walk entry. The
                            // code counts as constant only when the walk entry defines one.
                            var partitionCodeToUse = partitionCode ?? fieldTypeSourceForArrayLevel.PartitionCode;
                            var partitionCodeIsConstant = !string.IsNullOrEmpty(fieldTypeSourceForArrayLevel.PartitionCode);

                            // Report non-empty result sets only as empty ones would not be helpful in any way - could be pagination terminator in JSON streaming.
                            //
                            if (property.Value.Any())
                            {
                                foreach (var child in property.Value)
                                {
                                    // Columns come from the query object's matching definitions
                                    // when present; otherwise only this object definition is used.
                                    var newRow = new NamedArray(queryObject?.MatchingTableObjectDefinitions ?? objectDefinition.Yield());

                                    // Wanted in result.
                                    //
                                    SetPartitionCodeInRowWhenAddedAsPseudoColumn(owner, executionOptions, fieldTypeSourceForArrayLevel, partitionCodeToUse, partitionCodeIsConstant, newRow);
                                    SetValueInRow(owner, executionOptions, parameters, newRow, fieldTypeSourceForArrayLevel);
                                    SetValuesForChildrenInJsonDataInRow(owner, executionOptions, parameters, string.Empty, allFieldTypes, fieldTypeSourceForArrayLevel, child, newRow, string.Empty);

                                    // The level path joins the base path, the array path, "[]" and
                                    // the signature path. For example, "root" with "/items" and an
                                    // empty signature path gives "root/items[]".
                                    DetermineAndSetValuesAtLevel(owner, executionOptions, sqlExecutionStep, parameters, partitionCodeToUse, newRow, child, allFieldTypes, basePath, $"{basePath}{fieldTypeSourceForArrayLevel.Path}[]{fieldTypeSourceForArrayLevel.JsonOperationSignature.Path}", queryObject, GetValueProcessors(), string.Empty);

                                    // Validation runs after all setters, so it checks the final
                                    // values in the row.
                                    ValidateBooleans(owner, executionOptions, sqlExecutionStep, fieldTypeSourceForArrayLevel, newRow);
                                    ValidateIntegers(owner, executionOptions, sqlExecutionStep, fieldTypeSourceForArrayLevel, newRow);

                                    // The source token is returned with each row so that pseudo
                                    // column filling can still read the original JSON.
                                    yield return (newRow, child);
                                }
                            }
                        }

                        break;
                    case JTokenType.Constructor:
                        break;
                    case JTokenType.Property:
                        break;
                    case JTokenType.Comment:
                        break;
                    case JTokenType.Integer:
                        break;
                    case JTokenType.Float:
                        break;
                    case JTokenType.String:
                        break;
                    case JTokenType.Boolean:
                        break;
                    case JTokenType.Null:
                        break;
                    case JTokenType.Undefined:
                        break;
                    case JTokenType.Date:
                        break;
                    case JTokenType.Raw:
                        break;
                    case JTokenType.Bytes:
                        break;
                    case JTokenType.Guid:
                        break;
                    case JTokenType.Uri:
                        break;
                    case JTokenType.TimeSpan:
                        break;
                }
        }
    }
}
