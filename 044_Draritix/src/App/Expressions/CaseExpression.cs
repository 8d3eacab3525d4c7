/*
 * Represents a CASE expression as a node that keeps its WHEN clauses and ELSE expression for other
 * code to read through WhenClauses and ElseExpression. Optimize and Clone both hand back this same
 * instance. Evaluate cannot produce an expression: it always throws a DraritixSystemException with
 * code itgensql612 that names the runtime type.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using Draritix.Sql.Rewriting;
using Expressions;

#pragma warning disable 1591

namespace App.Expressions
{
#nullable enable

    /// <summary>
    /// Case expression.
    /// </summary>
    internal sealed class CaseExpression : BinaryExpressionBase
    {
        /// <summary>
        /// The WHEN clauses in the order given to the constructor; the array is stored and exposed
        /// as is, not copied.
        /// </summary>
        private readonly CaseWhenClause[] whenListExpression;

        private readonly ArithmeticExpression elseExpression;

        public CaseExpression(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string raw,
            CaseWhenClause[] whenListExpression,
            ArithmeticExpression elseExpression)
            : base(
                owner,
                executionOptions,
                raw)
        {
            this.whenListExpression = whenListExpression;
            this.elseExpression = elseExpression;
        }

        public CaseWhenClause[] WhenClauses => whenListExpression;

        public ArithmeticExpression ElseExpression => elseExpression;

        public override ArithmeticExpression Optimize(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionScope compilerState,
            OptimizerMode optimizerMode)
        {
            // No rewriting is done: the node and its children come back unchanged whatever the
            // mode.
            return this;
        }
        public override ArithmeticExpression Clone(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Clone returns the same object, so the clone shares the clause array with the
            // original.
            return this;
        }

        public override ExpressionMeta Evaluate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        CompilerState compilerState)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql612",
                "Not available.",
                exceptionDetails: GetType().FullName);
        }
    }
}
