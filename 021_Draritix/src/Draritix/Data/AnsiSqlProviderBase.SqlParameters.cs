/*
 * Builds the bind parameters and literal SQL constants that the ANSI SQL provider uses for filter
 * conditions, and runs native scalar requests. GetFilterGroupSqlParameters walks a filter group
 * tree depth-first, handling nested groups before simple filters, and reaches IN sub-queries
 * through AddSubQueryParameters. Each bind variable is named by GetSqlParameterName. One counter,
 * passed by reference, is shared across the whole walk, so each placeholder number must advance in
 * the same order and by the same amount as the statement text that uses these parameters.
 * ExecuteNativeRequestScalarResult sends a request's SQL text through the passthrough methods and
 * stores either the scalar value or the affected-row count on the request.
 */
using System;
using Draritix.Basics;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using static Draritix.Basics.Helpers;
namespace Draritix.Data;
/// <summary>
/// Generic DBMS provider for ANSI SQL databases. Not to be used by end users.
/// </summary>
public abstract partial class AnsiSqlProviderBase
    : GenericConnectionDataProvider,
        IDdlProvider,
        IDataProvider,
        DrabeDexProvider,
        IBasicProviderInfo,
        IDmlProvider,
        IDdlLockProvider,
        IDdlStreamingProvider,
        ISlowStatementProbes
{
    #region IDataProvider

    #endregion

    /// <summary>
    /// Always false here; a derived provider can override it again.
    /// </summary>
    public override bool IsDataModelStatic => false;

    /// <summary>
    /// Turns a .NET value into SQL literal text for inlining. Any type not matched below, for
    /// example DateTime or double, returns false with a null output.
    /// </summary>
    protected virtual bool TryCastValueToSqlConstant(
        object value,
        out string sqlConstantExpression)
    {
        switch (value)
        {
            // A null value becomes the bare SQL keyword null, with no quotes.
            case null:
                sqlConstantExpression = "null";
                return true;
            case bool fieldValueBoolean:
                sqlConstantExpression = fieldValueBoolean ? "true" : "false";
                return true;
            // int, long and short are written by interpolation. Decimal below uses the invariant
            // culture, so its separator is always a dot: 12.5m gives 12.5 whatever the thread
            // culture.
            case int fieldValueInt:
                sqlConstantExpression = $"{fieldValueInt}";
                return true;
            case long fieldValueLong:
                sqlConstantExpression = $"{fieldValueLong}";
                return true;
            case short fieldValueShort:
                sqlConstantExpression = $"{fieldValueShort}";
                return true;
            case decimal fieldValueDecimal:
                sqlConstantExpression = fieldValueDecimal.ToString(CultureInfo.InvariantCulture);
                return true;
            // Embedded single quotes are doubled so the literal stays closed: it's becomes
            // 'it''s'. A string without quotes is only wrapped.
            case string fieldValueString:
                sqlConstantExpression =
                    !fieldValueString.Contains("'")
                        ? "'" + fieldValueString + "'"
                        : "'" + fieldValueString.Replace("'", "''") + "'";
                return true;
            // The Guid is written in its default hyphenated form inside single quotes.
            case Guid fieldValueGuid:
                sqlConstantExpression = $"'{fieldValueGuid}'";
                return true;
            default:
                {
                    sqlConstantExpression = null;
                    return false;
                }
        }
    }
    /// <summary>
    /// Parameter for unqualified names.
    /// </summary>
    protected string GetSqlParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn column,
        int parameterCounter,
        string? prefixBindVariable = null
    )
    {
        // Falls back to "field" when the column has no unqualified name, then delegates to the
        // string overload.
        string name = column.MostUnqualifiedName ?? "field";

        return GetSqlParameterName(owner, executionOptions, name, parameterCounter, prefixBindVariable);
    }

    /// <summary>
    /// Parameter for unqualified names.
    /// </summary>
    protected virtual string GetSqlParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        int parameterCounter,
        string? prefixBindVariable = null
    )
    {
        // Joins the SQL prefix, the bind prefix (PrefixBindVariableNormal unless one is passed),
        // the counter, an underscore and the name. For example, counter 3 and name amount end in
        // "3_amount". The counter keeps names unique even when two filters use the same column.
        string result =
            $"{SqlPrefixParameter}{prefixBindVariable ?? PrefixBindVariableNormal}{parameterCounter}_{name}";

        // The joined name goes through DataUtility.NormalizeParameterName, with the SQL parameter
        // prefix and "c" as arguments, before the length check. The limit therefore applies to the
        // normalized form.
        result =
            DataUtility.NormalizeParameterName(
                owner,
                executionOptions,
                result,
                null,
                SqlPrefixParameter,
                "c"
            );

        // Names longer than the platform's identifier limit are cut by CutOutWithEllipsis, given
        // maxLength and "_" as the ellipsis. Names at or below the limit are returned unchanged.
        int maxLength = GetSqlIdentifierMaximumLength(owner, executionOptions);
        string result2 =
            result.Length > maxLength
                ? result.CutOutWithEllipsis(maxLength, ellipsis: "_")
                : result;
        return result2;
    }

    /// <summary>
    /// Get the SQL bind variables in the filter group.
    /// </summary>
    /// <param name="owner">For safe cancellations.</param>
    /// <param name="executionOptions">For safe cancellations.</param>
    /// <param name="filterGroup">The filter group.</param>
    /// <param name="parameterCounter"></param>
    /// <returns>List with names.</returns>
    [return: NotNullIfNotNull("filterGroup")]
    public ParameterList? GetFilterGroupSqlParameters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        FilterGroup filterGroup,
        ref int parameterCounter
    )
    {
        // A null group yields null, as the NotNullIfNotNull attribute declares; the recursive loop
        // below skips such null results.
        if (filterGroup == null)
        {
            return null;
        }

        // The capacity is only a starting size. IN lists, BETWEEN and sub-queries add more than
        // one entry per filter, and skipped filters add none.
        ParameterList bindVariableNames =
            new(
                (filterGroup.FilterGroups?.Count ?? 0) + (filterGroup.SimpleFilters?.Count ?? 0)
            );

        // Nested groups are numbered before this group's own simple filters; reordering these
        // loops shifts every number handed out afterwards.
        if (filterGroup.FilterGroups != null)
        {
            foreach (FilterGroup subFilterGroup in filterGroup.FilterGroups)
            {
                ParameterList? subResult =
                    GetFilterGroupSqlParameters(
                        owner,
                        executionOptions,
                        subFilterGroup,
                        ref parameterCounter
                    );

                if (subResult != null)
                {
                    bindVariableNames.AddRange(owner, executionOptions, subResult);
                }
            }
        }

        if (filterGroup.SimpleFilters != null)
        {
            foreach (SimpleFilter simpleFilter in filterGroup.SimpleFilters)
            {
                // Raw SQL filters bind nothing and take no counter number.
                if (simpleFilter.CompareOperator == CompareOperator.Sql)
                {
                    continue;
                }

                //
                // Only one parameter value to cross for is null since we
                // don't have a target field to cross-compile literally to.
                //
                if (simpleFilter.Field == null)
                {
                    // Binds the filter's constant under the name "const" with the current number.
                    // Its data type is the constant's runtime type name, e.g. "Int32" for an int,
                    // or "object" when the constant is null. Processing then continues with the
                    // checks below.
                    string sqlBindVariableName =
                        GetSqlParameterName(
                            owner,
                            executionOptions,
                            "const",
                            parameterCounter,
                            null
                        );

                    parameterCounter++;

                    Parameter sqlParameter =
                        simpleFilter.Constant != null
                            ? new Parameter(
                                owner,
                                executionOptions,
                                sqlBindVariableName,
                                simpleFilter.Constant.GetType().Name,
                                simpleFilter.Constant,
                                false,
                                null
                            )
                            : new Parameter(
                                owner,
                                executionOptions,
                                sqlBindVariableName,
                                "object",
                                simpleFilter.Constant,
                                false,
                                null
                            );

                    bindVariableNames.Add(owner, executionOptions, sqlParameter);
                }

                // IS (NOT) NULL writes no placeholder for its value (GetFilterGroupSqlWhereClause): it binds none and
                // takes no counter number, so the numbers of the filters after it stay those of the statement.
                if (simpleFilter.CompareOperator == CompareOperator.IsNull)
                {
                    continue;
                }

                if (
                    (simpleFilter.CompareOperator == CompareOperator.In
                        || simpleFilter.CompareOperator == CompareOperator.NotIn)
                    && simpleFilter.SubQueryObject != null
                )
                {
                    // An IN or NOT IN against a sub-query binds the sub-query's own filter values,
                    // numbered from the shared counter, and nothing for the outer filter itself.
                    AddSubQueryParameters(
                        owner,
                        executionOptions,
                        simpleFilter.SubQueryObject,
                        bindVariableNames,
                        ref parameterCounter
                    );

                    continue;
                }

                // A column on the right-hand side binds no value but still consumes one number, so
                // later filters keep their positions.
                if (simpleFilter.Value is DatabaseColumn)
                {
                    // We don't have a field.
                    parameterCounter++;
                }
                else
                {
                    //
                    // Register a bind variable.
                    //
                    string columnName = simpleFilter.Field?.MostUnqualifiedName ?? "const";

                    string sqlBindVariableName =
                        GetSqlParameterName(
                            owner,
                            executionOptions,
                            columnName,
                            parameterCounter,
                            null
                        );

                    object? bindVariableValue;

                    // A null filter value is bound as null rather than skipped, so its placeholder
                    // still gets a parameter.
                    if (simpleFilter.Value == null)
                    {
                        bindVariableValue = null;
                    }
                    else if (
                        simpleFilter.CompareOperator == CompareOperator.In
                        || simpleFilter.CompareOperator == CompareOperator.NotIn
                    )
                    {
                        // Any IEnumerable passes this check, including a string, which would be
                        // taken character by character; anything else throws itgenase071.
                        if (
                            simpleFilter.Value is not System.Collections.IEnumerable fieldValueList
                        )
                        {
                            throw
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenase071",
                                    "The list of values to be matched can not be determined.",
                                    null
                                );
                        }
                        // Copied to an array so the list is enumerated once and its length can be
                        // tested.
                        object[] fieldValues = [.. fieldValueList.Cast<object>()];

                        // Lists of up to 1000 values get one bind variable each, named with the
                        // IN-list prefix and the field's full Name. Longer lists bind nothing
                        // here.
                        if (fieldValues.Length <= 1000)
                        {
                            string baseName =
                                simpleFilter.Field != null ? simpleFilter.Field.Name : "const";

                            foreach (object fieldValue in fieldValues)
                            {
                                string sqlBindVariableInListName =
                                    GetSqlParameterName(
                                        owner,
                                        executionOptions,
                                        baseName,
                                        parameterCounter,
                                        PrefixBindVariableInList
                                    );

                                object sqlBindVariableValueInList = fieldValue;

                                string? sqlBindVariableDataTypeInList =
                                    simpleFilter.Field?.DotnetDataType;

                                // A missing .NET data type throws itgenase032 only when
                                // LicenseUtility.IsCheckNeeded returns true for that code.
                                // Otherwise the value is bound with a null or empty type.
                                if (
                                    string.IsNullOrEmpty(sqlBindVariableDataTypeInList)
                                    && LicenseUtility.IsCheckNeeded(
                                        owner,
                                        executionOptions,
                                        "itgenase032"
                                    )
                                )
                                {
                                    throw
                                        new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenase032",
                                            "The field '" + simpleFilter.Field?.Name +
                                                "' has no .NET data type."
                                        );
                                }

                                bindVariableNames
                                .Add(
                                    owner,
                                    executionOptions,
                                    new Parameter(
                                        owner,
                                        executionOptions,
                                        sqlBindVariableInListName,
                                        sqlBindVariableDataTypeInList,
                                        sqlBindVariableValueInList,
                                        false,
                                        null
                                    )
                                );

                                // Each list element takes its own number, so three values starting
                                // at counter 5 use 5, 6 and 7.
                                parameterCounter++;
                            }
                        }

                        // The single-value parameter below is skipped for IN and NOT IN, so this
                        // null is never bound.
                        bindVariableValue = null;

                        // Last one will have more.
                        parameterCounter--;
                    }
                    else if (
                        simpleFilter.CompareOperator == CompareOperator.Contains
                        || simpleFilter.CompareOperator == CompareOperator.NotContains
                    )
                    {
                        // CONTAINS values go through the overridable LIKE escaping hook, which in
                        // this class returns the value unchanged.
                        bindVariableValue =
                            EscapeSqlFilterValueForLike(
                                owner,
                                executionOptions,
                                simpleFilter.Value);
                    }
                    else
                    {
                        bindVariableValue = simpleFilter.Value;
                    }

                    // Only non-list operators bind the single value. For them, a missing data type
                    // always throws itgenase035, and that includes a filter without a field.
                    if (
                        simpleFilter.CompareOperator != CompareOperator.In
                        && simpleFilter.CompareOperator != CompareOperator.NotIn
                    )
                    {
                        string? sqlBindVariableDataType = simpleFilter.Field?.DotnetDataType;

                        if (string.IsNullOrEmpty(sqlBindVariableDataType))
                        {
                            throw
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenase035",
                                    "The field '" + simpleFilter.Field?.Name + "' has no .NET data type."
                                );
                        }

                        bindVariableNames
                        .Add(
                            owner,
                            executionOptions,
                            new Parameter(
                                owner,
                                executionOptions,
                                sqlBindVariableName,
                                sqlBindVariableDataType,
                                bindVariableValue,
                                false,
                                null
                            )
                        );
                    }

                    // For IN and NOT IN this undoes the decrement above, so a list of n values
                    // advances the counter by exactly n. Starting at 5 with three values, it ends
                    // at 8; an empty list, or one over 1000, leaves it at 5.
                    parameterCounter++;

                    //
                    // SPAN needs TO as well.
                    //
                    if (
                        simpleFilter.CompareOperator == CompareOperator.Between
                        || simpleFilter.CompareOperator == CompareOperator.NotBetween
                    )
                    {
                        // The upper bound gets the next number and the field's full Name. A
                        // BETWEEN starting at counter 4 binds 4 for the lower bound and 5 for the
                        // upper, and ends at 6.
                        sqlBindVariableName =
                            GetSqlParameterName(
                                owner,
                                executionOptions,
                                simpleFilter.Field != null ? simpleFilter.Field.Name : "const",
                                parameterCounter,
                                null
                            );

                        // Only the upper bound is mapped for booleans. A bool, or a string that
                        // bool.TryParse accepts such as "True", becomes "Y" or "N"; other values
                        // are bound as they are.
                        bindVariableValue =
                            simpleFilter.Value2 == null
                                ? null
                                : simpleFilter.Value2 is string fieldValueString
                                && bool.TryParse(fieldValueString, out bool fieldValueBoolean)
                                    ? fieldValueBoolean ? "Y" : "N"
                                    : simpleFilter.Value2 is bool fieldValueBooleanDirect
                                        ? fieldValueBooleanDirect
                                            ? "Y"
                                            : "N"
                                        : simpleFilter.Value2;

                        string? sqlBindVariableDataType2 = simpleFilter.Field?.DotnetDataType;

                        // As with list values, a missing data type throws itgenase036 only when
                        // the license check is needed.
                        if (string.IsNullOrEmpty(sqlBindVariableDataType2) &&
                            LicenseUtility.IsCheckNeeded(
                                owner,
                                executionOptions,
                                "itgenase036"))
                        {
                            throw
                                new DraritixSystemException(
                                    owner,
                                    executionOptions,
                                    "itgenase036",
                                    "The field '" + simpleFilter.Field?.Name + "' has no .NET data type."
                                );
                        }

                        bindVariableNames
                        .Add(
                            owner,
                            executionOptions,
                            new Parameter(
                                owner,
                                executionOptions,
                                sqlBindVariableName,
                                sqlBindVariableDataType2,
                                bindVariableValue,
                                false,
                                null
                            )
                        );

                        parameterCounter++;
                    }
                }
            }
        }

        // Entries appear in numbering order, with nested groups and sub-queries ahead of the
        // filters that follow them.
        return bindVariableNames;
    }

    /// <summary>
    /// Escape a LIKE operator value.
    /// </summary>
    /// <param name="owner">Request originator.</param>
    /// <param name="executionOptions">For cancellation etc.</param>
    /// <param name="value">Value.</param>
    [return: NotNullIfNotNull("value")]
    protected virtual object? EscapeSqlFilterValueForLike(GlobalState owner, ExecutionOptions executionOptions, object? value)
    {
        // Returns the value untouched; a derived provider can override this to escape it.
        return value;
    }

    private void AddSubQueryParameters(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SubQueryObject subQueryObject,
            ParameterList bindVariableNames,
            ref int parameterCounter
        )
    {
        // A missing sub-query, or one without filter groups, adds nothing and leaves the counter
        // unchanged.
        if (subQueryObject == null || subQueryObject.FilterGroups == null)
        {
            return;
        }

        // Each sub-query group is numbered from the same counter as the outer filters, so its
        // placeholders continue the outer sequence instead of restarting.
        foreach (FilterGroup subFilterGroup in subQueryObject.FilterGroups)
        {
            ParameterList subParameters =
                GetFilterGroupSqlParameters(
                    owner,
                    executionOptions,
                    subFilterGroup,
                    ref parameterCounter
                );

            if (subParameters != null)
            {
                bindVariableNames.AddRange(owner, executionOptions, subParameters);
            }
        }
    }

    /// <summary>
    /// Executes an SQL statement and returns a scalar result.
    /// </summary>
    /// <returns>Scalar result.</returns>
    public override ActionResultStatus ExecuteNativeRequestScalarResult(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        NativePlatformScalarRequest nativePlatformRequest,
        string? fullQualifiedNameOverrule,
        ParameterList parameters,
        string? partitionCode,
        string? tableName
    )
    {
        // Holds the status from whichever passthrough call runs, or Error when the provider is not
        // open.
        ActionResultStatus alFinishedOrError;

        if (IsOpened)
        {
            string sqlCommand = nativePlatformRequest.PayloadText;
            ParameterList? sqlParameters = parameters;

            // Empty or null SQL text throws itgenape018 with a translated user message before
            // anything is sent.
            if (string.IsNullOrEmpty(sqlCommand))
            {
                throw
                    new DraritixSqlException(owner, executionOptions,
                        "itgenape018",
                        Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ape018_user_message"));
            }

            object? result;

            // SqlBasicsUtility.IsSelectStatement picks the path: queries go through
            // PassthroughSqlActionScalar and yield its value.
            if (SqlBasicsUtility.IsSelectStatement(sqlCommand))
            {
                (alFinishedOrError, result) =
                    PassthroughSqlActionScalar(
                owner, executionOptions,
                        sqlExecutionStep,
                        sqlCommand /* SQL */,
                        sqlParameters,
                        fullQualifiedNameOverrule /* Full qualified name overrule */
                    );
            }
            else
            {
                (alFinishedOrError, long recordsAffectedSynthetic) =
                    PassthroughSqlAction(
                        owner, executionOptions,
                        sqlExecutionStep,
                        sqlCommand /* SQL */,
                        sqlParameters,
                        fullQualifiedNameOverrule /* Full qualified name overrule */
                    );

                // Other statements yield the count from PassthroughSqlAction, boxed as a long, as
                // the scalar result.
                result = recordsAffectedSynthetic;
            }

            // The result is stored on the request whatever status the passthrough call returned.
            nativePlatformRequest.SetResult(owner, executionOptions, result);
        }
        else
        {
            // A closed provider does not throw. It logs itgenase427 at error level, returns Error
            // and never calls SetResult on the request.
            DraritixTrace.WriteLine(owner, executionOptions,
                            "Execute native scalar request not possible since provider not open.",
                "itgenase427",
                LoggingLevel.Error);

            alFinishedOrError = ActionResultStatus.Error;
        }

        return alFinishedOrError;
    }
}
