using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using CsvHelper;

using HtmlAgilityPack;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using PhoneNumbers;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using static Draritix.Sql.DraritixSQL;

using Convert = System.Convert;
using DateTime = System.DateTime;
using Regex = System.Text.RegularExpressions.Regex;
using Uri = System.Uri;

namespace Draritix.Sql.V1;

/// <summary>
/// Visitor to transform ANTLR parse trees to expression trees.
/// </summary>
partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    #region Comparator simplification

    /// <summary>
    /// Appends, in left-to-right order, the matched text of every terminal token in a (sub)tree.
    /// Used to read back the source text of a sub-expression so that structurally equal operands can be compared.
    /// </summary>
    private static void AppendTokens(IParseTree tree, StringBuilder text)
    {
        if (tree is ITerminalNode terminalNode)
        {
            // A separator keeps adjacent tokens from fusing into one.
            text.Append(terminalNode.Symbol.Text).Append('\u0001');
            return;
        }

        for (int childIndex = 0; childIndex < tree.ChildCount; childIndex++)
        {
            AppendTokens(tree.GetChild(childIndex), text);
        }
    }

    #endregion

    /// <summary>
    /// The matched text of the given parse tree.
    /// </summary>
    /// <param name="tree">The parse tree or parenthesized expression to describe.</param>
    /// <returns>
    /// The text of the tokens, separated by a separator, or <see langword="null"/> when the text is
    /// unsuitable for a structural comparison.
    /// </returns>
    /// <remarks>
    /// This is a structural comparison: differently spelled but equal expressions yield different text.
    /// <para>
    /// Only text of trees that are deterministic and not too long qualifies.
    /// </para>
    /// </remarks>
    private static string? GetDeterministicText(IParseTree tree)
    {
        if (tree is ExpressionContext parenthesizedExpressionContext)
        {
            tree = UnwrapParentheses(parenthesizedExpressionContext);
        }

        // Trees without both a start and a stop token, such as an empty match, are never compared.
        if (tree is not ParserRuleContext parserRuleContext || parserRuleContext.Start == null || parserRuleContext.Stop == null)
        {
            return null;
        }

        // Long expressions are skipped so that building the comparison text stays cheap.
        if (parserRuleContext.Stop.StopIndex - parserRuleContext.Start.StartIndex > MAXIMUM_LENGTH_OF_TEXT_TO_COMPARE)
        {
            return null;
        }

        // Non-deterministic operands, such as random values, differ between evaluations even when
        // spelled alike, so they never count as equal.
        if (!IsDeterministicTree(parserRuleContext))
        {
            return null;
        }

        StringBuilder text = new StringBuilder();
        AppendTokens(parserRuleContext, text);

        return text.ToString();
    }

    /// <summary>
    /// Number of characters the given parse tree covers, its matched source length, or <c>-1</c>.
    /// </summary>
    /// <param name="tree">The parse tree or parenthesized expression to describe.</param>
    private static int GetSourceLength(IParseTree tree)
    {
        if (tree is ExpressionContext parenthesizedExpressionContext)
        {
            tree = UnwrapParentheses(parenthesizedExpressionContext);
        }

        if (tree is not ParserRuleContext parserRuleContext || parserRuleContext.Start == null || parserRuleContext.Stop == null)
        {
            return -1;
        }

        // StopIndex is inclusive, so one is added. For example, tokens spanning 10 through 12
        // cover 3 characters.
        return parserRuleContext.Stop.StopIndex - parserRuleContext.Start.StartIndex + 1;
    }

    /// <summary>
    /// Whether the two parse trees match the same deterministic source text.
    /// </summary>
    /// <param name="a">The parse tree or parenthesized expression to compare.</param>
    /// <param name="b">The parse tree or parenthesized expression to compare.</param>
    private static bool HaveSameDeterministicText(IParseTree a, IParseTree b)
    {
        int length = GetSourceLength(a);
        // Comparing the source lengths first is a cheap way to reject most pairs before building
        // any text. For example, a length of 3 and a length of 4 can never match.
        if (length < 0 || length != GetSourceLength(b))
        {
            return false;
        }

        string? textA = GetDeterministicText(a);
        if (textA == null)
        {
            return false;
        }

        string? textB = GetDeterministicText(b);

        return textB != null && string.Equals(textA, textB, StringComparison.Ordinal);
    }

    /// <summary>
    /// Whether the two expressions match the same deterministic source text, as <see cref="GetDeterministicText"/> determines it.
    /// </summary>
    /// <param name="a">The expression and filter to compare.</param>
    /// <param name="b">The expression and filter to compare.</param>
    private static bool HaveSameDeterministicText(ExpressionAndFilter a, ExpressionAndFilter b)
    {
        return HaveSameDeterministicText(a.SourceContext, b.SourceContext);
    }

    /// <summary>
    /// Constructs an expression for the given boolean constant value.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="value">The constant value.</param>
    /// <returns>The constant expression.</returns>
    private static ExpressionAndFilter NewBooleanConstant(GlobalState owner, ExecutionOptions executionOptions, bool value)
    {
        return new ExpressionAndFilter(
            owner,
            executionOptions,
                Expression.Constant(value, typeof(bool)),
                value,
                false,
                true,
                false,
                false,
                null);
    }

    /// <summary>
    /// Constructs a non-null expression for the given constant value and its .NET type.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="value">The constant value, <see langword="null" /> or <see cref="DBNull.Value"/> for the SQL <c>null</c>.</param>
    /// <param name="type">The .NET type of the constant value.</param>
    /// <returns>The constant expression.</returns>
    private static ExpressionAndFilter NewConstant(GlobalState owner, ExecutionOptions executionOptions, object? value, Type type)
    {
        return new ExpressionAndFilter(
            owner,
            executionOptions,
            System.Linq.Expressions.Expression.Constant(value, type),
            value,
            false,
            true,
            value == null,
            null,
            null);
    }

    /// <summary>
    /// Constructs an expression for the <see cref="DatabaseColumn"/> obtained from executing a Qualified Column Set.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="field">SQL/R field.</param>
    /// <returns>The field expression.</returns>
    private ExpressionAndFilter? NewFieldExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumn field)
    {
        Expression? resultExpression =
            GetExpressionForField(
                owner,
                executionOptions,
                sqlExecutionStep,
                null,
                field.SourceAlias,
                field.Name,
                out _,
                out bool? optionalValuesMdNullable,
                out bool unaliased,
                out DatabaseColumn? unaliasedDatabaseColumn);

        // An unaliased reference, or one with no resolved column, yields no field expression.
        // Callers must handle the null result.
        if (resultExpression == null || unaliased || unaliasedDatabaseColumn == null)
        {
            return null;
        }

        return
            new ExpressionAndFilter(
                owner,
                executionOptions,
                resultExpression,
                unaliasedDatabaseColumn,
                true,
                true,
                optionalValuesMdNullable,
                null,
                null,
                unaliasedDatabaseColumn.Yield());
    }

    /// <summary>
    /// Constructs an in-list or not in-list expression for the field and the given values.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="field">SQL/R field.</param>
    /// <param name="values">The values to produce an in-list from.</param>
    /// <param name="notIn">True when this an not in expression; otherwise false.</param>
    /// <returns>The in-list expression.</returns>
    private ExpressionAndFilter NewInList(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter fieldExpression, DatabaseColumn field, HashSet<object> values, bool notIn = false)
    {
        // An empty IN list matches nothing, so it becomes false. An empty NOT IN list matches
        // every non-null value, so it becomes is not null.
        if (values.Count == 0)
        {
            return notIn ? HandleIsNotNull(owner, executionOptions, sqlExecutionStep, fieldExpression) : NewBooleanConstant(owner, executionOptions, false);
        }

        // A single value becomes a plain = or <>, which gives the simpler comparison path instead
        // of a set lookup.
        if (values.Count == 1)
        {
            object? value = values.First();
            ExpressionAndFilter rightExpression = NewConstant(owner, executionOptions, value, value?.GetType() ?? typeof(object));

            return notIn
                       ? VisitNotEqual(owner, executionOptions, sqlExecutionStep, fieldExpression, rightExpression)
                       : VisitEquals(owner, executionOptions, sqlExecutionStep, fieldExpression, rightExpression);
        }

        ParameterExpression leftValuesParameter = System.Linq.Expressions.Expression.Variable(typeof(HashSet<object>));
        var resultExpression =
            System.Linq.Expressions.Expression.Block(
                [leftValuesParameter],
                System.Linq.Expressions.Expression.Assign(leftValuesParameter, System.Linq.Expressions.Expression.Constant(values)),
                Expression.Call(
                    equalsWithInExtendedMethod,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    System.Linq.Expressions.Expression.Constant(queryState.Manager),
                    Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, fieldExpression.Expression, typeof(object)),
                    System.Linq.Expressions.Expression.Convert(leftValuesParameter, typeof(object)),
                    System.Linq.Expressions.Expression.Constant(notIn, typeof(bool))));

        return new ExpressionAndFilter(
            owner,
            executionOptions,
            resultExpression,
            new SimpleFilter(
                owner,
                executionOptions,
                field,
                notIn ? CompareOperator.NotIn : CompareOperator.In,
                values),
            true,
            true,
            null,
            null,
            null,
            fieldExpression.FieldsUsed);
    }

    /// <summary>
    /// Builds the comparison of a left and right side for the given comparison operator.
    /// </summary>
    private ExpressionAndFilter Compare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right)
    {
        // Only the six ordering and equality operators are supported. Any other operator is
        // reported as a parse error.
        return compareOperator switch
        {
            CompareOperator.Equals => VisitEquals(owner, executionOptions, sqlExecutionStep, left, right),
            CompareOperator.NotEqual => VisitNotEqual(owner, executionOptions, sqlExecutionStep, left, right),
            CompareOperator.MoreThan => VisitGreaterThan(owner, executionOptions, sqlExecutionStep, left, right),
            CompareOperator.MoreThanOrEqual => VisitGreaterThanEquals(owner, executionOptions, sqlExecutionStep, left, right),
            CompareOperator.LessThan => VisitLessThan(owner, executionOptions, sqlExecutionStep, left, right),
            CompareOperator.LessThanOrEqual => VisitLessThanOrEquals(owner, executionOptions, sqlExecutionStep, left, right),
            _ => throw new DraritixSystemException(owner, executionOptions, "itgensql455", "Parse error on expression."),
        };
    }

    #region Comparator simplification support

    /// <summary>
    /// The mirror of a comparison operator, used when the operands swap sides.
    /// <para>
    /// Not applicable to <see cref="CompareOperator.Equals"/> and <see cref="CompareOperator.NotEqual"/> which are symmetric.
    /// </para>
    /// </summary>
    internal static CompareOperator Mirror(CompareOperator compareOperator)
    {
        return compareOperator switch
        {
            CompareOperator.MoreThan => CompareOperator.LessThan,
            CompareOperator.MoreThanOrEqual => CompareOperator.LessThanOrEqual,
            CompareOperator.LessThan => CompareOperator.MoreThan,
            CompareOperator.LessThanOrEqual => CompareOperator.MoreThanOrEqual,
            _ => compareOperator,
        };
    }

    /// <summary>
    /// Whether the comparison operator holds for the two values, both known at query preparation.
    /// Yields <see langword="null"/> when the comparison operator does not apply to the values.
    /// </summary>
    private static bool? Holds(CompareOperator compareOperator, object? value, object? other)
    {
        // For booleans only = and <> are decided. Ordering operators give null, meaning unknown,
        // so no rewrite is attempted.
        if (value is bool leftBool && other is bool rightBool)
        {
            return compareOperator == CompareOperator.Equals
                ? leftBool == rightBool
                : compareOperator != CompareOperator.NotEqual ? null : leftBool != rightBool;
        }

        if (!AreOrderablePair(value, other))
        {
            return null;
        }

        int comparison;
        try
        {
            comparison = SqlUtility.ValueComparer.Compare(value, other);
        }
        catch (Exception exception) when (exception is InvalidCastException or FormatException or ArgumentException or OverflowException)
        {
            return null;
        }

        return compareOperator switch
        {
            CompareOperator.Equals => comparison == 0,
            CompareOperator.NotEqual => comparison != 0,
            CompareOperator.MoreThan => comparison > 0,
            CompareOperator.MoreThanOrEqual => comparison >= 0,
            CompareOperator.LessThan => comparison < 0,
            CompareOperator.LessThanOrEqual => comparison <= 0,
            _ => (bool?)null,
        };
    }

    /// <summary>
    /// Tries to get the constant value from the expression, that needs to be a constant expression.
    /// <para>
    /// Note that a constant can also be 'null'.
    /// </para>
    /// </summary>
    private static bool TryGetConstant(ExpressionAndFilter expressionAndFilter, out object? value)
    {
        if (expressionAndFilter.Expression is not ConstantExpression constantExpression)
        {
            value = null;
            return false;
        }

        // DBNull is normalized to null so callers test for the SQL null in one way only.
        value = constantExpression.Value is DBNull ? null : constantExpression.Value;
        return true;
    }

    /// <summary>
    /// Tries to get the constant value from the expression as a <see cref="decimal"/>, that needs to be a numeric constant.
    /// </summary>
    /// <param name="expressionAndFilter">The expression on offer.</param>
    /// <param name="value">The value of the constant number.</param>
    /// <returns>
    /// Whether the expression is a numeric constant that converts to a decimal; otherwise <see langword="false"/>.
    /// </returns>
    private static bool TryGetDecimalConstant(ExpressionAndFilter expressionAndFilter, out decimal value)
    {
        if (TryGetConstant(expressionAndFilter, out object? constantValue)
            && constantValue != null
            && IsNumericConstant(constantValue))
        {
            try
            {
                // Conversion is invariant-culture. An unsigned value beyond the decimal range
                // throws an overflow exception and the constant is then treated as unusable.
                value = Convert.ToDecimal(constantValue, CultureInfo.InvariantCulture);
                return true;
            }
            catch (OverflowException)
            {
            }
        }

        value = default;

        return false;
    }

    /// <summary>
    /// Whether a .NET type holds SQL numbers.
    /// </summary>
    /// <param name="type">The type to test.</param>
    /// <remarks>
    /// decimal and the signed or unsigned integer types. Floating point numbers and other value types such as boolean are excluded.
    /// </remarks>
    private static bool IsNumericType(Type type)
    {
        Type underlyingType = Nullable.GetUnderlyingType(type) ?? type;

        return underlyingType == typeof(decimal) ||
               underlyingType == typeof(int) ||
               underlyingType == typeof(long) ||
               underlyingType == typeof(short) ||
               underlyingType == typeof(byte) ||
               underlyingType == typeof(sbyte) ||
               underlyingType == typeof(ushort) ||
               underlyingType == typeof(uint) ||
               underlyingType == typeof(ulong);
    }

    /// <summary>
    /// Tries to identically rewrite a comparison of a left and right side.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="sqlExecutionStep">The context in which the query has to be executed.</param>
    /// <param name="compareOperator">The comparison operator.</param>
    /// <param name="left">The left operand expression.</param>
    /// <param name="right">The right operand expression.</param>
    /// <param name="context">The context on offer.</param>
    /// <param name="result">The rewritten expression when one applies; otherwise <see langword="null"/>.</param>
    private bool TrySimplifyComparison(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right, ParserRuleContext context, [NotNullWhen(true)] out ExpressionAndFilter? result)
    {
        if (TrySimplifyTextDateComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, context, out result))
        {
            return true;
        }

        // In a filter position, null and false act alike, so the wider set of rewrites applies.
        if (IsInFilterPosition(context))
        {
            return TrySimplifyComparisonAtFilterPosition(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, context, out result);
        }

        // Outside a filter position only a boolean constant on the right is handled, and a
        // constant left side is left alone.
        if (TryGetConstant(right, out object? constant)
            && constant is bool
            && left.Expression is not ConstantExpression
            && TrySimplifyBooleanComparison(owner, executionOptions, compareOperator, left, constant, false, out result))
        {
            return true;
        }

        // Outside a filter position, only rewrites that can not introduce a null value are accepted.
        if (IsNeverNull(left)
            && IsNeverNull(right)
            && TrySimplifyComparisonAtFilterPosition(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, context, out result)
            && (IsNeverNull(result) || result.Expression is ConstantExpression))
        {
            return true;
        }

        result = null;
        return false;
    }

    /// <summary>
    /// Tries to identically rewrite a comparison of a left and right side, where the comparison is in filter position.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="sqlExecutionStep">The context in which the query has to be executed.</param>
    /// <param name="compareOperator">The comparison operator.</param>
    /// <param name="left">The left operand expression.</param>
    /// <param name="right">The right operand expression.</param>
    /// <param name="context">The context on offer.</param>
    /// <param name="result">The rewritten expression when one applies; otherwise <see langword="null"/>.</param>
    private bool TrySimplifyComparisonAtFilterPosition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right, ParserRuleContext context, [NotNullWhen(true)] out ExpressionAndFilter? result)
    {
        result = null;

        bool leftIsConstant = left.Expression is ConstantExpression;
        bool rightIsConstant = right.Expression is ConstantExpression;

        // Two constants are not folded here.
        if (leftIsConstant && rightIsConstant)
        {
            return false;
        }

        if (!leftIsConstant && !rightIsConstant && SimplificationEnabled("same-text") && HaveSameDeterministicText(left, right))
        {
            // With identical deterministic operands, =, >= and <= hold exactly when the operand is
            // not null, because null compared to anything is unknown. <>, < and > can never hold,
            // which is why they become false.
            if (compareOperator is CompareOperator.Equals or CompareOperator.MoreThanOrEqual or CompareOperator.LessThanOrEqual)
            {
                result = Simplified(
                    "same-text",
                    TrySimplifyIsNull(owner, executionOptions, sqlExecutionStep, left, true, context, out ExpressionAndFilter? simplifiedIsNotNull)
                        ? simplifiedIsNotNull
                        : HandleIsNotNull(owner, executionOptions, sqlExecutionStep, left));
                return true;
            }

            result = Simplified("same-text", NewBooleanConstant(owner, executionOptions, false));
            return true;
        }

        // The constant is moved to the right and the operator mirrored, so every later rule only
        // has to handle a constant on the right. For example, 5 < x is retried as x > 5.
        if (leftIsConstant)
        {
            return TrySimplifyComparisonAtFilterPosition(owner, executionOptions, sqlExecutionStep, Mirror(compareOperator), right, left, context, out result);
        }

        if (!rightIsConstant)
        {
            return TrySimplifyComparisonOfTwoExpressions(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, out result);
        }

        TryGetConstant(right, out object? constant);

        // A comparison with the SQL null constant is not rewritten by any rule below.
        if (constant == null)
        {
            return false;
        }

        // A CASE with a single branch compared to true is rewritten as a filter over its branch,
        // so the comparison itself disappears from the filter.
        if (compareOperator == CompareOperator.Equals
            && constant is true
            && left.CaseBranches is { Length: 1 }
            && TrySimplifyCaseAtFilterPosition(owner, executionOptions, sqlExecutionStep, left.CaseBranches, left.CaseElse, context, out result))
        {
            return true;
        }

        // The rules are tried in order and the first one that applies wins. Reordering them can
        // change which rewrite a comparison receives.
        return TrySimplifyBooleanComparison(owner, executionOptions, compareOperator, left, constant, false, out result)
            || TrySimplifyNvlComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, constant, context, out result)
            || TrySimplifyFunctionRangeComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, constant, context, out result)
            || TrySimplifyCaseComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, constant, context, out result)
            || TrySimplifyDateComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, constant, context, out result)
            || TrySimplifyDateBucketComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, constant, context, out result)
            || TrySimplifySargableComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, constant, context, out result)
            || TrySimplifyTypeRangeComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, constant, out result)
            || TrySimplifyMetadataComparison(owner, executionOptions, sqlExecutionStep, compareOperator, left, constant, out result)
            || TrySimplifyMoveConstant(owner, executionOptions, sqlExecutionStep, compareOperator, left, constant, context, out result);
    }

    /// <summary>
    /// Tries to identically rewrite a comparison of two non-constant expressions that acts on the same deterministic value.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="sqlExecutionStep">The context in which the query has to be executed.</param>
    /// <param name="compareOperator">The comparison operator.</param>
    /// <param name="left">The left operand expression.</param>
    /// <param name="right">The right operand expression.</param>
    /// <param name="result">The rewritten expression when one applies; otherwise <see langword="null"/>.</param>
    private bool TrySimplifyComparisonOfTwoExpressions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right, [NotNullWhen(true)] out ExpressionAndFilter? result)
    {
        result = null;

        if (compareOperator == CompareOperator.Equals && SimplificationEnabled("same-text"))
        {
            // Both orders are checked, so x = x + 1 and x + 1 = x are both recognized.
            foreach ((ExpressionAndFilter operand, ExpressionAndFilter arithmetic) in new[] { (left, right), (right, left) })
            {
                // An operand never equals itself plus or minus a non-zero number.
                if (arithmetic.SqlOperator != SqlOperatorKind.Plus && arithmetic.SqlOperator != SqlOperatorKind.Minus)
                {
                    continue;
                }

                ExpressionAndFilter[]? arguments = arithmetic.SqlArguments;
                decimal difference;
                // This applies only to exact numeric types. With floating point, x + tiny could
                // round back to x. A difference of zero would make the sides equal, so it must not
                // fold to false.
                if (arguments is { Length: 2 }
                    && IsNumericType(operand.Expression.Type)
                    && HaveSameDeterministicText(operand, arguments[0])
                    && TryGetDecimalConstant(arguments[1], out difference)
                    && difference != decimal.Zero)
                {
                    // This becomes false and not is not null, because a null operand makes the
                    // comparison unknown, which filters the same as false.
                    result = Simplified("same-text", NewBooleanConstant(owner, executionOptions, false));
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Tries to rewrite a comparison of a boolean expression with a boolean constant to the boolean expression itself.
    /// <para>
    /// Applies to <c>= true</c> and <c>!= false</c>.
    /// </para>
    /// </summary>
    private bool TrySimplifyBooleanComparison(GlobalState owner, ExecutionOptions executionOptions, CompareOperator compareOperator, ExpressionAndFilter left, object? constant, bool isTruthTest, [NotNullWhen(true)] out ExpressionAndFilter? result)
    {
        result = null;

        Type type = left.Expression.Type;
        // '<value> is true' / '<value> is false' requires a non-null boolean value, unlike '= true' / '= false'.
        if (!SimplificationEnabled("boolean")
            || !(constant is bool boolean)
            || left.Data is DatabaseColumn
            || (type != typeof(bool) && type != typeof(bool?))
            || (isTruthTest && !IsTwoValuedCondition(left)))
        {
            return false;
        }

        // Only = true and <> false reduce to the operand itself. = false and <> true would need a
        // negation and are not rewritten here.
        if (compareOperator == CompareOperator.Equals && boolean || compareOperator == CompareOperator.NotEqual && !boolean)
        {
            result = Simplified("boolean", left);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tries to simplify a comparison of an nvl shaped expression with a constant, such as <c>nvl(expression, 0) = 0</c>.
    /// </summary>
    /// <param name="owner">The process owner.</param>
    /// <param name="executionOptions">The SQL execution context.</param>
    /// <param name="sqlExecutionStep">The context in which the query has to be executed.</param>
    /// <param name="compareOperator">The comparison operator.</param>
    /// <param name="left">The left operand expression.</param>
    /// <param name="right">The right operand expression.</param>
    /// <param name="constant">The constant.</param>
    /// <param name="context">The context on offer.</param>
    /// <param name="result">The rewritten expression when one applies; otherwise <see langword="null"/>.</param>
    /// <remarks>
    /// When the comparison does not hold for the default value, the comparison is applied to the expression itself.
    /// Otherwise it becomes <c>expression is null or expression &lt;operator&gt; constant</c>, except for text.
    /// </remarks>
    private bool TrySimplifyNvlComparison(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CompareOperator compareOperator, ExpressionAndFilter left, ExpressionAndFilter right, object? constant, ParserRuleContext context, [NotNullWhen(true)] out ExpressionAndFilter? result)
    {
        result = null;

        if (!SimplificationEnabled("nvl") || !TryGetNvlShape(left, out ExpressionAndFilter? value, out object? defaultValue))
        {
            return false;
        }

        bool? holdsForDefault = Holds(compareOperator, defaultValue, constant);
        if (!holdsForDefault.HasValue)
        {
            return false;
        }

        bool isText = value.Expression.Type == typeof(string) || value.Expression.Type == typeof(object);

        // When the default fails the comparison, a row that was null can never match, so comparing
        // the unwrapped value gives the same rows. For text this only holds for a non-empty
        // constant with =, > or >=, so other text comparisons are left alone.
        if (holdsForDefault == false)
        {
            if (isText
                && !(constant is string { Length: > 0 }
                     && compareOperator is CompareOperator.Equals or CompareOperator.MoreThan or CompareOperator.MoreThanOrEqual))
            {
                return false;
            }

            result = Simplified("nvl", Compare(owner, executionOptions, sqlExecutionStep, compareOperator, value, right));
            return true;
        }

        // When the default satisfies the comparison, null rows must still match, which is why the
        // rewrite adds an is null branch. Text is not rewritten this way.
        if (isText)
        {
            return false;
        }

        // For example, nvl(x, 0) <= 5 becomes x is null or x <= 5, because the default 0 satisfies
        // <= 5.
        result = Simplified(
            "nvl",
            ParseOr(
                owner,
                executionOptions,
                sqlExecutionStep,
                HandleIsNull(owner, executionOptions, sqlExecutionStep, value),
                Compare(owner, executionOptions, sqlExecutionStep, compareOperator, value, right),
                context));

        return true;
    }

    /// <summary>
    /// Tries to recognize an nvl shaped expression: <c>nvl(expression, constant)</c>, <c>coalesce(expression, constant)</c>
    /// or <c>case when column is null then constant else column end</c>.
    /// </summary>
    /// <param name="expressionAndFilter">The expression on offer.</param>
    /// <param name="value">The expression that is replaced when null.</param>
    /// <param name="defaultValue">The non-null constant default value.</param>
    private static bool TryGetNvlShape(ExpressionAndFilter expressionAndFilter, [NotNullWhen(true)] out ExpressionAndFilter? value, [NotNullWhen(true)] out object? defaultValue)
    {
        value = null;
        defaultValue = null;

        if (expressionAndFilter.SqlFunctionName == "nvl" || expressionAndFilter.SqlFunctionName == "coalesce")
        {
            ExpressionAndFilter[]? arguments = expressionAndFilter.SqlArguments;

            // The first argument must be non-constant and the default must be a non-null,
            // non-empty constant. A default of an empty string is excluded, as is a constant first
            // argument.
            if (arguments is { Length: 2 }
                && arguments[0].Expression is not ConstantExpression
                && TryGetConstant(arguments[1], out object? argumentDefaultValue)
                && argumentDefaultValue != null
                && argumentDefaultValue is not string { Length: 0 })
            {
                value = arguments[0];
                defaultValue = argumentDefaultValue;
                return true;
            }
        }

        (ExpressionAndFilter, ExpressionAndFilter)[]? caseBranches = expressionAndFilter.CaseBranches;
        ExpressionAndFilter? caseElse = expressionAndFilter.CaseElse;

        // The CASE form is accepted only when its test is an exact is null filter on the very same
        // column object as the else branch. Text and object typed columns are excluded.
        if (caseBranches is { Length: 1 }
            && caseElse != null
            && caseElse.Data is DatabaseColumn column
            && caseElse.Expression.Type != typeof(string)
            && caseElse.Expression.Type != typeof(object)
            && caseBranches[0].Item1.Data is SimpleFilter isNullFilter
            && isNullFilter.CompareOperator == CompareOperator.IsNull
            && isNullFilter.Value is true
            && ReferenceEquals(isNullFilter.Field, column)
            && IsExactFilter(caseBranches[0].Item1)
            && TryGetConstant(caseBranches[0].Item2, out object? caseDefaultValue)
            && caseDefaultValue != null)
        {
            value = caseElse;
            defaultValue = caseDefaultValue;
            return true;
        }

        return false;
    }

    #endregion
}
