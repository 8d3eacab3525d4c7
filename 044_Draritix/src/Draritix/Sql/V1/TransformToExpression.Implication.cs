using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Simplification of AND and OR when one condition implies the other: of
/// <c>a AND b</c> with a implying b only a remains, of <c>a OR b</c> only b.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Stand-in columns of the expressions compared with a constant, one per text of the
    /// expression, so that comparisons of the same expression can be tested for implication as
    /// filters on one column.
    /// </summary>
    private Dictionary<string, DatabaseColumn> comparedExpressionColumns;

    /// <summary>
    /// The condition that remains when one of <paramref name="left"/> and
    /// <paramref name="right"/>, both exact filters on columns, implies the other.
    /// </summary>
    /// <param name="isAnd">Whether the conditions are joined by AND, else by OR.</param>
    /// <param name="atFilterPosition">Whether an unknown outcome counts as false.</param>
    private bool TrySimplifyByImplication(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        ExpressionAndFilter           left,
        ExpressionAndFilter           right,
        bool                          isAnd,
        bool                          atFilterPosition,
        out ExpressionAndFilter       result)
    {
        result = null;

        if (!SimplificationEnabled(ExpressionSimplificationControl.Implication))
        {
            return false;
        }

        var leftOperand  = GetImplicationOperand(left);
        var rightOperand = GetImplicationOperand(right);

        if (leftOperand == null || rightOperand == null)
        {
            return false;
        }

        // Outside a filter position an unknown outcome must stay unknown: the conditions then
        // have to be unknown on the same rows, which holds when they test no null and read the
        // same columns.
        if (!atFilterPosition
            && (leftOperand.HasNullTest || rightOperand.HasNullTest || !SameFields(left, right)))
        {
            return false;
        }

        try
        {
            if (Implies(owner, executionOptions, leftOperand.Positive, rightOperand.Positive))
            {
                result = Simplified(ExpressionSimplificationControl.Implication, isAnd ? left : right);
                return true;
            }

            if (Implies(owner, executionOptions, rightOperand.Positive, leftOperand.Positive))
            {
                result = Simplified(ExpressionSimplificationControl.Implication, isAnd ? right : left);
                return true;
            }
        }
        catch (Exception exception) when (exception is InvalidCastException or FormatException or ArgumentException or OverflowException)
        {
            // Values that can not be compared here prove nothing.
        }

        return false;
    }

    /// <summary>
    /// As <see cref="TrySimplifyByImplication"/>, for comparisons of one and the same expression,
    /// such as a function call, with constants.
    /// </summary>
    private bool TrySimplifyComparisonsOfExpression(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        ExpressionAndFilter           left,
        ExpressionAndFilter           right,
        bool                          isAnd,
        bool                          atFilterPosition,
        out ExpressionAndFilter       result)
    {
        result = null;

        if (!SimplificationEnabled(ExpressionSimplificationControl.Implication)
            || left.ComparisonOfExpression is not { } leftComparison
            || right.ComparisonOfExpression is not { } rightComparison
            || !ReferenceEquals(leftComparison.Field, rightComparison.Field))
        {
            return false;
        }

        // Both compare the same expression with a constant, so both are unknown exactly where the
        // expression is null; only a test on null breaks that.
        if (!atFilterPosition
            && (leftComparison.CompareOperator == CompareOperator.IsNull || rightComparison.CompareOperator == CompareOperator.IsNull))
        {
            return false;
        }

        if (Implies(owner, executionOptions, leftComparison, rightComparison))
        {
            result = Simplified(ExpressionSimplificationControl.Implication, isAnd ? left : right);
            return true;
        }

        if (Implies(owner, executionOptions, rightComparison, leftComparison))
        {
            result = Simplified(ExpressionSimplificationControl.Implication, isAnd ? right : left);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Records on <paramref name="result"/> a comparison of an expression that is no column with a
    /// constant, as a filter on a stand-in column of the expression.
    /// </summary>
    private void RecordComparisonOfExpression(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        CompareOperator     compareOperator,
        IParseTree          leftContext,
        IParseTree          rightContext,
        ExpressionAndFilter left,
        ExpressionAndFilter right,
        ExpressionAndFilter result)
    {
        if (result == null || result.Expression is ConstantExpression || ReferenceEquals(result, left) || ReferenceEquals(result, right))
        {
            return;
        }

        IParseTree          expressionContext;
        ExpressionAndFilter expression;
        object              value;

        if (right.Expression is ConstantExpression { Value: not null } rightConstant && left.Data is not DatabaseColumn && left.Expression is not ConstantExpression)
        {
            expressionContext = leftContext;
            expression        = left;
            value             = rightConstant.Value;
        }
        else if (left.Expression is ConstantExpression { Value: not null } leftConstant && right.Data is not DatabaseColumn && right.Expression is not ConstantExpression)
        {
            expressionContext = rightContext;
            expression        = right;
            value             = leftConstant.Value;
            compareOperator   = Mirror(compareOperator);
        }
        else
        {
            return;
        }

        var text = GetTextOfTokens(expressionContext);

        comparedExpressionColumns ??= new Dictionary<string, DatabaseColumn>(StringComparer.Ordinal);

        if (!comparedExpressionColumns.TryGetValue(text, out var column))
        {
            var type = Nullable.GetUnderlyingType(expression.Expression.Type) ?? expression.Expression.Type;

            column = new DatabaseColumn(owner, executionOptions, text, DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, type));

            comparedExpressionColumns.Add(text, column);
        }

        result.ComparisonOfExpression = new SimpleFilter
                                        {
                                            Field           = column,
                                            CompareOperator = compareOperator,
                                            Value           = value
                                        };
    }

    /// <summary>
    /// Whether every row the condition <paramref name="a"/> selects is also selected by
    /// <paramref name="b"/>.
    /// </summary>
    private static bool Implies(GlobalState owner, ExecutionOptions executionOptions, ImplicationNode a, ImplicationNode b)
    {
        if (b.Children != null && b.LogicalOperator == Draritix.Data.LogicalOperator.And)
        {
            return b.Children.All(child => Implies(owner, executionOptions, a, child));
        }

        if (a.Children != null && a.LogicalOperator == Draritix.Data.LogicalOperator.Or)
        {
            return a.Children.All(child => Implies(owner, executionOptions, child, b));
        }

        if (a.Children != null && a.LogicalOperator == Draritix.Data.LogicalOperator.And
            && a.Children.Any(child => Implies(owner, executionOptions, child, b)))
        {
            return true;
        }

        if (b.Children != null && b.LogicalOperator == Draritix.Data.LogicalOperator.Or)
        {
            return b.Children.Any(child => Implies(owner, executionOptions, a, child));
        }

        return a.Filter != null
               && b.Filter != null
               && ReferenceEquals(a.Filter.Field, b.Filter.Field)
               && Implies(owner, executionOptions, a.Filter, b.Filter);
    }

    /// <summary>
    /// Whether both conditions read the same columns.
    /// </summary>
    private static bool SameFields(ExpressionAndFilter left, ExpressionAndFilter right)
        => new HashSet<DatabaseColumn>(left.FieldsUsed ?? [], ReferenceEqualityComparer.Instance).SetEquals(right.FieldsUsed ?? []);

    /// <summary>
    /// Collects, for each <c>column IN (subquery)</c> among the conjuncts of a condition, the
    /// conditions of the other conjuncts on that column, so that the subquery can be handed them
    /// when its IN is parsed.
    /// </summary>
    private void CollectInSubqueryConditions(IParseTree condition)
    {
        if (condition is not DraritixSQL.ExpressionContext expressionContext || !SimplificationEnabled("transitivity"))
        {
            return;
        }

        var conjuncts = new List<DraritixSQL.ExpressionContext>();

        CorrelatedSubqueryRewrite.CollectConjuncts(expressionContext, conjuncts);

        foreach (var conjunct in conjuncts)
        {
            var inConjunct = UnwrapParentheses(conjunct);
            var tested     = inConjunct.expression();

            // Only a plain IN with a subquery on a column; a NOT IN must see the whole result.
            if (inConjunct.in_() == null || inConjunct.not() != null || inConjunct.inSelectStatement == null
                || tested.Length == 0 || UnwrapParentheses(tested[0]).fieldIdentifier() == null)
            {
                continue;
            }

            var column = GetDeterministicText(tested[0]);

            if (column == null)
            {
                continue;
            }

            List<InSubqueryCondition> conditions = null;

            foreach (var other in conjuncts)
            {
                if (!ReferenceEquals(other, conjunct) && TryGetConditionOnColumn(UnwrapParentheses(other), column, out var found))
                {
                    (conditions ??= []).Add(found);
                }
            }

            if (conditions != null)
            {
                (inSubqueryConditions ??= new Dictionary<DraritixSQL.SelectStatementContext, List<InSubqueryCondition>>()).TryAdd(inConjunct.inSelectStatement, conditions);
            }
        }
    }
}
