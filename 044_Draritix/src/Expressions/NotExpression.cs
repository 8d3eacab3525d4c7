/*
 * Negates one boolean operand logically. Both Optimize overloads return the node without touching
 * the operand. Evaluate negates a constant operand right away into a bool? constant, and otherwise
 * wraps the operand's expression in Expression.Not. The uses-field and null flags in the result
 * come from the operand's meta.
 */
#region Using

using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

using A;

using Queries;

#endregion Using

namespace Expressions;

internal sealed class NotExpression : BooleanExpression
{
  public NotExpression(
    GlobalState          owner,
    ExecutionOptions     executionOptions,
    string               originalExpressionText,
    Expression2?         subBooleanExpression
    )
    : base(owner, executionOptions, originalExpressionText)
  {
    Operand                   = subBooleanExpression;
  }

  public Expression2? Operand
  {
    get;
  }

  public override Expression2 Optimize(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    SqlExecutionStep          sqlExecutionStep,
    ParserState               parserState,
    OptimizerMode             optimizerMode
    )
  {
    return this;
  }

  public override Expression2 Optimize(
    GlobalState               owner,
    ExecutionOptions          executionOptions
    )
  {
    return this;
  }

  public override ExpressionMeta Evaluate(
    GlobalState                 owner,
    ExecutionOptions            executionOptions,
    SqlExecutionStep            sqlExecutionStep,
    EvaluationContext           evaluationContext
    )
  {
    // The operand may be null in the constructor, but the result at the end reads flags from its
    // meta, so Operand must be set before Evaluate is called.
    ExpressionMeta              subBooleanExpressionMeta      = Operand?.Evaluate(owner, executionOptions, sqlExecutionStep, evaluationContext);

    ConstantExpression? constantSubBooleanExpression     = subBooleanExpressionMeta?.Expression as ConstantExpression;

    Expression boundExpression;
    object?              boundExpressionValue;

    if (constantSubBooleanExpression != null)
    {
      // Constant inversion is required for parameterized filtering optimization. A null or
      // unconvertible constant folds to null.
      boundExpression            =
        Expression.Constant(
          !DataUtility.ConvertToBoolean(owner, executionOptions, constantSubBooleanExpression.Value),
          typeof(bool?)
        );

      // The folded result lives only inside the constant expression; the separate value stays
      // null, unlike the constant fold in NegateExpression.
      boundExpressionValue       = null;
    }
    else
    {
      // For bool operands Expression.Not is a logical negation, and it is lifted for bool?, so a
      // NULL input stays NULL.
      boundExpression            = Expression.Not(subBooleanExpressionMeta?.Expression);
      boundExpressionValue       = null;
    }

    return new ExpressionMeta(owner, executionOptions, boundExpression, boundExpressionValue, subBooleanExpressionMeta.UsesField, false, subBooleanExpressionMeta.ExpressionEvaluatesToNull, null);
  }
}
