/*
 * Represents AND and OR over two boolean operands, handled in two stages. Optimize folds literal
 * booleans when the ConstantFolding flag is set, replacing the node either with a constant or with
 * the non-constant side. BuildExpressionMeta repeats similar folding on the children's constant
 * trees. It then merges the children's filter data into FilterGroup objects and, for AND, their
 * field-equality pairs, so the result carries both an expression tree and filters. Both children
 * must be non-null, since every method calls into them without a check.
 */
using Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.Rewriting;
using Draritix.Sql.V2;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace App.Expressions
{
  /// <summary>
  /// Binary expression.
  /// </summary>
  //
  // https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/operators/logical-operators
  //
  // ||

  internal sealed class LogicalFilter : ExpressionNode
  {

    /// <summary>
    /// The operator is checked only while folding. BuildExpressionMeta treats any value other than
    /// And as OR.
    /// </summary>
    public LogicalFilter(
      GlobalState          globalState,
      ExecutionOptions     executionOptions,
      string               parseContext,
      LogicalOperator      relationalOperator,
      ArithmeticExpression leftExpression,
      ArithmeticExpression rightExpression)

      : base(
        globalState,
        executionOptions,
        parseContext
      )

    {

      Operator = relationalOperator;
      Left     = leftExpression;
      Right    = rightExpression;

    }

    /// <summary>
    /// The relational operator.
    /// </summary>
    public LogicalOperator Operator { get; }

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

      // Both children are optimized first, so folding sees their reduced forms; for example a
      // nested TRUE AND TRUE on the left arrives here as one constant.
      ArithmeticExpression leftOptimized =
        Left.Optimize(
          globalState,
          executionOptions,
          step,
          contextMeta,
          optimizerMode
        );

      ArithmeticExpression rightOptimized =
        Right.Optimize(
          globalState,
          executionOptions,
          step,
          contextMeta,
          optimizerMode
        );

      // Without the ConstantFolding flag the node is simply rebuilt around the optimized children,
      // and an unexpected operator is not rejected.
      if ((optimizerMode & OptimizerMode.ConstantFolding) == OptimizerMode.ConstantFolding)
      {

        switch (Operator)
        {

          case LogicalOperator.And:
          {

            // Two boolean literals fold directly, for example true and false give a false
            // constant. If either literal is not a bool, the single-literal checks below handle
            // the left one first.
            if (leftOptimized is ConstantValueExpression leftConstant && rightOptimized is ConstantValueExpression rightConstant)
            {

              if (leftConstant.Value is bool leftBooleanValue && rightConstant.Value is bool rightBooleanValue)
              {

                return
                  new ConstantValueExpression(
                    globalState,
                    executionOptions,
                    ParseContext,
                    leftBooleanValue && rightBooleanValue
                  );

              }

            }

            // A literal on the left decides the result. True leaves the right side as the whole
            // expression, false or a null literal make the AND false, and any other value type
            // throws.
            if (leftOptimized is ConstantValueExpression leftConst)
            {

              if (leftConst.Value is bool leftBooleanValue)
              {

                if (leftBooleanValue)
                {

                  return rightOptimized;

                }
                else
                {

                  return
                    new ConstantValueExpression(
                      globalState,
                      executionOptions,
                      ParseContext,
                      false
                    );

                }

              }
              else if (leftConst.Value == null)
              {

              return
                new ConstantValueExpression(
                  globalState,
                  executionOptions,
                  ParseContext,
                  false
                );

              }
              else
              {

                throw
                  new DraritixSystemException(
                    globalState,
                    executionOptions,
                    "itgenepn002",
                    "Expected boolean on the left side."
                  );

              }

            }

            // The same rules apply when only the right side is a literal, returning the left side
            // when the literal is true.
            if (rightOptimized is ConstantValueExpression rightConst)
            {

              if (rightConst.Value is bool rightBooleanValue)
              {

                if (rightBooleanValue)
                {

                  return leftOptimized;

                }
                else
                {

                  return
                    new ConstantValueExpression(
                      globalState,
                      executionOptions,
                      ParseContext,
                      false
                    );

                }

              }
              else if (rightConst.Value == null)
              {

                return
                  new ConstantValueExpression(
                    globalState,
                    executionOptions,
                    ParseContext,
                    false
                  );

              }
              else
              {

                throw
                  new DraritixSystemException(
                    globalState,
                    executionOptions,
                    "itgenepn003",
                    "Expected boolean on the right side."
                  );

              }

            }

            // Neither side was a literal, so the node is rebuilt after the switch.
            break;

          }

          case LogicalOperator.Or:
          {

            // With two literals, two bools fold with OR. A null literal is dropped in favour of
            // the other literal, so NULL OR true yields the true literal. Any other pair throws.
            if (leftOptimized is ConstantValueExpression leftConstant && rightOptimized is ConstantValueExpression rightConstant)
            {

              if (leftConstant.Value is bool leftBooleanValue && rightConstant.Value is bool rightBooleanValue)
              {

                return
                  new ConstantValueExpression(
                    globalState,
                    executionOptions,
                    ParseContext,
                    leftBooleanValue || rightBooleanValue
                  );

              }

              if (leftConstant.Value == null)
              {

                return
                  rightOptimized;

              }

              if (rightConstant.Value == null)
              {

                return
                  leftOptimized;

              }

              throw
                new DraritixSystemException(
                  globalState,
                  executionOptions,
                  "itgenepn004",
                  "Expected booleans on both sides."
                );

            }

            // A true left literal makes the whole OR true. Any other left literal, including null,
            // false or a non-boolean value, is dropped and the right side is returned.
            if (leftOptimized is ConstantValueExpression leftConst)
            {

              if (leftConst.Value is bool leftBooleanValue2 && leftBooleanValue2)
              {

                return
                  new ConstantValueExpression(
                    globalState,
                    executionOptions,
                    ParseContext,
                    true
                  );

              }

              return
                rightOptimized;

            }

            // Same rule for a right literal: the left side is returned unless the literal is true.
            if (rightOptimized is ConstantValueExpression rightConst)
            {

              if (rightConst.Value is bool rightBooleanValue2 && rightBooleanValue2)
              {

                return
                  new ConstantValueExpression(
                    globalState,
                    executionOptions,
                    ParseContext,
                    true
                  );

              }

              return
                leftOptimized;

            }

            break;

          }

          default:
          {

            // Only And and Or are folded, and this throw is reached only when folding is enabled.
            throw
              new DraritixSystemException(
                globalState,
                executionOptions,
                "itgenepn005",
                "Unexpected logical operator."
              );

          }

        }

      }

      return
        new LogicalFilter(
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

      // Evaluate does no folding: both children are evaluated and rebuilt under the same operator.
      ArithmeticExpression leftOptimized =
        Left.Evaluate(
          globalState,
          executionOptions
        );

      ArithmeticExpression rightOptimized =
        Right.Evaluate(
          globalState,
          executionOptions
        );

      return
        new LogicalFilter(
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

      // Both children's metadata are built up front. Every branch below reads their Expression or
      // Data, and some branches return one of them unchanged.
      ExpressionMeta leftMeta =
        Left.BuildExpressionMeta(
          globalState,
          executionOptions,
          step,
          processingContext
        );

      ExpressionMeta rightMeta =
        Right.BuildExpressionMeta(
          globalState,
          executionOptions,
          step,
          processingContext
        );

      // Any operator other than And takes the OR path in the else branch.
      if (Operator == LogicalOperator.And)
      {

        if (leftMeta.Expression is ConstantExpression leftConstantExpression)
        {

          if (rightMeta.Expression is ConstantExpression rightConstantExpression)
          {

            // Three-valued AND: false on either side gives false, otherwise null on either side
            // gives null, e.g. NULL AND false gives false here.
            Boolean? leftValue = DataUtility.ConvertToBoolean(globalState, executionOptions, leftConstantExpression.Value);
            Boolean? rightValue = DataUtility.ConvertToBoolean(globalState, executionOptions, rightConstantExpression.Value);

            Boolean? result;

            if (leftValue == false || rightValue == false)
            {

              result = false;

            }
            else if (leftValue == null || rightValue == null)
            {

              result = null;

            }
            else
            {

              result = true;

            }

            Object resultValue =
              result;

            // The folded result reads no field, counts as a simple filter, and is flagged as
            // evaluating to null only when the result is null.
            return
              new ExpressionMeta(
                globalState,
                executionOptions,
                Expression.Constant(result, typeof(Boolean?)),
                resultValue,
                false,
                true,
                result == null
              );

          }

          // Only the left side is a literal. Unless it converts to true, as with false or NULL,
          // the whole AND becomes a constant false; a true literal returns the right side's
          // metadata as it is.
          Boolean? constantValue = DataUtility.ConvertToBoolean(globalState, executionOptions, leftConstantExpression.Value);

          if (constantValue != true)
          {

            return
              new ExpressionMeta(
                globalState,
                executionOptions,
                Expression.Constant(false),
                false,
                false,
                true,
                false
              );

          }

          else
          {

            return rightMeta;

          }

        }

        // Mirror for a right literal: false or unknown gives a constant false, and true returns
        // the left metadata.
        if (rightMeta.Expression is ConstantExpression rightPredicateExpression)
        {

          Boolean? constantValue =
            DataUtility.ConvertToBoolean(globalState, executionOptions, rightPredicateExpression.Value);

          if (constantValue != true)
          {

            return
              new ExpressionMeta(
                globalState,
                executionOptions,
                Expression.Constant(false),
                false,
                false,
                true,
                false
              );

          }

          return
            leftMeta;

        }

        // Filter data is merged by shape. Two simple filters go side by side in a new group. A
        // group on either side is nested as a child group, with a simple filter beside it wrapped
        // in its own group first. A lone simple filter becomes a one-filter group, and any other
        // data is dropped.
        FilterGroup combinedFilter;

        if (leftMeta.Data is SimpleFilter && rightMeta.Data is SimpleFilter)
        {

          combinedFilter = new FilterGroup(globalState, executionOptions);

          combinedFilter.Add(
            globalState,
            executionOptions,
            (SimpleFilter)leftMeta.Data
          );

          combinedFilter.Add(
            globalState,
            executionOptions,
            (SimpleFilter)rightMeta.Data
          );

        }
        else if (leftMeta.Data is FilterGroup)
        {

          combinedFilter = new FilterGroup(globalState, executionOptions);
          // The left group is nested as is. If the right data is neither a simple filter nor a
          // group, only the left group is kept.
          combinedFilter.FilterGroups.Add((FilterGroup)leftMeta.Data);

          if (rightMeta.Data is SimpleFilter)
          {

            var filterGroup = new FilterGroup(globalState, executionOptions);

            // The wrapped filter is added through SimpleFilters with a null check, so nothing is
            // added when that collection is null.
            filterGroup.SimpleFilters?.Add((SimpleFilter)rightMeta.Data);
            combinedFilter.FilterGroups.Add(filterGroup);

          }
          else if (rightMeta.Data is FilterGroup)
          {

            combinedFilter.FilterGroups.Add((FilterGroup)rightMeta.Data);

          }

        }
        else if (rightMeta.Data is FilterGroup)
        {

          combinedFilter = new FilterGroup(globalState, executionOptions);

          // Here the left data is wrapped or nested before the right group is added, keeping the
          // left-then-right order of the operands.
          if (leftMeta.Data is SimpleFilter)
          {

            var filterGroup = new FilterGroup(globalState, executionOptions);

            filterGroup.SimpleFilters?.Add((SimpleFilter)leftMeta.Data);
            combinedFilter.FilterGroups.Add(filterGroup);

          }
          else if (leftMeta.Data is FilterGroup)
          {

            combinedFilter.FilterGroups.Add((FilterGroup)leftMeta.Data);

          }

          combinedFilter.FilterGroups.Add((FilterGroup)rightMeta.Data);

        }
        else if (leftMeta.Data is SimpleFilter)
        {
          // Only one side produced a simple filter, and the other side's data is not a filter, so
          // it is not merged.
          combinedFilter = new FilterGroup(globalState, executionOptions);

          combinedFilter.Add(
            globalState,
            executionOptions,
            (SimpleFilter)leftMeta.Data
          );

        }
        else if (rightMeta.Data is SimpleFilter)
        {

          combinedFilter = new FilterGroup(globalState, executionOptions);

          combinedFilter.Add(
            globalState,
            executionOptions,
            (SimpleFilter)rightMeta.Data
          );

        }
        else
        {

          combinedFilter = null;

        }

        FieldEqualityComparisons fieldEqualityPredicates;

        // Pairs are concatenated only when both sides have at least one, and the result is
        // complete only when both inputs are. For example two column equalities joined by AND,
        // each complete, give two complete pairs.
        if (leftMeta.FieldEqualityComparisons != null && rightMeta.FieldEqualityComparisons != null && leftMeta.FieldEqualityComparisons.Count > 0 && rightMeta.FieldEqualityComparisons.Count > 0)
        {

          fieldEqualityPredicates =
            new FieldEqualityComparisons(
              leftMeta.FieldEqualityComparisons.Concat(rightMeta.FieldEqualityComparisons),
              leftMeta.FieldEqualityComparisons.FiltersComplete && rightMeta.FieldEqualityComparisons.FiltersComplete
            );

        }
        else if (leftMeta.FieldEqualityComparisons != null)
        {

          // With pairs on one side only, or an empty list on one side, the left pairs are used
          // when present. They are copied and marked incomplete, since they now cover only part of
          // the AND.
          fieldEqualityPredicates = new FieldEqualityComparisons(leftMeta.FieldEqualityComparisons, false);

        }
        else if (rightMeta.FieldEqualityComparisons != null)
        {

          fieldEqualityPredicates = new FieldEqualityComparisons(rightMeta.FieldEqualityComparisons, false);

        }
        else
        {

          fieldEqualityPredicates = null;

        }

        // Expression.And builds a non-short-circuit AND over both trees. The result reads a field
        // if either side does and stays a simple filter only when both sides are.
        return
          new ExpressionMeta(
            globalState,
            executionOptions,
            Expression.And(
              leftMeta.Expression,
              rightMeta.Expression
            ),
            combinedFilter,
            leftMeta.UsesField || rightMeta.UsesField,
            leftMeta.SimpleFiltersOnly && rightMeta.SimpleFiltersOnly,
            null,
            fieldEqualityPredicates
          );

      }
      else
      {

        if (leftMeta.Expression is ConstantExpression leftConstantExpression)
        {

          if (rightMeta.Expression is ConstantExpression rightConstantExpression)
          {

            Boolean? leftValue  = DataUtility.ConvertToBoolean(globalState, executionOptions, leftConstantExpression.Value);
            Boolean? rightValue = DataUtility.ConvertToBoolean(globalState, executionOptions, rightConstantExpression.Value);

            Boolean? result;

            // Folded OR: both unknown gives null, any true gives true, and everything else gives
            // false, so NULL OR false folds to false here.
            if (leftValue == null && rightValue == null)
            {

              result = null;

            }
            else if ((leftValue == true) || (rightValue == true))
            {

              result = true;

            }
            else
            {

              result = false;

            }

            // Unlike the folded AND case, the field-use flag is taken from the children.
            return
              new ExpressionMeta(
                globalState,
                executionOptions,
                Expression.Constant(result, typeof(Boolean?)),
                result,
                leftMeta.UsesField || rightMeta.UsesField,
                true,
                result==null
              );

          }

          Boolean? constantValue = DataUtility.ConvertToBoolean(globalState, executionOptions, leftConstantExpression.Value);

          // A true left literal makes the OR a constant true; false or null returns the right
          // metadata unchanged.
          if (constantValue == true)
          {

            return
              new ExpressionMeta(
                globalState,
                executionOptions,
                Expression.Constant(true),
                true,
                false,
                true,
                false
              );

          }

          else
          {

            return rightMeta;

          }

        }

        if (rightMeta.Expression is ConstantExpression rightPredicateExpression)
        {

          Boolean? constantValue =
            DataUtility.ConvertToBoolean(globalState, executionOptions, rightPredicateExpression.Value);

          // Mirror for a right literal: true gives a constant true, and otherwise the left
          // metadata is returned.
          if (constantValue == true)
          {

            return
              new ExpressionMeta(
                globalState,
                executionOptions,
                Expression.Constant(true),
                true,
                false,
                true,
                false
              );

          }

          return
            leftMeta;

        }

        FilterGroup combinedFilter;

        // Only two simple filters are merged for OR. Groups or mixed data leave the result with no
        // filter data, so the OR is then described only by its tree.
        if (leftMeta.Data is SimpleFilter && rightMeta.Data is SimpleFilter)
        {

          combinedFilter = new FilterGroup(globalState, executionOptions);

          combinedFilter.Add(
            globalState,
            executionOptions,
            (SimpleFilter)leftMeta.Data
          );

          var rightFilter = (SimpleFilter)rightMeta.Data;

          // The right filter is marked with Or before it is added, so the group records that the
          // pair is joined by OR.
          rightFilter.LogicalOperator = LogicalOperator.Or;

          combinedFilter.Add(
            globalState,
            executionOptions,
            rightFilter
          );

        }
        else
        {

          combinedFilter = null;

        }

        // The result uses Expression.Or over both trees and carries no field-equality pairs, since
        // an OR of equalities does not guarantee that any single pair holds.
        return
          new ExpressionMeta(
            globalState,
            executionOptions,
            Expression.Or(
              leftMeta.Expression,
              rightMeta.Expression
            ),
            combinedFilter,
            leftMeta.UsesField || rightMeta.UsesField,
            leftMeta.SimpleFiltersOnly && rightMeta.SimpleFiltersOnly,
            null
          );

      }

    }
  }
}
