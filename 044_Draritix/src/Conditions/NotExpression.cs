using System;
using System.Linq.Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using a;
using B;
using Operators;

namespace Conditions;

/// <summary>
/// Inversion.
/// </summary>
internal sealed class NotExpression : UnaryNode
{
    private readonly ExecutionNode subBooleanExpression;

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="function"></param>
    /// <param name="executionOptions">Draritix SQL Options.; Execution options, e.g. optimizer mode in effect.</param>
    /// <param name="query">SQL</param>
    /// <param name="subBooleanExpression">Boolean sub-expression to invert.</param>
    public NotExpression(GlobalState function, ExecutionOptions executionOptions, string query, ExecutionNode subBooleanExpression)
        : base(
            function, executionOptions, query)
    {
        this.subBooleanExpression           = subBooleanExpression;
    }

    /// <summary>
    /// The sub-expression to invert.
    /// </summary>
    public ExecutionNode Operand
    {
        get { return subBooleanExpression; }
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

        // A constant operand is folded at build time, so NOT costs nothing per row.
        // ConvertToBoolean gives a nullable result, and a null or unconvertible constant
        // folds to SQL NULL.
        if (subMeta?.Expression is ConstantExpression constExpr)
        {
            var constantBoolean = DataUtility.ConvertToBoolean(
                    function, executionOptions, constExpr.Value);
            resultExpression    = constantBoolean.HasValue
                ? Expression.Constant(!constantBoolean.Value, typeof(Boolean))
                : Expression.Constant(null, typeof(Boolean?));

            // The folded result is only put into the expression; the meta's constant value stays
            // null, so callers must read the constant from the ConstantExpression itself.
            constantValue       = null;
        }
        else
        {
            // Expression.Not applies logical negation to a Boolean operand and bitwise complement
            // to an integral one, so the operand's type decides which meaning is compiled.
            resultExpression    =
                Expression.Not(
                    subMeta?.Expression);

            constantValue       = null;
        }

        // Field usage and null-evaluation come straight from the operand, since inverting a value
        // changes neither which fields it reads nor whether it can be null.
        return new ExpressionMeta(
            function, executionOptions,
            resultExpression,
            constantValue,
            subMeta.UsesField, false, subMeta.ExpressionEvaluatesToNull);
    }
}
