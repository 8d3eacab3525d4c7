/*
 * Represents an AND or OR node over two optional operands. Optimize first optimizes the operands
 * recursively. When constant folding is on, it then collapses constant sides into a
 * ConstantValueExpression or returns the remaining operand. Evaluate turns both operands into
 * ExpressionMeta and folds constant sides with NULL-aware rules. Otherwise it joins the LINQ
 * expressions with Expression.And or Expression.Or. It also merges the operands' SimpleFilter and
 * FilterGroup data and their field equality comparisons, so later query execution can batch them.
 */
#region Using

using System.Linq;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

using A;

using Queries;

#endregion Using

namespace Expressions;

/// <summary>
/// Operands may be null while the tree is optimized, but Evaluate dereferences both with the
/// null-forgiving operator, so both must be set by then.
/// </summary>
internal sealed class LogicalExpression : BooleanExpression
{
  public LogicalExpression(
    GlobalState             owner,
    ExecutionOptions        executionOptions,
    string                  originalExpressionText,
    LogicalOperator         logicalOperator,
    Expression2?            leftOperand,
    Expression2?            rightOperand
  )
    : base(owner, executionOptions, originalExpressionText)
  {
    Operator                = logicalOperator;
    LeftOperand             = leftOperand;
    RightOperand            = rightOperand;
  }

  public LogicalOperator Operator
  {
    get;
  }

  public Expression2? LeftOperand
  {
    get;
  }

  public Expression2? RightOperand
  {
    get;
  }

  /// <summary>
  /// Never alters this instance: it returns either a folded replacement or a new node that holds
  /// the optimized operands.
  /// </summary>
  public override Expression2 Optimize(
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions,
    SqlExecutionStep                                  sqlExecutionStep,
    ParserState                                       parserState,
    OptimizerMode                                     optimizerMode
  )
  {
    Expression2?           leftExpression             =
      LeftOperand?.Optimize(owner, executionOptions, sqlExecutionStep, parserState, optimizerMode);
    // The right operand is optimized only when a left operand exists; with no left operand, both
    // sides of the rebuilt node are null.
    Expression2?           rightExpression            =
      LeftOperand != null ? RightOperand?.Optimize(owner, executionOptions, sqlExecutionStep, parserState, optimizerMode) : null;

    // The flag is tested with a mask, so other OptimizerMode bits may be set at the same time
    // without blocking folding.
    if ((optimizerMode & OptimizerMode.ConstantFolding) == OptimizerMode.ConstantFolding)
    {
      switch (Operator)
      {
        case LogicalOperator.And:
        {
          // When both sides are constant bools they fold to one constant; for example, true AND
          // false gives a constant false. If either value is not a bool, control falls through to
          // the one-sided checks below.
          if (leftExpression is ConstantValueExpression leftConstantLiteralExpression &&
              rightExpression is ConstantValueExpression rightConstantLiteralExpression
             )
          {
            if (leftConstantLiteralExpression.Value is bool leftBoolean
                &&
                rightConstantLiteralExpression.Value is bool rightBoolean
               )
            {
              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, leftBoolean && rightBoolean);
            }
          }

          // A constant left side decides alone: true leaves just the right expression, while false
          // makes the whole AND a constant false and drops the right side.
          if (leftExpression is ConstantValueExpression leftConstantLiteralExpression2)
          {
            if (leftConstantLiteralExpression2.Value is bool leftBoolean2)
            {
              if (leftBoolean2)
              {
                return rightExpression;
              }

              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, false);
            }

            if (leftConstantLiteralExpression2.Value == null)
            {
              // Any NULL will be filtered out using a conjunction (AND).
              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, false);
            }

            // A left constant that is neither bool nor NULL, such as the number 1, cannot be
            // folded, so optimization stops with error itgenepn002.
            throw new DraritixSystemException(
              owner,
              executionOptions,

              "itgenepn002",
              "Expected boolean on the left side."
            );
          }

          // This mirrors the left-side rule: true keeps the left expression, false or NULL makes
          // the AND a constant false, and any other value throws itgenepn003.
          if (rightExpression is ConstantValueExpression rightConstantLiteralExpression2)
          {
            if (rightConstantLiteralExpression2.Value is bool rightBoolean2)
            {
              if (rightBoolean2)
              {
                return leftExpression;
              }

              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, false);
            }

            if (rightConstantLiteralExpression2.Value == null)
            {
              // Any NULL will be filtered out using a conjunction (AND).
              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, false);
            }

