/*
 * Wraps a SELECT statement used inside an expression by holding its execution plan of type O,
 * exposed as ExecutionPlan. Optimize and Clone return this same instance. Evaluate always throws a
 * DraritixSystemException with code itgensql610 that names the runtime type, so the plan is only
 * carried by the node and never compiled from here.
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
    /// Select statement expression.
    /// </summary>
    internal sealed class SelectStatementExpression : BinaryExpressionBase
    {
        /// <summary>
        /// The plan given to the constructor, stored without checks and shared with every caller of
        /// ExecutionPlan.
        /// </summary>
        private readonly O selectStatementExecutionPlan;

        public SelectStatementExpression(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string raw,
            O selectStatementExecutionPlan)
            : base(
                owner,
                executionOptions,
                raw)
        {
            this.selectStatementExecutionPlan = selectStatementExecutionPlan;
        }

        public O ExecutionPlan => selectStatementExecutionPlan;

        public override ArithmeticExpression Optimize(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionScope compilerState,
            OptimizerMode optimizerMode)
        {
            // No optimization is applied to the plan, whatever the mode.
            return this;
        }
        public override ArithmeticExpression Clone(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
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
                "itgensql610",
                "Not available.",
                exceptionDetails: GetType().FullName);
        }
    }
}
