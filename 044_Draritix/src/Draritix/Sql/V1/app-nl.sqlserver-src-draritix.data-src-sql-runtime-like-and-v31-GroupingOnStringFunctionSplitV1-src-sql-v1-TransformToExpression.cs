/*
 * Turns parsed SQL conditions into LINQ expressions for LIKE with an escape, and adds rewrite
 * helpers used while building the query. TryGetConditionOnColumn and TryGetLiteral reduce one
 * conjunct to an InSubqueryCondition. TakeInSubqueryFilters later consumes the shared
 * pendingInSubqueryConditions entry once, for the matching select statement, and turns those
 * conditions into a filter group on the subquery's single column. ParseLikeEscape evaluates a LIKE
 * at build time when everything is constant. Otherwise it tries TrySimplifyLikeEscape, and failing
 * that compiles a call with an optional push-down filter. The remaining helpers build three-valued
 * (Kleene) conditions on bool? and simplify comparisons from known column widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;

using Antlr4.Runtime.Tree;
using Antlr4.Runtime;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// Builds an expression from a tree for SQL execution.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    #region likeAndEscape


    /// <summary>
    /// Reduces a conjunct to a condition on the named column with non-null numeric or date
    /// literals: a between, an in with a literal list, or one of six comparisons with the column on
    /// either side. Anything else returns false with condition left at default.
    /// </summary>
    private bool TryGetConditionOnColumn(ExpressionContext conjunct, string column, out InSubqueryCondition condition)
    {
        condition = default;

        // With not present, the literals would describe the rows that are excluded, so no
        // condition is produced.
        if (conjunct.not() != null)
        {
            return false;
        }

        // Only a field identifier, once parentheses are removed, whose deterministic text equals
        // column exactly (ordinal, case-sensitive) counts as the column.
        bool IsColumn(IParseTree operand) =>
            operand is ExpressionContext o && UnwrapParentheses(o).fieldIdentifier() != null &&
            string.Equals(GetDeterministicText(o), column, StringComparison.Ordinal);

        var operands = conjunct.expression();

        if (conjunct.between() != null)
        {
            object value;
            object value2;

            // The lower bound comes from the betweenBound rule and the upper bound from
            // operands[1]; both must pass TryGetLiteral.
            if (operands.Length == 2 && IsColumn(operands[0]) && TryGetLiteral(conjunct.betweenBound(), out value) &&
                TryGetLiteral(operands[1], out value2))
            {
                // Value holds the lower bound and Value2 the upper, so "col between 1 and 5" gives
                // (Between, 1, 5).
                condition = new InSubqueryCondition(CompareOperator.Between, value, value2);
                return true;
            }

            return false;
        }

        if (conjunct.in_() != null)
        {
            // An in over a subquery, or one with no list items after the column, gives no
            // condition.
            if (conjunct.inSelectStatement != null || operands.Length < 2 || !IsColumn(operands[0]))
            {
                return false;
            }

            // Every list item must be a literal; a single non-literal rejects the whole conjunct,
            // because a partial set would lose rows.
            List<object> usedValues = new(operands.Length - 1);

            for (int i = 1; i < operands.Length; i++)
            {
                if (!TryGetLiteral(operands[i], out object candidate))
                {
                    return false;
                }

                usedValues.Add(candidate);
            }

            // Duplicates collapse under SqlUtility.ValueComparer, so "col in (1, 2, 2)" becomes
            // Contains over a set of two values with a null Value2.
            condition = new InSubqueryCondition(
                CompareOperator.Contains,
                new HashSet<object>(usedValues, SqlUtility.ValueComparer),
                null);

            return true;
        }

        // Beyond between and in, only binary comparisons are considered.
        if (operands.Length != 2)
        {
            return false;
        }

        // Only these six operators qualify; any other binary operator ends in false below.
        CompareOperator? compareOperator =
            conjunct.gt() != null ? CompareOperator.MoreThan
            : conjunct.ge() != null ? CompareOperator.MoreThanOrEqual
            : conjunct.lt() != null ? CompareOperator.LessThan
            : conjunct.le() != null ? CompareOperator.LessThanOrEqual
            : conjunct.eq() != null ? CompareOperator.Equals
            : conjunct.neq() != null ? CompareOperator.NotEqual
            : null;

        if (!compareOperator.HasValue)
        {
            return false;
        }

        // Column on the left: the operator is kept as written, e.g. "col > 3" gives (MoreThan, 3).
        if (IsColumn(operands[0]) && TryGetLiteral(operands[1], out object literal))
        {
            condition = new InSubqueryCondition(compareOperator.Value, literal, null);
            return true;
        }

        // Column on the right: the operator goes through Mirror before storing, so "3 < col" is
        // recorded against the literal 3 with the mirrored operator.
        if (IsColumn(operands[1]) && TryGetLiteral(operands[0], out object literal2))
        {
            condition = new InSubqueryCondition(Mirror(compareOperator.Value), literal2, null);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Whether the grammar rule is a constant expression, possibly negated, with a value that is not
    /// <c>null</c> and is numeric or a date. That value is returned.
    /// </summary>
    private bool TryGetLiteral(ParserRuleContext operand, out object value)
    {
        // value is assigned before the type check at the end, so on a false return it may still
        // hold a non-null string or other constant; callers must go by the return value.
        value = null;

        var unwrapped = operand is ExpressionContext e ? UnwrapParentheses(e) : (ParserRuleContext)operand;

        // Accepts a bare constant, or a negate with exactly one constant operand such as "-5", for
        // both expression and betweenBound rules.
        bool isConstantRule = unwrapped is ExpressionContext expressionContext &&
            (expressionContext.constantExpression() != null ||
            expressionContext.negate != null && expressionContext.expression().Length == 1 &&
            expressionContext.expression()[0].constantExpression() != null) ||
            unwrapped is BetweenBoundContext betweenBoundContext &&
            (betweenBoundContext.constantExpression() != null || betweenBoundContext.negate != null &&
            betweenBoundContext.betweenBound().Length == 1 &&
            betweenBoundContext.betweenBound()[0].constantExpression() != null);

        if (!isConstantRule)
        {
            return false;
        }

        // The rule is visited to get its evaluated form; only a ConstantExpression result is used.
        ExpressionAndFilter expressionAndFilter = unwrapped is BetweenBoundContext betweenBound
            ? VisitBetweenBound(betweenBound)
            : VisitExpression((ExpressionContext)unwrapped);

        // Null and DBNull are rejected, so "col = null" never yields a condition.
        if (expressionAndFilter.Expression is not ConstantExpression constant || constant.Value == null ||
            constant.Value is DBNull)
        {
            return false;
        }

        value = constant.Value;
        // Strings, booleans and other types give false here; only numeric, DateTime and
        // DateTimeOffset values qualify.
        return IsNumericConstant(value) || value is DateTime || value is DateTimeOffset;
    }

    /// <summary>
    /// Takes the pending conditions on the tested column of an in with a subquery, so that they can be
    /// pushed into the subquery.
    /// </summary>
    /// <remarks>
    /// Returns <c>null</c> when there are no pending conditions for this statement, or when the single
    /// column of the subquery does not match the type of the values.
    /// </remarks>
    private QueryObject TakeInSubqueryFilters(GlobalState owner, ExecutionOptions executionOptions, SelectStatementContext selectStatement, SqlColumnDefinitionCollection fields)
    {
        // The pattern needs all three parts non-null, and the stored context must be this very
        // select statement instance, not just an equal one.
        if (pendingInSubqueryConditions is not ({ } context, { } conditions, { } columnType) || !ReferenceEquals(context, selectStatement))
        {
            return null;
        }

        // The entry is cleared before the type checks, so the conditions are consumed even when a
        // check below returns null and cannot reach a later subquery.
        pendingInSubqueryConditions = null;

        // Only a single-column subquery whose column has a known, non-string type can take the
        // conditions.
        if (fields.Count != 1 || fields[0].DotnetDataType is null or "string")
        {
            return null;
        }

        // A nullable column type is compared by its underlying type, so int? is matched as int.
        Type reducedType = Nullable.GetUnderlyingType(columnType) ?? columnType;

        if (!string.Equals(DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, reducedType),
            fields[0].DotnetDataType, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        // The values of the conditions must match the type of the column, so that pushing them down
        // cannot change the outcome of a filter.
        bool isNumericReducedType = IsNumericType(reducedType) || reducedType == typeof(double) || reducedType == typeof(float);

        // For a numeric column any numeric constant passes, with double and float added explicitly
        // beside IsNumericType; otherwise the runtime type must equal the column type exactly, so
        // a DateTimeOffset against a DateTime column rejects all.
        foreach (var condition in conditions)
        {
            // An in-list contributes every set member; other conditions contribute Value and, for
            // between, the non-null Value2.
            var values = condition.Value is HashSet<object> inList
                ? inList
                : new[] { condition.Value, condition.Value2 }.Where(v => v != null);

            foreach (var value in values)
            {
                if (isNumericReducedType ? !IsNumericConstant(value) : value.GetType() != reducedType)
                {
                    return null;
                }
            }
        }

        // One clone of the subquery column is shared by every filter of the group.
        DatabaseColumn clonedColumn = fields[0].Clone(owner, executionOptions);

        FilterGroup filterGroup = new FilterGroup(owner, executionOptions);

        foreach (var condition in conditions)
        {
            filterGroup.Add(owner, executionOptions,
                new SimpleFilter(owner, executionOptions, clonedColumn, condition.CompareOperator, condition.Value, condition.Value2));
        }

        QueryObject pushDownQueryObject = new QueryObject();
        pushDownQueryObject.AddFilterGroup(filterGroup);

        // Counted under "transitivity" for the simplification statistics.
        ExpressionSimplificationControl.CountApplication("transitivity");

        DraritixTrace.WriteLine(owner, executionOptions,
            $"Hand the {conditions.Count:N0} condition(s) on the tested column to the subquery of the in as '{pushDownQueryObject}'.", "itgensse269");

        return pushDownQueryObject;
    }

    /// <summary>
    /// Three paths: constant pattern and escape with a constant left side are decided now; constant
    /// pattern and escape otherwise compile to a call on the parsed LikePattern; a non-constant
    /// pattern or escape is matched at run time.
    /// </summary>
    private ExpressionAndFilter ParseLikeEscape(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter left, ExpressionAndFilter pattern, ExpressionAndFilter escape, bool isNot)
    {
        // The result uses fields if any of the three operands does.
        bool usesFields = left.UsesField || pattern.UsesField || escape.UsesField;
        bool caseSensitive = queryState.LikeIsCaseSensitive;

        if (pattern.Expression is ConstantExpression patternConstant && escape.Expression is ConstantExpression escapeConstant)
        {
            LikePattern likePattern = LikePattern.Parse(owner, executionOptions, patternConstant.Value, escapeConstant.Value);

            // When LikePattern.Parse returns null, the whole like becomes the null constant of
            // type bool?.
            if (likePattern == null)
            {
                return new ExpressionAndFilter(owner, executionOptions, Expression.Constant(null, typeof(bool?)), null,
                    usesFields, true, true);
            }

            if (left.Expression is ConstantExpression leftConstant)
            {
                // not is applied only to a known result, so an unknown match stays null.
                bool? constantResult = likePattern.Matches(owner, executionOptions, leftConstant.Value, caseSensitive);

                if (isNot && constantResult.HasValue)
                {
                    constantResult = !constantResult.Value;
                }

                // The constant result doubles as the filter data; a null result is flagged by the
                // last argument.
                return new ExpressionAndFilter(owner, executionOptions, Expression.Constant(constantResult, typeof(bool?)),
                    constantResult, usesFields, true, !constantResult.HasValue);
            }

            // Simplification is tried only once the pattern is known and the left side is not
            // constant.
            if (TrySimplifyLikeEscape(owner, executionOptions, sqlExecutionStep, left, likePattern, isNot,
                out var simplifiedLikeEscape))
            {
                return simplifiedLikeEscape;
            }

            // The parsed LikePattern is embedded as a constant, so the pattern and escape are
            // parsed once while building, not per row.
            Expression expression = Expression.Call(Expression.Constant(likePattern, typeof(LikePattern)), likePatternMatchesMethodInfo,
                OwnerParameterExpression, ExecutionOptionsParameterExpression,
                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, left.Expression, typeof(object)),
                Expression.Constant(caseSensitive, typeof(bool)));

            if (isNot)
            {
                expression = Expression.Not(expression);
            }

            object pushDownFilter = null;
            bool pushDownIsExact = false;

            // Only a like that is not negated is pushed down on a database column.
            if (!isNot && left.Data is DatabaseColumn likeColumn)
            {
                if (likePattern.PushDownPattern is not null)
                {
                    string pushDown = likePattern.PushDownPattern;
                    // An empty push-down pattern does not count as wildcards only; "%%" does and
                    // gives an IsNull filter with false instead of a Like.
                    bool onlyAnyWildcards = pushDown.Length > 0 && pushDown.All(c => c == '%');

                    // When it only contains wildcards, there is no filtering to the SQL operation but a check on null
                    // content, as that is treated separately in the data access.
                    pushDownFilter = onlyAnyWildcards
                        ? new SimpleFilter(owner, executionOptions, likeColumn, CompareOperator.IsNull, false)
                        : new SimpleFilter(owner, executionOptions, likeColumn, CompareOperator.Like, pushDown);

                    // The pushed down pattern selects exactly the matching rows.
                    pushDownIsExact = true;
                }
                else
                {
                    // Otherwise a pattern selecting a superset is pushed down; the like itself is still evaluated.
                    pushDownFilter = new SimpleFilter(owner, executionOptions, likeColumn, CompareOperator.Like, likePattern.SupersetPattern);
                }
            }

            // pushDownIsExact tells whether the filter alone selects the matching rows or only a
            // superset; the like expression is returned in both cases.
            return new ExpressionAndFilter(owner, executionOptions,
                expression,
                pushDownFilter,
                usesFields,
                pushDownIsExact, fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, pattern.FieldsUsed, escape.FieldsUsed));
        }

        // Here the pattern and escape are values known only per row, so all three are boxed to
        // object and matched by the method behind matchesValueLikeEscapeMethodInfo; no push-down
        // filter is produced.
        Expression matchesValueLikeEscape = Expression.Call(matchesValueLikeEscapeMethodInfo,
            OwnerParameterExpression,
            ExecutionOptionsParameterExpression,
            Coerce.Convert(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, left.Expression, typeof(object)),
            Coerce.Convert(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, pattern.Expression, typeof(object)),
            Coerce.Convert(owner, executionOptions, sqlExecutionStep, this.queryState.Manager, escape.Expression, typeof(object)),
            Expression.Constant(caseSensitive, typeof(bool)));

        if (isNot)
        {
            matchesValueLikeEscape = Expression.Not(matchesValueLikeEscape);
        }

        return new ExpressionAndFilter(owner, executionOptions,
            matchesValueLikeEscape,
            null,
            usesFields, fieldsUsed: ConcatUsedFields(owner, executionOptions, left.FieldsUsed, pattern.FieldsUsed, escape.FieldsUsed));
    }

    /// <summary>
    /// Rewrites a like with an escape to a simpler form when the pattern allows it.
    /// </summary>
    private bool TrySimplifyLikeEscape(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter left,
        LikePattern likePattern, bool isNot, [NotNullWhen(true)] out ExpressionAndFilter result)
    {
        // Works on the pattern with escapes removed, passed on as a plain string constant.
        result = null;

        // Returns false when the "like" simplification is switched off, leaving ParseLikeEscape to
        // build the general call.
        if (!SimplificationEnabled("like"))
        {
            return false;
        }

        ExpressionAndFilter constantPattern = NewConstant(owner, executionOptions, likePattern.UnescapedPattern, typeof(string));
        ExpressionAndFilter resultParseLike;

        // A literal pattern goes to TrySimplifyLikeOfLiteral first; if that declines, the next
        // branch is still tried.
        if (likePattern.IsLiteral &&
            TrySimplifyLikeOfLiteral(owner, executionOptions, sqlExecutionStep, left, constantPattern, isNot, out var simplifiedLikeLiteral))
        {
            resultParseLike = simplifiedLikeLiteral;
        }
        else if (!likePattern.HasEscapedWildcard && !likePattern.UnescapedPattern.All(c => c == '%'))
        {
            // Without escaped wildcards, and unless it consists of wildcards only, the pattern is handled
            // as an ordinary like.
            resultParseLike = Simplified("like", ParseLike(owner, executionOptions, sqlExecutionStep, left, constantPattern, isNot));
        }
        else
        {
            // Patterns with an escaped wildcard, or consisting only of '%', are not rewritten.
            return false;
        }

        // The rewritten condition is brought to bool? so the null branch below has the same type.
        Expression boolExpression = resultParseLike.Expression.Type == typeof(bool?) ? resultParseLike.Expression : Expression.Convert(resultParseLike.Expression, typeof(bool?));

        // A like on a null value is unknown.
        resultParseLike.Expression = Expression.Condition(
            Expression.Equal(Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, left.Expression, typeof(object)), Expression.Constant(null)),
            Expression.Constant(null, typeof(bool?)), boolExpression);

        result = resultParseLike;
        return true;
    }

    /// <summary>
    /// Tries to decide a comparison with a constant from the maximum width of a column known beforehand,
    /// reducing it to false or to a test on a value being present.
    /// </summary>
    private bool TrySimplifyMetadataComparison(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        CompareOperator compareOperator, ExpressionAndFilter left, object constant, [NotNullWhen(true)] out ExpressionAndFilter result)
    {
        result = null;

        if (!SimplificationEnabled("metadata"))
        {
            return false;
        }

        bool? resultBool = null;
        ExpressionAndFilter decidedOperand = null;

        var dimension = left.Data as DatabaseColumn;

        if (dimension is not null && constant is string substring &&
            dimension.DotnetDataType == "string" && dimension.MaximumLengthCharacters is { } width and > 0)
        {
            // A string constant longer than the maximum width of the column, disregarding trailing spaces,
            // never equals a value of the column.
            if ((compareOperator is CompareOperator.Equals or CompareOperator.NotEqual) &&
                CountCharacters(substring.TrimEnd(' ')) > width)
            {
                // Example: width 5 and constant "abcdef " trim to six characters, so Equals is
                // false and NotEqual becomes a test that the column is not null.
                resultBool = compareOperator == CompareOperator.NotEqual;
                decidedOperand = left;
            }
        }
        else if (left.SqlFunctionName == "length" && left.SqlArguments is [{ Data: DatabaseColumn { DotnetDataType: "string", MaximumLengthCharacters: { } widthDotnet and > 0 } } operand] &&
            IsNumericConstant(constant))
        {
            // The length branch: for length(col), compare the constant against twice the column
            // width.
            decimal constantNumeric = Convert.ToDecimal(constant, System.Globalization.CultureInfo.InvariantCulture);

            // A character takes at most two UTF-16 code units, so the length never exceeds twice the width.
            decimal byteMaximum = 2m * widthDotnet;

            // Example: width 10 gives a maximum of 20, so "length(col) > 20", "= 21" and ">= 21"
            // are decided false.
            bool isExceeded =
                compareOperator == CompareOperator.MoreThan && constantNumeric >= byteMaximum ||
                (compareOperator is CompareOperator.Equals || compareOperator is CompareOperator.MoreThanOrEqual) && constantNumeric > byteMaximum;

            if (isExceeded)
            {
                resultBool = false;
            }
            else if (compareOperator == CompareOperator.LessThanOrEqual && constantNumeric >= byteMaximum ||
                compareOperator == CompareOperator.LessThan && constantNumeric > byteMaximum)
            {
                // Example: with width 10, "length(col) <= 20" and "< 21" hold for every non-null
                // value.
                resultBool = true;
            }

            // Set even when nothing was decided; the check below then returns false because
            // resultBool is null.
            decidedOperand = operand;
        }

        if (!resultBool.HasValue || decidedOperand is null)
        {
            return false;
        }

        // A decided true becomes a not-null test rather than the constant true, because a
        // comparison on null is unknown.
        result = Simplified("metadata", resultBool.Value
            ? HandleIsNotNull(owner, executionOptions, sqlExecutionStep, decidedOperand)
            : NewBooleanConstant(owner, executionOptions, false));

        return true;
    }

    /// <summary>
    /// Counts a high surrogate followed by a low surrogate as one character; a lone surrogate
    /// counts as one. Example: "a😀" has Length 3 and gives 2.
    /// </summary>
    private static int CountCharacters(string text)
    {
        int count = 0;

        for (int i = 0; i < text.Length; i++)
        {
            if (char.IsHighSurrogate(text[i]) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
            {
                i++;
            }

            count++;
        }

        return count;
    }

    /// <summary>
    /// Only a boxed true gives true; null, false and non-boolean values give false.
    /// </summary>
    public static bool IsTrueValue(object value) => value is bool boolean and true;

    /// <summary>
    /// Reduces any value to a plain bool test in which null counts as not true.
    /// </summary>
    private static Expression IsTrueExpression(Expression value)
    {
        if (value.Type == typeof(bool))
        {
            return value;
        }

        if (value.Type == typeof(bool?))
        {
            // The lifted equality on bool? yields a bool that is false for null, not a null
            // result.
            return Expression.Equal(value, Expression.Constant(true, typeof(bool?)));
        }

        return Expression.Call(isTrueValueMethodInfo, value.Type == typeof(object) ? value : Expression.Convert(value, typeof(object)));
    }

    private static Expression UnknownCondition() => Expression.Constant(null, typeof(bool?));

    /// <summary>
    /// Expression.Condition needs both branches of one type; only a single nullable mismatch such
    /// as bool against bool? is converted here, and other mismatches are passed through unchanged.
    /// </summary>
    private static Expression ConditionOfOneType(Expression test, Expression ifTrue, Expression ifFalse)
    {
        if (ifTrue.Type != ifFalse.Type)
        {
            if (Nullable.GetUnderlyingType(ifTrue.Type) == ifFalse.Type)
            {
                ifFalse = Expression.Convert(ifFalse, ifTrue.Type);
            }
            else if (Nullable.GetUnderlyingType(ifFalse.Type) == ifTrue.Type)
            {
                ifTrue = Expression.Convert(ifTrue, ifFalse.Type);
            }
        }

        return Expression.Condition(test, ifTrue, ifFalse);
    }

    /// <summary>
    /// Widens bool to bool? and leaves a bool? unchanged.
    /// </summary>
    private static Expression AsCondition(Expression value) => value.Type == typeof(bool?) ? value : Expression.Convert(value, typeof(bool?));

    /// <summary>
    /// The result of SQL LIKE, which is unknown when the value or the pattern is null.
    /// </summary>
    public static bool? MatchesValueLikeOrUnknown(GlobalState owner, ExecutionOptions executionOptions, object value, object pattern, bool caseSensitive)
    {
        // A null value or pattern makes the result unknown before SqlUtility.MatchesValueLike is
        // called.
        if (value == null || pattern == null)
        {
            return null;
        }

        return SqlUtility.MatchesValueLike(owner, executionOptions, value, pattern, caseSensitive);
    }

    /// <summary>
    /// The value as a condition of three values, as SQL treats these differently from two-value booleans.
    /// </summary>
    private Expression AsNullableCondition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Expression value, ParserRuleContext context)
        => value.Type == typeof(bool) || value.Type == typeof(bool?)
            ? AsCondition(value)
            : Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, queryState.Manager, value, true, context);

    /// <summary>
    /// SQL treats true and null - unknown - differently, so that the candidates of predicates with
    /// and and or have to be combined with Kleene semantics.
    /// </summary>
    private Expression KleeneAnd(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Expression left, Expression right,
        ParserRuleContext context)
        => left.Type == typeof(bool) && right.Type == typeof(bool)
            ? Expression.And(left, right)
            : Expression.And(AsNullableCondition(owner, executionOptions, sqlExecutionStep, left, context),
                AsNullableCondition(owner, executionOptions, sqlExecutionStep, right, context));

    /// <summary>
    /// When both sides are plain bool, the ordinary operator is used; otherwise both become bool?,
    /// and Expression.And or Expression.Or compile to three-valued logic. For example, null OR true
    /// is true and null OR false is null, while null AND false is false. Both sides are always
    /// evaluated, with no short-circuit.
    /// </summary>
    private Expression KleeneOr(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Expression left, Expression right,
        ParserRuleContext context)
        => left.Type == typeof(bool) && right.Type == typeof(bool)
            ? Expression.Or(left, right)
            : Expression.Or(AsNullableCondition(owner, executionOptions, sqlExecutionStep, left, context),
                AsNullableCondition(owner, executionOptions, sqlExecutionStep, right, context));

    /// <summary>
    /// Kleene-conjoins an unknown condition with a predicate.
    /// </summary>
    private ExpressionAndFilter UnknownAnd(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter other,
        ParserRuleContext context)
        => new(owner, executionOptions, KleeneAnd(owner, executionOptions, sqlExecutionStep, UnknownCondition(), other.Expression, context), null, other.UsesField, fieldsUsed: other.FieldsUsed);

    /// <summary>
    /// Unknown OR x is true only when x is true, and null otherwise; like UnknownAnd, no filter
    /// data is kept, and the fields of the other side are carried over.
    /// </summary>
    private ExpressionAndFilter UnknownOr(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter other,
        ParserRuleContext context)
        => new(owner, executionOptions, KleeneOr(owner, executionOptions, sqlExecutionStep, UnknownCondition(), other.Expression, context), null, other.UsesField, fieldsUsed: other.FieldsUsed);

    /// <summary>
    /// Whether a rewritten condition keeps an unknown outcome: it is not a constant and none of the
    /// conditions involved is a test on null.
    /// </summary>
    private static bool KeepsUnknown(ExpressionAndFilter left, ExpressionAndFilter right, ExpressionAndFilter rewritten)
    {
        // A test on null is recognised only by its data being a SimpleFilter with IsNull, not by
        // its expression.
        bool IsNullTest(ExpressionAndFilter condition) => condition.Data is SimpleFilter { CompareOperator: CompareOperator.IsNull };

        return rewritten.Expression is not ConstantExpression && !IsNullTest(left) && !IsNullTest(right) && !IsNullTest(rewritten);
    }

    #endregion
}
