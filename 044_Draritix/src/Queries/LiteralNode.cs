using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using A;

namespace Queries
{
    /// <summary>
    /// Query node with a name, a passing and a literal expression.
    /// </summary>
    internal sealed partial class LiteralNode: NodeBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LiteralNode(GlobalState globalState, ExecutionOptions executionOptions, string nodeName, Expression2 passingExpression, Expression2 literalExpression, Argument[] nodeParameters)
          : base(globalState, executionOptions)
        {
            // The name, the passing and literal expressions and the parameters are held as given.
            name = nodeName;
            // The passing expression is stored unchanged; it is not resolved here.
            this.passingExpression = passingExpression;
            this.literalExpression = literalExpression;
            // The array is stored by reference, so changes made to it through Parameters are seen
            // by every holder of this node.
            parameters = nodeParameters;
        }

        /// <summary>
        /// Read-only property for name.
        /// </summary>
        public string Name
            => name;

        /// <summary>
        /// Read-only property for passing construct.
        /// </summary>
        public Expression2 PassingExpression
            => passingExpression;

        /// <summary>
        /// Read-only property for literal construct.
        /// </summary>
        public Expression2 LiteralExpression
            => literalExpression;

        /// <summary>
        /// Read-only property for parameters.
        /// </summary>
        public Argument[] Parameters
            => parameters;

        /// <inheritdoc/>
        public override NodeBase Resolve(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
        {
            // Resolution returns this node, so the contained expressions are not bound to
            // parameters.
            return this;
        }

        /// <inheritdoc/>
        public override NodeBase Simplify(GlobalState globalState, ExecutionOptions executionOptions)
        {
            // Simplification likewise leaves the node and its expressions untouched.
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
