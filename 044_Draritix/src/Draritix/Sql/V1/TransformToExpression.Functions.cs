/*
 * Turns a parsed SQL function call into a LINQ expression and supplies run-time helpers for some
 * SQL functions. VisitFunctionExpression visits the arguments and looks the lowercased name up in
 * the built-in function table. If the name is not there, it tries a user-defined PSQL function
 * from the data dictionary provider. If neither matches, it throws a validation error that
 * suggests similar names. For replace, concat, coalesce and nvl, nested calls of the same function
 * are first flattened into one argument list by GetDescendingRecursiveCalls. The static helpers
 * convert time zones, take decimal square roots and logarithms with argument checks, test whether
 * a value can be replaced by COALESCE, and check function licences; the visitor methods share
 * queryState for owner, options, execution step and provider manager.
 */
using Antlr4.Runtime.Misc;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1.Debugging;

using Newtonsoft.Json.Linq;

using NJsonSchema;
using NSwag;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Transactions;
using System.Xml;

using Formatting = Newtonsoft.Json.Formatting;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Transformation of SQL parse tree to linq expressions.
    /// </summary>
    internal partial class TransformToExpression
        : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Visit a parse tree produced by <see cref="DraritixSQL.functionExpression"/>.
        /// </summary>
        /// <param name="context">The parse tree.</param>
        /// <return>The visitor result</return>
        public override ExpressionAndFilter VisitFunctionExpression(
            DraritixSQL.FunctionExpressionContext context
        )
        {
            // Reads the shared context from queryState once, so every later call in this visit
            // passes the same owner, options, step and manager.
            GlobalState owner = queryState.Owner;
            ExecutionOptions executionOptions = queryState.ExecutionOptions;
            SqlExecutionStep sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;
            IProviderManager manager = queryState.Manager;

            // Child 0 is the function name as typed. That casing is kept for the error message and
            // the alternative search, while lookups use the lowercased copy below.
            string functionCode = context.GetChild(0)
                             .GetText();

            string sqlFunction = functionCode.ToLower();

            // Records the function with the expression cache recorder only when one is active; the
            // null-conditional does nothing otherwise.
            ExpressionNodeCache.Recorder.Current?.RecordFunction(sqlFunction);

            ExpressionAndFilter[] arguments;

            switch (sqlFunction)
            {
                // Replace expects 3 arguments plus steps of 2, and only its first argument is
                // expanded. Example: replace(replace(x,'a','b'),'c','d') yields x,'a','b' from the
                // inner call and then 'c','d' from the outer one. That gives 5 arguments, and 5 =
                // 3 + 2·1 passes the count check.
                case "replace":

                    // 2 recursion steps.

                    arguments = GetDescendingRecursiveCalls(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , context.expressionList()
                        , sqlFunction
                        , 3
                        , 2
                        , true)
                    .ToArray();

                    break;

                // Every argument that is a call of the same function is expanded. Example:
                // concat(a, concat(b, c)) becomes a, b, c. With an initial count of 1 and a step
                // of 1, the count checks can never fail, because any visited list has at least one
                // entry and (n−1) % 1 is 0.
                case "concat":
                case "coalesce":
                case "nvl":

                    // As specialized implementation for multiple arguments exist.
                    //
                    // 1 recursion step.

                    arguments = GetDescendingRecursiveCalls(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , context.expressionList()
                        , sqlFunction
                        , 1
                        , 1
                        , false)
                    .ToArray();

                    break;

                default:
                    // Other functions get their arguments visited as written, with no flattening.
                    arguments = GetExpressions(context.expressionList())
                        .ToArray();
                    break;
            }

            // Handlers receive the full argument records and also the bare expressions, extracted
            // here in the same order.
            var functionArguments = arguments.Select(ef => ef.Expression)
                .ToArray();

            // Merges the columns referenced by all arguments. The merged set is stored on the
            // result and decides usesFields for user-defined functions.
            IEnumerable<DatabaseColumn>? fieldsUsed = ConcatUsedFields(owner, executionOptions, arguments.Select(ef => ef.FieldsUsed))!;

            // (Expression, bool?, object?, bool UsesFields)
            if (GetFunctionList()
                .TryGetValue(sqlFunction, out FunctionDelegate? functionHandler))
            {
                // The handler decides the expression, its null state, any filter and whether it
                // uses fields; the fields list itself still comes from the arguments.
                var (newExpression, expressionEvaluatesToNull, newFilter, usesFields)
                    = functionHandler(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , manager
                        , arguments
                        , functionArguments
                        , sqlFunction);

                // A result counts as constant only when the handler returned a ConstantExpression
                // node.
                bool isConstant = newExpression is ConstantExpression;

                var candidateResult
                    = new ExpressionAndFilter(
                        owner
                        , executionOptions
                        , newExpression
                        , newFilter
                        , usesFields
                        , isConstant
                        , expressionEvaluatesToNull
                        , null
                        , null
                        , fieldsUsed);

                // Local-time functions always yield a local moment. Any other function inherits
                // the mark from its arguments through MarkLocalMoment.
                if (IsLocalTimeFunction(sqlFunction))
                {
                    candidateResult.IsLocalMoment = true;
                }
                else
                {
                    MarkLocalMoment(candidateResult, arguments);
                }

                candidateResult.SqlFunctionName = sqlFunction;
                candidateResult.SqlArguments = arguments;

                // Simplification is only tried for non-constant results. When it succeeds,
                // simplifiedResult is returned instead of candidateResult, so the marks set on
                // candidateResult above do not carry over unless the simplifier sets them.
                if (!(candidateResult.Expression is ConstantExpression)
                        && TrySimplifyFunctionCall(owner, executionOptions, sqlExecutionStep, sqlFunction, arguments, out ExpressionAndFilter simplifiedResult))
                {
                    // When the simplified form must keep the call's type, it is converted back to
                    // the type the handler's expression had. This way the node's type does not
                    // change because of simplification.
                    if (SimplifiedCallKeepsTypeOfCall(sqlFunction, arguments, simplifiedResult))
                    {
                        simplifiedResult = WithExpressionType(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , simplifiedResult
                            , candidateResult.Expression.Type);
                    }

                    // Debug info is attached to whichever result is returned, under this method's
                    // name.
                    AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, simplifiedResult, nameof(VisitFunctionExpression));

                    return simplifiedResult;
                }

                AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, candidateResult, nameof(VisitFunctionExpression));

                return candidateResult;
            }

            // No built-in, now try user-defined one.

            Expression? function
                = CallFunction(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , sqlFunction
                    , functionArguments
                    , out bool? isNullExpression);

            // A non-null result means the data dictionary held a function with this name.
            if (function != null)
            {
                // User-defined functions never produce a filter.
                object? newFilter = null;
                // The call counts as using fields when any argument referenced at least one
                // column; with no fields list it counts as not using fields.
                bool functionUsesFields = (fieldsUsed != null) ? fieldsUsed.Any() : false;

                bool functionExpressionIsConstant = function is ConstantExpression;

                var candidateResult
                    = new ExpressionAndFilter(
                        owner
                        , executionOptions
                        , function
                        , newFilter
                        , functionUsesFields
                        , functionExpressionIsConstant
                        , isNullExpression
                        , null
                        , null
                        , fieldsUsed);

                AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, candidateResult, nameof(VisitFunctionExpression));
                return  candidateResult;
            }

            // End of user-defined ones.

            var dictionaryProvider = queryState.Manager
                .GetActiveDataProviderByType<DataDictionaryProvider>(
                    owner
                    , executionOptions
                    , sqlExecutionStep);

            IEnumerable<string> alternativeNames
                = dictionaryProvider?.GetFunctions(
                        owner
                        , executionOptions
                        , sqlExecutionStep).Select(f => f.Name)
                  ?? Enumerable.Empty<string>();

            // Similar names are searched among both the built-in keys and the user-defined
            // function names, compared with the name as the user typed it.
            string alternatives = functionCode
                .GetSimilarAlternatives(
                    owner
                    , executionOptions
                    , GetFunctionList()
                        .Keys.Concat(alternativeNames));

            // With matches, the hint lists them; without matches, a general hint is used instead.
            string suggestion
                = !string.IsNullOrEmpty(alternatives)
                    ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_valid_alternatives_par1"), alternatives)
                    : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql005_hint");

            // Reaching here means the name matched no built-in and no user-defined function.
            throw new ValidationException(
                owner
                , executionOptions
                , "itgensql005"
                , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql005_user_message_par1"), functionCode)
                , suggestion);
        }

        /// <summary>
        /// If applicable, recurses down all calls, puts in self-referential expressions, skip the rest.
        /// </summary>
        private IEnumerable<ExpressionAndFilter> GetDescendingRecursiveCalls(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , DraritixSQL.ExpressionListContext? expressionListContext
            , string expectedFunctionName
            , int initialParameterCount
            , int parameterCountStepSize
            , bool expandFirstOnly
        )
        {
            // Runs as an iterator, so nothing is visited and no count error is thrown until the
            // caller enumerates it; both call sites force this with ToArray. A call with no
            // argument list is treated like an empty one.
            var expressions = expressionListContext?.expression() ?? Array.Empty<DraritixSQL.ExpressionContext>();

            // An empty list yields nothing, and the handler then receives zero arguments.
            if (expressions.Length == 0) {
                yield break;
            }

            DraritixSQL.ExpressionContext[] skippableExpressions;
            DraritixSQL.ExpressionContext[] visitableExpressions;

            // Only the first argument may be a nested call to expand. The rest are held back and
            // emitted after it, in their original order.
            if (expandFirstOnly)
            {
                visitableExpressions = new[] { expressions[0] };
                skippableExpressions = expressions.Skip(1)
                    .ToArray();
            }
            else
            {
                // Every argument is a candidate for expansion, and none are held back.
                visitableExpressions = expressions;
                skippableExpressions = new DraritixSQL.ExpressionContext[] { };
            }

            foreach (var expression in visitableExpressions)
            {
                var functionExpression = expression.functionExpression();

                // The are always at least one child node: the function.

                if (functionExpression != null)
                {
                    // The nested name is compared case-insensitively with the lowercased expected
                    // name, so REPLACE inside replace is expanded as well.
                    string thisFunctionName = functionExpression.GetChild(0)
                        .GetText();

                    if (string.Equals(thisFunctionName, expectedFunctionName, StringComparison.OrdinalIgnoreCase))
                    {
                        // The count is taken from the list that contains the nested call, not from
                        // the nested call's own argument list.
                        int totalNoParameters = expressions.Length;

                        // Example for replace: a containing list of 2 arguments is below the
                        // initial 3 and raises itgenttn273.
                        if (totalNoParameters < initialParameterCount)
                        {
                            throw new ValidationException(
                                owner
                                , executionOptions
                                , "itgenttn273"
                                , StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn273_user_message_par3"),
                                    thisFunctionName,
                                    initialParameterCount,
                                    expressions.Length)
                                , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_raise_incorrect_parameter_exception"));
                        }

                        // Past the initial count, arguments must come in whole steps. For replace,
                        // 4 arguments gives (4−3) % 2 = 1 and raises itgenttn272, while 5 gives 0
                        // and passes.
                        if ((totalNoParameters - initialParameterCount) % parameterCountStepSize != 0)
                        {
                            throw new ValidationException(
                                owner
                                , executionOptions
                                , "itgenttn272"
                                , StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn272_user_message_par3"),
                                    expectedFunctionName,
                                    initialParameterCount,
                                    parameterCountStepSize)
                                , StringifyFormat.FormatSafe(
                                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn272_hint_par1"),
                                    totalNoParameters)
                            );
                        }

                        // Recurses with the same settings, so arbitrarily deep nesting is
                        // flattened. The inner arguments come out before any held-back arguments
                        // of this level.
                        foreach (ExpressionAndFilter call in GetDescendingRecursiveCalls(
                                owner
                                , executionOptions
                                , sqlExecutionStep
                                , functionExpression.expressionList()
                                , expectedFunctionName
                                , initialParameterCount
                                , parameterCountStepSize
                                , expandFirstOnly))
                        {
                            yield return call;
                        }
                    }
                    else
                    {
                        // A call to a different function is visited normally as one argument.
                        yield return VisitExpression(expression);
                    }
                }
                else
                {
                    // Anything that is not a function call is visited normally.
                    yield return VisitExpression(expression);
                }
            }

            // Parameters which are not expanded.

            foreach (DraritixSQL.ExpressionContext skippableExpression in skippableExpressions)
            {
                // Held-back arguments are visited only after the expanded ones. For replace, this
                // puts the outer pair after the inner call's arguments.
                yield return VisitExpression(skippableExpression);
            }
        }

        /// <summary>
        /// Indicates whether this expression can have its value replaced by its COALESCE function arguments.
        /// </summary>
        private static bool CanChangeByCoalesce(ExpressionAndFilter expressionAndFilter)
        {
            // ExpressionEvaluatesToNull is a three-state flag. Only false, meaning proven
            // non-null, rules replacement out; true and unknown (null) go on to the type test.
            if (expressionAndFilter.ExpressionEvaluatesToNull == false)
            {
                // Null replacement not possible: value is sure to be non-null.
                return false;

            }

            Type t = expressionAndFilter.Expression.Type;

            // A reference type can hold null, so replacement is possible.
            if (!t.IsValueType)
            {
                // Reference type: always replaceable.
                return true;
            }

            // Value type: replacement only possible if nullable.
            Type? u = Nullable.GetUnderlyingType(t);
            // GetUnderlyingType is non-null only for Nullable<T>. For example, int? gives true and
            // int gives false.
            return u != null;
        }

        /// <summary>
        /// Convert a moment from one time zone to another in a culturally sensitive manner.
        /// </summary>
        /// <example>
        /// <code language="sql">
        /// new_time(date '2025-03-28' + 1200 / 1440, 'EST', 'GMT')
        /// </code>
        /// </example>
        [return: NotNullIfNotNull("d")]
        public static DateTime? NewTime(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , DateTime? d
            , string fromTimeZoneName
            , string toTimeZoneName)
        {
            // A null moment passes straight through, which is what the NotNullIfNotNull attribute
            // promises.
            if (d == null)
            {
                return null;
            }

            // Empty zone names are rejected before any lookup, with separate codes for source and
            // target.
            if (string.IsNullOrEmpty(fromTimeZoneName))
            {
                throw new DraritixSqlException(
                    owner
                    , executionOptions
                    , "itgenttn275"
                    , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn275_user_message")
                );
            }

            if (string.IsNullOrEmpty(toTimeZoneName))
            {
                throw new DraritixSqlException(
                    owner
                    , executionOptions
                    , "itgenttn276"
                    , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn276_user_message")
                );
            }

            // Both names go through the same lookup chain and either may raise itgenttn277.
            TimeZoneInfo fromTimeZone = GetTimeZone(owner, executionOptions, sqlExecutionStep, manager, fromTimeZoneName);
            TimeZoneInfo toTimeZone = GetTimeZone(owner, executionOptions, sqlExecutionStep, manager, toTimeZoneName);

            // A Local value is first turned into its UTC clock time. Every value is then marked
            // Unspecified, so ConvertTime reads the clock time as fromTimeZone time instead of
            // rejecting a Kind that does not match the source zone.
            DateTime universalTime = DateTime.SpecifyKind(
                d.Value.Kind == DateTimeKind.Local
                    ? d.Value.ToUniversalTime()
                    : d.Value
                , DateTimeKind.Unspecified);

            // The converted clock time is stamped Utc whatever the target zone. With hypothetical
            // offsets of −5:00 for the source and +1:00 for the target, 12:00 becomes 18:00 marked
            // Utc.
            DateTime newTime = DateTime.SpecifyKind(
                TimeZoneInfo.ConvertTime(
                    universalTime
                    , fromTimeZone
                    , toTimeZone
                )
                , DateTimeKind.Utc);

            return newTime;
        }

        /// <summary>
        /// Converts the name between Windows and IANA ids and looks up the converted id. It returns
        /// null instead of throwing, so GetTimeZone can raise its own translated error.
        /// </summary>
        private static TimeZoneInfo? FindSystemTimeZoneByConvertedId(string timeZoneName)
        {
            string id;

            // The Windows-to-IANA conversion is tried first. A name that is already an IANA id
            // fails here and goes to the reverse conversion.
            if (TimeZoneInfo.TryConvertWindowsIdToIanaId(timeZoneName, out string? ianaId))
            {
                id = ianaId;
            }
            else
            {
                if (TimeZoneInfo.TryConvertIanaIdToWindowsId(timeZoneName, out string? windowsId))
                {
                    id = windowsId;
                }
                else
                {
                    // A name that is neither a known Windows id nor a known IANA id cannot be
                    // converted.
                    return null;
                }
            }

            try
            {
                // The converted id may still be missing or invalid on this host's time zone data,
                // which the two catches below turn into null.
                return TimeZoneInfo.FindSystemTimeZoneById(id);
            }
            catch (TimeZoneNotFoundException)
            {
                // Still not found; cannot be looked up further.
                return null;
            }
            catch (InvalidTimeZoneException)
            {
                // Still no luck; cannot be looked up further.
                return null;
            }
        }

        /// <summary>
        /// Find the timezone by name of Windows, IANA or a few standards.
        /// </summary>
        private static TimeZoneInfo GetTimeZone(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , string timeZoneName)
        {
            TimeZoneInfo timeZone;

            // Lookup order is oracleSupportedTimeZones, then wikipediaListSupportedTimeZones, then
            // the system by the exact name, then by the converted Windows or IANA id. The first
            // match wins.
            if (oracleSupportedTimeZones.TryGetValue(timeZoneName, out (string Id, TimeSpan BaseOffset) existingDefinition))
            {
                // CreateCustomTimeZone with only a base offset gives a zone without adjustment
                // rules, so no daylight saving is applied. The given name becomes the id, and the
                // table's Id is used as both display and standard name.
                timeZone = TimeZoneInfo.CreateCustomTimeZone(
                    timeZoneName
                    , existingDefinition.BaseOffset
                    , existingDefinition.Id
                    , existingDefinition.Id
                );
            }
            else
            {
                if (wikipediaListSupportedTimeZones.TryGetValue(timeZoneName, out (string Id, TimeSpan BaseOffset) newDefinition))
                {
                    timeZone = TimeZoneInfo.CreateCustomTimeZone(
                        timeZoneName
                        , newDefinition.BaseOffset
                        , newDefinition.Id
                        , newDefinition.Id
                    );
                }
                else
                {
                    try
                    {
                        // Falls through to the host's own time zone data when neither table knows
                        // the name.
                        timeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneName);
                    }
                    catch (TimeZoneNotFoundException)
                    {
                        // Do reverse lookups on Windows and IANA names.

                        TimeZoneInfo? converted = FindSystemTimeZoneByConvertedId(timeZoneName);

                        if (converted == null)
                        {
                            // All lookups failed; the error names the zone as the user wrote it.
                            throw new DraritixSqlException(
                                owner
                                , executionOptions
                                , "itgenttn277"
                                , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn277_user_message_par1"), timeZoneName)
                            );
                        }

                        timeZone = converted;
                    }
                }
            }

            return timeZone;
        }

        /// <summary>
        /// Gets the square root of a decimal number.
        /// </summary>
        [return: NotNullIfNotNull("d")]
        public static decimal? GetDecimalSqrt(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , decimal? d)
        {
            // Null input gives null output, as the NotNullIfNotNull attribute states.
            if (d == null)
            {
                return null;
            }

            decimal dValue = d.Value;

            // Negative values are rejected with a validation error; zero is allowed and gives
            // zero.
            if (dValue < 0M)
            {
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenttn271"
                    , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn271_user_message"));
            }

            // DecimalEx from DecimalMath computes the root in decimal, so the value never passes
            // through double.
            return DecimalEx.Sqrt(dValue);
        }

        /// <summary>
        /// Calls a SQL function (PSQL). Returns null if there is no such function.
        /// </summary>
        /// <returns>null if there is no such function, otherwise the outcome.</returns>
        private Expression? CallFunction(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , string sqlFunction
            , Expression[] functionArguments
            , out bool? isNullExpression)
        {
            // The cache recording is flagged as not reusable before the lookup, so this happens
            // even when no function is found.
            ExpressionNodeCache.Recorder.Current?.MarkNotReusable();

            var dictionaryProvider = queryState.Manager
                .GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep);

            // A missing provider is a system error here, not the unknown-function validation error
            // the caller raises on a null result.
            if (dictionaryProvider == null)
            {
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenpse055", $"No data dictionary provider found on call to SQL function '{sqlFunction}'."
                    , naturalKey: sqlFunction);
            }

            // A null result means no user-defined function has this name, and the method then
            // returns null.
            PSqlFunctionSpec? function = dictionaryProvider.GetFunction(
                owner
                , executionOptions
                , sqlExecutionStep
                , sqlFunction);

            if (function != null)
            {
                var innerBlock = new List<Expression>(function.InputParameters?.Count ?? 0);

                innerBlock.Add(Expression.Constant(function.Version));

                const bool getRowIds = false;
                const bool skipPseudoColumns = false;

                // innerRow is a variable scoped to the block built below. It holds the call's
                // arguments and is passed to the function body as its variable row.
                var innerRow = Expression.Variable(typeof(ISparseArray));

                // The sparse array is built through a factory call with function.VariableIndex for
                // both size arguments, no row ids, no skipped pseudo-columns and the pool
                // parameter, so it is created anew each time the block runs.
                innerBlock.Add(
                    Expression.Assign(
                        innerRow
                        , Expression.Call(
                            SparseArrayReflection.sparseArrayConstructorInfo
                            , OwnerParameterExpression
                            , ExecutionOptionsParameterExpression
                            , Expression.Constant(function.VariableIndex)
                            , Expression.Constant(function.VariableIndex)
                            , Expression.Constant(getRowIds)
                            , Expression.Constant(skipPseudoColumns)
                            , SparseArrayPoolParameterExpression
                            , Expression.Constant(null, typeof(IEnumerable<object>))
                        )
                    ));

                if (function.InputParameters != null)
                {
                    // Arity must match exactly, with no defaults. Example: a function declaring 2
                    // inputs called with 3 arguments raises itgensql173.
                    if (functionArguments.Length != function.InputParameters.Count)
                    {
                        throw new ValidationException(
                            owner
                            , executionOptions
                            , "itgensql173"
                            , StringifyFormat.FormatSafe(
                                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn173_user_message_par3"),
                                function.Name,
                                function.InputParameters.Count,
                                functionArguments.Length
                            )
                        );
                    }

                    // Arguments fill the sparse array by position in declaration order, each boxed
                    // to object by Coerce.ConvertToObject.
                    int index = 0;

                    foreach (var (parameter, value) in function.InputParameters.Zip(functionArguments, (p, e) => (p, e)))
                    {
                        innerBlock.Add(
                            Expression.Assign(
                                Expression.Property(innerRow, sparseArrayIndexPropertyInfo, Expression.Constant(index))
                                , Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, value)));

                        index++;
                    }
                }

                Type returnType = DotnetDataType.GetType(
                    owner
                    , executionOptions
                    , function.ReturnDotnetDataType
                    , true);

                // The lambda captures the function spec and calls GetProjectionMetaChecked when
                // the expression runs, not when it is built. It uses the outer owner and options
                // for that lookup and passes its own parameters on to the projection.
                Expression<Projection> projection =
                    (_owner, _executionOptions, _sqlExecutionStep, _sparseArrayPool, _queryState, _row, _variableRow, _oldNewTriggerFields, _oldTriggerRow, _newTriggerRow, _sourceTriggerFields, _sourceTriggerRow)
                        => function.GetProjectionMetaChecked(owner, executionOptions)
                            .Projection(
                                _owner
                                , _executionOptions
                                , _sqlExecutionStep
                                , _sparseArrayPool
                                , _queryState
                                , _row
                                , _variableRow
                                , _oldNewTriggerFields
                                , _oldTriggerRow
                                , _newTriggerRow
                                , _sourceTriggerFields
                                , _sourceTriggerRow);

                // Whether to debug is decided while building, from the options at that moment.
                // Without a debug context the projection is invoked directly, with no row,
                // innerRow as the variable row and every trigger argument null. With one, the
                // debug invoker runs the function with innerRow. Either way the result is coerced
                // to the declared return type.
                Expression functionResult = Coerce.Convert(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , this.queryState.Manager
                    , PSqlDebugRuntime.GetDebugContext(executionOptions) == null
                        ? Expression.Invoke(
                            projection,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            SparseArrayPoolParameterExpression,
                            QueryStateParameterExpression,
                            Expression.Constant(null, typeof(ISparseArray)), // row,
                            innerRow // variableRow
                            , Expression.Constant(null, typeof(SqlColumnDefinitionCollection)) // oldNewTriggerFields
                            , Expression.Constant(null, typeof(ISparseArray)) // oldTriggerRow
                            , Expression.Constant(null, typeof(ISparseArray)) // newTriggerRow
                            , Expression.Constant(null, typeof(SqlColumnDefinitionCollection)) // sourceTriggerFields
                            , Expression.Constant(null, typeof(ISparseArray)) // sourceTriggerRow
                        )
                        : PSqlDebugInvoker.GetInvokeExpression(
                            PSqlDebugInvoker.invokeFunctionMethodInfo,
                            function,
                            innerRow),
                    returnType);

                innerBlock.Add(
                    functionResult
                );

                // The block's value is its last entry, the coerced function result; declaring
                // innerRow here keeps it local to each evaluation.
                var functionCallBlock = Expression.Block(
                    new[] { innerRow },
                    innerBlock);

                // Tries to fold the call to a constant. On success, the null state follows
                // directly from the folded value.
                if (TryFoldPSqlFunctionCall(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , function
                    , functionArguments
                    , functionCallBlock
                    , returnType
                    , out ConstantExpression? resultExpression))
                {
                    isNullExpression = resultExpression.Value == null;

                    // Contains debug code if applicable.

                    return resultExpression;
                }

                // A call that is not folded has an unknown null state.
                isNullExpression = null;

                // Contains debug code if applicable.

                return functionCallBlock;
            }

            // No function with this name; the caller goes on to suggest alternatives.
            isNullExpression = null;
            
            return null;
        }

        /// <summary>Returns the logarithm of a number: the natural logarithm when no base is given, otherwise the logarithm in the specified base.</summary>
        /// <param name="owner">Representation of the database in analysis.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The execution step we're in.</param>
        /// <param name="a">the number.</param>
        /// <param name="newBase">The optional base.</param>
        /// <returns>The logarithm of the number.</returns>
        public static decimal? Log(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , decimal a
            , decimal? newBase = null
        )
        {
            // The number is checked as argument 1 before any branch, so both the one-argument and
            // two-argument forms validate it.
            CheckArgumentGreaterThanZero(owner, executionOptions, "itgenttn497", "log", 1, a);

            if (newBase == null)
            {
                // Without a base, the natural logarithm is computed in decimal by DecimalEx.
                return DecimalEx.Log(a);
            }
            
            // The base is checked separately as argument 2 with its own error code.
            CheckArgumentGreaterThanZero(owner, executionOptions, "itgenttn514", "log", 2, newBase.Value);

            // Base 1 is rejected because ln 1 is 0, which would make the change-of-base division
            // undefined.
            if (newBase.Value == 1M)
            {
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenttn515"
                    , StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn082_user_message_par1"),
                        a
                    )
                );
            }

            // The based logarithm is computed in double through Math.Log(a, base), so it carries
            // double precision, unlike the decimal natural-log path above.
            double? aDouble = DataUtility.ConvertToDouble(owner, executionOptions, a);
            double? newBaseDouble = DataUtility.ConvertToDouble(owner, executionOptions, newBase);

            // A failed conversion to double yields null instead of an exception.
            if (aDouble == null || newBaseDouble == null)
            {
                return null;
            }

            return DataUtility.ConvertToDecimal(owner, executionOptions, Math.Log(aDouble.Value, newBaseDouble.Value));
        }

        /// <summary>
        /// Asks the current FunctionLicenseRequirementsBase whether the current application may use
        /// the function code as typed. When it may not, a licence exception is thrown naming both
        /// the lowercased and the typed name.
        /// </summary>
        private void CheckIsLicensed(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , string functionCode
            , string sqlFunction)
        {
            if (!FunctionLicenseRequirementsBase.GetCurrent(
                    owner,
                    executionOptions)
                .IsLicensed(
                    owner
                    , executionOptions
                    , Application.GetMyApp(
                        owner
                        , executionOptions
                        , false
                        , null!)
                    , functionCode))
            {
                throw new DraritixLicenceException(
                    owner
                    , executionOptions
                    , "itgenlic364"
                    , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic364_user_message_par2"), sqlFunction, functionCode)
                    , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic364_hint")
                    , naturalKey: functionCode);
            }
        }
    }
}
