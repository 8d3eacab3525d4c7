using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using a;
using b;
using B;
using Operators;

namespace Conditions;

/// <summary>
/// Select statement used as an expression.
/// </summary>
internal sealed class SelectStatementExpression : ScalarNode
{
    /// <summary>
    /// This node holds an already planned select statement, and that plan is kept exactly as given.
    /// </summary>
    private readonly SelectStatementExecutionPlan selectStatementExecutionPlan;

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="function"></param>
    /// <param name="executionOptions">Draritix SQL Options.; Execution options, e.g. optimizer mode in effect.</param>
    /// <param name="query">SQL</param>
    /// <param name="selectStatementExecutionPlan">Execution plan of the select statement.</param>
    public SelectStatementExpression(GlobalState function, ExecutionOptions executionOptions, string query, SelectStatementExecutionPlan selectStatementExecutionPlan)
        : base(
            function, executionOptions, query)
    {
        // The plan is stored as passed in; its contents are never looked at or checked here.
        this.selectStatementExecutionPlan   = selectStatementExecutionPlan;
    }

    /// <summary>
    /// Execution plan of the select statement.
    /// </summary>
    public SelectStatementExecutionPlan SelectStatementPlan
    {
        get { return selectStatementExecutionPlan; }
    }

    /// <summary>
    /// Optimises this expression..
    /// </summary>
    /// <remarks>Used to perform optimisations that return new Linq expression trees.</remarks>
    /// <returns>An optionally optimised expression.</returns>
    public override ExecutionNode Optimize(GlobalState function, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OptimizeContext optimizeContext, OptimizerMode optimizerMode)
    {
        // Optimizing and simplifying return this same node, so the sub-query plan is never rebuilt
        // by these passes.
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
    /// <param name="tablesLayout">The tables layout used to compile.</param>
    /// <returns>Never returns; not available.</returns>
    public override ExpressionMeta BuildExpression(GlobalState function, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionContext tablesLayout)
    {
        // A sub-query cannot be compiled into a row expression here. Callers must handle this node
        // through its SelectStatementPlan instead. The error carries the node's full type name so
        // the failing node can be identified.
        throw new DraritixSystemException(
            function, executionOptions,
            "itgensql610",
            "Not available.",
            null,
            null,
            GetType().FullName);
    }
}
