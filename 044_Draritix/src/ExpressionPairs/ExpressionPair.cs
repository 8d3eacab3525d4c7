/*
 * Holds two operand expressions, left and right, as a single expression node. Resolve and Simplify
 * return the same pair without visiting either operand, so nothing inside them is resolved or
 * simplified through this node. Asking for metadata through GetMeta throws a
 * DraritixSystemException with code itgensql620, so type information has to be taken from Left and
 * Right instead.
 */
using Draritix.Data;
using Draritix.Sql.V2;
using Draritix.Basics;
using A;
using Expressions;
using Queries;

namespace ExpressionPairs
{
    /// <summary>
    /// A pair of expressions.
    /// </summary>
    internal sealed partial class ExpressionPair : ExpressionBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExpressionPair(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, Expression2 leftExpression, Expression2 rightExpression) : base(owner, executionOptions, originalExpressionText)
        {
            // Both operands are stored exactly as given, with no null check, and Left and Right
            // return these same references.
            left = leftExpression;
            right = rightExpression;
        }

        /// <summary>
        /// Read-only property for left expression.
        /// </summary>
        public Expression2 Left
            => left;

        /// <summary>
        /// Read-only property for right expression.
        /// </summary>
        public Expression2 Right
            => right;

        /// <inheritdoc/>
        public override Expression2 Resolve(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
        {
            // Returns the pair unchanged, so a parameter reference or function call inside an
            // operand is only resolved if a caller reaches it through Left or Right.
            return this;
        }

        /// <inheritdoc/>
        public override Expression2 Simplify(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        /// <inheritdoc/>
        public override ExpressionMeta GetMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext evaluationContext)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql620", "Not available.", null, null, GetType().FullName);
        }
    }
}
