/*
 * Represents a CAST of one operand to a target DataTypeWithLength, exposing both through Operand
 * and TargetType. Optimize and Clone give back this same instance unchanged. Evaluate always
 * throws a DraritixSystemException with code itgensql613 that names the runtime type, so a cast
 * node is never turned into an expression tree here.
 */
using System.Linq.Expressions;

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
    /// Cast expression.
    /// </summary>
    internal sealed class CastExpression : BinaryExpressionBase
    {
        private readonly ArithmeticExpression expression;

        /// <summary>
        /// The target type together with its length, stored as the constructor receives it, without
        /// checks.
        /// </summary>
        private readonly DataTypeWithLength dataTypeWithLength;

        public CastExpression(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string raw,
            ArithmeticExpression expression,
            DataTypeWithLength dataTypeWithLength)
            : base(
                owner,
                executionOptions,
                raw)
        {
            this.expression = expression;
            this.dataTypeWithLength = dataTypeWithLength;
        }

        public ArithmeticExpression Operand => expression;

        public DataTypeWithLength TargetType => dataTypeWithLength;

        public override ArithmeticExpression Optimize(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionScope compilerState,
            OptimizerMode optimizerMode)
        {
            // Neither the operand nor the target type is touched, whatever optimizerMode holds.
            return this;
        }
        public override ArithmeticExpression Clone(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Clone shares this instance, including its operand, with the caller.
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
                "itgensql613",
                "Not available.",
                exceptionDetails: GetType().FullName);
        }
    }
}
