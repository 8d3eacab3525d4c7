using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using a;
using B;
using Operators;

namespace Conditions;

/// <summary>
/// Case expression.
/// </summary>
internal sealed class CaseExpression : ScalarNode
{
    /// <summary>
    /// The branches keep the order they were given in; the array is kept by reference, not copied.
    /// </summary>
    private readonly WhenThenBranch[] whenClauses;
    private readonly ExecutionNode elseExpression;

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="function"></param>
    /// <param name="executionOptions">Draritix SQL Options.; Execution options, e.g. optimizer mode in effect.</param>
    /// <param name="query">SQL</param>
    /// <param name="whenClauses">When-then branches.</param>
    /// <param name="elseExpression">Else expression.</param>
    public CaseExpression(GlobalState function, ExecutionOptions executionOptions, string query, WhenThenBranch[] whenClauses, ExecutionNode elseExpression)
        : base(
            function, executionOptions, query)
    {
        // Neither argument is checked, so an empty branch array or a null else part is stored as
        // passed in.
        this.whenClauses                    = whenClauses;
        this.elseExpression                 = elseExpression;
    }

    /// <summary>
    /// When-then branches.
    /// </summary>
    public WhenThenBranch[] GetWhenClauses()
    {
        // The internal array is returned itself, so changes made through it also change this
        // node's branches.
        return whenClauses;
    }

    /// <summary>
    /// Else expression.
    /// </summary>
    public ExecutionNode ElseOperand
    {
        get { return elseExpression; }
    }

    /// <summary>
    /// Optimises this expression..
    /// </summary>
    /// <remarks>Used to perform optimisations that return new Linq expression trees.</remarks>
    /// <returns>An optionally optimised expression.</returns>
    public override ExecutionNode Optimize(GlobalState function, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, OptimizeContext optimizeContext, OptimizerMode optimizerMode)
    {
        // Optimizing and simplifying return this same node, so the branches and the else part are
        // not visited by these passes.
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
        // CASE cannot be compiled into a row expression here. Its parts are reachable through
        // GetWhenClauses and ElseOperand, and the error carries the node's full type name.
        throw new DraritixSystemException(
            function, executionOptions,
            "itgensql612",
            "Not available.",
            null,
            null,
            GetType().FullName);
    }
}
