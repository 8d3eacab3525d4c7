/*
 * Builds the text of a SQL WHERE condition from a tree of filter groups, together with helpers
 * that write literal constants and parameter names. GetFilterGroupSqlWhereClause writes a group's
 * simple filters in list order, then recurses into its subgroups. It wraps each group in "( ... )"
 * and joins items with each item's own AND or OR. Three ref values run through every call,
 * including recursion and subqueries. parameterCounter numbers the parameter names so they stay
 * distinct, numberOfItemsInGroups counts the written conditions, and needsWhere makes the first
 * group that writes a prefix write WHERE instead. Right-hand values become names from
 * GetSqlParameterName, except IN lists longer than 1000 items, which are written inline by
 * TryCastValueToSqlConstant.
 */
using Draritix.Basics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Draritix.Data;

/// <summary>
/// Data provider for platforms which have an ANSI SQL interface.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider
{
    /// <summary>
    /// Get the SQL where clause for a filter group.
    /// </summary>
    public string GetFilterGroupSqlWhereClause(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        FilterGroup filterGroup,
        QueryObject parentQueryObject,
        bool allowStandardize,
        ref int parameterCounter,
        ref int numberOfItemsInGroups,
        ref bool needsWhere,
        bool suppressLogicalOperator = false)
    {
        // A null group, or one with neither simple filters nor subgroups, returns null rather than
        // an empty string, and the ref values are left untouched. Otherwise the result is one
        // parenthesised condition, optionally preceded by WHERE, AND or OR, that the caller
        // appends to SQL text it has already built.
        if (filterGroup == null || ((filterGroup.SimpleFilters?.Count ?? 0) == 0 && (filterGroup.FilterGroups?.Count ?? 0) == 0))
        {
            return null;
        }

        // The initial capacity is a guess of 64 characters plus 64 per simple filter; for example,
        // three filters give 256. Subgroups and long IN lists simply make the builder grow.
        StringBuilder
            result =
                new(
                    64 +
                    (filterGroup.SimpleFilters?.Count ?? 0) *
                    64);

        // When the prefix is suppressed, the group writes no connector at all and needsWhere keeps
        // its value. The recursive call below passes true for a subgroup that is the first item of
        // its parent, whose connector would otherwise sit directly after the parent's "( ".
        if (!suppressLogicalOperator)
        {
            // needsWhere is shared by ref across the whole tree. The first group that writes a
            // prefix writes WHERE in place of its own operator and clears the flag, so every later
            // group writes AND or OR.
            if (needsWhere)
            {
                result.Append(SQL_KEYWORD_WHERE);
                result.Append(" ");

                needsWhere = false;
            }
            else
            {
                // The group's own LogicalOperator joins it to whatever text precedes it. Any value
                // other than And or Or throws rather than writing an empty connector.
                switch (filterGroup.LogicalOperator)
                {
                    case LogicalOperator.And:
                        result.Append(" ");
                        result.Append(SQL_KEYWORD_AND);
                        result.Append(" ");
                        break;
                    case LogicalOperator.Or:
                        result.Append(" ");
                        result.Append(SQL_KEYWORD_OR);
                        result.Append(" ");
                        break;
                    default:
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenase024",
                            $"Unsupported logical operator {filterGroup.LogicalOperator}."
                        );
                }
            }
        }

        // first records whether anything has been written inside these parentheses yet. The
        // simple-filter loop and the subgroup loop share it, so a group's first subgroup goes
        // without a connector only when the group has no simple filters.
        result.Append("( ");
        bool first = true;

        if (filterGroup.SimpleFilters != null)
        {
            // Each simple filter becomes one condition and adds exactly one to
            // numberOfItemsInGroups, either inside its compare branch or in the shared tail below.
            foreach (SimpleFilter simpleFilter in filterGroup.SimpleFilters)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    // Each filter after the first is joined by its own LogicalOperator. The first
                    // filter's operator is ignored because nothing precedes it inside the
                    // parentheses.
                    switch (simpleFilter.LogicalOperator)
                    {
                        case LogicalOperator.And:
                            result.Append(" ");
                            result.Append(SQL_KEYWORD_AND);
                            result.Append(" ");
                            break;
                        case LogicalOperator.Or:
                            result.Append(" ");
                            result.Append(SQL_KEYWORD_OR);
                            result.Append(" ");
                            break;
                        default:
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenase025",
                                $"Unsupported logical operator {filterGroup.LogicalOperator}."
                            );
                    }
                }

                // An empty NOT IN cuts the condition back to here.
                int oldSqlClauseLength = result.Length;

                // Every compare branch sets performStandardOperator. True means the branch wrote
                // only an operator token, so the shared tail must append the right-hand value and
                // count the filter. False means the branch wrote the whole condition and counted
                // it itself.
                bool performStandardOperator;
                string sqlParameterName;

                // Contains is left out here because its field is written inside the contains( ...
                // ) call instead of before an operator.
                if (simpleFilter.CompareOperator != CompareOperator.Contains)
                {
                    // With a field, the left side is its escaped identifier. Without one, the left
                    // side is itself a parameter labelled "const" and uses up a counter value. For
                    // example, counter 4 gives the left parameter 4 and the right value 5, leaving
                    // the counter at 6.
                    if (simpleFilter.Field != null)
                    {
                        sqlParameterName = GetEscapedIdentifier(
                            owner, executionOptions, sqlExecutionStep, simpleFilter.Field.Name, allowStandardize);
                    }
                    else
                    {
                        sqlParameterName = GetSqlParameterName(
                            owner, executionOptions, "const", parameterCounter);

                        parameterCounter++;
                    }

                    // The left side gets the same LOWER or UPPER wrapping that the right side gets
                    // later, so both sides of a case-insensitive comparison are folded the same
                    // way.
                    switch (simpleFilter.EquationOperation)
                    {
                        case EquationOperation.Reference:
                            result.Append(sqlParameterName);
                            break;
                        case EquationOperation.ToLowerCompare:
                            result.Append(SQL_KEYWORD_LOWER);
                            result.Append("(");
                            result.Append(sqlParameterName);
                            result.Append(")");
                            break;
                        case EquationOperation.ToUpperCompare:
                            result.Append(SQL_KEYWORD_UPPER);
                            result.Append("(");
                            result.Append(sqlParameterName);
                            result.Append(")");
                            break;
                        default:
                            DraritixSystemException bStr =
                                new(owner, executionOptions, "itgenase055",
                                    $"Unknown equation operation '{simpleFilter.EquationOperation}'.");
                            AddProviderPropertiesToException(
                                owner, executionOptions, sqlExecutionStep, bStr);

                            throw bStr;
                    }

                    // The space separates the left operand from the operator token that the
                    // compare switch below writes.
                    result.Append(' ');
                }

                // Case-insensitive comparison requires Value and Value2 to be strings or null (In
                // and NotIn also accept a list of strings as Value), while Reference accepts any
                // value. As a result, a DatabaseColumn on the right
                // can only be compared with Reference.
                switch (simpleFilter.EquationOperation)
                {
                    // Reference accepts any value, including a DatabaseColumn, which the shared
                    // tail writes as a column identifier.
                    case EquationOperation.Reference:

                        break;
                    case EquationOperation.ToLowerCompare:
                    case EquationOperation.ToUpperCompare:
                        // Worked cases: ToLowerCompare with Value 5 throws itgenase056. In with
                        // Value new[] { "a", null } passes, because each element is null or a
                        // string. In with a list that holds an int element throws.
                        if (simpleFilter.Value != null && !(simpleFilter.Value is string) &&
                            !((simpleFilter.CompareOperator == CompareOperator.In || simpleFilter.CompareOperator == CompareOperator.NotIn) &&
                              simpleFilter.Value is IEnumerable inValues && inValues.Cast<object>().All(v => v is null or string)))
                        {
                            DraritixSystemException bStr =
                                new(owner, executionOptions, "itgenase056",
                                    $"The equation operation '{simpleFilter.EquationOperation}' has an invalid type for value 1 ({simpleFilter.Value}).");
                            AddProviderPropertiesToException(
                                owner, executionOptions, sqlExecutionStep, bStr);

                            throw bStr;
                        }

                        // Value2 is only checked for its type here. The Between bounds below are
                        // written as parameter names, so no text for Value2 is produced in this
                        // method.
                        if (simpleFilter.Value2 != null && !(simpleFilter.Value2 is string))
                        {
                            DraritixSystemException bStr =
                                new(owner, executionOptions, "itgenase057",
                                    StringifyFormat.FormatSafe(
                                        "The equation operation '{0}' has an invalid type for value 2 ({1}).",
                                        simpleFilter.EquationOperation, simpleFilter.Value2));
                            AddProviderPropertiesToException(
                                owner, executionOptions, sqlExecutionStep, bStr);

                            throw bStr;
                        }

                        break;
                    default:
                        // For Contains, which skipped the left-side switch above, this is the
                        // first place an unknown equation operation is rejected. For the other
                        // operators, that switch has already thrown.
                        DraritixSystemException bStrdt =
                            new(owner, executionOptions, "itgenase058",
                                StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                        AddProviderPropertiesToException(
                            owner, executionOptions, sqlExecutionStep, bStrdt);
                        throw bStrdt;
                }

                switch (simpleFilter.CompareOperator)
                {
                    // Equals and the other plain comparison operators write only their token; the
                    // shared tail after the switch adds the value.
                    case CompareOperator.Equals:
                        result.Append('=');
                        performStandardOperator = true;
                        break;
                    case CompareOperator.Like:
                        // LIKE needs a non-null string pattern. Null throws itgenase357 and any
                        // other type throws itgenase059, so a DatabaseColumn value is rejected
                        // here even though the shared tail could write it.
                        if (simpleFilter.Value == null)
                        {
                            DraritixSystemException bStr =
                                new(owner, executionOptions, "itgenase357",
                                    "String expected in like operator while no value was supplied.");
                            AddProviderPropertiesToException(
                                owner, executionOptions, sqlExecutionStep, bStr);
                            throw bStr;
                        }

                        if (simpleFilter.Value is not string)
                        {
                            DraritixSystemException bStr =
                                new(owner, executionOptions, "itgenase059",
                                    StringifyFormat.FormatSafe(
                                        "String expected in like operator while {0} was supplied.",
                                        simpleFilter.Value.GetType().Name));
                            AddProviderPropertiesToException(
                                owner, executionOptions, sqlExecutionStep, bStr);
                            throw bStr;
                        }

                        result.Append("like");
                        performStandardOperator = true;
                        break;
                    case CompareOperator.NotLike:
                        // NOT LIKE applies the same two checks as LIKE, with its own error codes.
                        if (simpleFilter.Value == null)
                        {
                            DraritixSystemException bStr =
                                new(owner, executionOptions, "itgenase358",
                                    "String expected in like operator while no value was supplied.");
                            AddProviderPropertiesToException(
                                owner, executionOptions, sqlExecutionStep, bStr);
                            throw bStr;
                        }

                        if (simpleFilter.Value is not string)
                        {
                            DraritixSystemException bStr =
                                new(owner, executionOptions, "itgenase060",
                                    StringifyFormat.FormatSafe(
                                        "String expected in not like operator while {0} was supplied.",
                                        simpleFilter.Value.GetType().Name));
                            AddProviderPropertiesToException(
                                owner, executionOptions, sqlExecutionStep, bStr);
                            throw bStr;
                        }

                        result.Append("not like");
                        performStandardOperator = true;
                        break;
                    case CompareOperator.Greater:
                        result.Append('>');
                        performStandardOperator = true;
                        break;
                    case CompareOperator.Less:
                        result.Append('<');
                        performStandardOperator = true;
                        break;
                    case CompareOperator.GreaterOrEqual:
                        result.Append(">=");
                        performStandardOperator = true;
                        break;
                    case CompareOperator.LessOrEqual:
                        result.Append("<=");
                        performStandardOperator = true;
                        break;
                    case CompareOperator.NotEquals:
                        // Not-equal is written with the "!=" token.
                        result.Append("!=");
                        performStandardOperator = true;
                        break;
                    case CompareOperator.Contains:
                        string sqlParameterName1;

                        // Contains repeats the left-side choice here: the escaped field
                        // identifier, or a "const" parameter that uses up a counter value.
                        if (simpleFilter.Field != null)
                        {
                            sqlParameterName1 = GetEscapedIdentifier(
                                owner, executionOptions, sqlExecutionStep, simpleFilter.Field.Name, allowStandardize);
                        }
                        else
                        {
                            sqlParameterName1 = GetSqlParameterName(
                                owner, executionOptions, "const", parameterCounter);

                            parameterCounter++;
                        }

                        // The condition takes the form contains(left, right) > 0. When the
                        // comparison is case-insensitive, both arguments get the same LOWER or
                        // UPPER wrapping.
                        result.Append("contains(");

                        switch (simpleFilter.EquationOperation)
                        {
                            case EquationOperation.Reference:
                                result.Append(sqlParameterName1);
                                break;
                            case EquationOperation.ToLowerCompare:
                                result.Append(SQL_KEYWORD_LOWER);
                                result.Append("(");
                                result.Append(sqlParameterName1);
                                result.Append(")");
                                break;
                            case EquationOperation.ToUpperCompare:
                                result.Append(SQL_KEYWORD_UPPER);
                                result.Append("(");
                                result.Append(sqlParameterName1);
                                result.Append(")");
                                break;
                            default:
                                DraritixSystemException zStr =
                                    new(owner, executionOptions, "itgenase061",
                                        StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                                AddProviderPropertiesToException(
                                    owner, executionOptions, sqlExecutionStep, zStr);

                                throw zStr;
                        }

                        result.Append(", ");

                        // The right-hand parameter is labelled with the field name, or "const"
                        // when there is no field. Example: no field and counter 7 give a left
                        // parameter at 7 and the substring parameter at 8, leaving the counter at
                        // 9.
                        string columnNameForParameterLabel;
                        if (simpleFilter.Field != null)
                        {
                            columnNameForParameterLabel = simpleFilter.Field.Name;
                        }
                        else
                        {
                            columnNameForParameterLabel = "const";
                        }

                        string substringSqlParameterName = GetSqlParameterName(
                            owner, executionOptions, columnNameForParameterLabel, parameterCounter);
                        parameterCounter++;

                        switch (simpleFilter.EquationOperation)
                        {
                            case EquationOperation.Reference:
                                result.AppendFormat(substringSqlParameterName);
                                break;
                            case EquationOperation.ToLowerCompare:
                                result.Append(SQL_KEYWORD_LOWER);
                                result.Append("(");
                                result.Append(substringSqlParameterName);
                                result.Append(")");
                                break;
                            case EquationOperation.ToUpperCompare:
                                result.Append(SQL_KEYWORD_UPPER);
                                result.Append("(");
                                result.Append(substringSqlParameterName);
                                result.Append(")");
                                break;
                            default:
                                DraritixSystemException zStr =
                                    new(owner, executionOptions, "itgenase062",
                                        StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                                AddProviderPropertiesToException(
                                    owner, executionOptions, sqlExecutionStep, zStr);

                                throw zStr;
                        }

                        // Contains completes and counts its own condition, so
                        // performStandardOperator is false and the shared tail adds nothing.
                        result.Append(") > 0");
                        numberOfItemsInGroups++;
                        performStandardOperator = false;
                        break;
                    case CompareOperator.In:
                    case CompareOperator.NotIn:
                        string inOperatorString;

                        // In and NotIn share one branch; only the keyword written before the list
                        // differs.
                        if (CompareOperator.In == simpleFilter.CompareOperator)
                        {
                            inOperatorString = "in";
                        }
                        else
                        {
                            inOperatorString = "not in";
                        }

                        // A subquery takes precedence over Value. The counter is passed by ref, so
                        // parameters inside the subquery continue numbering after those already
                        // used in this clause.
                        if (simpleFilter.SubQueryObject != null)
                        {
                            result.Append(inOperatorString);
                            result.Append(" (");
                            result.Append(
                                GetSubFilterSqlStatement(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    simpleFilter.SubQueryObject,
                                    parentQueryObject,
                                    allowStandardize,
                                    ref parameterCounter)
                            );

                            result.Append(")");
                        }
                        else
                        {
                            // The list is built apart from result so that an empty list can be
                            // replaced as a whole without undoing text already appended to result.
                            StringBuilder inClauseParameterList = new(128);

                            // A null Value throws itgenase359. A missing list is therefore an
                            // error, while an empty list is rewritten further down.
                            if (simpleFilter.Value == null)
                            {
                                DraritixSystemException mStr =
                                    new(owner, executionOptions, "itgenase359",
                                        "Type not supported. Expected string[], decimal[], decimal?[], int[] or int?[] while no value was supplied.");
                                AddProviderPropertiesToException(
                                    owner, executionOptions, sqlExecutionStep, mStr);
                                throw mStr;
                            }

                            if (simpleFilter.Value is IEnumerable enumerable)
                            {
                                // The enumerable is turned into an array once, so its length can
                                // be checked and it can be walked without enumerating the source
                                // twice.
                                object[] valueArray = enumerable.Cast<object>().ToArray();

                                // SqlMaximumNumberOfValuesForIn caps the list length. When it is
                                // null, the lifted comparison with int? is false and no cap
                                // applies. Example: a cap of 1000 with 1001 values throws
                                // itgenase288 for a field or itgenase289 for a constant.
                                int? maximumNumberOfValuesForIn = SqlMaximumNumberOfValuesForIn;
                                if (valueArray.Length > maximumNumberOfValuesForIn)
                                {
                                    if (simpleFilter.Field != null)
                                    {
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenase288",
                                            $"The list of values with an IN for {simpleFilter.Field.Name} must be less than or equal to {maximumNumberOfValuesForIn:N0} on {DisplayName}.",
                                            $"Reduce the current number of values of {valueArray.Length:N0} to at most {maximumNumberOfValuesForIn}."
                                        );
                                    }
                                    else
                                    {
                                        throw new DraritixSystemException(
                                            owner,
                                            executionOptions,
                                            "itgenase289",
                                            $"The list of values with an IN for the constant {simpleFilter.Constant} must be less than or equal to {maximumNumberOfValuesForIn:N0} on {DisplayName}.",
                                            $"Reduce the current number of values of {valueArray.Length:N0} to at most {maximumNumberOfValuesForIn}."
                                        );
                                    }
                                }

                                // Lists of up to 1000 values give each value a bind-variable name.
                                // Longer lists write every value inline as a SQL constant.
                                // Example: 1000 values give 1000 names, and 1001 values give 1001
                                // literals if the cap allows that many.
                                bool useBindVariables = valueArray.Length <= 1000;

                                inClauseParameterList.Append(inOperatorString);
                                inClauseParameterList.Append(" (");

                                bool first4 = true;

                                // Each item writes one entry, with ", " between entries. first4
                                // stays true only for an empty array, which is checked after the
                                // loop.
                                foreach (object item in valueArray)
                                {
                                    if (first4)
                                    {
                                        first4 = false;
                                    }
                                    else
                                    {
                                        inClauseParameterList.Append(", ");
                                    }

                                    string currentSqlName;

                                    // In bind mode only a name is written and the item's value is
                                    // not read here. Names use PrefixBindVariableInList instead of
                                    // the normal bind prefix.
                                    if (useBindVariables)
                                    {
                                        if (simpleFilter.Field != null)
                                        {
                                            columnNameForParameterLabel = simpleFilter.Field.Name;
                                        }
                                        else
                                        {
                                            columnNameForParameterLabel = "const";
                                        }

                                        // Each name takes the current counter value, which
                                        // advances once per item at the end of this block.
                                        // Example: counter 5 with three values uses 5, 6 and 7 and
                                        // leaves the counter at 8.
                                        currentSqlName = useBindVariables
                                            ? GetSqlParameterName(
                                                owner,
                                                executionOptions,
                                                columnNameForParameterLabel,
                                                parameterCounter,
                                                PrefixBindVariableInList)
                                            : null;

                                        // For case folding, this switch opens LOWER( or UPPER(
                                        // before the name and the next switch closes it, so the
                                        // two switches must handle the same operations.
                                        switch (simpleFilter.EquationOperation)
                                        {
                                            case EquationOperation.Reference:
                                                inClauseParameterList.Append(currentSqlName);
                                                break;
                                            case EquationOperation.ToLowerCompare:
                                                if (useBindVariables)
                                                {
                                                    inClauseParameterList.Append(SQL_KEYWORD_LOWER);
                                                    inClauseParameterList.Append("(");
                                                }

                                                inClauseParameterList.Append(currentSqlName);
                                                break;
                                            case EquationOperation.ToUpperCompare:
                                                if (useBindVariables)
                                                {
                                                    inClauseParameterList.Append(SQL_KEYWORD_UPPER);
                                                    inClauseParameterList.Append("(");
                                                }

                                                inClauseParameterList.Append(currentSqlName);
                                                break;
                                            default:
                                                DraritixSystemException bStr =
                                                    new(owner, executionOptions, "itgenase064",
                                                        StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                                                AddProviderPropertiesToException(
                                                    owner, executionOptions, sqlExecutionStep, bStr);

                                                throw bStr;
                                        }

                                        // Closes the parenthesis opened for the case-folded form;
                                        // Reference wrote no wrapper and needs none.
                                        switch (simpleFilter.EquationOperation)
                                        {
                                            case EquationOperation.Reference:
                                                break;
                                            case EquationOperation.ToLowerCompare:
                                            case EquationOperation.ToUpperCompare:
                                                if (useBindVariables)
                                                {
                                                    inClauseParameterList.Append(")");
                                                }

                                                break;
                                            default:
                                                DraritixSystemException bSxtr =
                                                    new(owner, executionOptions, "itgenase290",
                                                        StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                                                AddProviderPropertiesToException(
                                                    owner, executionOptions, sqlExecutionStep, bSxtr);

                                                throw bSxtr;
                                        }

                                        // The counter advances only in bind mode, because inline
                                        // constants use no parameter names.
                                        parameterCounter++;
                                    }

                                    if (!useBindVariables)
                                    {
                                        // Inline mode writes each value as a literal. A value that
                                        // TryCastValueToSqlConstant cannot express throws
                                        // itgenase291, naming the item and its .NET type.
                                        if (!TryCastValueToSqlConstant(item, out string valueConstant))
                                        {
                                            string itemTypeName;
                                            if (item is null)
                                            {
                                                itemTypeName = "null";
                                            }
                                            else
                                            {
                                                itemTypeName = DotnetDataType.GetDotnetDataTypeFromType(
                                                    owner, executionOptions, item.GetType());
                                            }

                                            DraritixSystemException vStr =
                                                new(owner, executionOptions, "itgenase291",
                                                    $"Could not cast value '{item}' of type '{itemTypeName}' to a SQL constant for filter on '{simpleFilter}'.",
                                                    "Please explicitly cast to a data type for which a constant can be generated.");
                                            AddProviderPropertiesToException(
                                                owner, executionOptions, sqlExecutionStep, vStr);
                                            throw vStr;
                                        }

                                        // The literal text itself is folded to match LOWER or
                                        // UPPER on the field, so 'Abc' becomes 'abc' under
                                        // ToLowerCompare. A null or empty literal is left
                                        // unchanged.
                                        if (!string.IsNullOrEmpty(valueConstant))
                                        {
                                            if (EquationOperation.ToLowerCompare == simpleFilter.EquationOperation)
                                            {
                                                valueConstant = valueConstant.ToLower();
                                            }
                                            else if (EquationOperation.ToUpperCompare ==
                                                     simpleFilter.EquationOperation)
                                            {
                                                valueConstant = valueConstant.ToUpper();
                                            }
                                        }

                                        inClauseParameterList.Append(valueConstant);
                                    }
                                }

                                // result receives either this finished list or the rewritten
                                // empty-list form, never both.
                                inClauseParameterList.Append(")");

                                // An empty list cannot be written as "in ()", which is not valid
                                // SQL. An empty In becomes "in (null)", which is unknown for every
                                // row and so selects no rows. An empty NotIn is cut back to
                                // oldSqlClauseLength, drops the field text and becomes "1 = 1",
                                // which selects every row. The text built in
                                // inClauseParameterList is dropped in both cases.
                                if (first4)
                                {
                                    if (CompareOperator.In == simpleFilter.CompareOperator)
                                    {
                                        result.Append(
                                            "in (null) /* Optimized: in (). */");
                                    }
                                    else
                                    {
                                        result.Length = oldSqlClauseLength;
                                        result.Append(
                                            "1 = 1 /* Optimized: not in (). */");
                                    }
                                }
                                else
                                {
                                    // Together with the left operand written earlier, this gives a
                                    // condition such as "<field> in (<name1>, <name2>)".
                                    result.Append(inClauseParameterList.ToString());
                                }
                            }
                            else
                            {
                                // Any non-null Value that is not enumerable, such as a single int,
                                // throws itgenase063.
                                DraritixSystemException bStr =
                                    new(owner, executionOptions, "itgenase063",
                                        StringifyFormat.FormatSafe(
                                            "Type not supported. Expected string[], decimal[], decimal?[], int[] or int?[] while {0} was supplied.",
                                            simpleFilter.Value.GetType().Name));
                                AddProviderPropertiesToException(
                                    owner, executionOptions, sqlExecutionStep, bStr);
                                throw bStr;
                            }
                        }

                        // An In or NotIn filter counts as one item however many values its list
                        // holds, and a subquery form counts the same way.
                        numberOfItemsInGroups++;
                        performStandardOperator = false;
                        break;
                    case CompareOperator.Null:
                        // Value null, DBNull.Value or boolean true writes "is null". False or any
                        // other value writes "is not null", so Value works as a switch rather than
                        // as a compared value.
                        if ((simpleFilter.Value == null) || (simpleFilter.Value == DBNull.Value) ||
                            ((simpleFilter.Value is bool) && ((bool)simpleFilter.Value)))
                        {
                            result.Append("is null");
                        }
                        else
                        {
                            result.Append("is not null");
                        }

                        numberOfItemsInGroups++;
                        performStandardOperator = false;
                        break;
                    case CompareOperator.Between:
                        // Between writes its two bounds as consecutive parameters labelled with
                        // the field name, or "between" when there is no field. Example: counter 2
                        // gives bounds at 2 and 3, leaving 4. Without a field, the left "const"
                        // parameter takes one number before the bounds.
                        result.Append("between");
                        result.Append(' ');

                        string columnNameForParameterLabel1;
                        if (simpleFilter.Field != null)
                        {
                            columnNameForParameterLabel1 = simpleFilter.Field.Name;
                        }
                        else
                        {
                            columnNameForParameterLabel1 = "between";
                        }

                        string betweenSqlParameterName1 = GetSqlParameterName(
                            owner, executionOptions, columnNameForParameterLabel1, parameterCounter);
                        parameterCounter++;

                        string betweenSqlParameterName2 = GetSqlParameterName(
                            owner, executionOptions, columnNameForParameterLabel1, parameterCounter);
                        parameterCounter++;

                        // In the folded forms each bound is wrapped separately, so the folded
                        // field value is compared with folded bounds on both ends of the range.
                        switch (simpleFilter.EquationOperation)
                        {
                            case EquationOperation.Reference:
                                result.Append(betweenSqlParameterName1);
                                result.Append(" ");
                                result.Append(SQL_KEYWORD_AND);
                                result.Append(" ");
                                result.Append(betweenSqlParameterName2);
                                break;
                            case EquationOperation.ToLowerCompare:
                                result.Append(SQL_KEYWORD_LOWER);
                                result.Append("(");
                                result.Append(betweenSqlParameterName1);
                                result.Append(") and ");
                                result.Append(SQL_KEYWORD_LOWER);
                                result.Append("(");
                                result.Append(betweenSqlParameterName2);
                                result.Append(")");
                                break;
                            case EquationOperation.ToUpperCompare:
                                result.Append(SQL_KEYWORD_UPPER);
                                result.Append("(");
                                result.Append(betweenSqlParameterName1);
                                result.Append(") and ");
                                result.Append(SQL_KEYWORD_UPPER);
                                result.Append("(");
                                result.Append(betweenSqlParameterName2);
                                result.Append(")");
                                break;
                            default:
                                DraritixSystemException bStr =
                                    new(owner, executionOptions, "itgenase065",
                                        StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                                AddProviderPropertiesToException(
                                    owner, executionOptions, sqlExecutionStep, bStr);

                                throw bStr;
                        }

                        numberOfItemsInGroups++;
                        performStandardOperator = false;
                        break;
                    case CompareOperator.NotBetween:
                        // NotBetween uses the same layout, labels and two counter values as
                        // Between, with a negated keyword.
                        result.Append("not between");
                        result.Append(' ');

                        string columnNameForParameterLabel2;
                        if (simpleFilter.Field != null)
                        {
                            columnNameForParameterLabel2 = simpleFilter.Field.Name;
                        }
                        else
                        {
                            columnNameForParameterLabel2 = "between";
                        }

                        string notbetweenSqlParameterName1 = GetSqlParameterName(
                            owner, executionOptions, columnNameForParameterLabel2, parameterCounter);
                        parameterCounter++;

                        string notbetweenSqlParameterName2 = GetSqlParameterName(
                            owner, executionOptions, columnNameForParameterLabel2, parameterCounter);
                        parameterCounter++;

                        switch (simpleFilter.EquationOperation)
                        {
                            case EquationOperation.Reference:
                                result.Append(notbetweenSqlParameterName1);
                                result.Append(" ");
                                result.Append(SQL_KEYWORD_AND);
                                result.Append(" ");
                                result.Append(notbetweenSqlParameterName2);
                                break;
                            case EquationOperation.ToLowerCompare:
                                result.Append(SQL_KEYWORD_LOWER);
                                result.Append("(");
                                result.Append(notbetweenSqlParameterName1);
                                result.Append(") and ");
                                result.Append(SQL_KEYWORD_LOWER);
                                result.Append("(");
                                result.Append(notbetweenSqlParameterName2);
                                result.Append(")");
                                break;
                            case EquationOperation.ToUpperCompare:
                                result.Append(SQL_KEYWORD_UPPER);
                                result.Append("(");
                                result.Append(notbetweenSqlParameterName1);
                                result.Append(") and ");
                                result.Append(SQL_KEYWORD_UPPER);
                                result.Append("(");
                                result.Append(notbetweenSqlParameterName2);
                                result.Append(")");
                                break;
                            default:
                                DraritixSystemException bStr =
                                    new(owner, executionOptions, "itgenase066",
                                        StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                                AddProviderPropertiesToException(
                                    owner, executionOptions, sqlExecutionStep, bStr);

                                throw bStr;
                        }

                        numberOfItemsInGroups++;
                        performStandardOperator = false;
                        break;
                    default:
                        // An operator outside the handled set throws before anything is counted.
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenase026",
                            $"Unsupported compare operator {simpleFilter.CompareOperator}."
                        );
                }

                // Shared tail for the token-only operators. A DatabaseColumn value becomes an
                // escaped identifier, which gives a column-to-column comparison; any other value
                // becomes a parameter name.
                if (performStandardOperator)
                {
                    result.Append(' ');

                    if (simpleFilter.Value is DatabaseColumn valueColumn)
                    {
                        result.Append(GetEscapedIdentifier(
                            owner, executionOptions, sqlExecutionStep, valueColumn.Name, allowStandardize));
                    }
                    else
                    {
                        string columnNameForParameterLabel;
                        if (simpleFilter.Field != null)
                        {
                            columnNameForParameterLabel = simpleFilter.Field.Name;
                        }
                        else
                        {
                            columnNameForParameterLabel = "const";
                        }

                        // The name uses the current counter. The increment below also runs for a
                        // DatabaseColumn value, so the counter advances by one for each such
                        // filter in both cases.
                        string sqlParameterName1 = GetSqlParameterName(
                            owner, executionOptions, columnNameForParameterLabel, parameterCounter);

                        // Folding the parameter matches the folding already applied to the left
                        // side, so both operands are compared in the same case.
                        switch (simpleFilter.EquationOperation)
                        {
                            case EquationOperation.Reference:
                                result.AppendFormat(sqlParameterName1);
                                break;
                            case EquationOperation.ToLowerCompare:
                                result.Append(SQL_KEYWORD_LOWER);
                                result.Append("(");
                                result.Append(sqlParameterName1);
                                result.Append(")");
                                break;
                            case EquationOperation.ToUpperCompare:
                                result.Append(SQL_KEYWORD_UPPER);
                                result.Append("(");
                                result.Append(sqlParameterName1);
                                result.Append(")");
                                break;
                            default:
                                DraritixSystemException bStr =
                                    new(owner, executionOptions, "itgenase027",
                                        StringifyFormat.FormatSafe("Unknown equation operation '{0}'.", simpleFilter.EquationOperation));
                                AddProviderPropertiesToException(
                                    owner, executionOptions, sqlExecutionStep, bStr);

                                throw bStr;
                        }
                    }

                    parameterCounter++;
                    // Counted once per filter here, in step with the branches that count
                    // themselves.
                    numberOfItemsInGroups++;
                }
            }
        }

        // Subgroups are written after every simple filter of this group, inside the same
        // parentheses.
        if (filterGroup.FilterGroups != null)
        {
            foreach (FilterGroup subFilterGroup in filterGroup.FilterGroups)
            {
                bool suppressSubLogicalOperator;
                // Only a subgroup that is the first item inside these parentheses is told to omit
                // its connector; later subgroups write their own AND or OR.
                if (first)
                {
                    suppressSubLogicalOperator = true;
                    first = false;
                }
                else
                {
                    suppressSubLogicalOperator = false;
                }

                // The recursion shares all three ref values, so numbering, counting and the WHERE
                // flag carry on across nesting levels. An empty subgroup returns null, which
                // StringBuilder.Append ignores.
                result.Append(
                    GetFilterGroupSqlWhereClause(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        subFilterGroup,
                        parentQueryObject,
                        allowStandardize,
                        ref parameterCounter,
                        ref numberOfItemsInGroups,
                        ref needsWhere,
                        suppressSubLogicalOperator));
            }
        }

        // This closes the "( " opened above, so every non-null result, nested or not, has balanced
        // parentheses.
        result.Append(" )");
        return result.ToString();
    }

    /// <summary>
    /// Tries to cast the value to a SQL constant expression.
    /// </summary>
    protected virtual bool TryCastValueToSqlConstant(object value, out string sqlConstantExpression)
    {
        // Returns false with a null expression for any type it cannot express, which makes the
        // inline IN writer throw. The method is virtual, so derived providers can add types or
        // change formats.
        bool result;

        switch (value)
        {
            case null:
                // A null value becomes the bare SQL literal null, which counts as a successful
                // cast.
                sqlConstantExpression = "null";
                result = true;
                break;
            case bool boolValue:
                // Booleans become the bare words true and false, without quotes.
                sqlConstantExpression = boolValue ? "true" : "false";
                result = true;
                break;
            case int intValue:
                // Integral values are written with their default string form and no quotes.
                sqlConstantExpression = $"{intValue}";
                result = true;
                break;
            case long longValue:
                sqlConstantExpression = $"{longValue}";
                result = true;
                break;
            case short shortValue:
                sqlConstantExpression = $"{shortValue}";
                result = true;
                break;
            case decimal decimalValue:
                // The invariant culture keeps "." as the decimal separator, so 1234.5m is written
                // as 1234.5 whatever the current culture is.
                sqlConstantExpression = decimalValue.ToString(CultureInfo.InvariantCulture);
                result = true;
                break;
            case string stringValue:
                // Strings are wrapped in single quotes, and each embedded single quote is doubled;
                // for example, O'Neil becomes 'O''Neil'.
                if (!stringValue.Contains("'"))
                {
                    sqlConstantExpression = "'" + stringValue + "'";
                }
                else
                {
                    sqlConstantExpression = "'" + stringValue.Replace("'", "''") + "'";
                }

                result = true;
                break;
            case Guid guidValue:
                // A Guid is quoted in its default hyphenated text form.
                sqlConstantExpression = $"'{guidValue}'";
                result = true;
                break;
            default:
                sqlConstantExpression = null;
                result = false;
                break;
        }

        return result;
    }

    /// <summary>
    /// Gets the SQL parameter name for the column, make sure it doesn't exceed the limit.
    /// </summary>
    protected string GetSqlParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn column,
        int parameterCounter,
        string prefixBindVariable = null)
    {
        // Uses the column's most unqualified name as the label, or "field" when that name is null,
        // and then delegates to the string overload. A null column fails at this property access.
        string result = column.MostUnqualifiedName ?? "field";

        return GetSqlParameterName(owner, executionOptions, result, parameterCounter, prefixBindVariable);
    }

    /// <summary>
    /// Gets the SQL parameter name for the column, make sure it doesn't exceed the limit.
    /// </summary>
    protected virtual string GetSqlParameterName(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        int parameterCounter,
        string prefixBindVariable = null)
    {
        // The name is built from the provider's parameter prefix, then the bind prefix (the normal
        // one unless a caller such as the IN writer passes another), then the counter, then the
        // label. For example, counter 3 and label Name produce the two prefixes followed by
        // "3Name".
        string result = SqlPrefixParameter
                        + (prefixBindVariable ?? PrefixBindVariableNormal)
                        + parameterCounter
                        + name;

        // The composed text goes through DataUtility.NormalizeParameterName before the length
        // check, so the limit applies to the normalised name.
        result = DataUtility.NormalizeParameterName(
            owner, executionOptions, result, null, SqlPrefixParameter, "c");

        // The provider's identifier length limit also caps parameter names. Names within the limit
        // are returned unchanged; longer ones are shortened to that length by CutOutWithEllipsis,
        // using "_".
        int maximument = GetSqlIdentifierMaximumLength(owner, executionOptions);

        return result.Length <= maximument
            ? result
            : result.CutOutWithEllipsis(maximument, "_");
    }
}
