/*
 * Defines four expression nodes that only hold what they are built from. The first holds a flag
 * and a select execution plan, the second a flag and three sub-expressions, the third a flag, a
 * left expression and an array of right expressions, and the fourth a flag with a left and a right
 * expression. Each constructor stores its arguments unchanged and read-only properties return
 * them. Optimize and Prepare return the same instance, and GetMetadata always throws a
 * DraritixSystemException, so these nodes pass through both phases untouched but fail any step
 * that asks them for metadata.
 */
using System;

using A;
using Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using Queries;

namespace ExpressionPairs
{
  internal sealed partial class StatementPlanExpression:
    ExpressionBase
  {
    /// <summary>
    /// The flag and plan are kept exactly as passed, with no null check, while the owner, options
    /// and source text go to the base constructor.
    /// </summary>
    public StatementPlanExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, bool isEnabled, SelectStatementExecutionPlan executionPlan):base(owner,executionOptions,originalExpressionText) {
      ari=isEnabled;
      arj=executionPlan;
    }

    public bool IsEnabled { get {
      return ari;
    } }

    public SelectStatementExecutionPlan ExecutionPlan { get {
      return arj;
    } }

    /// <summary>
    /// Returns this same node, so an optimizer pass that swaps nodes for the returned value leaves
    /// this node and its plan in place; none of the arguments are read.
    /// </summary>
    public override Expression2 Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override Expression2 Prepare(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    /// <summary>
    /// Always throws, with code itgensql615 and the runtime type's full name, so any caller asking
    /// this node for its metadata must expect the exception.
    /// </summary>
    public override ExpressionMeta GetMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext context)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql615", "Not available.", null, null, GetType().FullName, null, false, new Guid?(), false, null, null, null, null, null, null, null, null, null);
    }
  }

  internal sealed partial class ConditionalExpression:
    ExpressionBase
  {
    /// <summary>
    /// Condition, then and else parts are stored without checks, so any of them may be null and
    /// stays null.
    /// </summary>
    public ConditionalExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, bool isEnabled, Expression2 condition, Expression2 thenExpression, Expression2 elseExpression):base(owner,executionOptions,originalExpressionText) {
      ark=isEnabled;
      arl=condition;
      arm=thenExpression;
      arn=elseExpression;
    }

    public bool IsEnabled { get {
      return ark;
    } }

    public Expression2 Condition { get {
      return arl;
    } }

    public Expression2 ThenExpression { get {
      return arm;
    } }

    public Expression2 ElseExpression { get {
      return arn;
    } }

    /// <summary>
    /// The three sub-expressions are not visited, because the node returns itself without
    /// optimizing Condition, ThenExpression or ElseExpression.
    /// </summary>
    public override Expression2 Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override Expression2 Prepare(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    /// <summary>
    /// Throws with code itgensql616 whatever the context, so metadata is never produced for this
    /// node.
    /// </summary>
    public override ExpressionMeta GetMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext context)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql616", "Not available.", null, null, GetType().FullName, null, false, new Guid?(), false, null, null, null, null, null, null, null, null, null);
    }
  }

  internal sealed partial class InExpression:
    ExpressionBase
  {
    /// <summary>
    /// The array reference is stored directly, and RightExpressions returns that same array, so a
    /// caller that changes its elements changes this node's list; an empty or null array is
    /// accepted.
    /// </summary>
    public InExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, bool isEnabled, Expression2 leftExpression, Expression2[] rightExpressions):base(owner,executionOptions,originalExpressionText) {
      arp=isEnabled;
      arq=leftExpression;
      arr=rightExpressions;
    }

    public bool IsEnabled { get {
      return arp;
    } }

    public Expression2 LeftExpression { get {
      return arq;
    } }

    public Expression2[] RightExpressions { get {
      return arr;
    } }

    /// <summary>
    /// The left expression and the right array are not optimized, since the node returns itself
    /// unchanged.
    /// </summary>
    public override Expression2 Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override Expression2 Prepare(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    public override ExpressionMeta GetMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext context)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql617", "Not available.", null, null, GetType().FullName, null, false, new Guid?(), false, null, null, null, null, null, null, null, null, null);
    }
  }

  internal sealed partial class BinaryExpression:
    ExpressionBase
  {
    /// <summary>
    /// Both sides are stored as given, with no check that they are non-null.
    /// </summary>
    public BinaryExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, bool isEnabled, Expression2 leftExpression, Expression2 rightExpression):base(owner,executionOptions,originalExpressionText) {
      arv=isEnabled;
      arw=leftExpression;
      arx=rightExpression;
    }

    public bool IsEnabled { get {
      return arv;
    } }

    public Expression2 LeftExpression { get {
      return arw;
    } }

    public Expression2 RightExpression { get {
      return arx;
    } }

    /// <summary>
    /// Neither side is visited; the optimizer gets back this same instance.
    /// </summary>
    public override Expression2 Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
    {
      return this;
    }

    public override Expression2 Prepare(GlobalState owner, ExecutionOptions executionOptions)
    {
      return this;
    }

    /// <summary>
    /// Throws with code itgensql619, so this node cannot supply metadata.
    /// </summary>
    public override ExpressionMeta GetMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext context)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgensql619", "Not available.", null, null, GetType().FullName, null, false, new Guid?(), false, null, null, null, null, null, null, null, null, null);
    }
  }
}
