/*
 * Query node that holds one inner value of type P, set at construction and returned by
 * InnerExpression. Resolve and Simplify hand back the same node without touching the inner value.
 * Any resolution or simplification it needs has to be applied through InnerExpression directly.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using A;

namespace Queries
{
    /// <summary>
    /// Query node wrapping an inner expression.
    /// </summary>
    internal sealed partial class WrapperNode
      : NodeBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public WrapperNode(GlobalState owner, ExecutionOptions executionOptions, P expression)
          : base(owner, executionOptions)
        {
            // The value is stored exactly as passed, with no null check, and Resolve and Simplify
            // keep this same reference.
            innerExpression = expression;
        }

        /// <summary>
        /// Read-only property for inner expression.
        /// </summary>
        public P InnerExpression
            => innerExpression;

        /// <inheritdoc/>
        public override NodeBase Resolve(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
        { return this; }

        /// <inheritdoc/>
        public override NodeBase Simplify(GlobalState globalState, ExecutionOptions executionOptions)
        { return this; }

        /// <inheritdoc/>
        public override
          DatabaseColumnDefinitionCollection GetColumnDefinitions(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        { throw new System.NotImplementedException(GetType().FullName); }

        /// <inheritdoc/>
        public override
          FirehoseResultSet ReadFirehose(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext evaluationContext, FirehoseResultSet resultSet)
        { throw new System.NotImplementedException(GetType().FullName); }
    }
}
