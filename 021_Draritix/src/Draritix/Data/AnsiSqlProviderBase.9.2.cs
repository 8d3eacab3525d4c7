/*
 * Part of an ANSI SQL provider that turns a filter tree into an ordered list of bind parameters,
 * and that runs native scalar requests on an open connection. GetFilterGroupSqlParameters walks a
 * group's simple filters first and then its nested groups. For IN and NOT IN subqueries it
 * recurses through AddSubqueryParameters. All of these share one ref counter from which every
 * parameter name is built, so the count each filter consumes decides the names of all later
 * parameters. ExecuteNativeRequestScalarResult picks a scalar query or a row-count action by
 * whether the payload is a select statement, and returns the value on the request object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Provides Ansi connectivity with SQL.
    /// </summary>
    public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider
    {
        #region Abstract Interfaces

   #region SQL Parameters arrays for complete queries

        /// <summary>
        /// Returns the SQL parameters associated with the filter between filter tags.
        /// </summary>
        public ParameterList GetFilterGroupSqlParameters(GlobalState owner, ExecutionOptions executionOptions, FilterGroup filterGroup, ref int parameterCounter)
        {
            // A null group yields null rather than an empty list and leaves the counter untouched;
            // the nested-group loop below skips such results.
            if (filterGroup == null)
            {
                return null;
            }

            // The capacity is only a starting size of one slot per nested group and simple filter;
            // IN lists, between filters and subqueries can add more entries.
            var r = new ParameterList(
                (filterGroup.FilterGroups?.Count ?? 0) +
                (filterGroup.SimpleFilters?.Count ?? 0));

            if (filterGroup.SimpleFilters != null)
            {
                foreach (SimpleFilter fs in filterGroup.SimpleFilters)
                {
                    // Filters with the Sql operator add no parameter and consume no counter value.
                    if (fs.CompareOperator != CompareOperator.Sql)
                    {
                        string parameterName;
                        string parameterName2;

                        object parameterValue;
                        object parameterValue2;

                        // A filter without a field compares a constant, which gets its own
                        // parameter ahead of any value parameter; its type name is the constant's
                        // runtime type, or "object" when the constant is null.
                        if (fs.Field == null)
                        {
                            // Add parameter first to keep in sync with text.
                            var parameterNameConstant = GetSqlParameterName(owner, executionOptions, "const", parameterCounter, null);

                            parameterCounter++;

                            // Works for null as well.
                            var constantParameter = fs.Constant == null ?
                                new Parameter(owner, executionOptions, parameterNameConstant,
                                    "object", fs.Constant, false, null) :
                                new Parameter(owner, executionOptions, parameterNameConstant,
                                    fs.Constant.GetType().Name, fs.Constant, false, null);
                            r.Add(owner, executionOptions, constantParameter);
                        }

                        // An IN or NOT IN filter backed by a subquery binds only the subquery's
                        // own filter parameters, which share this counter, and adds no value
                        // parameter of its own.
                        if ((fs.CompareOperator == CompareOperator.In || fs.CompareOperator == CompareOperator.NotIn) &&
                            fs.SubQueryObject != null) {
                            AddSubqueryParameters(owner, executionOptions, fs.SubQueryObject, r, ref parameterCounter);
                            continue;
                        }

                        // A comparison against another column needs no bind value, yet it still
                        // consumes one counter value, so later parameter names shift by one.
                        if (fs.Value is DatabaseColumn) {
                            // Value is a field.

                            parameterCounter++;

                            continue;
                        }

                        {
                            // Single-value names use the field's most unqualified name, while the
                            // IN items and the second between value below use Field.Name; both
                            // fall back to "const".
                            var name = fs.Field?.MostUnqualifiedName ?? "const";
                            parameterName = GetSqlParameterName(owner, executionOptions, name, parameterCounter);

                            // The null check comes first, so an IN filter with a null value also
                            // takes this branch: it adds no parameter, but the increment below
                            // still consumes one counter value.
                            if (fs.Value == null)
                            {
                                parameterValue = null;
                            }
                            else if (fs.CompareOperator == CompareOperator.In ||
                                     fs.CompareOperator == CompareOperator.NotIn)
                            {
                                // IN values must be enumerable; any other value raises
                                // itgenase071.
                                if (!(fs.Value is IEnumerable values))
                                {
                                    throw new DraritixSystemException(
                                        owner, executionOptions,
                                        "itgenase071", "The list of values to be matched can not be determined.");
                                }

                                // The list is materialized once so its length can be tested and
                                // its items enumerated without walking the source twice.
                                var asArray = values.Cast<object>().ToArray();

                                // Lists of up to 1000 items get one parameter per item, named with
                                // the list prefix; longer lists add no parameters here.
                                if (asArray.Length <= 1000)
                                {
                                    foreach (var value in asArray)
                                    {
                                        var name2 = fs.Field != null ? fs.Field.Name : "const";
                                        var parameterName3 = GetSqlParameterName(owner, executionOptions, name2,
                                            parameterCounter, PrefixBindVariableInList);

                                        var parameterValue3 = value;

                                        var dotNetDataType = fs.Field?.DotnetDataType;
                                        // A missing data type fails here only when the license
                                        // check for itgenase032 asks for it; otherwise the item is
                                        // added with the empty type.
                                        if (string.IsNullOrEmpty(dotNetDataType))
                                        {
                                            if (DraritixLicenseManager.IsCheckNeeded(owner, executionOptions, "itgenase032"))
                                            { 
                                                throw new DraritixSystemException(owner, executionOptions, "itgenase032", "The field '" + fs.Field?.Name + "' has no .NET data type.");
                                            }
                                        }

                                        r.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterName3,
                                            dotNetDataType,
                                            parameterValue3, false, null));

                                        // Each list item takes its own counter value.
                                        parameterCounter++;
                                    }
                                }

                                parameterValue = null; // AddRange above, below only adds.
                                // Worked example: starting at 5 with three items, parameters 5, 6
                                // and 7 are added and the counter reaches 8. This step drops it to
                                // 7 and the shared increment below returns it to 8, so the list
                                // consumes exactly three values. An empty list, or one over 1000
                                // items, goes 5 to 4 to 5 and consumes none.
                                parameterCounter--; // Since incrementing at end as well.
                            }
                            else if (fs.CompareOperator == CompareOperator.Like ||
                                     fs.CompareOperator == CompareOperator.NotLike)
                            {
                                // LIKE values pass through a provider hook, which returns them
                                // unchanged unless a subclass overrides it.
                                parameterValue = EscapeSqlFilterValueForLike(owner, executionOptions, fs.Value);
                            }
                            else
                            {
                                parameterValue = fs.Value;
                            }
                         
                            // IN and NOT IN have already added their items, so only other
                            // operators add a single parameter here. For these operators a missing
                            // data type always raises itgenase035, unlike the license-gated checks
                            // in the list and between branches.
                            if (fs.CompareOperator != CompareOperator.In &&
                                fs.CompareOperator != CompareOperator.NotIn)
                            {
                                var dotNetDataType = fs.Field?.DotnetDataType;
                                if (string.IsNullOrEmpty(dotNetDataType))
                                {
                                    throw new DraritixSystemException(
                                        owner, executionOptions,
                                        "itgenase035", "The field '" + fs.Field?.Name + "' has no .NET data type.");
                                }

                                r.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterName, dotNetDataType,
                                    parameterValue, false, null));
                            }

                            // Advances past the first value, so a between filter's second
                            // parameter takes the next number.
                            parameterCounter++;

                            if (fs.CompareOperator == CompareOperator.IsBetween ||
                                fs.CompareOperator == CompareOperator.IsNotBetween)
                            {
                                // Add second parameter too.
                                var name2 = fs.Field != null ? fs.Field.Name : "const";

                                parameterName2 = GetSqlParameterName(owner, executionOptions, name2, parameterCounter);

                                if (fs.Value2 == null)
                                {
                                    parameterValue2 = null;
                                }
                                else
                                {
                                    // Boolean upper bounds are stored as Y or N: a string that
                                    // parses as a boolean, such as "True", becomes "Y", and a bool
                                    // false becomes "N". Any other value is passed as is.
                                    if (fs.Value2 is string value2_ &&
                                        bool.TryParse(value2_, out var parsed))
                                    {
                                        parameterValue2 = parsed ? "Y" : "N";
                                    }
                                    else if (fs.Value2 is bool value)
                                    {
                                        parameterValue2 = value ? "Y" : "N";
                                    }
                                    else
                                    {
                                        parameterValue2 = fs.Value2;
                                    }
                                }

                                // As in the list branch, a missing type raises itgenase036 only
                                // when the license check requires it.
                                var dotNetDataType = fs.Field?.DotnetDataType;
                                if (string.IsNullOrEmpty(dotNetDataType)) {
                                    if (DraritixLicenseManager.IsCheckNeeded(owner, executionOptions, "itgenase036")) {
                                        throw new DraritixSystemException(owner, executionOptions, "itgenase036", "The field '" + fs.Field?.Name + "' has no .NET data type.");
                                    }
                                }

                                r.Add(owner, executionOptions, new Parameter(owner, executionOptions, parameterName2,
                                    dotNetDataType, parameterValue2,
                                    false, null));

                                parameterCounter++;
                            }

                            continue;
                        }
                    }
                }
            }


            // Nested groups are handled after all simple filters of this group, so their
            // parameters come later in the list and take later counter values; reordering these
            // loops would change every name derived from the counter.
            if (filterGroup.FilterGroups != null)
            {
                foreach (var filters2 in filterGroup.FilterGroups)
                {
                    var qe = GetFilterGroupSqlParameters(owner, executionOptions, filters2, ref parameterCounter);
                    // A nested group that is null returns null and is skipped rather than added.
                    if (qe != null)
                    {
                        r.AddRange(owner, executionOptions, qe);
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Does nothing by default; may be overridden by providers that are denying certain combinations of characters in their parameters.
        /// </summary>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Options for this execution, but are not overruling owner's options.</param>
        /// <param name="value">Value to modify if applicable for the provider.</param>
        protected virtual object EscapeSqlFilterValueForLike(GlobalState owner, ExecutionOptions executionOptions, object value) => value;

        /// <summary>
        /// Adds necessary parameters for the passed subquery.
        /// </summary>
        /// <param name="owner">Global state holder for consistent provider state.</param>
        /// <param name="executionOptions">Options for this execution, but are not overruling owner's options.</param>
        /// <param name="subQueryObject">Subquery object to create parameters for.</param>
        /// <param name="parameters">Parameters to add to.</param>
        /// <param name="parameterCounter">Parameter counter, incremented for each parameter added.</param>
        void AddSubqueryParameters(GlobalState owner, ExecutionOptions executionOptions, SubQueryObject subQueryObject,
            ParameterList parameters, ref int parameterCounter) {
            // Subquery groups are processed in order with the shared counter, so their parameters
            // are numbered between the outer group's preceding and following parameters.
            if (subQueryObject != null && subQueryObject.FilterGroups != null)
            {
                foreach (var fs in subQueryObject.FilterGroups)
                {
                    parameters.AddRange(owner, executionOptions, GetFilterGroupSqlParameters(owner, executionOptions, fs, ref parameterCounter));
                }
            }
        }

   #endregion

        /// <summary>
        /// Runs a native request only while the provider is open. SELECT text goes through the
        /// scalar passthrough and yields its single value. Any other statement goes through the
        /// action passthrough and yields the affected row count as a long. Either value is stored
        /// on the request with SetResult.
        /// </summary>
        protected override ActionResultStatus ExecuteNativeRequestScalarResult(
            GlobalState owner,
            ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            NativePlatformScalarRequest nativePlatformRequest, string fullQualifiedNameOverrule,
            ParameterList parameters, string partitionCode,
            string tableName)
        {
            ActionResultStatus r;
            if (IsOpened)
            {
                var sqlText = nativePlatformRequest.PayloadText;

                ParameterList parameters2 = parameters;

                if (string.IsNullOrEmpty(sqlText))
                {
                    // Empty or null payload text is rejected before any database call, with a user
                    // message looked up through the translation key.
                    throw new DraritixSqlException(
                        owner, executionOptions, "itgenape018", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ape018_user_message"));
                }

                object result;

                // The statement kind is decided from the raw text alone, and the returned status
                // comes from whichever passthrough ran.
                if (SqlBasicsUtility.IsSelectStatement(sqlText))
                {
                    (r, object r2) = PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep,
                        sqlText, parameters2, fullQualifiedNameOverrule);

                    result = r2;
                }
                else
                {
                    (r, long rows) = PassthroughSqlAction(owner, executionOptions, sqlExecutionStep,
                        sqlText, parameters2, fullQualifiedNameOverrule);

                    result = rows;
                }

                // The result is stored whatever status the passthrough returned.
                nativePlatformRequest.SetResult(owner, executionOptions, result);
            }
            else
            {
                // When the provider is closed, only a trace line is written; the request gets no
                // result and the caller sees Failed.
                DraritixTrace.WriteLine(owner, executionOptions, "Execute native scalar request not possible since provider not open.", "itgenase427");

                r = ActionResultStatus.Failed;
            }

            return r;
        }

        #endregion

        /// <summary>
        /// Not static.
        /// </summary>
        public override bool IsDataModelStatic => false;
    }
}
