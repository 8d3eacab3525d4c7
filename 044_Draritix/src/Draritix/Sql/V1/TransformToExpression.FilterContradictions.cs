/*
 * Builds pieces of LINQ expression trees and static helpers used while turning parsed SQL into
 * expressions. Null-aware conditions wrap one or two operands in a block that stores each operand
 * once in a named variable; the variable names take their suffix from queryState.NextQueryId. The
 * same shared queryState supplies the provider manager used to map table names. Date and time
 * literals and the current_date and localtime functions are folded to constants where possible and
 * otherwise become calls to TruncateToDate or TimeOfDayInSeconds. The remaining static helpers
 * decide what can be known about simple filters without running the query: orderability of
 * constants, list members, LIKE prefixes, whether a value satisfies a filter, and whether two
 * filters exclude each other.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Sql.V1.TransformToExpression;
using static Draritix.Basics.Helpers;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Creates a condition expression which takes into account possible NULL operands.
        /// As long as no NULLs are involved, the result of <code>ifNoneIsNull</code> is returned. Else, the result of <code>ifEitherIsNull</code>.
        /// </summary>
        private Expression AnyOperandNullCondition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Expression left, Expression right,
            Func<Expression, Expression, Expression> ifEitherIsNull, Func<ParameterExpression, ParameterExpression, Expression> ifNoneIsNull, bool? isLeftNull, bool? isRightNull)
        {
            // A null flag means unknown. A non-nullable value type can never hold NULL, so an
            // unknown or false flag becomes a definite false. A flag already true is left as it
            // is.
            if (!isLeftNull.GetValueOrDefault() && IsNotNullableValueType(left.Type))
            {
                isLeftNull = false;
            }

            if (!isRightNull.GetValueOrDefault() && IsNotNullableValueType(right.Type))
            {
                isRightNull = false;
            }

            // If either side is known to be NULL, the result is decided without evaluating any
            // operand. Both callbacks receive untyped null constants instead of the operands.
            if (isLeftNull.GetValueOrDefault() || isRightNull.GetValueOrDefault())
            {
                return ifEitherIsNull(
                    Expression.Constant(null),
                    Expression.Constant(null));
            }
            else
            {
                // The id becomes a suffix on the variable names. For example, id 7 gives variables
                // l7 and r7.
                int queryId = queryState.NextQueryId();

                var varLeft = Expression.Variable(left.Type, $"l{queryId}");
                var varRight = Expression.Variable(right.Type, $"r{queryId}");

                // Each operand is assigned once to its variable, and the callbacks and null tests
                // read the variables. This way an operand expression is not evaluated more than
                // once.
                var assignVars = new[] { varLeft, varRight };

                // Both sides are proven non-null, so no runtime NULL test is emitted.
                if (isLeftNull == false && isRightNull == false)
                {
                    return Expression.Block(assignVars,
                            Expression.Assign(
                                varLeft,
                                left),
                            Expression.Assign(
                                varRight,
                                right),
                            ifNoneIsNull(varLeft, varRight));
                }

                // If both operands are constants, the NULL question is answered now from their
                // values rather than at run time.
                if (left is ConstantExpression leftInputConstantExpression &&
                    right is ConstantExpression rightInputConstantExpression)
                {
                    var leftConstant = leftInputConstantExpression.Value;
                    var rightConstant = rightInputConstantExpression.Value;

                    if (leftConstant == null ||
                        rightConstant == null)
                    {
                        return ifEitherIsNull(varLeft, varRight);
                    }
                    else
                    {
                        return Expression.Block(assignVars,
                            Expression.Assign(
                                varLeft,
                                left),
                            Expression.Assign(
                                varRight,
                                right),
                            ifNoneIsNull(varLeft, varRight)
                        );
                    }
                }

                // Only the left side is a constant. A null constant settles the result
                // immediately. Otherwise only the right variable still needs a runtime NULL test.
                if (left is ConstantExpression leftConstantExpression)
                {
                    if (leftConstantExpression.Value == null)
                    {
                        return ifEitherIsNull(varLeft, varRight);
                    }
                    else
                    {
                        return Expression.Block(assignVars, Expression.Assign(
                                varLeft,
                                left),
                            Expression.Assign(
                                varRight,
                                right),
                            ConditionOfOneType(
                                Expression.Equal(
                                    Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, varRight, typeof(object)),
                                    Expression.Constant(null)),
                                ifEitherIsNull(varLeft, varRight),
                                ifNoneIsNull(varLeft, varRight)));
                    }
                }

                // This mirrors the left-constant case: only the left variable is tested at run
                // time.
                if (right is ConstantExpression rightConstantExpression)
                {
                    if (rightConstantExpression.Value == null)
                    {
                        return ifEitherIsNull(varLeft, varRight);
                    }
                    else
                    {
                        return Expression.Block(assignVars, Expression.Assign(
                                varLeft,
                                left),
                            Expression.Assign(
                                varRight,
                                right),
                            ConditionOfOneType(
                                Expression.Equal(
                                    Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, varLeft, typeof(object)),
                                    Expression.Constant(null)),
                                ifEitherIsNull(varLeft, varRight),
                                ifNoneIsNull(varLeft, varRight)));
                    }
                }

                // Neither side is constant or known. The emitted test ORs a NULL check on each
                // variable, and the resulting condition is passed with both branches to
                // ConditionOfOneType.
                return Expression.Block(assignVars,
                    Expression.Assign(
                        varLeft,
                        left),
                    Expression.Assign(
                        varRight,
                        right),
                    ConditionOfOneType(
                        Expression.Or(
                            Expression.Equal(Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, varLeft, typeof(object)), Expression.Constant(null)),
                            Expression.Equal(Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, varRight, typeof(object)), Expression.Constant(null))
                        ),
                        ifEitherIsNull(varLeft, varRight),
                        ifNoneIsNull(varLeft, varRight)));
            }
        }

        /// <summary>
        /// Returns an expression which evaluates to <code>ifIsNull</code> when the operand is <code>NULL</code>,
        /// otherwise to the result of <code>ifNotNull</code> or <code>NULL</code>.
        /// </summary>
        private Expression OperandNullCondition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Expression left, Expression ifIsNull, Func<ParameterExpression, Expression>? ifNotNull)
        {
            // The operand is stored in a variable named v plus the query id, so it is evaluated
            // once and then tested and passed to ifNotNull.
            int queryId = queryState.NextQueryId();

            var varTemp = Expression.Variable(left.Type, $"v{queryId}");

            var assignVars = new[] { varTemp };

            return Expression.Block(assignVars,
                            Expression.Assign(
                                varTemp,
                                left),
                            Expression.Condition(
                                Expression.Equal(Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, varTemp, typeof(object)), Expression.Constant(null)),
                                ifIsNull,
                                ifNotNull?.Invoke(varTemp) ?? Expression.Constant(null)
                            )
                        );
        }

        /// <summary>
        /// Checks that the two static reflection fields for the lazy value and sparse array index
        /// properties are set. It throws a DraritixSystemException with its own code for each one
        /// that is missing.
        /// </summary>
        public static void CheckSpecialProperties(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (lazyValuePropertyInfo == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensql307", "Lazy value property missing.");
            }

            if (sparseArrayIndexPropertyInfo == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensql308", "Sparse array index property missing.");
            }
        }

        internal (string catalogName, string schemaName, string tableName, string fullTableName, string dataContainerAlias) ParseFullTableIdentifier(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DraritixSQL.FullTableIdentifierContext fti,
            DraritixSQL.DistributedAliasDirectiveContext? distributedAliasDirectiveContext)
        {
            // This instance overload only supplies the provider manager from queryState to the
            // static overload.
            return ParseFullTableIdentifier(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryState.Manager,
                fti,
                distributedAliasDirectiveContext);
        }

        internal static(string catalogName, string schemaName, string tableName, string fullTableName, string dataContainerAlias) ParseFullTableIdentifier(GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            DraritixSQL.FullTableIdentifierContext fti,
            DraritixSQL.DistributedAliasDirectiveContext? distributedAliasDirectiveContext)
        {
            // Each name part is optional in the grammar. The null-conditional passes null for an
            // absent catalog, schema or table identifier.
            var catalogName = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fti.catalogIdentifier()?.identifier(), true);
            var schemaName = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fti.schemaIdentifier()?.identifier(), true);
            var tableName = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fti.tableIdentifier()?.identifier(), true);

            var dataContainerAlias = ParseDataContainerAlias(owner, executionOptions, sqlExecutionStep, distributedAliasDirectiveContext?.dataContainerAlias());

            (catalogName, schemaName, tableName, dataContainerAlias) = manager.MapObjectName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, tableName, dataContainerAlias);

            var fullTableName = GetFullTableName(catalogName, schemaName, tableName);

            return (catalogName, schemaName, tableName, fullTableName, dataContainerAlias);
        }

        /// <summary>
        /// Joins the name parts with dots. Any part that itself contains a dot is wrapped in square
        /// brackets so its dot is not read as a separator.
        /// </summary>
        internal static string GetFullTableName(string? catalogName, string? schemaName, string? tableName)
        {
            if (!string.IsNullOrEmpty(catalogName) && catalogName.Contains("."))
            {
                catalogName = $"[{catalogName}]";
            }

            if (!string.IsNullOrEmpty(schemaName) && schemaName.Contains("."))
            {
                schemaName = $"[{schemaName}]";
            }

            if (!string.IsNullOrEmpty(tableName) && tableName.Contains("."))
            {
                tableName = $"[{tableName}]";
            }

            // A catalog forces all three parts to be joined, even when the schema is empty. For
            // example, catalog c, empty schema and table t give "c..t". Schema dbo with table a.b
            // gives "dbo.[a.b]". With neither catalog nor schema, the table name is returned as it
            // stands.
            return !string.IsNullOrEmpty(catalogName)
                ? $"{catalogName}.{schemaName}.{tableName}"
                : (!string.IsNullOrEmpty(schemaName)
                    ? $"{schemaName}.{tableName}"
                    : tableName);
        }

        /// <summary>
        /// Concatenates the non-null column sequences into one sequence, starting from an empty
        /// array. A null params collection or an all-null input yields an empty sequence. Concat is
        /// deferred, so the input sequences are only read when the result is enumerated.
        /// </summary>
        private static IEnumerable<DatabaseColumn> ConcatUsedFields(GlobalState owner, ExecutionOptions executionOptions, params IEnumerable<IEnumerable<DatabaseColumn>?> databaseColumns)
        {
            IEnumerable<DatabaseColumn> result = new DatabaseColumn[] { };

            if (databaseColumns is not null)
            {
                foreach (var databaseColumnEnumeration in databaseColumns)
                {
                    if (databaseColumnEnumeration != null)
                    {
                        result = result.Concat(databaseColumnEnumeration);
                    }
                }
            }

            return result;
        }

        internal static CreateOrReplaceAction GetCreateOrReplaceAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.CreateOrReplaceContext context, DraritixSQL.IfNotExistsContext? ifNotExists)
        {
            CreateOrReplaceAction result;

            // OR is tested before CREATE and REPLACE. A context carrying OR therefore maps to
            // CreateOrReplace, whatever other tokens it holds.
            if (context.OR() is not null)
            {
                // An OR REPLACE statement cannot also say IF NOT EXISTS. That combination is
                // rejected rather than ignored.
                if (ifNotExists is not null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql747", "Invalid combination of create or replace and if not exists.");
                }

                result = CreateOrReplaceAction.CreateOrReplace;
            }
            else if (context.CREATE() is not null)
            {
                // A plain CREATE is strict, unless IF NOT EXISTS turns it into a create that is
                // skipped when the object exists.
                result = ifNotExists is not null ? CreateOrReplaceAction.CreateIfNotExists : CreateOrReplaceAction.CreateStrict;
            }
            else if (context.REPLACE() is not null)
            {
                // A plain REPLACE ignores any IF NOT EXISTS clause.
                result = CreateOrReplaceAction.Replace;
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensql745", "Invalid create or replace action.");
            }

            return result;
        }

        public override ExpressionAndFilter VisitDatetimeLiteral ([NotNull]DraritixSQL.DatetimeLiteralContext context)
        {
            var owner         = queryState.Owner;
            var executionOptions = queryState.ExecutionOptions;
            var sqlExecutionStep = queryState.ExecutionEnvironment.SqlExecutionStep;

            // The literal's string part is converted to plain text first. The token in
            // context.kind then selects which formats the text must match.
            var text = Coerce.ConvertToString(
                owner,
                executionOptions,
                sqlExecutionStep,
                context.stringLiteral());

            if (!TryParseDatetimeLiteral(context.kind.Type, text, out var value))
            {
                // The message is filled with the offending text and the kind keyword in upper
                // case, so a bad literal reports both the value and the expected kind.
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn012",
                    StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn012_msg_par2"), text, context.kind.Text.ToUpperInvariant()),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn012_hint"));
            }

            // The constant is typed with the runtime type of the parsed value, so a time literal
            // yields a TimeSpan constant and other kinds yield a DateTime constant.
            var result = new ExpressionAndFilter(
                owner,
                executionOptions,
                Expression.Constant(value, value.GetType()),
                value,
                false,
                true,
                false);

            AddDebugInfo(owner, executionOptions, sqlExecutionStep, context, result, "VisitDatetimeLiteral");

            return result;
        }

        internal static bool TryParseDatetimeLiteral(int kind, string text, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out object? value)
        {
            // These named token types select the date and time format lists. Any other kind falls
            // through to the timestamp formats.
            const int dateTokenType = 103;
            const int timeTokenType = 438;

            value = null;

            // Null or empty text fails at once, leaving value null as the NotNullWhen contract
            // requires.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            var formats = kind == dateTokenType
                ? dateLiteralFormats
                : kind == timeTokenType
                    ? timeLiteralFormats
                    : timestampLiteralFormats;

            // Text without an offset is taken as UTC, and text with an offset is converted to UTC,
            // so a successful parse always gives a UTC DateTime. Only exact matches against the
            // chosen format list succeed.
            if (!DateTime.TryParseExact(
                text,
                formats,
                CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal,
                out var parsed))
            {
                return false;
            }

            // For a time literal only TimeOfDay is kept, so whatever date part the parser filled
            // in is dropped.
            value = kind == timeTokenType
                ? parsed.TimeOfDay
                : parsed;

            return true;
        }

        private (Expression, bool?, object? value, bool) HandleFunctionCurrent_date(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter [] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            // current_date is derived from the sysdate result. If that result is already a
            // constant, the truncation is done now. Otherwise a call to TruncateToDate is emitted
            // around the sysdate expression.
            var (expressionResult, isNull, expressionValue, hasError) = HandleFunctionSysdate(owner, executionOptions, sqlExecutionStep, manager, expressionAndFilters, expressions, sqlFunctionLowerCase);

            if (expressionResult is ConstantExpression)
            {
                var data = TruncateToDate((DateTime?)expressionValue);
                return (Expression.Constant(data, typeof(DateTime?)), isNull, data, hasError);
            }

            // The operand is converted to DateTime? because TruncateToDate takes a nullable
            // DateTime.
            return (Expression.Call(truncateToDateMethodInfo, Expression.Convert(expressionResult, typeof(DateTime?))), isNull, expressionValue, hasError);
        }

        private (Expression, bool?, object? value, bool) HandleFunctionLocaltime(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter [] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            // localtime follows the same pattern as current_date. A constant sysdate is reduced
            // now to its time of day in whole seconds, and otherwise a call to TimeOfDayInSeconds
            // is emitted.
            var (expressionResult, isNull, expressionValue, hasError) = HandleFunctionSysdate(owner, executionOptions, sqlExecutionStep, manager, expressionAndFilters, expressions, sqlFunctionLowerCase);

            if (expressionResult is ConstantExpression)
            {
                var data = TimeOfDayInSeconds((DateTime?)expressionValue);
                return (Expression.Constant(data, typeof(TimeSpan?)), isNull, data, hasError);
            }

            return (Expression.Call(timeOfDayInSecondsMethodInfo, Expression.Convert(expressionResult, typeof(DateTime?))), isNull, null, hasError);
        }

        internal static string GetDatabaseDataTypeName(DraritixSQL.SqlDataTypeContext ctx)
        {
            // If the VARYING token is present, the name is normalised to "character varying".
            // Otherwise the text of the parse node is returned.
            if (ctx.VARYING() is not null)
            {
                return "character varying";
            }

            return ctx.GetText();
        }

        /// <summary>
        /// Truncates the specified moment to a moment at the start of the day.
        /// </summary>
        /// <param name="moment">The moment.</param>
        public static DateTime? TruncateToDate(DateTime? moment)
        {
            // Date keeps the Kind of the input and sets the time to midnight. A null moment stays
            // null.
            return moment?.Date;
        }

        /// <summary>
        /// Gets the time of day of the moment, truncated to whole seconds.
        /// </summary>
        /// <param name="moment">The moment.</param>
        public static TimeSpan? TimeOfDayInSeconds(DateTime? moment)
        {
            if (!moment.HasValue)
            {
                return null;
            }

            // Truncation removes the sub-second ticks. For example, 14:30:59.750 has 7,500,000
            // ticks past the second, and subtracting them gives 14:30:59.
            var ticks = moment.Value.TimeOfDay.Ticks;

            return TimeSpan.FromTicks(ticks - (ticks % TimeSpan.TicksPerSecond));
        }

        private static bool IsComparison(CompareOperator compareOperator)
        {
            // These are the operators that compare a value against one or more operands. Every
            // other operator, IsNotTrue among them, returns false.
            switch (compareOperator)
            {
                case CompareOperator.Equals:
                case CompareOperator.LessThan:
                case CompareOperator.LessThanOrEqual:
                case CompareOperator.MoreThan:
                case CompareOperator.MoreThanOrEqual:
                case CompareOperator.NotEqual:
                case CompareOperator.In:
                case CompareOperator.NotIn:
                case CompareOperator.Like:
                case CompareOperator.NotLike:
                case CompareOperator.Between:
                    return true;
                default:
                    return false;
            }
        }

        private static bool IsLowerBound(CompareOperator compareOperator)
        {
            // Both strict and inclusive greater-than count as lower bounds. Equals is neither a
            // lower nor an upper bound.
            return compareOperator == CompareOperator.MoreThan ||
                   compareOperator == CompareOperator.MoreThanOrEqual;
        }

        private static bool IsUpperBound(CompareOperator compareOperator)
        {
            return compareOperator == CompareOperator.LessThan ||
                   compareOperator == CompareOperator.LessThanOrEqual;
        }

        /// <summary>
        /// True when a value is an orderable constant: text, date, guid or a number.
        /// Database columns, null and booleans are excluded.
        /// </summary>
        private static bool IsOrderableConstant(object? value)
        {
            // Column references and DBNull are rejected explicitly. Booleans and other types fail
            // the type list.
            return value != null &&
                   value is not DatabaseColumn &&
                   value is not DBNull &&
                   (value is string ||
                    value is DateTime ||
                    value is DateTimeOffset ||
                    value is Guid ||
                    IsNumericConstant(value));
        }

        private static bool IsNumericConstant(object? value)
        {
            return value is sbyte ||
                   value is byte ||
                   value is short ||
                   value is ushort ||
                   value is int ||
                   value is uint ||
                   value is long ||
                   value is ulong ||
                   value is float ||
                   value is double ||
                   value is decimal;
        }

        /// <summary>
        /// True when two constants can be compared with <c>CompareTo</c>.
        /// Numbers of different types qualify, any other pair must have the same type.
        /// </summary>
        private static bool AreOrderablePair(object a, object b)
        {
            // Numbers of different types may be compared, such as int 5 with double 5.0. Strings,
            // dates and guids pair only with their own type, so a string and a DateTime do not
            // qualify.
            return IsOrderableConstant(a) &&
                   IsOrderableConstant(b) &&
                   (a.GetType() == b.GetType() || (IsNumericConstant(a) && IsNumericConstant(b)));
        }

        /// <summary>
        /// Returns the list members of a filter when all members are orderable constants,
        /// null otherwise.
        /// </summary>
        private static List<object>? GetOrderableListMembers(SimpleFilter filter)
        {
            // A string is an IEnumerable of characters, so it is excluded explicitly. Otherwise a
            // single text value would be read as a list of chars.
            if (filter.Value is not IEnumerable enumerable || filter.Value is string)
            {
                return null;
            }

            var members = new List<object>();

            foreach (var member in enumerable)
            {
                // A single non-orderable member rejects the whole list. An empty list, however,
                // returns an empty result rather than null.
                if (!IsOrderableConstant(member))
                {
                    return null;
                }

                members.Add(member);
            }

            return members;
        }

        /// <summary>
        /// Returns the fixed prefix of a LIKE pattern which ends with a single trailing
        /// '%' and contains no other wildcards, null otherwise.
        /// </summary>
        private static string? GetLikePrefix(object? pattern)
        {
            // The pattern needs at least one character before the trailing percent sign. For
            // example, "abc%" gives "abc", while "%" alone gives null.
            if (pattern is not string s || s.Length < 2 || s[^1] != '%')
            {
                return null;
            }

            var prefix = s[..^1];

            // If the prefix holds any character from LIKE_SPECIAL_CHARACTERS, it is not a plain
            // prefix and null is returned.
            return prefix.IndexOfAny(SqlUtility.LIKE_SPECIAL_CHARACTERS) < 0
                ? prefix
                : null;
        }

        /// <summary>
        /// Evaluates a value against one simple filter, null when this cannot be
        /// determined statically.
        /// </summary>
        private static bool? Satisfies(GlobalState owner, ExecutionOptions executionOptions, object value, SimpleFilter filter)
        {
            // A null result means the outcome cannot be known statically. Callers must treat it as
            // unknown, not as false.
            switch (filter.CompareOperator)
            {
                case CompareOperator.Equals:
                case CompareOperator.LessThan:
                case CompareOperator.MoreThan:
                case CompareOperator.LessThanOrEqual:
                case CompareOperator.MoreThanOrEqual:
                case CompareOperator.NotEqual:
                    // A NULL comparison operand makes the outcome unknown. Otherwise the decision
                    // is left to Holds.
                    return filter.Value is not null
                        ? Holds(filter.CompareOperator, value, filter.Value)
                        : null;
                case CompareOperator.In:
                case CompareOperator.NotIn:
                    var members = GetOrderableListMembers(filter);

                    // Every list member must pair orderably with the value. Otherwise equality
                    // across the list is not trusted and the result is unknown.
                    if (members is null ||
                        members.Any(m => !AreOrderablePair(value, m)))
                    {
                        return null;
                    }

                    // Members are matched with SqlUtility.ValueComparer. An empty member list
                    // makes In false and NotIn true. For example, value 3 against members 1 and 3
                    // gives In true and NotIn false.
                    var inValue = members.Any(m => SqlUtility.ValueComparer.Equals(value, m));

                    return filter.CompareOperator == CompareOperator.In ? inValue : !inValue;
                case CompareOperator.Between:
                    if (filter.Value is null || filter.Value2 is null)
                    {
                        return null;
                    }

                    // Between is inclusive at both ends. For example, value 5 Between 1 and 5
                    // gives 5 >= 1 and 5 <= 5, so the result is true. If either bound is unknown,
                    // the result is unknown.
                    var lower = Holds(CompareOperator.MoreThanOrEqual, value, filter.Value);
                    var upper = Holds(CompareOperator.LessThanOrEqual, value, filter.Value2);

                    return lower.HasValue && upper.HasValue
                        ? lower.Value && upper.Value
                        : null;
                case CompareOperator.Like:
                case CompareOperator.NotLike:
                    // LIKE is only decided for a text value and a text pattern. Matching uses the
                    // CaseSensitive setting of SqlUtility.ValueComparer.
                    if (value is not string text || filter.Value is not string pattern)
                    {
                        return null;
                    }

                    var like = SqlUtility.MatchesValueLike(owner, executionOptions, text, pattern, SqlUtility.ValueComparer.CaseSensitive);

                    return filter.CompareOperator == CompareOperator.Like ? like : !like;
                case CompareOperator.IsNotTrue:
                    // This case reads only the filter's own boolean Value, not the value argument:
                    // a false filter value gives true, and a true one gives false.
                    if (filter.Value is not bool boolValue)
                    {
                        return null;
                    }

                    var isTrue = boolValue;

                    return !isTrue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// True when two simple filters are statically recognised as mutually exclusive.
        /// When the constants involved cannot be compared, false is returned.
        /// </summary>
        private static bool AreContradictoryFilters(GlobalState owner, ExecutionOptions executionOptions, SimpleFilter first, SimpleFilter second)
        {
            try
            {
                // The ordered check runs with the filters in both orders, so the result does not
                // depend on which filter comes first.
                return AreContradictoryFiltersOrdered(owner, executionOptions, first, second)
                       || AreContradictoryFiltersOrdered(owner, executionOptions, second, first);
            }
            catch (Exception exception) when (exception is InvalidCastException or FormatException or ArgumentException or OverflowException)
            {
                // Conversion and comparison failures between incompatible constants mean the pair
                // is not proven contradictory, so false is returned instead of the exception.
                return false;
            }
        }
    }
}
