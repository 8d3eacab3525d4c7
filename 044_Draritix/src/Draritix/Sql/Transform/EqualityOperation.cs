/*
 * Represents an equality test between two operand nodes and turns it into a LINQ expression tree
 * whose value is a nullable bool, together with metadata the caller can use for filtering.
 * Optimize and Rebase never change a node in place; they transform each non-null operand and wrap
 * the results in a fresh EqualityOperation. BuildExpression first builds both operands and folds
 * the case where both are constants. It then looks for column-to-literal, column-to-column and
 * column-to-projection shapes to attach a SimpleFilter and field pairs, and finally emits a
 * comparer call that works on boxed values.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using A;
using App.Firehose;
using Draritix.Data;

namespace Draritix.Sql.Transform
{
  /// <summary>
  /// The operator and both operands are fixed at construction and only read afterwards.
  /// </summary>
  internal sealed class EqualityOperation : BinaryOperationBase
  {
#region Public methods

    /// <summary>
    /// Either operand may be null; Optimize, Rebase and BuildExpression all test for that before
    /// using it.
    /// </summary>
    public EqualityOperation(
      Basics.GlobalState owner,
      Basics.ExecutionOptions executionOptions,
      string originalExpressionText,
      CompareOperator compareOperator,
      FirehoseSettings left,
      FirehoseSettings right)
      : base(
        owner,
        executionOptions,
        originalExpressionText)
    {
      this.compareOperator = compareOperator;
      leftOperand = left;
      rightOperand = right;
    }

    public CompareOperator Operator
    {
      get
      {
        return compareOperator;
      }
    }

    public FirehoseSettings Left
    {
      get
      {
        return leftOperand;
      }
    }

    public FirehoseSettings Right
    {
      get
      {
        return rightOperand;
      }
    }

    /// <summary>
    /// No folding happens here; a literal-to-literal comparison is only collapsed later, in
    /// BuildExpression.
    /// </summary>
    public override FirehoseSettings Optimize(
      Basics.GlobalState globalState,
      Basics.ExecutionOptions executionOptions,
      Basics.SqlExecutionStep sqlExecutionStep,
      OptimizerContext optimizerContext,
      Sql.V2.OptimizerMode optimizerMode)
    {
      FirehoseSettings left =
        this.Left == null
          ? null
          : this.Left.Optimize(globalState, executionOptions, sqlExecutionStep, optimizerContext, optimizerMode);

      FirehoseSettings right =
        this.Right == null
          ? null
          : this.Right.Optimize(globalState, executionOptions, sqlExecutionStep, optimizerContext, optimizerMode);

      return
        new
          EqualityOperation
          (
            globalState,
            executionOptions,
            OriginalExpressionText,
            compareOperator,
            left,
            right
          );
    }

    /// <summary>
    /// Moves the node and its operands to the given global state and options by rebuilding them,
    /// keeping the operator and the original text.
    /// </summary>
    public override FirehoseSettings Rebase(
      Basics.GlobalState globalState,
      Basics.ExecutionOptions executionOptions)
    {
      FirehoseSettings left =
        this.Left == null
          ? null
          : this.Left.Rebase(globalState, executionOptions);

      FirehoseSettings right =
        this.Right == null
          ? null
          : this.Right.Rebase(globalState, executionOptions);

      return
        new
          EqualityOperation
          (
            globalState,
            executionOptions,
            OriginalExpressionText,
            compareOperator,
            left,
            right
          );
    }

    public override Sql.V2.ExpressionMeta BuildExpression(
      Basics.GlobalState globalState,
      Basics.ExecutionOptions executionOptions,
      Basics.SqlExecutionStep sqlExecutionStep,
      ExpressionContext expressionContext)
    {
      // A null operand gives a null meta, which makes every shape test below fail and sends null
      // expressions into the fallback builder.
      Sql.V2.ExpressionMeta leftExpressionMeta =
        this.Left?.BuildExpression(globalState, executionOptions, sqlExecutionStep, expressionContext);

      Sql.V2.ExpressionMeta rightExpressionMeta =
        this.Right?.BuildExpression(globalState, executionOptions, sqlExecutionStep, expressionContext);

      Type nullableBoolType =
        typeof(Nullable<bool>);

      // The same comparer instance is used to fold constants here and, embedded as a constant, at
      // run time, so folded and evaluated results follow one ordering rule.
      IComparer<Object> valueComparer = SqlUtility.ValueComparer;

      // Both sides are literals, so the answer is computed now. With 5 and 5 the comparer returns
      // 0 and the result is true; with NULL on either side the result is null, because SQL
      // equality with NULL is unknown.
      if
      (
        (leftExpressionMeta?.Expression as ConstantExpression) is { } leftConstantExpression
        &&
        (rightExpressionMeta?.Expression as ConstantExpression) is { } rightConstantExpression
      )
      {
        var leftValue = leftConstantExpression.Value;
        var rightValue = rightConstantExpression.Value;

        bool? fixedResult =
          leftValue == null || rightValue == null
            ? null
            : valueComparer.Compare(leftValue, rightValue) == 0;

        var fixedExpression =
          Expression.Constant(fixedResult, nullableBoolType);

        // The constant result is also passed as the data value, and the flag after the two fixed
        // flags is true exactly when an operand was null.
        return
          new Sql.V2.ExpressionMeta
          (
            globalState,
            executionOptions,
            fixedExpression,
            fixedResult,
            false,
            true,
            leftValue == null || rightValue == null,
          null
          );
      }

      // Both stay null unless one of the shape branches below recognizes the comparison.
      SimpleFilter? simpleFilter = null;

      Sql.V2.FieldEqualityComparisons? fieldEqualityComparisons = null;

      // Column compared with a literal; the literal becomes the filter value.
      if
      (
        (leftExpressionMeta?.Data is DatabaseColumn)
        &&
        (rightExpressionMeta?.Expression as ConstantExpression) is { } rightExpressionMetaConstantExpression
      )
      {
        DatabaseColumn
          leftDatabaseColumn =
            (DatabaseColumn) leftExpressionMeta.Data;

        var
          rightConstantValue =
            rightExpressionMetaConstantExpression.Value;

        // column = NULL is never true, so the comparison is replaced by a null constant and no
        // filter is recorded.
        if (rightConstantValue == null)
        {
          return
            new Sql.V2.ExpressionMeta
            (
              globalState,
              executionOptions,
              Expression.Constant(null, nullableBoolType),
              null,
              false,
              true,
              true,
            null
            );
        }
        else
        {
          simpleFilter =
            new SimpleFilter
            (
              globalState,
              executionOptions,
              leftDatabaseColumn,
              CompareOperator.Eq,
              rightConstantValue
            );
        }
      }

      else if
      (
        (rightExpressionMeta?.Data is DatabaseColumn)
        &&
        (leftExpressionMeta?.Expression as ConstantExpression) is { } leftExpressionMetaConstantExpression
      )
      {
        // Literal on the left, column on the right: the filter is written with the column first,
        // so consumers see the same form as in the branch above.
        DatabaseColumn
          rightDatabaseColumn =
            (DatabaseColumn) rightExpressionMeta.Data;

        var
          leftConstantValue =
            leftExpressionMetaConstantExpression.Value;

        if (leftConstantValue == null)
        {
          return
            new Sql.V2.ExpressionMeta
            (
              globalState,
              executionOptions,
              Expression.Constant(null, nullableBoolType),
              null,
              false,
              true,
              true,
            null
            );
        }
        else
        {
          simpleFilter =
            new SimpleFilter
            (
              globalState,
              executionOptions,
              rightDatabaseColumn,
              CompareOperator.Eq,
              leftConstantValue
            );
        }
      }

      else if
      (
        (leftExpressionMeta?.Data is DatabaseColumn)
        &&
        rightExpressionMeta?.Data is DatabaseColumn
      )
      {
        DatabaseColumn
          leftDatabaseColumn =
            (DatabaseColumn) leftExpressionMeta.Data;

        DatabaseColumn
          rightDatabaseColumn =
            (DatabaseColumn) rightExpressionMeta.Data;

        // A column compared with itself is always true only when it cannot hold NULL. Rows of a
        // nullable column that hold NULL give an unknown result, so the shortcut is limited to
        // non-nullable columns.
        if
        (
          leftDatabaseColumn == rightDatabaseColumn
          &&
          leftDatabaseColumn.Nullable == false
          &&
          rightDatabaseColumn.Nullable == false
        )
        {
          // Folded to a plain bool constant; no filter or field pair is attached in this case.
          var data = true;

          return
            new Sql.V2.ExpressionMeta
            (
              globalState,
              executionOptions,
              Expression.Constant(data, typeof(bool)),
              data,
              false,
              false,
              false,
              fieldEqualityComparisons
            );
        }
        else
        {
          // Different columns, or a nullable column compared with itself: records a
          // column-to-column filter plus one field pair describing the equality between them.
          simpleFilter =
            new SimpleFilter
            (
              globalState,
              executionOptions,
              leftDatabaseColumn,
              CompareOperator.Eq,
              rightDatabaseColumn
            );

          fieldEqualityComparisons =
            new
              Sql.V2.FieldEqualityComparisons
              (
                new[]
                {
                  new
                    Sql.V2.FieldEqualityComparison
                    {
                      LeftField = leftDatabaseColumn,
                      RightField = rightDatabaseColumn
                    }
                },
                true
              );
        }
      }

      else if (leftExpressionMeta?.Data is DatabaseColumn && rightExpressionMeta?.Data is ProjectionMeta)
      {
        // Column against a projection: the projection meta itself is the filter value, and no
        // field pair is recorded.
        simpleFilter =
          new SimpleFilter
          (
            globalState,
            executionOptions,
            (DatabaseColumn) leftExpressionMeta.Data,
            CompareOperator.Eq,
            rightExpressionMeta.Data
          );
      }

      else if (rightExpressionMeta?.Data is DatabaseColumn && leftExpressionMeta?.Data is ProjectionMeta)
      {
        // Mirror of the branch above, with the column on the right.
        simpleFilter =
          new SimpleFilter
          (
            globalState,
            executionOptions,
            (DatabaseColumn) rightExpressionMeta.Data,
            CompareOperator.Eq,
            leftExpressionMeta.Data
          );
      }

      // Every path that reaches here, filtered or not, gets the same run-time expression: both
      // sides boxed to object and compared with the shared comparer, true when it returns 0. The
      // false constant and the two null hints go to the builder along with the operands.
      var
        resultingExpression =
          ComparisonBuilder.MakeBinaryExpr
          (
            globalState,
            executionOptions,
            leftExpressionMeta?.Expression,
            rightExpressionMeta?.Expression,
            Expression.Constant(false, typeof(bool)),
            (leftPar, rightPar) =>
              Expression.Equal
              (
                Expression.Call
                (
                  Expression.Constant(valueComparer),
                  ComparisonBuilder.valueComparerCompareMethodInfo,
                  Sql.V2.Coerce.Convert(globalState, executionOptions, leftPar, typeof(object)),
                  Sql.V2.Coerce.Convert(globalState, executionOptions, rightPar, typeof(object))
                ),
                Expression.Constant(0)
              ),
            leftExpressionMeta?.ExpressionEvaluatesToNull,
            rightExpressionMeta?.ExpressionEvaluatesToNull
          );

      // When a filter was found it travels as the meta's data, and the filter flag is set only in
      // that case. The field flag is set if either side uses a field, and the null hint is left
      // undetermined.
      return
        new Sql.V2.ExpressionMeta
        (
          globalState,
          executionOptions,
          resultingExpression,
          simpleFilter,
          leftExpressionMeta?.UsesField == true || rightExpressionMeta?.UsesField == true,
          (simpleFilter != null),
        (bool?) null,
          fieldEqualityComparisons
        );
    }

#endregion

#region Private members

    /// <summary>
    /// Kept as given and carried into the nodes rebuilt by Optimize and Rebase.
    /// </summary>
    private readonly CompareOperator compareOperator;

    private readonly FirehoseSettings leftOperand;

    private readonly FirehoseSettings rightOperand;

#endregion
  }
}
