/*
 * Represents one WHEN … THEN pair of a CASE expression, keeping the condition and the result as
 * ArithmeticExpression nodes read through WhenExpression and ThenExpression. Optimize and Clone
 * return this same instance. Evaluate always throws a DraritixSystemException with code
 * itgensql611 that names the runtime type, so the pair is only carried and is never compiled on
 * its own.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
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
    /// When expression.
    /// </summary>
    internal sealed class CaseWhenClause: ArithmeticExpression
    {
        /// <summary>
        /// Reflection handle for the parameterless GetValueOrDefault of bool?, set once by the
        /// static constructor before the type is first used; it is nullable because GetMethod
        /// returns null when no overload matches.
        /// </summary>
        private static readonly MethodInfo? nullableBooleanGetValueOrDefaultMethodInfo;

        private readonly ArithmeticExpression whenExpression;

        private readonly ArithmeticExpression thenExpression;

        public CaseWhenClause(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string raw,
            ArithmeticExpression whenExpression,
            ArithmeticExpression thenExpression)
            : base(
                owner,
                executionOptions,
                raw)
        {
            this.whenExpression = whenExpression;
            this.thenExpression = thenExpression;
        }

        public ArithmeticExpression WhenExpression => whenExpression;

        public ArithmeticExpression ThenExpression => thenExpression;

        public override ArithmeticExpression Optimize(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionScope compilerState,
            OptimizerMode optimizerMode)
        {
            return this;
        }
        public override ArithmeticExpression Clone(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            return this;
        }

        /// <summary>
        /// Compute the expression.
        /// </summary>
        /// <param name="compilerState">Compiler state.</param>
        /// <returns>Run time meta data about the expression.</returns>
        public override ExpressionMeta Evaluate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            CompilerState compilerState)
        {
            // The exception carries GetType().FullName as its details, so the message names this
            // clause type rather than the enclosing CASE node.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensql611",
                "Not available.",
                exceptionDetails: GetType().FullName);
        }

        static CaseWhenClause()
        {
            nullableBooleanGetValueOrDefaultMethodInfo = typeof(bool?).GetMethod("GetValueOrDefault", new Type[] { });
        }
    }
}
