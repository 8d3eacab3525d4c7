/*
 * Models one comparison inside a CASE WHEN condition: two operand nodes joined by a compare
 * operator. Optimize and Simplify transform both operands and return a new comparison, so the node
 * itself is never changed. BuildExpressionMeta builds metadata for both sides and then takes one
 * of several paths. It folds two constants into a result, folds null comparisons and known-true
 * self equality, and derives a filter when a database column meets a constant, another column or a
 * projection. In every other case it builds a LINQ expression that compares the shared value
 * comparer's result with zero.
 */
using System;
using System.Linq.Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using CaseWhenParsing;
using CaseWhenTrees;

namespace CaseWhenModel;

internal sealed class BinaryComparison : BooleanExpression
{
    public BinaryComparison(GlobalState owner, ExecutionOptions options, string originalExpressionText, CompareOperator comparator, QueryNode leftOperand, QueryNode rightOperand)
        : base(owner, options, originalExpressionText)
    {
        Operator = comparator;
        Left = leftOperand;
        Right = rightOperand;
    }

    public CompareOperator Operator { get; }

    public QueryNode Left { get; }

    public QueryNode Right { get; }

    public override QueryNode Optimize(
        GlobalState owner,
        ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep,
        EvaluationContext evaluationContext,
        OptimizerMode optimizerMode)
    {
        // A missing operand stays null rather than failing, and each present side is optimized
        // with the same execution context.
        QueryNode? newLeftOperand =
            Left == null
                ? null
                : Left.Optimize(owner, options, sqlExecutionStep, evaluationContext, optimizerMode);

        QueryNode? newRightOperand =
            Right == null
                ? null
                : Right.Optimize(owner, options, sqlExecutionStep, evaluationContext, optimizerMode);

        // The original expression text and operator carry over unchanged, so only the operands
        // differ in the rebuilt node.
        return
            new BinaryComparison(owner, options, OriginalExpressionText, Operator, newLeftOperand, newRightOperand);
    }

    public override QueryNode Simplify(
        GlobalState owner,
        ExecutionOptions options)
    {
        // Same pattern as Optimize, but with no execution step or evaluation context.
        QueryNode? newLeftOperand =
            Left == null
                ? null
                : Left.Simplify(owner, options);

        QueryNode? newRightOperand =
            Right == null
                ? null
                : Right.Simplify(owner, options);

        return
            new BinaryComparison(owner, options, OriginalExpressionText, Operator, newLeftOperand, newRightOperand);
    }

