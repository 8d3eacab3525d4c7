/*
 * Builds the expression tree for the string concatenation of two operands. Evaluate compiles the
 * left operand and then the right one, and folds the whole result into one string constant when
 * both sides are constant. Otherwise it merges adjacent constant parts, then emits a single call
 * to string.Concat(object[]) over all parts boxed to object. Optimize and Clone return this same
 * instance.
 */
using System;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using Draritix.Sql.Rewriting;
using Expressions;

using AstExpressionMeta = Draritix.Sql.V2.ExpressionMeta;

using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

#pragma warning disable 1591

namespace App.Expressions
{
#nullable enable

    /// <summary>
    /// String concatenation expression.
    /// </summary>
    internal sealed class ConcatExpression : BinaryExpressionBase
    {
        /// <summary>
        /// Reflection handle for the string.Concat overload that takes an object array; Evaluate
        /// uses it with the null-forgiving operator, relying on the lookup having found it.
        /// </summary>
        private static readonly MethodInfo? stringConcatMethodInfo =
            typeof(string).GetMethod("Concat", new Type[] { typeof(object[]) });

        private readonly ArithmeticExpression leftArithmeticExpression;

        private readonly ArithmeticExpression rightArithmeticExpression;

        public ConcatExpression(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string raw,
            ArithmeticExpression leftArithmeticExpression,
            ArithmeticExpression rightArithmeticExpression)
            : base(
                owner,
                executionOptions,
                raw)
        {
            this.leftArithmeticExpression = leftArithmeticExpression;
            this.rightArithmeticExpression = rightArithmeticExpression;
        }

        public ArithmeticExpression LeftOperand => leftArithmeticExpression;

        public ArithmeticExpression RightOperand => rightArithmeticExpression;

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

        public override ExpressionMeta Evaluate(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        CompilerState compilerState)
        {
            // Both operands are checked before either is evaluated, so no operand's Evaluate runs
            // when one of them is missing.
            if (this.LeftOperand == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenepn030",
                    "Missing left expression.");
            }

            if (this.RightOperand == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenepn031",
                    "Missing right expression.");
            }

            // Evaluates the left operand before the right one; the array keeps that order, and the
            // concatenation later follows it part by part.
            var runtimeExpressions =
                new ArithmeticExpression[]
                {
                    this.LeftOperand,
                    this.RightOperand
                }
                    .Select(
                        ex =>
                            ex.Evaluate(owner, executionOptions, sqlExecutionStep, compilerState))
                    .ToArray();

            var returnType = typeof(string);

            // Each constant value is turned into text by DataBasicUtility.ConvertToString and the
            // pieces are joined in order; the last flag is set from string.IsNullOrEmpty, so an
            // empty result also sets it.
            if (runtimeExpressions
                .All(
                    p =>
                        p.Expression is ConstantExpression))
            {
                // Totally evaluated at compile time.
                var assembledConstant =
                    string.Concat(
                        runtimeExpressions
                            .Select(
                                l =>
                                    DataBasicUtility.ConvertToString(
                                        owner,
                                        executionOptions,
                                        ((ConstantExpression)l.Expression).Value)));

                return new AstExpressionMeta(
                    owner,
                    executionOptions,
                    Expression.Constant(
                        assembledConstant,
                        returnType),
                    assembledConstant,
                    false,
                    true,
                    string.IsNullOrEmpty(assembledConstant));
            }

            // Compacting of constants to create a shorter string concatenation.
            if (runtimeExpressions
                .Any(
                    p =>
                        p.Expression is ConstantExpression))
            {
                // This branch is reached only when at least one operand is not constant, so
                // builder always ends up holding that operand and is never empty.
                var builder = new List<ExpressionMeta>();

                // Collects consecutive constant text; 32 characters per part is only the starting
                // capacity, 64 for two operands.
                var sb = new StringBuilder(runtimeExpressions.Length * 32);

                foreach (var runtimeExpression in runtimeExpressions)
                {
                    if (runtimeExpression.Expression is ConstantExpression constant)
                    {
                        sb.Append(
                            DataBasicUtility
                                .ConvertToString(
                                    owner,
                                    executionOptions,
                                    constant.Value));
                    }
                    else
                    {
                        // A non-constant part first flushes the text gathered so far as its own
                        // constant and is then added itself, so the order is kept; for a constant
                        // left side 'x' and a field on the right, the parts become the constant
                        // 'x' followed by the field.
                        var total = sb.ToString();
                        sb.Clear();

                        // Constants that convert to empty text are dropped instead of being added
                        // as empty parts.
                        if (!string.IsNullOrEmpty(total))
                        {
                            builder.Add(
                                new AstExpressionMeta(
                                    owner,
                                    executionOptions,
                                    Expression.Constant(
                                        total,
                                        returnType),
                                    total,
                                    false,
                                    true,
                                    false));
                        }

                        // Add the variable expression.
                        builder.Add(
                            runtimeExpression);
                    }
                }

                // Add the rest as a constant.
                var totalRest = sb.ToString();
                // Text left after the last non-constant part, as when the right operand is
                // constant, is added at the end.
                if (!string.IsNullOrEmpty(totalRest))
                {
                    builder.Add(
                        new AstExpressionMeta(
                            owner,
                            executionOptions,
                            Expression.Constant(
                                totalRest,
                                returnType),
                            totalRest,
                            false,
                            true,
                            false));
                }

                // Replace the runtime expressions.
                runtimeExpressions = builder.ToArray();
            }

            // Each part is converted to object so that all parts fit in one object[] created with
            // NewArrayInit.
            var lleftExpressions = Expression.NewArrayInit(typeof(object),
                runtimeExpressions
                    .Select(
                        l =>
                            Coerce.Convert(owner, executionOptions, l.Expression, typeof(object))));

            // At run time string.Concat treats a null array element as an empty string, so a null
            // field value adds nothing instead of making the result null. The value argument is
            // null because the result is only known when the code runs, and the last argument is
            // true when any part uses a field.
            return new ExpressionMeta(
                owner,
                executionOptions,
                Expression.Call(null,
                    stringConcatMethodInfo!,
                    lleftExpressions),
                null,
                runtimeExpressions
                    .Any(
                        p =>
                            p.UsesField));
        }
    }
}
