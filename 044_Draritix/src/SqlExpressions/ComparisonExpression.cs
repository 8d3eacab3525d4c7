using A;
using a;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using System.Linq.Expressions;

namespace SqlExpressions;

/// <summary>
/// Represents an equality comparison expression in Draritix SQL.
/// </summary>
/// <param name="globalState">Global state.</param>
/// <param name="executionOptions">Execution options.</param>
/// <param name="text">Short description of this compare expression bit.</param>
/// <param name="compareOperator">Operator to use.</param>
/// <param name="leftExpression">Left expression to compare.</param>
/// <param name="rightExpression">Right expression to compare.</param>
internal sealed class ComparisonExpression(GlobalState globalState, ExecutionOptions executionOptions, string text,
    Draritix.Data.CompareOperator compareOperator, SqlExpression leftExpression, SqlExpression rightExpression) : SqlExpressionBase(globalState, executionOptions, text)
{
    /// <summary>
    /// Gets the operator to use.
    /// </summary>
    /// <returns>Operator.</returns>
    public Draritix.Data.CompareOperator Operator => compareOperator;

    /// <summary>
    /// Gets the left expression.
    /// </summary>
    /// <returns>Expression or null if none.</returns>
    public SqlExpression LeftExpression => leftExpression;

    /// <summary>
    /// Gets the right expression.
    /// </summary>
    /// <returns>Expression or null if none.</returns>
    public SqlExpression RightExpression => rightExpression;

    /// <summary>
    /// Returns a new compare expression with the left and right expressions handled by the provider instances.
    /// </summary>
    /// <param name="globalState">The overall state of Draritix SQL.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The execution step in which the transform is taking place.</param>
    /// <param name="transformContext">Context to help transform to expression to compilable state.</param>
    /// <param name="optimizerMode">Mode of optimization.</param>
    /// <returns>New compare expression.</returns>
    public override SqlExpression Optimize(GlobalState globalState, ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ExpressionContext transformContext, OptimizerMode optimizerMode)
    {
        // Both sides are optimized independently; a null operand stays null rather than being
        // replaced, so the rebuilt node may carry a missing side.
        var leftTransform = leftExpression?.Optimize(globalState, executionOptions,
            sqlExecutionStep, transformContext, optimizerMode);
        var rightTransform = rightExpression?.Optimize(globalState, executionOptions,
            sqlExecutionStep, transformContext, optimizerMode);

        // A new node is always returned, even when neither side changed, so callers must not rely
        // on reference identity to detect a rewrite.
        return new ComparisonExpression(globalState, executionOptions, Text, compareOperator, leftTransform, rightTransform);
    }

    /// <summary>
    /// Plugs predefined values into the transformation.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>New adapated transformation.</returns>
    public override SqlExpression Simplify(GlobalState globalState,
        ExecutionOptions executionOptions)
    {
        // Simplify follows the same pattern as Optimize: each side is simplified on its own and a
        // null side passes through as null.
        var leftTransform = leftExpression?.Simplify(globalState, executionOptions);
        var rightTransform = rightExpression?.Simplify(globalState, executionOptions);

        return new ComparisonExpression(globalState, executionOptions, Text, compareOperator, leftTransform, rightTransform);
    }

    /// <summary>
    /// Transforms an expression to a filter-compatible expression for a tree projection.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">The current SQL execution step.</param>
    /// <param name="transformContext">The context inside the transformation.</param>
    /// <returns>Expression meta data.</returns>
    public override ExpressionMeta BuildExpression(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        MetaContext transformContext)
    {
        var leftExpr = leftExpression?.BuildExpression(globalState, executionOptions, sqlExecutionStep, transformContext);
        var rightExpr = rightExpression?.BuildExpression(globalState, executionOptions, sqlExecutionStep, transformContext);

        // Comparison results are three-valued: true, false or null when either side is SQL NULL.
        var resultType = typeof(bool?);

        var valueComparer = SqlUtility.ValueComparer;

        object resData;
        FieldEqualityComparisons fieldEqualityComparisons = null;

        // When both are constant, return a constant.
        if (leftExpr?.Expression is ConstantExpression leftCe && rightExpr?.Expression is ConstantExpression rightCe)
        {
            var leftConstant = leftCe.Value;
            var rightConstant = rightCe.Value;

            // SQL NULL semantics: any null operand makes the result unknown, so 1 = NULL and NULL
            // = NULL both fold to null, not false.
            bool? resBool = leftConstant == null || rightConstant == null
                ? null
                : valueComparer.Compare(leftConstant, rightConstant) == 0;

            var resLeaf = Expression.Constant(resBool, resultType);

            resData = resBool;

            // Folded constants use no field, are marked constant, and flag null so callers can
            // treat an unknown result specially.
            var res = new ExpressionMeta(globalState,
                executionOptions,
                resLeaf,
                resData,
                false,
                true, resBool == null);
            return res;
        }

        // A column compared with a constant becomes a SimpleFilter that a data source can apply
        // itself; the code below still builds the row-level expression as well.
        if (leftExpr?.Data is DatabaseColumn leftColumn && rightExpr?.Expression is ConstantExpression rightConstantExpression)
        {
            var rightConstant = rightConstantExpression.Value;
            // Column = NULL can never be true, so the filter is skipped and a constant null result
            // is returned straight away.
            if (rightConstant == null)
            {
                var expr = Expression.Constant(null, resultType);
                resData = null;
                return new ExpressionMeta(globalState,
                    executionOptions,
                    expr,
                    resData,
                    false,
                    true, true);
            }

            resData = new SimpleFilter(globalState,
                executionOptions, leftColumn,
                Draritix.Data.CompareOperator.Equals, rightConstant);
        }
        else if (rightExpr?.Data is DatabaseColumn rightColumn && leftExpr?.Expression is ConstantExpression leftConstantExpression)
        {
            var leftConstant = leftConstantExpression.Value;
            if (leftConstant == null)
            {
                var expr = Expression.Constant(null, resultType);
                resData = null;
                return new ExpressionMeta(globalState,
                    executionOptions,
                    expr,
                    resData,
                    false,
                    true, true);
            }

            resData = new SimpleFilter(globalState,
                executionOptions, rightColumn,
                Draritix.Data.CompareOperator.Equals, leftConstant);
        }
        else if (leftExpr?.Data is DatabaseColumn leftEqualColumn && rightExpr?.Data is DatabaseColumn rightEqualColumn)
        {
            // The same non-nullable column is always equal to itself.
            if (ReferenceEquals(leftEqualColumn, rightEqualColumn)
                && !leftEqualColumn.Nullable.GetValueOrDefault(true)
                && !rightEqualColumn.Nullable.GetValueOrDefault(true))
            {
                // Typed as plain bool, not bool?, because the result can never be unknown here.
                object alwaysTrue = true;
                return new ExpressionMeta(globalState,
                    executionOptions,
                    Expression.Constant(alwaysTrue, typeof(bool)),
                    alwaysTrue,
                    false,
                    false, false);
            }

            resData = new SimpleFilter(globalState,
                executionOptions, leftEqualColumn,
                Draritix.Data.CompareOperator.Equals, rightEqualColumn);

            // Recording the column pair lets later steps use it, for example as a join condition
            // between two sources.
            fieldEqualityComparisons = new FieldEqualityComparisons(
                new[] { new FieldEqualityComparison { LeftField = leftEqualColumn, RightField = rightEqualColumn } },
                true);
        }
        else if (leftExpr?.Data is DatabaseColumn leftProjectedColumn && rightExpr?.Data is ProjectionMeta)
        {
            resData = new SimpleFilter(globalState,
                executionOptions, leftProjectedColumn,
                Draritix.Data.CompareOperator.Equals, rightExpr.Data);
        }
        else if (rightExpr?.Data is DatabaseColumn rightProjectedColumn && leftExpr?.Data is ProjectionMeta)
        {
            resData = new SimpleFilter(globalState,
                executionOptions, rightProjectedColumn,
                Draritix.Data.CompareOperator.Equals, leftExpr.Data);
        }
        else
        {
            // Any other combination gets no filter; only the compiled expression below evaluates
            // it.
            resData = null;
        }

        // The false constant is passed to CreateComparer as the fallback value, and the null flags
        // of each side let it short-circuit known-null operands.
        var expression = ExpressionFactory.CreateComparer(
            globalState, executionOptions,
            leftExpr?.Expression,
            rightExpr?.Expression,
            Expression.Constant(false),
            (leftParameter, rightParameter) =>
            {
                var methodCompareCall = Expression.Call(
                    Expression.Constant(valueComparer),
                    ExpressionFactory.valueComparerCompareMethodInfo,
                    Coerce.Convert(globalState, executionOptions, leftParameter, typeof(object)),
                    Coerce.Convert(globalState, executionOptions, rightParameter, typeof(object))
                );

                // Equality is defined by the shared value comparer returning 0, matching the
                // constant folding above so folded and runtime results agree.
                var res = Expression.Equal(
                    methodCompareCall,
                    Expression.Constant(0));

                return res;
            }, leftExpr?.ExpressionEvaluatesToNull, rightExpr?.ExpressionEvaluatesToNull);

        // A null operand counts as reading no field, as earlier code tolerates nulls.
        var result = new ExpressionMeta(globalState, executionOptions, expression, resData,
            leftExpr?.UsesField == true || rightExpr?.UsesField == true,
            resData != null, default, fieldEqualityComparisons);
        return result;
    }
}
