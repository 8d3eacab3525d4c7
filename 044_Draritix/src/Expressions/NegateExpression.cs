/*
 * Negates one operand arithmetically, working in decimal. Both Optimize overloads return the node
 * unchanged, so its operand is never optimized through it. Evaluate folds a constant operand into
 * a negated decimal? constant. Otherwise it converts the operand's expression to decimal and wraps
 * it in a Negate node. The uses-field and null flags are copied from the operand's meta.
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

internal sealed class NegateExpression : Expression2
{
  public NegateExpression(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           originalExpressionText,
    Expression2      subExpression
    )
    : base(owner, executionOptions, originalExpressionText)
  {
    Operand = subExpression;
  }

  public Expression2 Operand
  {
    get;
  }

  public override Expression2 Optimize(
    GlobalState          owner,
    ExecutionOptions     executionOptions,
    SqlExecutionStep     sqlExecutionStep,
    ParserState          parserState,
    OptimizerMode        optimizerMode
    )
  {
    return this;
  }

  public override Expression2 Optimize(
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions
    )
  {
    return this;
  }

  public override ExpressionMeta Evaluate(
    GlobalState          owner,
    ExecutionOptions     executionOptions,
    SqlExecutionStep     sqlExecutionStep,
    EvaluationContext    evaluationContext
    )
  {
    // The operand is evaluated first, because both the folding decision and the flags in the
    // result depend on its meta.
    ExpressionMeta       subExpressionMeta      = Operand?.Evaluate(owner, executionOptions, sqlExecutionStep, evaluationContext);

    ConstantExpression? constantSubExpression     = subExpressionMeta?.Expression as ConstantExpression;

    Expression boundExpression;
    object?              boundExpressionValue;

    if (constantSubExpression != null)
    {
      // Constant negative is required for parameterized filtering optimization.
      decimal? numericSubValue = DataUtility.ConvertToDecimal(owner, executionOptions, constantSubExpression.Value);

      // When the conversion gives no value, the constant stays null. For example, the constant 5
      // becomes -5 and NULL stays NULL.
      if (numericSubValue.HasValue)
      {
        numericSubValue          = -(numericSubValue);
      }

      boundExpression            = Expression.Constant(numericSubValue, typeof(decimal?));
      boundExpressionValue       = numericSubValue;
    }
    else
    {
      // The operand is first coerced to decimal so that Negate works on a single numeric type.
      // Because the value is unknown until execution, the reported value is null.
      Expression decimalSubExpression = Coerce.ConvertToDecimal(owner, executionOptions, subExpressionMeta!.Expression, true);
      boundExpression            = Expression.Negate(decimalSubExpression);
      boundExpressionValue       = null;
    }

    return new ExpressionMeta(owner, executionOptions, boundExpression, boundExpressionValue, subExpressionMeta.UsesField, false, subExpressionMeta.ExpressionEvaluatesToNull, null);
  }
}
