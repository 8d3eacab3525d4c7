/*
 * Represents a comparison between two arithmetic operands and turns it into the metadata the query
 * engine uses: an expression tree, optional filter data and optional field-equality information.
 * Optimize and Evaluate rewrite both children and rebuild the node without reducing it, so a
 * comparison is folded only when BuildExpressionMeta sees two constant trees. BuildExpressionMeta
 * builds the children's metadata first. It then picks one case by the operands' shapes: constant
 * against constant, column against constant, column against column, column against projection, or
 * anything else. Every case that produces filter data records it as an equality filter.
 */
using Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.Rewriting;
using Draritix.Sql.V2;
using System;
using System.Collections;
using System.Linq.Expressions;

namespace App.Expressions
{
  /// <summary>
  /// Binary expression.
  /// </summary>

  internal sealed class ComparisonFilter : ExpressionNode
  {
    /// <summary>
    /// Either operand may be null; Optimize, Evaluate and BuildExpressionMeta each check for a
    /// missing child and carry the null through rather than calling into it.
    /// </summary>
    public ComparisonFilter(
      GlobalState globalState,
      ExecutionOptions executionOptions,
      String parseContext,
      CompareOperator relationalOperator,
      ArithmeticExpression leftExpression,
      ArithmeticExpression rightExpression)

      : base(
        globalState,
        executionOptions,
        parseContext)

    {

      Operator = relationalOperator;
      Left     = leftExpression;
      Right    = rightExpression;

    }

    /// <summary>
    /// The relational operator.
    /// </summary>
    public CompareOperator Operator { get; }

    /// <summary>
    /// Left expression.
    /// </summary>
    public ArithmeticExpression Left { get; }

    /// <summary>
    /// Right expression.
    /// </summary>
    public ArithmeticExpression Right { get; }

    /// <summary>
    /// Optimize constants.
    /// </summary>
    public override ArithmeticExpression Optimize(
      GlobalState          globalState,
      ExecutionOptions     executionOptions,
      SqlExecutionStep     step,
      ExpressionScope      contextMeta,
      OptimizerMode        optimizerMode)
    {

      // A null child stays null, and the node rebuilt below keeps the same operator and parse
      // context, so optimizing never changes the node kind here.
      ArithmeticExpression leftOptimized =
        Left == null
          ? null
          : Left.Optimize(
            globalState,
            executionOptions,
            step,
            contextMeta,
            optimizerMode
          );

      ArithmeticExpression rightOptimized =
        Right == null
          ? null
          : Right.Optimize(
            globalState,
            executionOptions,
            step,
            contextMeta,
            optimizerMode
          );

      return
        new ComparisonFilter(
          globalState,
          executionOptions,
          ParseContext,
          Operator,
          leftOptimized,
          rightOptimized
        );

    }

    /// <summary>
    /// Optimize constants.
    /// </summary>
    public override ArithmeticExpression Evaluate(
      GlobalState      globalState,
      ExecutionOptions executionOptions)
    {

      // Same shape as Optimize: each present child is evaluated and a fresh node is built around
      // the results, leaving any reduction to the children themselves.
      ArithmeticExpression leftOptimized =
        Left == null
          ? null
          : Left.Evaluate(
            globalState,
            executionOptions
          );

      ArithmeticExpression rightOptimized =
        Right == null
          ? null
          : Right.Evaluate(
            globalState,
            executionOptions
          );

      return
        new ComparisonFilter(
          globalState,
          executionOptions,
          ParseContext,
          Operator,
          leftOptimized,
          rightOptimized
        );

    }