    public override ExpressionMeta BuildExpressionMeta(
        GlobalState owner,
        ExecutionOptions options,
        SqlExecutionStep sqlExecutionStep,
        EvaluationScope evaluationScope)
    {
        // The null-conditional call leaves the meta null for a missing operand, and every later
        // check uses ?. so that case ends in the no-filter branch.
        ExpressionMeta? leftExpressionMeta =
            Left?.BuildExpressionMeta(
                owner,
                options,
                sqlExecutionStep,
                evaluationScope);

        ExpressionMeta? rightExpressionMeta =
            Right?.BuildExpressionMeta(
                owner,
                options,
                sqlExecutionStep,
                evaluationScope);

        // The result is a nullable bool so that a comparison can be unknown as well as true or
        // false.
        Type resultType = typeof(bool?);
        var valueComparer = SqlUtility.ValueComparer;

        // The stored operator tests the compare result against 0; with the column on the right
        // the filter takes the mirrored operator, so "5 < col" filters as "col > 5".
        ExpressionType comparisonType = Operator switch
        {
            CompareOperator.NotEqual => ExpressionType.NotEqual,
            CompareOperator.MoreThan => ExpressionType.GreaterThan,
            CompareOperator.MoreThanOrEqual => ExpressionType.GreaterThanOrEqual,
            CompareOperator.LessThan => ExpressionType.LessThan,
            CompareOperator.LessThanOrEqual => ExpressionType.LessThanOrEqual,
            _ => ExpressionType.Equal,
        };
        // The mirrored operator is only used where the column sits on the right and is moved to
        // the filter's column position.
        CompareOperator mirroredOperator = Draritix.Sql.V1.TransformToExpression.Mirror(Operator);

        // Passed to ComparisonBuilder as the comparison body. Both parameters are boxed to object,
        // the comparer's compare method runs, and its int is tested against the constant 0. For
        // MoreThan, a positive compare result gives true.
        Expression Comparison(ParameterExpression p1, ParameterExpression p2)
        {
            return Expression.MakeBinary(comparisonType, Expression.Call(Expression.Constant(valueComparer), ComparisonBuilder.valueComparerCompareMethodInfo, Coerce.Convert(owner, options, p1, typeof(object)), Coerce.Convert(owner, options, p2, typeof(object))), Expression.Constant(0));
        }

        //
        // Both sides are constants: evaluate right away.
        //
        if (leftExpressionMeta?.Expression is ConstantExpression leftConstant
            && rightExpressionMeta?.Expression is ConstantExpression rightConstant)
        {
            object? leftValue = leftConstant.Value;
            object? rightValue = rightConstant.Value;

            bool? result;
            bool evaluatesToNull;

            // A comparison with a null operand is unknown rather than false, so the folded result is a
            // null bool? and is flagged as evaluating to null.
            if (leftValue == null || rightValue == null)
            {
                result = null;
                evaluatesToNull = true;
            }
            else
            {
                // Same mapping as the Comparison local function, but applied eagerly. For example,
                // LessThanOrEqual with a compare result of 0 gives true.
                int comparison = valueComparer.Compare(leftValue, rightValue);
                result = comparisonType switch
                {
                    ExpressionType.NotEqual => comparison != 0,
                    ExpressionType.GreaterThan => comparison > 0,
                    ExpressionType.GreaterThanOrEqual => comparison >= 0,
                    ExpressionType.LessThan => comparison < 0,
                    ExpressionType.LessThanOrEqual => comparison <= 0,
                    _ => comparison == 0,
                };
                evaluatesToNull = false;
            }

            // The folded value serves as both the constant expression and the data, so no runtime
            // comparison is left.
            return new ExpressionMeta(owner, options, Expression.Constant(result, resultType), result, false, true, evaluatesToNull, null);
        }

        // Stays null unless one of the column shapes below matches.
        object? filter;
        FieldEqualityComparisons? fieldEqualityComparisons = null;

        if (leftExpressionMeta?.Data is DatabaseColumn leftColumn
            && rightExpressionMeta?.Expression is ConstantExpression rightValueConstant)
        {
            object? value = rightValueConstant.Value;

            // A column compared with a null constant folds straight to null and produces no
            // filter.
            if (value == null)
            {
                return new ExpressionMeta(owner, options, Expression.Constant(null, resultType), null, false, true, true, null);
            }

            // The column is already on the left, so the stored operator applies as written.
            filter = new SimpleFilter(owner, options, leftColumn, Operator, value, null, LogicalOperator.None, null, EquationOperation.None, null);
        }
        else if (rightExpressionMeta?.Data is DatabaseColumn rightColumn
            && leftExpressionMeta?.Expression is ConstantExpression leftValueConstant)
        {
            object? value = leftValueConstant.Value;

            if (value == null)
            {
                return new ExpressionMeta(owner, options, Expression.Constant(null, resultType), null, false, true, true, null);
            }

            // The operator is mirrored because the filter always puts the column first, so "5 <
            // col" becomes col > 5.
            filter = new SimpleFilter(owner, options, rightColumn, mirroredOperator, value, null, LogicalOperator.None, null, EquationOperation.None, null);
        }
        else if (leftExpressionMeta?.Data is DatabaseColumn leftField
            && rightExpressionMeta?.Data is DatabaseColumn rightField)
        {
            //
            // A column that can not be null always equals itself.
            //
            if (Operator == CompareOperator.Equals
                && ReferenceEquals(leftField, rightField)
                && !leftField.Nullable.GetValueOrDefault(true)
                && !rightField.Nullable.GetValueOrDefault(true))
            {
                // GetValueOrDefault(true) treats unknown nullability as nullable, so only columns
                // known to be non-nullable fold here. The constant is typed bool, not bool?,
                // because it can never be null.
                object alwaysTrue = true;

                return new ExpressionMeta(owner, options, Expression.Constant(alwaysTrue, typeof(bool)), alwaysTrue, false, false, false, null);
            }

            // Two columns give a filter whose comparison value is the right-hand column.
            filter = new SimpleFilter(owner, options, leftField, Operator, rightField, null, LogicalOperator.None, null, EquationOperation.None, null);

            // A pair is recorded only for Equals. For example, a.x = b.y records LeftField a.x and
            // RightField b.y, while a.x < b.y records nothing.
            fieldEqualityComparisons = Operator != CompareOperator.Equals ? null : new FieldEqualityComparisons(new FieldEqualityComparison[] { new FieldEqualityComparison() { LeftField = leftField, RightField = rightField } }, true);
        }
        else if (leftExpressionMeta?.Data is DatabaseColumn leftProjectedColumn
            && rightExpressionMeta?.Data is ProjectionMeta)
        {
            // A column compared with a projection keeps the projection's data as the filter value.
            filter = new SimpleFilter(owner, options, leftProjectedColumn, Operator, rightExpressionMeta.Data, null, LogicalOperator.None, null, EquationOperation.None, null);
        }
        else if (rightExpressionMeta?.Data is DatabaseColumn rightProjectedColumn
            && leftExpressionMeta?.Data is ProjectionMeta)
        {
            // Mirrored for the same reason as the column-on-right constant case.
            filter = new SimpleFilter(owner, options, rightProjectedColumn, mirroredOperator, leftExpressionMeta.Data, null, LogicalOperator.None, null, EquationOperation.None, null);
        }
        else
        {
            // Any other shape, such as expressions on both sides, gets no filter, but the
            // comparison expression is still built below.
            filter = null;
        }

        // The false constant and each side's evaluates-to-null flag go to the builder together
        // with the Comparison body.
        Expression expression =
            ComparisonBuilder.ConstructExpressionWithOptimisations(
                owner,
                options,
                leftExpressionMeta?.Expression,
                rightExpressionMeta?.Expression,
                Expression.Constant(false, typeof(bool)),
                // left <operator> right
                Comparison,
                leftExpressionMeta?.ExpressionEvaluatesToNull,
                rightExpressionMeta?.ExpressionEvaluatesToNull);

        // The result counts as using a field if either side does, and whether a filter was found
        // is passed on as its own flag.
        return
            new ExpressionMeta(
                owner,
                options,
                expression,
                filter,
                leftExpressionMeta?.UsesField == true || rightExpressionMeta?.UsesField == true,
                filter != null,
                null,
                fieldEqualityComparisons);
    }
}
