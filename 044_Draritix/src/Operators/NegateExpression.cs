using System.Linq.Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using a;
using B;

namespace Operators;

/// <summary>
/// Arithmetic negation.
/// </summary>
internal sealed class NegateExpression : ExecutionNode
{
    private readonly ExecutionNode subExpression;

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="function"></param>
    /// <param name="executionOptions">Draritix SQL Options.; Execution options, e.g. optimizer mode in effect.</param>
    /// <param name="query">SQL</param>
    /// <param name="subExpression">Sub-expression to negate.</param>
    public NegateExpression(GlobalState function, ExecutionOptions executionOptions, string query, ExecutionNode subExpression)
        : base(
            function, executionOptions, query)
    {
        this.subExpression                  = subExpression;
    }

    /// <summary>
    /// The sub-expression to negate.
    /// </summary>
    public ExecutionNode Operand
    {
        get { return subExpression; }
    }

    /// <summary>
    /// Optimises this expression..
    /// </summary>
    /// <remarks>Used to perform optimisations that return new Linq expression trees.</remarks>
    /// <returns>An optionally optimised expression.</returns>
    public override ExecutionNode Optimize(GlobalState function, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OptimizeContext optimizeContext, OptimizerMode optimizerMode)
    {
        return this;
    }

    /// <summary>
    /// Optimises this expression.
    /// </summary>
    /// <remarks>Used to perform optimisations that return new Linq expression trees.</remarks>
    /// <returns>An optionally optimised expression.</returns>
    public override ExecutionNode Simplify(GlobalState function, ExecutionOptions executionOptions)
    {
        return this;
    }

    /// <summary>
    /// Creates a meta-expression of the the expression associated with this primitive. 
    /// </summary>
    /// <param name="function">Function context.; The active function state.</param>
    /// <param name="executionOptions">SQL Options.; Execution options, e.g. optimizer mode in effect.</param>
    /// <param name="sqlExecutionStep">SQL execution step context.</param>
    /// <param name="tablesLayout">The tables layout used to compile. Used to look for 'bind' columns on tables on lower levels.</param>
    /// <returns>Expression meta for this expression.</returns>
    public override ExpressionMeta BuildExpression(GlobalState function, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionContext tablesLayout)
    {
        var subMeta                   = Operand?.BuildExpression(function, executionOptions, sqlExecutionStep, tablesLayout);
        Expression resultExpression;
        object? constantValue;

        if (subMeta?.Expression is ConstantExpression constExpr)
        {
            // A constant operand is folded to decimal at build time, e.g. 5 becomes -5.
            var value           = DataUtility.ConvertToDecimal(function, executionOptions, constExpr.Value);

            // A null or unconvertible value stays null, so negating NULL still gives NULL.
            if (value.HasValue)
            {
                value           = -value;
            }

            // The constant is typed as decimal? so that a folded null keeps a nullable numeric
            // type.
            resultExpression    = Expression.Constant(value, typeof(decimal?));

            // Unlike NOT, the folded value is also reported as the meta's constant value.
            constantValue       = value;
        }
        else
        {
            var convertedOperand = Coerce.ConvertToDecimal(function, executionOptions, subMeta.Expression, true);

            // Expression.Negate works on the operand converted to decimal, so any operand type
            // that converts to decimal can be negated.
            resultExpression    =
                Expression.Negate(
                    convertedOperand);

            constantValue       = null;
        }

        // Field usage and null-evaluation are taken from the operand, because negation changes
        // neither.
        return new ExpressionMeta(
            function, executionOptions,
            resultExpression,
            constantValue,
            subMeta.UsesField, false, subMeta.ExpressionEvaluatesToNull);
    }
}
