/*
 * Holds a fixed value and turns it into a constant LINQ expression when evaluated. Both Optimize
 * overloads return the same instance. The folding in LogicalExpression recognizes this class by
 * its type and reads Value.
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

internal sealed class ConstantValueExpression : Expression2
{
  public ConstantValueExpression(
    GlobalState          owner,
    ExecutionOptions     executionOptions,
    string               originalExpressionText,
    object               value
    )
    : base(owner, executionOptions, originalExpressionText)
  {
    Value = value;
  }

  public object Value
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
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions,
    SqlExecutionStep                                  sqlExecutionStep,
    EvaluationContext                                 evaluationContext
    )
  {
    // Expression.Constant takes its type from the runtime type of Value, so a null Value becomes a
    // constant of type object. The meta reports that no field is used, and its null flag is set
    // only when Value is null.
    return
      new ExpressionMeta(
        owner,
        executionOptions,
        Expression.Constant(Value), Value, false, false, Value == null, null
      );
  }
}
