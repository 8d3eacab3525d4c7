using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using A;

namespace Queries
{
    /// <summary>
    /// Query node with a passing expression, limit, offset and orderings.
    /// </summary>
    internal sealed partial class ParameterizedNode
      : NodeBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterizedNode(GlobalState globalState, ExecutionOptions executionOptions, Expression2 passingExpression, bool? nulls, int? rowLimit, int? rowOffset, OrderingClause[] orderingClauses)
          : base(globalState, executionOptions)
        {
            // Every setting may be null; the constructor applies no defaults and checks no ranges,
            // such as a negative limit or offset.
            this.passingExpression = passingExpression;
            // A null flag means the choice about including nulls was not stated, which differs
            // from an explicit false.
            includeNulls = nulls;
            // A null limit means no row limit was given.
            limit = rowLimit;
            // A null offset means no offset was given.
            offset = rowOffset;
            // Orderings are stored by reference and are not copied.
            orderings = orderingClauses;
        }

        /// <summary>
        /// Read-only property for passing construct.
        /// </summary>
        public Expression2 PassingExpression
            => passingExpression;

        /// <summary>
        /// Read-only property for whether to include nulls.
        /// </summary>
        public bool? IncludeNulls
            => includeNulls;

        /// <summary>
        /// Read-only property for the limit.
        /// </summary>
        public int? Limit
            => limit;

        /// <summary>
        /// Read-only property for the offset.
        /// </summary>
        public int? Offset
            => offset;

        /// <summary>
        /// Read-only property for orderings.
        /// </summary>
        public OrderingClause[] Orderings
            => orderings;

        /// <inheritdoc/>
        public override NodeBase Resolve(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
        {
            // Resolution returns this node without resolving the passing expression or validating
            // limit and offset.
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
