/*
 * Wraps one operand expression together with a flag marking it optional, both fixed at
 * construction and exposed through IsOptional and Operand. Resolve and Simplify return the same
 * instance without touching the operand. GetMeta throws a DraritixSystemException with code
 * itgensql618, so type information has to come from Operand rather than from this wrapper.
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
    /// An expression with a flag whether it is optional.
    /// </summary>
    internal sealed partial class FlaggedExpression : ExpressionBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FlaggedExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, bool optional, Expression2 expression)
          : base(owner, executionOptions, originalExpressionText)
        {
            // The flag is kept exactly as passed; nothing here derives it from the operand.
            isOptional = optional;
            operand = expression;
        }

        /// <summary>
        /// Read-only property for optional.
        /// </summary>
        public bool IsOptional
            => isOptional;

        /// <summary>
        /// Read-only property for expression.
        /// </summary>
        public Expression2 Operand
            => operand;

        /// <inheritdoc/>
        public override Expression2 Resolve(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
        {
            // The operand is not resolved through this node; a caller that needs it resolved has
            // to reach it through Operand.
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
            throw new DraritixSystemException(owner, executionOptions, "itgensql618", "Not available.", null, null, GetType().FullName);
        }
    }
}
