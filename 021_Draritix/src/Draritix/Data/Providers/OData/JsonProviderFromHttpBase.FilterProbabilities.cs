using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DateTime = System.DateTime;

namespace Draritix.Data.Providers.OData;

public abstract partial class JsonProviderFromHttpBase
: HttpBasedProvider, IJsonConsumingProvider
{
    /// <summary>
    /// Specialized implementation requiring just discrete value lookup for a value of a certain data type.
    /// </summary>
    private decimal? GetNumberDiscreteValues(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn fieldDefinition,
        object filterValue)
    {
        // Keys of probabilityByValueCache are column names, so a cached count applies whatever the
        // filter value is, and no type-based estimate is made for that column.
        const int DefaultCharCount = 128;
        const int DefaultGuidCount = 1000;

        // Floor for value-based estimates. For example, an int32 filter value of 7 is estimated at
        // 50 discrete values, while 10000 stays 10000.
        const decimal ManyCount = 50;
        // Floor for datetime columns. Past dates near now, and any future date (its difference is
        // negative), end up at this value.
        const decimal DateTimeSparsityCount = 1000;
        const decimal OneMillion = 1000000;

        // First use estimate by name.
        //
        if (probabilityByValueCache.TryGetValue(fieldDefinition.Name, out var nameDiscreteValuesCount))
        {
            // A cache hit skips the type switch entirely, so unsupported types such as "object"
            // never throw for cached names.
            return nameDiscreteValuesCount;
        }

        decimal? valueDiscreteValuesCount;
        decimal? valueSparsityCount;

        // The estimate has two parts: a count taken from the value, and an optional floor
        // (sparsity). The larger one wins after the switch.
        switch (fieldDefinition.DotnetDataType)
        {
            case "boolean":
                // A column that is not explicitly non-nullable gets null counted as a third value.
                valueDiscreteValuesCount = fieldDefinition.Nullable == false ? 2 : 3;
                valueSparsityCount = null;

                break;

            case "byte":
                // The byte value itself is used as the count. Byte 0 gives 0, which the floor of
                // 50 then replaces.
                valueDiscreteValuesCount = filterValue is byte byteValue ? byteValue : null;
                valueSparsityCount = ManyCount;

                break;

            case "byte[]":
                var bytes = filterValue as byte[];
                // Each byte counts 255 times. Four bytes give 1020. An empty array gives 0 and,
                // with no floor, 0 is returned.
                valueDiscreteValuesCount = bytes is not null ? bytes.Length * 255 : null;
                valueSparsityCount = null;

                break;

            case "char":
                if (filterValue is char charValue)
                {
                    valueDiscreteValuesCount = charValue > 256 ? charValue : DefaultCharCount;
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "datetime":
                if (filterValue is DateTime dateTimeValue)
                {
                    // A value later than now gives a negative difference, which the floor of 1000
                    // then replaces.
                    var dateTimeDiff = DateTime.UtcNow - dateTimeValue;

                    // Milliseconds are not checked, so a value that is exactly midnight to the
                    // second counts in days.
                    if (dateTimeValue.Second == 0 &&
                        dateTimeValue.Minute == 0 &&
                        dateTimeValue.Hour == 0)
                    {
                        // Use dates.
                        //
                        valueDiscreteValuesCount = (decimal)dateTimeDiff.TotalDays;
                    }
                    else
                    {
                        // A value 2 hours ago that is not exactly midnight gives 7200 seconds.
                        valueDiscreteValuesCount = (decimal)dateTimeDiff.TotalSeconds;
                    }
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = DateTimeSparsityCount;

                break;

            case "datetimeoffset":
                // No estimate for this type. Callers receive null and return no probability.
                valueDiscreteValuesCount = null;
                valueSparsityCount = null;

                break;

            case "decimal":

                if (filterValue is decimal decimalValue)
                {
                    valueDiscreteValuesCount = Math.Abs(decimalValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "double":
                if (filterValue is double doubleValue)
                {
                    // Casting to decimal throws OverflowException for NaN, infinity or a magnitude
                    // beyond the decimal range.
                    valueDiscreteValuesCount = (decimal)Math.Abs(doubleValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "float":
                if (filterValue is float floatValue)
                {
                    valueDiscreteValuesCount = (decimal)Math.Abs(floatValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "guid":
                if (filterValue is Guid guidValue)
                {
                    // Guid.Empty gets a much smaller count than any other guid.
                    valueDiscreteValuesCount = guidValue == Guid.Empty ? DefaultGuidCount : OneMillion;
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = null;

                break;

            case "int16":
                if (filterValue is short shortValue)
                {
                    // Use integer value.
                    //
                    valueDiscreteValuesCount = Math.Abs(shortValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "int32":
                if (filterValue is int intValue)
                {
                    // Use integer value.
                    //
                    valueDiscreteValuesCount = Math.Abs(intValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "int64":
                if (filterValue is long longValue)
                {
                    // Use integer value.
                    //
                    valueDiscreteValuesCount = Math.Abs(longValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "sbyte":
                if (filterValue is sbyte sbyteValue)
                {
                    // Use integer value.
                    //
                    valueDiscreteValuesCount = Math.Abs(sbyteValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "string":
                if (filterValue is string stringValue)
                {
                    // Any character above 256 switches to 65535 per character. "abc" gives 384,
                    // and "é" stays at 128. An empty string gives 0 and falls back to the floor of
                    // 50.
                    valueDiscreteValuesCount = stringValue.Any(i => i > 256)
                        ? 65535 * stringValue.Length
                        : DefaultCharCount * stringValue.Length;
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "timespan":
                valueDiscreteValuesCount = null;
                valueSparsityCount = null;

                break;

            case "uint16":
                if (filterValue is ushort ushortValue)
                {
                    // Use integer value.
                    //
                    valueDiscreteValuesCount = Math.Abs((int)ushortValue);
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "uint32":
                if (filterValue is uint uintValue)
                {
                    // Use integer value.
                    //
                    valueDiscreteValuesCount = uintValue;
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "uint64":
                if (filterValue is ulong ulongValue)
                {
                    // Use integer value.
                    //
                    valueDiscreteValuesCount = ulongValue;
                }
                else
                {
                    valueDiscreteValuesCount = null;
                }

                valueSparsityCount = ManyCount;

                break;

            case "object":
                // "object" columns have no usable value-based estimate unless the name is cached.
                throw new DraritixSystemException(owner, executionOptions, "itgenoda441",
                    $"Can not determine number of discrete values for value '{filterValue}'.");

            default:
                throw new DraritixSystemException(owner, executionOptions, "itgenoda442",
                    $"Can not determine number of discrete values for value '{filterValue}' of type '{fieldDefinition.DotnetDataType}'");
        }

        // The floor applies only when the type defines one. Without a floor, a null count stays
        // null and a count of 0 is returned as 0.
        if (valueSparsityCount != null &&
            (valueDiscreteValuesCount == null || valueSparsityCount > valueDiscreteValuesCount))
        {
            return valueSparsityCount;
        }
  
        return valueDiscreteValuesCount;
    }

    /// <summary>
    /// Specialized implementation requiring just discrete value lookup for equals operation.
    /// </summary>
    private decimal? GetProbabilityUsingEqualsOperator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn fieldDefinition,
        object filterValue,
        bool revertProbability)
    {
        // Also serves as probability 1 on the non-nullable null path below.
        const int DefaultMinimalDiscreteValuesCount = 1;

        // A column that cannot be null matches no row on "= null", and every row on "<> null".
        if (fieldDefinition.Nullable == false &&
            filterValue == null)
        {
            if (revertProbability)
            {
                // Nothing can be equal when it can't be null.
                //
                return DefaultMinimalDiscreteValuesCount;
            }

            // Nothing can be filtered on only rows that have 'null' set.
            //
            return 0;
        }

        var countDiscreteValue = GetNumberDiscreteValues(owner, executionOptions, fieldDefinition, filterValue);

        // A count below 1 (0 or negative) returns null rather than dividing by zero or producing a
        // probability above 1.
        if (countDiscreteValue == null ||
            countDiscreteValue< DefaultMinimalDiscreteValuesCount)
        {
            return null;
        }

        if (revertProbability)
        {
            // A count of 50 gives 0.98 for not-equal.
            return 1 - 1 / countDiscreteValue.Value;
        }

        // A count of 50 gives 0.02.
        return 1 / countDiscreteValue.Value;
    }

    /// <summary>
    /// Specialized implementation requiring just discrete value lookup for greater than operation.
    /// </summary>
    private decimal? GetProbabilityUsingGreaterThanOperator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn fieldDefinition,
        object filterValue)
    {
        // Assumes a range filter matches a quarter as often as equality on the same count.
        const int DefaultDivider = 4;

        if (fieldDefinition.Nullable == false &&
            filterValue == null)
        {
            return 0;
        }

        var countOfValues = GetNumberDiscreteValues(owner, executionOptions, fieldDefinition, filterValue);

        // A count below 4 returns null, so the result never exceeds 1/16.
        if (countOfValues == null ||
            countOfValues < DefaultDivider)
        {
            return null;
        }

        // A count of 50 gives 1 / (4 * 50) = 0.005.
        return 1 / (DefaultDivider * countOfValues.Value);
    }

    /// <summary>
    /// Specialized implementation requiring just discrete value lookup for greater or equal operation.
    /// </summary>
    private decimal? GetProbabilityUsingGreaterThanOrEqualOperator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn fieldDefinition,
        object filterValue)
    {
        // Inclusive and exclusive "greater" give the same estimate.
        return GetProbabilityUsingGreaterThanOperator(owner, executionOptions, fieldDefinition, filterValue);
    }

    /// <summary>
    /// Specialized implementation requiring just discrete value lookup for less than operation.
    /// </summary>
    private decimal? GetProbabilityUsingLessThanOperator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn fieldDefinition,
        object filterValue)
    {
        const int DefaultDivider = 1;

        if (fieldDefinition.Nullable == false &&
            filterValue == null)
        {
            return 0;
        }

        var overGreaterThanOrEqual = GetProbabilityUsingGreaterThanOrEqualOperator(
            owner, executionOptions, fieldDefinition, filterValue);

        // The complement of greater-or-equal. A count of 50 gives 1 - 0.005 = 0.995, and null
        // stays null.
        return overGreaterThanOrEqual != null ? DefaultDivider - overGreaterThanOrEqual : null;
    }

    /// <summary>
    /// Specialized implementation requiring just discrete value lookup for less than or equal operation.
    /// </summary>
    private decimal? GetProbabilityUsingLessThanOrEqualOperator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn fieldDefinition,
        object filterValue)
    {
        const int DefaultDivider = 1;

        if (fieldDefinition.Nullable == false &&
            filterValue == null)
        {
            return 0;
        }

        var overGreaterThan = GetProbabilityUsingGreaterThanOperator(
            owner, executionOptions, fieldDefinition, filterValue);

        // Because greater-or-equal equals greater, this gives the same result as less-than.
        return overGreaterThan != null ? DefaultDivider - overGreaterThan : null;
    }

    /// <summary>
    /// Indication whether the column holds string or character data.
    /// </summary>
    internal static bool IsStringOrCharColumn(DatabaseColumn databaseColumn)
    {
        // A null column gives false instead of throwing.
        return
            databaseColumn != null &&
            (databaseColumn.DotnetDataType == "string" ||
             databaseColumn.DotnetDataType == "char");
    }

    /// <summary>
    /// Specialized implementation requiring just discrete value lookup.
    /// </summary>
    protected void GetServerSideFiltersRecursive(
        GlobalState owner,
        ExecutionOptions executionOptions,
        FilterGroup filterGroup,
        JsonDatabaseColumnDefinitionCollection fields,
        string dataObject,
        Dictionary<string, List<SimpleFilter>> clientSideFilters)
    {
        DraritixTrace.WriteLine(owner, executionOptions,
            $"There are {filterGroup.FilterGroups.Count:N0} filter groups on the query.",
            "itgenoda700", LoggingLevel.Debug, sourceSystemName: Name, parameter1: filterGroup.FilterGroups.Count);

        DraritixTrace.WriteLine(owner, executionOptions,
            $"There are {filterGroup.SimpleFilters.Count:N0} filters on the query.",
            "itgenoda701", LoggingLevel.Debug, sourceSystemName: Name, parameter1: filterGroup.SimpleFilters.Count);

        // Nested groups are processed before this group's own filters, so their entries come first
        // in each per-field list.
        foreach (var subFilterGroup in filterGroup.FilterGroups)
        {
            GetServerSideFiltersRecursive(owner, executionOptions, subFilterGroup,
                fields, dataObject, clientSideFilters);
        }
    
        // Every simple filter with a field ends up in clientSideFilters. None is kept for the
        // server in this method.
        foreach (var filter in filterGroup.SimpleFilters)
        {
            // Server sets what filter field names are available as server side filters.
            //
            if (filter.Field != null)
            {
                // Check use of unknown filter names.
                //
                if (fields.Fields.FirstOrDefault(i => String.Equals(i.Name, filter.Field.Name, StringComparison.OrdinalIgnoreCase)) == null)
                { 
                    // When no hints are found, the tip part of the message is left out, including
                    // its leading space.
                    var hintsFilterColumns = GetHintsForColumn(owner, executionOptions, fields,
                        filter.Field.Name, 128);
                    
                    // Fancy way of space padding to place behind the column for the tip.
                    //
                    throw new ValidationException(owner, executionOptions, "itgenoda038",
                        StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                            filter.Field.Name, dataObject,
                            String.IsNullOrEmpty(hintsFilterColumns)
                                ? String.Empty
                                : " " + StringifyFormat.FormatSafe(
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"),
                                    hintsFilterColumns)));
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Skipping field '{filter.Field?.Name}' from object '{dataObject}' for server-side filtering, since it is not a server side filterable field.",
                    "itgenoda702", LoggingLevel.Debug, sourceSystemName: Name);

                // Only reached for columns known to the object.
                RegisterClientSideFilter(owner, executionOptions, clientSideFilters, filter);

            }
        }
    }

    /// <summary>
    /// Adds a new filter for after-retrieval filoring.
    /// </summary>
    protected static void RegisterClientSideFilter(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Dictionary<string, List<SimpleFilter>> clientSideFilters,
        SimpleFilter filter)
    {
        // Server sets what filter field names are available as server side filters.
        //
        if (filter.Field != null)
        {
            // The list key is the field name as written in the filter. Whether differently cased
            // names share a list depends on the dictionary's comparer.
            if (!clientSideFilters.TryGetValue(filter.Field.Name, out var values))
            {
                // Most fields carry a single filter, hence capacity 1.
                values = new List<SimpleFilter>(1);

                clientSideFilters.AddSafe(owner, executionOptions, filter.Field.Name, values);
            }

            // The same filter registered twice is stored twice, in call order.
            values.Add(filter);
            return;
        }

        // Should not be reachable.
        //
        throw new ValidationException(owner, executionOptions, "itgenoda299",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda299_user_message"));
    }

    /// <summary>
    /// The IJsonConsumingProvider members below forward to same-named class members. Being
    /// explicit, they are visible only through the interface.
    /// </summary>
    bool IJsonConsumingProvider.UseNewJsonPathSyntax
        => UseNewJsonPathSyntax;

    DateTime? IJsonConsumingProvider.ConvertUnixEpochToDateTime(
        GlobalState executionContext,
        ExecutionOptions executionOptions,
        long? secondsSince01011970)
    {
        return ConvertUnixEpochToDateTime(
            executionContext,
            executionOptions, 
            secondsSince01011970);
    }

    DateTime? IJsonConsumingProvider.ConvertUnixEpochMilliToDateTime(
        GlobalState executionContext,
        ExecutionOptions executionOptions, 
        long? milliSecondsSince01011970)
    {
        return ConvertUnixEpochMilliToDateTime(
            executionContext,
            executionOptions, 
            milliSecondsSince01011970);
    }

    /// <summary>
    /// The moment, in UTC, a number of seconds after 1 January 1970 UTC; null for null.
    /// </summary>
    protected virtual DateTime? ConvertUnixEpochToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? secondsSince01011970)
        => secondsSince01011970 == null ? null : DateTime.UnixEpoch.AddSeconds(secondsSince01011970.Value);

    /// <summary>
    /// The moment, in UTC, a number of milliseconds after 1 January 1970 UTC; null for null.
    /// </summary>
    protected virtual DateTime? ConvertUnixEpochMilliToDateTime(GlobalState owner, ExecutionOptions executionOptions, long? milliSecondsSince01011970)
        => milliSecondsSince01011970 == null ? null : DateTime.UnixEpoch.AddMilliseconds(milliSecondsSince01011970.Value);

    bool IJsonConsumingProvider.CanCleanFieldValueProviderSpecific(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        ObjectDefinition objectDefinition,
        string fieldName)
    {
        return CanCleanFieldValueProviderSpecific(owner, executionOptions, step, objectDefinition,
            fieldName);
    }

    object? IJsonConsumingProvider.CleanFieldValue(
        GlobalState executionContext,
        ExecutionOptions executionOptions,
        JsonWalkInfo fieldType,
        object? value)
    {
        return CleanFieldValue(executionContext, executionOptions, fieldType, value);
    }

    object? IJsonConsumingProvider.CleanFieldValueProviderSpecific(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        JsonWalkInfo fieldType,
        object? value,
        ObjectDefinition objectDefinition,
        string fieldName)
    {
        return CleanFieldValueProviderSpecific(
            owner,
            executionOptions,
            step,
            fieldType,
            value,
            objectDefinition,
            fieldName);
    }

    void IJsonConsumingProvider.CheckFieldValue(
        GlobalState executionContext,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        JsonWalkInfo fieldType,
        object? value,
        ObjectDefinition objectDefinition)
    {
        CheckFieldValue(
            executionContext,
            executionOptions,
            sqlExecutionStep,
            fieldType,
            value,
            objectDefinition);
    }

    /// <summary>
    /// There are two overloads: this one for Newtonsoft JToken input, the next for System.Text.Json
    /// JsonNode input.
    /// </summary>
    object? IJsonConsumingProvider.ExtractAndConvertField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject _queryObject,
        ParameterList currentSubQueryParameters,
        JsonWalkInfo fieldType,
        JToken token,
        string fieldValueJsonPath,
        bool valueAsArrayCheckFailed,
        string fieldArrayPath)
    {
        return ExtractAndConvertField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            _queryObject,
            currentSubQueryParameters,
            fieldType,
            token,
            fieldValueJsonPath,
            valueAsArrayCheckFailed,
            fieldArrayPath);
    }

    object? IJsonConsumingProvider.ExtractAndConvertField(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject _queryObject,
        ParameterList currentSubQueryParameters,
        JsonWalkInfo fieldType,
        System.Text.Json.Nodes.JsonNode node,
        string fieldValueJsonPath,
        bool valueAsArrayCheckFailed,
        string fieldArrayPath)
    {
        return ExtractAndConvertField(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            _queryObject,
            currentSubQueryParameters,
            fieldType,
            node,
            fieldValueJsonPath,
            valueAsArrayCheckFailed,
            fieldArrayPath);
    }

    bool IJsonConsumingProvider.IsJsonPathIgnoredForFields(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ObjectDefinition objectDefinition,
        string callSafeNameOverrule,
        string fieldValueJsonPath)
    {
        return IsJsonPathIgnoredForFields(owner, executionOptions, sqlExecutionStep,
            objectDefinition, callSafeNameOverrule, fieldValueJsonPath);
    }

    /// <summary>
    /// Effective number of calls remaining in a partition query.
    /// </summary>
    private int GetMinimumNumberPartitionApiCallsRemainingHardLimit(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        // The context parameters of these accessors are ignored. Every call, whatever its step,
        // reads and writes the same provider-wide value.
        return MinimumNumberPartitionApiCallsRemainingHardLimit;
    }

    /// <summary>
    /// Effective number of calls remaining in a partition query.
    /// </summary>
    private void SetMinimumNumberPartitionApiCallsRemainingHardLimit(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, int value)
    {
        MinimumNumberPartitionApiCallsRemainingHardLimit = value;
    }

    /// <summary>
    /// Effective whether to add mandatory filters.
    /// </summary>
    private bool GetDefaultAddMandatoryFilters(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return DefaultAddMandatoryFilters;
    }

    /// <summary>
    /// Effective whether to check mandatory filters.
    /// </summary>
    private bool GetCheckMandatoryFilters(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return CheckMandatoryFilters;
    }

    /// <summary>
    /// Effective whether to check mandatory filters.
    /// </summary>
    private void SetCheckMandatoryFilters(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, bool value)
    {
        CheckMandatoryFilters = value;
    }

    /// <summary>
    /// URI for API resources.
    /// </summary>
    /// <value>
    /// URI for API.
    /// </value>
    private string GetApiBaseUrl(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return ApiBaseUrl;
    }

    /// <summary>
    /// URI for API resources.
    /// </summary>
    /// <value>
    /// URI for API.
    /// </value>
    private void ApplyApiBaseUrl(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, string value)
    {
        // The value goes through SetApiBaseUrl rather than a direct assignment.
        SetApiBaseUrl(owner, executionOptions, value);
    }

    /// <summary>
    /// Effective maximum age of the cache in seconds.
    /// </summary>
    /// <value>
    /// Optional maximum number of seconds the result is allowed to reside in the cache.
    /// </value>
    private int? GetMetadataCacheMaxAgeSec(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        // The value is stored on the base class, so both classes see the same setting.
        return base.MetadataCacheMaxAgeSec;
    }

    /// <summary>
    /// Effective maximum age of the cache in seconds.
    /// </summary>
    /// <value>
    /// Optional maximum number of seconds the result is allowed to reside in the cache.
    /// </value>
    private void SetMetadataCacheMaxAgeSec(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, int? value)
    {
        base.MetadataCacheMaxAgeSec = value;
    }

    /// <summary>
    /// Effective whether to use batch insert joins.
    /// </summary>
    private bool GetDefaultUseBatchInsert(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return DefaultUseBatchInsert;
    }

    /// <summary>
    /// Effective whether to use batch insert joins.
    /// </summary>
    private bool GetUseBatchInsert(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return UseBatchInsert;
    }

    /// <summary>
    /// Effective whether to use batch insert joins.
    /// </summary>
    private void SetUseBatchInsert(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, bool value)
    {
        UseBatchInsert = value;
    }

    /// <summary>
    /// Effective values count per request on join sets.
    /// </summary>
    private int GetValuesCountPerRequestOnJoinSet(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return ValuesCountPerRequestOnJoinSet;
    }

    /// <summary>
    /// Effective values count per request on join sets.
    /// </summary>
    private void SetValuesCountPerRequestOnJoinSet(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, int value)
    {
        ValuesCountPerRequestOnJoinSet = value;
    }

    /// <summary>
    /// Effective maximum number of OData filters per query.
    /// </summary>
    /// <value>
    /// Maximum number of supported filters, or null for unknown.
    /// </value>
    private int ResolveDefaultMaxCountODataFilters(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        // Returns the default, not the currently configured MaxCountODataFilters.
        return GetDefaultMaxCountODataFilters();
    }

    /// <summary>
    /// Effective maximum number of OData filters per query.
    /// </summary>
    /// <value>
    /// Maximum number of supported filters, or null for unknown.
    /// </value>
    private int GetMaxCountODataFilters(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return MaxCountODataFilters;
    }

    /// <summary>
    /// Effective maximum number of OData filters per query.
    /// </summary>
    /// <value>
    /// Maximum number of supported filters, or null for unknown.
    /// </value>
    private void SetMaxCountODataFilters(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, int value)
    {
        MaxCountODataFilters = value;
    }

    /// <summary>
    /// Effective ability to support the filter IN operator in SQL for OData queries.
    /// </summary>
    private bool ResolveDefaultSupportsFilterInOperator(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        // Returns the default, not the currently configured SupportsFilterInOperator.
        return GetDefaultSupportsFilterInOperator();
    }

    /// <summary>
    /// Effective ability to support the filter IN operator in SQL for OData queries.
    /// </summary>
    private bool GetSupportsFilterInOperator(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return SupportsFilterInOperator;
    }

    /// <summary>
    /// Effective ability to support the filter IN operator in SQL for OData queries.
    /// </summary>
    private void SetSupportsFilterInOperator(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, bool value)
    {
        SupportsFilterInOperator = value;
    }

    /// <summary>
    /// Effective maximum number of OData filters per query.
    /// </summary>
    /// <value>
    /// Maximum number of supported filters, or null for unknown.
    /// </value>
    private int ResolveDefaultMaxRewriteInCount(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        // Returns the default, not the currently configured MaxRewriteInCount.
        return GetDefaultMaxRewriteInCount();
    }

    /// <summary>
    /// Effective maximum number of OData filters per query.
    /// </summary>
    /// <value>
    /// Maximum number of supported filters, or null for unknown.
    /// </value>
    private int GetMaxRewriteInCount(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep)
    {
        return MaxRewriteInCount;
    }

    /// <summary>
    /// Effective maximum number of OData filters per query.
    /// </summary>
    /// <value>
    /// Maximum number of supported filters, or null for unknown.
    /// </value>
    private void SetMaxRewriteInCount(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? _sqlExecutionStep, int value)
    {
        MaxRewriteInCount = value;
    }

    /// <summary>
    /// Retrieves live system columns.
    /// </summary>
    [DebuggerHidden]
    private IEnumerable<ISparseArray> EnumerateSystemColumns(GlobalState owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep)
    {
        // DebuggerHidden keeps the debugger from stepping into this pass-through.
        return base.GetSystemColumnsLive(owner, executionOptions, sqlExecutionStep);
    }
}
