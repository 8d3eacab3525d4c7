using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using A;

namespace Queries
{
    /// <summary>
    /// Query node with five expressions and column definitions.
    /// </summary>
    internal sealed partial class ColumnDefinitionNode
      : NodeBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ColumnDefinitionNode(GlobalState owner, ExecutionOptions executionOptions, Expression2 firstExpression, Expression2 secondExpression, Expression2 thirdExpression, Expression2 fourthExpression, Expression2 fifthExpression, ColumnDefinition[] columns)
          : base(owner, executionOptions)
        {
            // The five expressions are kept in constructor order, and the accessors return them in
            // that same order.
            first = firstExpression;
            second = secondExpression;
            third = thirdExpression;
            fourth = fourthExpression;
            fifth = fifthExpression;
            // The column definitions are stored by reference and are not checked for null or
            // duplicates.
            this.columns = columns;
        }

        /// <summary>
        /// Read-only property for the first expression.
        /// </summary>
        public Expression2 First
            => first;

        /// <summary>
        /// Read-only property for the second expression.
        /// </summary>
        public Expression2 Second
            => second;

        /// <summary>
        /// Read-only property for the third expression.
        /// </summary>
        public Expression2 Third
            => third;

        /// <summary>
        /// Read-only property for the fourth expression.
        /// </summary>
        public Expression2 Fourth
            => fourth;

        /// <summary>
        /// Read-only property for the fifth expression.
        /// </summary>
        public Expression2 Fifth
            => fifth;

        /// <summary>
        /// Read-only property for column definitions.
        /// </summary>
        public ColumnDefinition[] Columns
            => columns;

        /// <inheritdoc/>
        public override NodeBase Resolve(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
        {
            // Resolution returns this node, so none of the five expressions is resolved.
            return this;
        }

        /// <inheritdoc/>
        public override NodeBase Simplify(GlobalState globalState, ExecutionOptions executionOptions)
        {
            // Simplification returns this node unchanged.
            return this;
        }

        /// <inheritdoc/>
        public override DatabaseColumnDefinitionCollection GetColumnDefinitions(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        { throw new System.NotImplementedException(GetType().FullName); }

        /// <inheritdoc/>
        public override FirehoseResultSet ReadFirehose(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext evaluationContext, FirehoseResultSet resultSet)
        { throw new System.NotImplementedException(GetType().FullName); }
    }
}