    /// <summary>
    /// Returns the expression tree representation of the expression.
    /// </summary>
    /// <returns>The expression tree that represents a method call.</returns>
    public override ExpressionMeta BuildExpressionMeta(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep step, CompilerState processingContext)
    {

      // Both children are built before any case is chosen because every case below inspects their
      // Expression or Data.
      ExpressionMeta leftMeta =
        Left == null
          ? null
          : Left.BuildExpressionMeta(
            globalState,
            executionOptions,
            step,
            processingContext
          );

      ExpressionMeta rightMeta =
        Right == null
          ? null
          : Right.BuildExpressionMeta(
            globalState,
            executionOptions,
            step,
            processingContext
          );

      // The nullable Boolean type lets folded results carry a SQL null. The shared value comparer
      // is captured once so the folded case and the runtime tree compare values the same way.
      Type      booleanNullableType = typeof(Boolean?);
      IComparer comparer            = SqlUtility.ValueComparer;

      // Both sides are literal trees, so the comparison is folded now. For example 3 and 3 give
      // Compare 0 and a true constant, while 3 and a null give a null constant flagged as
      // evaluating to null.
      if (leftMeta?.Expression is ConstantExpression leftConstantExpression && rightMeta?.Expression is ConstantExpression rightConstantExpression)
      {

        Object leftValue  = leftConstantExpression.Value;
        Object rightValue = rightConstantExpression.Value;

        Boolean? result;
        Boolean  expressionEvaluatesToNull;

        // Any null operand makes the comparison unknown, so the comparer is never asked to order a
        // null.
        if (leftValue == null || rightValue == null)
        {

          result = null;
          expressionEvaluatesToNull = true;

        }
        else
        {

          result = comparer.Compare(leftValue, rightValue) == 0;
          expressionEvaluatesToNull = false;

        }

        Expression resultTree =
          Expression.Constant(
            result,
            booleanNullableType
          );

        Object resultValue = result;

        // The folded result reads no field and counts as a simple filter, with the last flag
        // telling callers whether the constant is unknown.
        return
          new ExpressionMeta(
            globalState,
            executionOptions,
            resultTree,
            resultValue,
            false,
            true,
            expressionEvaluatesToNull
          );

      }

      Object                   filterData;
      FieldEqualityComparisons fieldEqualityPredicates;

      // A column compared with a literal becomes a column filter. The next branch is its mirror
      // with the operands swapped, so the column is always the filter's first argument.
      if (leftMeta?.Data is DatabaseColumn && rightMeta?.Expression is ConstantExpression)
      {

        DatabaseColumn column     = (DatabaseColumn)leftMeta.Data;
        Object         filterValue = ((ConstantExpression)rightMeta.Expression).Value;

        // A column compared with a null literal can never match, so a null constant result is
        // returned instead of a filter.
        if (filterValue is null)
        {

          Expression resultTree =
            Expression.Constant(
              null,
              booleanNullableType
            );

          return
            new ExpressionMeta(
              globalState,
              executionOptions,
              resultTree,
              null,
              false,
              true,
              true
            );

        }

        // The column and the literal value become one equality filter; no field-equality pair is
        // recorded because only one side names a column.
        filterData =
          new SimpleFilter(
            globalState,
            executionOptions,
            column,
            CompareOperator.Equal,
            filterValue
          );

        fieldEqualityPredicates = null;

      }
      else if (rightMeta?.Data is DatabaseColumn && leftMeta?.Expression is ConstantExpression)
      {

        // Mirror of the previous branch: the literal on the left is moved into the value slot so
        // the column still leads the filter.
        DatabaseColumn column     = (DatabaseColumn)rightMeta.Data;
        Object         filterValue = ((ConstantExpression)leftMeta.Expression).Value;

        if (filterValue is null)
        {

          Expression resultTree =
            Expression.Constant(
              null,
              booleanNullableType
            );

          return
            new ExpressionMeta(
              globalState,
              executionOptions,
              resultTree,
              null,
              false,
              true,
              true
            );

        }

        filterData =
          new SimpleFilter(
            globalState,
            executionOptions,
            column,
            CompareOperator.Equal,
            filterValue
          );

        fieldEqualityPredicates = null;

      }
      else if (leftMeta?.Data is DatabaseColumn && rightMeta?.Data is DatabaseColumn)
      {

        // Two columns give both a column-to-column filter and a field-equality pair, unless the
        // shortcut below applies.
        var leftColumn  = (DatabaseColumn)leftMeta.Data;
        var rightColumn = (DatabaseColumn)rightMeta.Data;

        // Special condition for cask_comp_brn (maintainable reports).
        // In this case, the onclause results in a filter group with a
        // single filter that is always true. In order to prevent
        // infinite loops in filtering, we do not consider this on clause
        // functional for use as a filter during query execution.
        // Other code (in cask_comp_brn) will identify this correctly
        // as a join.

        if (leftColumn == rightColumn && leftColumn.Nullable==false && rightColumn.Nullable== false)
        {

          Expression resultTree =
            Expression.Constant(
              true
            );

          // The true constant is returned with true as its data, marked as reading no field and as
          // not a simple filter.
          return
            new ExpressionMeta(
              globalState,
              executionOptions,
              resultTree,
              true,
              false,
              false,
              false
            );

        }

        filterData =
          new SimpleFilter(
            globalState,
            executionOptions,
            leftColumn,
            CompareOperator.Equal,
            rightColumn
          );

        // The single pair is marked complete, meaning this comparison is fully described by it;
        // LogicalFilter's AND keeps completeness only when both of its sides are complete.
        fieldEqualityPredicates =
          new FieldEqualityComparisons(
            new []
            {
              new FieldEqualityComparison
              {
                LeftField = leftColumn,
                RightField = rightColumn
              }
            },
            true
          );

      }
      else if (leftMeta?.Data is DatabaseColumn && rightMeta?.Data is ProjectionMeta)
      {

        // A column against a projection stores the projection's metadata as the filter value, with
        // the column first whichever side it came from.
        filterData =
          new SimpleFilter(
            globalState,
            executionOptions,
            (DatabaseColumn)leftMeta.Data,
            CompareOperator.Equal,
            rightMeta.Data
          );

        fieldEqualityPredicates = null;

      }
      else if (rightMeta?.Data is DatabaseColumn && leftMeta?.Data is ProjectionMeta)
      {

        filterData =
          new SimpleFilter(
            globalState,
            executionOptions,
            (DatabaseColumn)rightMeta.Data,
            CompareOperator.Equal,
            leftMeta.Data
          );

        fieldEqualityPredicates = null;

      }
      else
      {

        // Other shapes, including a missing child's metadata, give only a runtime tree with no
        // filter data and no field pairs.
        filterData              = null;
        fieldEqualityPredicates = null;

      }

      // ExpressionBuilder.BinaryEqual receives both child trees, their null flags, a false
      // constant and a delegate. The delegate builds the test for two operand parameters by boxing
      // each to Object and checking that the shared comparer's Compare returns 0.
      Expression expressionTree =
        ExpressionBuilder.BinaryEqual(
          globalState,
          executionOptions,
          leftMeta?.Expression,
          rightMeta?.Expression,
          Expression.Constant(false, typeof(Boolean)),
          delegate (ParameterExpression left, ParameterExpression right)
          {

            return
              Expression.Equal(
                Expression.Call(
                  Expression.Constant(
                    comparer
                  ),
                  ExpressionBuilder.valueComparerCompareMethodInfo,
                  Coerce.Convert(
                    globalState,
                    executionOptions,
                    left,
                    typeof(Object)
                  ),
                  Coerce.Convert(
                    globalState,
                    executionOptions,
                    right,
                    typeof(Object)
                  )
                ),
                Expression.Constant(0)
              );

          },
          leftMeta?.ExpressionEvaluatesToNull,
          rightMeta?.ExpressionEvaluatesToNull
        );

      // UsesField treats a null operand as reading no field. The result counts as a simple filter
      // only when filter data was produced.
      return
        new ExpressionMeta(
          globalState,
          executionOptions,
          expressionTree,
          filterData,
          (leftMeta?.UsesField ?? false) || (rightMeta?.UsesField ?? false),
          filterData != null,
          null,
          fieldEqualityPredicates
        );

    }

  }
}
