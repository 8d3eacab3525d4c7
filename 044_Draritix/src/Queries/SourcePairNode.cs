/*
 * Query node that keeps a source and a target expression, both fixed at construction and read
 * through Source and Target. Resolve and Simplify return the node itself without visiting either
 * expression, so nothing inside them is resolved or simplified through this node. Any work on
 * those expressions has to be done by a caller that reads them through the two properties.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using A;

namespace Queries
{
    /// <summary>
    /// Query node on a source and a target expression.
    /// </summary>
    internal sealed partial class SourcePairNode
      : NodeBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SourcePairNode(GlobalState globalState, ExecutionOptions executionOptions, Expression2 sourceExpression, Expression2 targetExpression)
          : base(globalState, executionOptions)
        {
            // Both expressions are stored as given, with no null check. Resolve and Simplify
            // return this same instance, so they never put new expressions in their place.
            source = sourceExpression;
            target = targetExpression;
        }

        /// <summary>
        /// Read-only property for source expression.
        /// </summary>
        public Expression2 Source
            => source;

        /// <summary>
        /// Read-only property for target expression.
        /// </summary>
        public Expression2 Target
            => target;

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