            throw new DraritixSystemException(
              owner,
              executionOptions,

              "itgenepn003",
              "Expected boolean on the right side."
            );
          }

          break;
        }

        case LogicalOperator.Or:
        {
          // With both sides constant, two bools fold with ||. Otherwise a NULL side returns the
          // other constant unchanged: NULL OR true returns the true constant, and NULL OR NULL
          // returns the right NULL.
          if (leftExpression is ConstantValueExpression leftConstantLiteralExpression &&
              rightExpression is ConstantValueExpression rightConstantLiteralExpression
             )
          {
            if (leftConstantLiteralExpression.Value is bool leftBoolean
                &&
                rightConstantLiteralExpression.Value is bool rightBoolean
               )
            {
              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, leftBoolean || rightBoolean);
            }

            if (leftConstantLiteralExpression.Value == null)
            {
              return rightConstantLiteralExpression;
            }

            if (rightConstantLiteralExpression.Value == null)
            {
              return leftConstantLiteralExpression;
            }

            // Reached when neither constant is NULL and at least one is not a bool, for example 1
            // OR true.
            throw new DraritixSystemException(
              owner,
              executionOptions,

              "itgenepn004",
              "Expected booleans on both sides."
            );
          }

          // Only the left side is constant here. It counts as false unless it is the bool true, so
          // NULL or a non-bool constant such as 5 leaves just the right expression, while true
          // makes the whole OR true.
          if (leftExpression is ConstantValueExpression leftConstantLiteralExpression2)
          {
            bool leftBoolean2;

            if (leftConstantLiteralExpression2.Value is bool tempLeftBoolean)
            {
              leftBoolean2 = tempLeftBoolean;
            }
            else
            {
              leftBoolean2 = false;
            }

            if (leftBoolean2)
            {
              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, true);
            }

            return rightExpression;
          }

          // Same rule for a constant right side: true folds to a constant true, and any other
          // value returns the left expression alone.
          if (rightExpression is ConstantValueExpression rightConstantLiteralExpression2)
          {
            bool rightBoolean2;

            if (rightConstantLiteralExpression2.Value is bool tempRightBoolean)
            {
              rightBoolean2 = tempRightBoolean;
            }
            else
            {
              rightBoolean2 = false;
            }

            if (rightBoolean2)
            {
              return new ConstantValueExpression(owner, executionOptions, _originalExpressionText, true);
            }

            return leftExpression;
          }

          break;
        }

        // Operators other than And and Or are rejected only while constant folding is on; without
        // that flag, the node is rebuilt whatever its operator.
        default:
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,

            "itgenepn005",
            "Unexpected logical operator."
          );
        }
      }
    }

    // Reached when no fold applies, and also for And or Or when neither side is a constant.
    return new LogicalExpression(owner, executionOptions, _originalExpressionText, Operator, leftExpression, rightExpression);
  }

  /// <summary>
  /// This overload takes no execution step or mode; it only optimizes the operands recursively and
  /// never folds.
  /// </summary>
  public override Expression2 Optimize(
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions
  )
  {
    Expression2?           leftExpression             =
      LeftOperand?.Optimize(owner, executionOptions);
    Expression2?           rightExpression            =
      LeftOperand != null ? RightOperand?.Optimize(owner, executionOptions) : null;

    return new LogicalExpression(owner, executionOptions, _originalExpressionText, Operator, leftExpression, rightExpression);
  }

  /// <summary>
  /// Both operands are evaluated before any folding, so a constant side does not stop the other
  /// side from being evaluated.
  /// </summary>
  public override ExpressionMeta Evaluate(
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions,
    SqlExecutionStep                                  sqlExecutionStep,
    EvaluationContext                                 evaluationContext
  )
  {
    ExpressionMeta           leftExpressionMeta       = 
      LeftOperand!.Evaluate(owner, executionOptions, sqlExecutionStep, evaluationContext);
    ExpressionMeta           rightExpressionMeta      =
      RightOperand!.Evaluate(owner, executionOptions, sqlExecutionStep, evaluationContext);

    if (Operator == LogicalOperator.And)
    {
      // Constants are turned into bool? by DataUtility.ConvertToBoolean before they are combined,
      // so non-bool constants are accepted here, whereas Optimize throws for them.
      if (leftExpressionMeta.Expression is ConstantExpression leftConstantLiteralExpression &&
          rightExpressionMeta.Expression is ConstantExpression rightConstantLiteralExpression
         )
      {
        bool? leftBoolean                              = DataUtility.ConvertToBoolean(owner, executionOptions, leftConstantLiteralExpression.Value);
        bool? rightBoolean                             = DataUtility.ConvertToBoolean(owner, executionOptions, rightConstantLiteralExpression.Value);

        bool? result;

        // A false side gives false, even when the other side is NULL; otherwise a NULL on either
        // side gives NULL. For example, NULL AND FALSE evaluates to false.
        if (leftBoolean == false || rightBoolean == false)
        {
          result                                       = false;
        }
        else
        {
          if (leftBoolean == null || rightBoolean == null)
          {
            result                                     = null;
          }
          else
          {
            result                                     = true;
          }
        }


        // The folded constant is typed bool? so that a NULL result still has a valid expression
        // type; the null flag comes straight from result.
        return new ExpressionMeta(
          owner,
          executionOptions,
          Expression.Constant(result, typeof(bool?)),
          result!,

          false,

          true,
          result == null,
          null
        );
      }

      // If only the left side is constant, anything that does not convert to true makes the AND a
      // constant false. So a NULL left gives false here, even though NULL AND TRUE with both sides
      // constant gives NULL. A true left returns the right meta unchanged.
      if (leftExpressionMeta.Expression is ConstantExpression leftConstantLiteralExpression2)
      {
        bool? leftBoolean                              = DataUtility.ConvertToBoolean(owner, executionOptions, leftConstantLiteralExpression2.Value);

        if (!(leftBoolean ?? false))
        {
          return new ExpressionMeta(
            owner,
            executionOptions,

            Expression.Constant(false, typeof(bool)),
            false,

            false,

            true,

            false,
            null
          );
        }

        if (leftBoolean == true)
        {
          return rightExpressionMeta;
        }
      }

      // This mirrors the left case for a constant right side: anything but true folds to false,
      // and true returns the left meta unchanged.
      if (rightExpressionMeta.Expression is ConstantExpression rightConstantLiteralExpression2)
      {
        bool? rightBoolean                              = DataUtility.ConvertToBoolean(owner, executionOptions, rightConstantLiteralExpression2.Value);

        if (!(rightBoolean ?? false))
        {
          return new ExpressionMeta(
            owner,
            executionOptions,

            Expression.Constant(false, typeof(bool)),
            false,

            false,

            true,

            false,
            null
          );
        }

        if (rightBoolean == true)
        {
          return leftExpressionMeta;
        }
      }

      // The operands' filter data are combined so that a batching query can run them. The cases
      // are checked in order, so a pair of simple filters is handled before any group case.
      FilterGroup? simpleFilterGroup;

      // AND both simple filters can be added to a new list and executed via a batching query.
      if (leftExpressionMeta.Data is SimpleFilter &&
          rightExpressionMeta.Data is SimpleFilter
         )
      {
        // A simple filter group can use no parenthesis, so if either the left operand is also a simple filter, as well as the right operand, execute them as unparenthized logical and.
        simpleFilterGroup = new FilterGroup(owner, executionOptions);

        simpleFilterGroup.Add(owner, executionOptions, (SimpleFilter)leftExpressionMeta.Data!);
        simpleFilterGroup.Add(owner, executionOptions, (SimpleFilter)rightExpressionMeta.Data!);
      }
      else if (leftExpressionMeta.Data is FilterGroup)
      {
        // When the left side is a group, it becomes a child of a new outer group. A simple right
        // filter is wrapped in its own group, so every child of the outer group is a group.
        simpleFilterGroup                              = new FilterGroup(owner, executionOptions);
        simpleFilterGroup.FilterGroups.Add((FilterGroup)leftExpressionMeta.Data);

        if (rightExpressionMeta.Data is SimpleFilter)
        {
          FilterGroup newFilterGroup                   = new(owner, executionOptions);

          newFilterGroup.SimpleFilters?.Add((SimpleFilter)rightExpressionMeta.Data);
          simpleFilterGroup.FilterGroups.Add(newFilterGroup);
        }
        else if (rightExpressionMeta.Data is FilterGroup)
        {
          simpleFilterGroup.FilterGroups.Add((FilterGroup)rightExpressionMeta.Data);
        }
      }
      else if (rightExpressionMeta.Data is FilterGroup)
      {
        // Here the right side is a group and the left is not. A simple left filter is wrapped in a
        // group and added first, which keeps operand order, and then the right group is appended.
        simpleFilterGroup                              = new FilterGroup(owner, executionOptions);

        if (leftExpressionMeta.Data is SimpleFilter)
        {
          FilterGroup newFilterGroup                   = new(owner, executionOptions);
          newFilterGroup.SimpleFilters?.Add((SimpleFilter)leftExpressionMeta.Data);
          simpleFilterGroup.FilterGroups.Add(newFilterGroup);
        }
        else  if (leftExpressionMeta.Data is FilterGroup)
        {
          simpleFilterGroup.FilterGroups.Add((FilterGroup)leftExpressionMeta.Data);
        }

        simpleFilterGroup.FilterGroups.Add((FilterGroup)rightExpressionMeta.Data);
      }
      else if (leftExpressionMeta.Data is SimpleFilter)
      {
        // Only one side carries a simple filter, and the other side's Data is neither a
        // SimpleFilter nor a FilterGroup, so the group holds just that one filter.
        simpleFilterGroup                              = new FilterGroup(owner, executionOptions);
        simpleFilterGroup.Add(owner, executionOptions, (SimpleFilter)leftExpressionMeta.Data!);
      }
      else if (rightExpressionMeta.Data is SimpleFilter)
      {
        simpleFilterGroup                              = new FilterGroup(owner, executionOptions);
        simpleFilterGroup.Add(owner, executionOptions, (SimpleFilter)rightExpressionMeta.Data!);
      }
      else
      {
        // Neither side has filter data, so no group is passed on.
        simpleFilterGroup                              = null;
      }

      FieldEqualityComparisons? fieldEqualityComparisons;

      // When both lists are non-empty they are concatenated, and the result counts as complete
      // only if both were; for example, complete plus incomplete gives incomplete.
      if (leftExpressionMeta.FieldEqualityComparisons != null &&
          rightExpressionMeta.FieldEqualityComparisons != null &&
          leftExpressionMeta.FieldEqualityComparisons.Count > 0 &&
          rightExpressionMeta.FieldEqualityComparisons.Count > 0
         )
      {
        fieldEqualityComparisons                       =
          new FieldEqualityComparisons(
            leftExpressionMeta.FieldEqualityComparisons.Concat(rightExpressionMeta.FieldEqualityComparisons),
            leftExpressionMeta.FieldEqualityComparisons.FiltersComplete && rightExpressionMeta.FieldEqualityComparisons.FiltersComplete
          );
      }
      else if (leftExpressionMeta.FieldEqualityComparisons != null)
      {
        // Otherwise a single list is kept with its completeness forced to false. When both lists
        // are non-null but either is empty, this branch takes the left list.
        fieldEqualityComparisons                       =
          new FieldEqualityComparisons(leftExpressionMeta.FieldEqualityComparisons, false);
      }
      else if (rightExpressionMeta.FieldEqualityComparisons != null)
      {
        fieldEqualityComparisons                       =
          new FieldEqualityComparisons(rightExpressionMeta.FieldEqualityComparisons, false);
      }
      else
      {
        fieldEqualityComparisons                       = null;
      }

      // Expression.And on two bool operands is a logical AND that does not short-circuit. The
      // simple-filters-only flag holds only when both sides had it.
      return new ExpressionMeta(
        owner,
        executionOptions,
        Expression.And(
          leftExpressionMeta.Expression,
          rightExpressionMeta.Expression),
        simpleFilterGroup,

        leftExpressionMeta.UsesField || rightExpressionMeta.UsesField,
        leftExpressionMeta.SimpleFiltersOnly && rightExpressionMeta.SimpleFiltersOnly,
        null,

        fieldEqualityComparisons
      );
    }

    {
      // The OR path is reached only when Operator is not And. With both sides constant, the result
      // is NULL only when both convert to NULL; any true gives true and everything else gives
      // false, so NULL OR false is false.
      if (leftExpressionMeta.Expression is ConstantExpression leftConstantLiteralExpression &&
          rightExpressionMeta.Expression is ConstantExpression rightConstantLiteralExpression
         )
      {
        bool? leftBoolean                              = DataUtility.ConvertToBoolean(owner, executionOptions, leftConstantLiteralExpression.Value);
        bool? rightBoolean                             = DataUtility.ConvertToBoolean(owner, executionOptions, rightConstantLiteralExpression.Value);

        bool? result;

        if (leftBoolean == null && rightBoolean == null)
        {
          result                                       = null;
        }
        else if ((leftBoolean ?? false) || (rightBoolean ?? false))
        {
          result                                       = true;
        }
        else
        {
          result                                       = false;
        }

        // Unlike the AND fold, the uses-field flag here is taken from the operands.
        return new ExpressionMeta(
          owner,
          executionOptions,
          Expression.Constant(result, typeof(bool?)),
          result!,

          leftExpressionMeta.UsesField || rightExpressionMeta.UsesField,

          true,
          result == null,
          null
        );
      }
    }

    {
      // A constant left side that does not convert to true reduces the OR to the right meta, so
      // NULL OR x gives x's meta; a true left gives a constant true whatever the right side is.
      ConstantExpression?  leftConstantLiteralExpression   = leftExpressionMeta.Expression as ConstantExpression;

      if (leftConstantLiteralExpression != null)
      {
        bool? leftBoolean                              = DataUtility.ConvertToBoolean(owner, executionOptions, leftConstantLiteralExpression.Value);

        return !(leftBoolean ?? false)
          ? rightExpressionMeta
          : new ExpressionMeta(
            owner,
            executionOptions,

            Expression.Constant(true, typeof(bool)),
            true,

            false,

            true,

            false,
            null
          );
      }
    }

    {
      // This mirrors the left case for a constant right side: it returns the left meta, or a
      // constant true when the right converts to true.
      ConstantExpression?  rightConstantLiteralExpression   = rightExpressionMeta.Expression as ConstantExpression;

      if (rightConstantLiteralExpression != null)
      {
        bool? rightBoolean                             = DataUtility.ConvertToBoolean(owner, executionOptions, rightConstantLiteralExpression.Value);

        return !(rightBoolean ?? false)
          ? leftExpressionMeta
          : new ExpressionMeta(
            owner,
            executionOptions,

            Expression.Constant(true, typeof(bool)),
            true,
            false,
            true,

            false,
            null
          );
      }
    }

    // For OR, only a pair of simple filters is merged. FilterGroup data on either side is not
    // passed on, and the result carries no field equality comparisons.
    FilterGroup? simpleFilterGroupOr;

    // OR both simple filters can be added to a new list and executed via a batching query.
    if (leftExpressionMeta.Data is SimpleFilter &&
        rightExpressionMeta.Data is SimpleFilter
        )
    {
      // A simple filter group can use no parenthesis, so if either the left operand is also a simple filter, as well as the right operand, execute them as unparenthized logical or.
      simpleFilterGroupOr                                  = new FilterGroup(owner, executionOptions);

      simpleFilterGroupOr.Add(owner, executionOptions, (SimpleFilter)leftExpressionMeta.Data!);

      SimpleFilter simpleFilter                            = (SimpleFilter)rightExpressionMeta.Data!;

      // The right filter object is changed in place to carry Or, so the group joins the two
      // filters with OR; the left filter is added unchanged.
      simpleFilter.LogicalOperator                         = LogicalOperator.Or;
      simpleFilterGroupOr.Add(owner, executionOptions, simpleFilter);
    }
    else
    {
      simpleFilterGroupOr                                  = null;
    }

    // Expression.Or on bool operands is a logical OR that does not short-circuit.
    return new ExpressionMeta(
      owner,
      executionOptions,

      Expression.Or(
        leftExpressionMeta.Expression,
        rightExpressionMeta.Expression),

      simpleFilterGroupOr,

      leftExpressionMeta.UsesField || rightExpressionMeta.UsesField,
      leftExpressionMeta.SimpleFiltersOnly && rightExpressionMeta.SimpleFiltersOnly,
      null,
      null
    );
  }
}
