/*
 * Compiles a division of two operands into an expression tree and provides the static Divide
 * helper that the compiled code calls. Evaluate compiles both operands and picks double? as the
 * result type only when both sides are double or double?, otherwise decimal?. It then folds
 * constant operands, short-circuits null constants and a divisor of one, and emits a call to
 * Divide through divideMethodInfo for everything else. Divide returns null for null inputs,
 * divides two doubles directly, converts other values to decimal and throws a ValidationException
 * on a zero divisor.
 */
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using Draritix.Sql.Rewriting;
using Expressions;

using AstExpressionMeta = Draritix.Sql.V2.ExpressionMeta;
using System.Reflection;
using System.Linq.Expressions;

using System.Text;

#pragma warning disable 1591

namespace App.Expressions
{
#nullable enable

    /// <summary>
    /// Arithmetic division expression.
    /// </summary>
    internal sealed class DivideExpression : BinaryExpressionBase
    {
        /// <summary>
        /// Reflection handle for the public static Divide below; the generated call passes owner,
        /// options and the provider manager as constants, followed by both operands boxed to
        /// object.
        /// </summary>
        private static readonly MethodInfo divideMethodInfo =
             typeof(DivideExpression).GetMethod("Divide", BindingFlags.Static | BindingFlags.Public)!;

        private readonly ArithmeticExpression leftArithmeticExpression;

        private readonly ArithmeticExpression rightArithmeticExpression;

        public DivideExpression(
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
            Type? returnType;

            // Both operands are evaluated before the try block, so the catch below does not
            // annotate failures that happen while they are compiled.
            var leftExpression = this.LeftOperand.Evaluate(owner, executionOptions, sqlExecutionStep, compilerState);
            var rightExpression = this.RightOperand.Evaluate(owner, executionOptions, sqlExecutionStep, compilerState);

            var queryState = compilerState.b;

            try
            {
                // For example, double and double? yield double?, while double and int, or float
                // and float, yield decimal?.
                if ((leftExpression.Expression.Type == typeof(double)
                    || leftExpression.Expression.Type == typeof(double?))
                    && (rightExpression.Expression.Type == typeof(double)
                        || rightExpression.Expression.Type == typeof(double?)))
                {
                    returnType = typeof(double?);
                }
                else
                {
                    returnType = typeof(decimal?);
                }

                /* Optimization for constant folding.
                 */
                if (leftExpression.Expression is ConstantExpression leftConstant
                    && rightExpression.Expression is ConstantExpression rightConstant)
                {
                    var leftValue = leftConstant.Value;
                    var rightValue = rightConstant.Value;

                    // A null constant on either side folds to a null constant typed decimal?,
                    // whatever returnType was chosen.
                    if (leftValue == null
                        || rightValue == null)
                    {
                        return new ExpressionMeta(
                            owner,
                            executionOptions,
                            Expression.Constant(null, typeof(decimal?)),
                            null,
                            false,
                            true,
                            true);
                    }

                    // Folding is skipped when the right constant is a zero double, float, decimal,
                    // int, long or short, so no error is raised while compiling; the code falls
                    // through and the zero reaches Divide only when the generated code runs, where
                    // it throws.
                    if (!((rightValue is double
                          dd && dd == 0
                        )
                            ||
                        (rightValue is float
                          df && df == 0
                        )
                            ||
                        (rightValue is decimal
                          fd && fd == 0
                        )
                            ||
                        (rightValue is int
                          fi && fi == 0
                        )
                            ||
                        (rightValue is long
                          fl && fl == 0
                        )
                            ||
                        (rightValue is short
                          fs && fs == 0
                        )))
                    {
                        // Folding calls the same Divide that runs at run time, so the constants 7
                        // and 2 give 3.5 as a decimal, and 1.0 and 4.0 as doubles give 0.25.
                        var computed =
                            Divide(
                                owner,
                                executionOptions,
                                queryState.B,
                                leftValue,
                                rightValue);

                        // The constant takes the runtime type of the computed value, for example
                        // double for two doubles, and falls back to returnType only when Divide
                        // returned null.
                        return new ExpressionMeta(
                            owner,
                            executionOptions,
                            Expression.Constant(computed, computed?.GetType() ?? returnType),
                            computed,
                            false,
                            true,
                            computed == null);
                    }
                }

                // A null left constant makes the whole division null whatever the right side is,
                // so no call is generated.
                if (leftExpression.Expression is ConstantExpression commandDataTypeLeftExpression)
                {
                    if (commandDataTypeLeftExpression.Value == null)
                    {
                        return new ExpressionMeta(
                            owner,
                            executionOptions,
                            Expression.Constant(null, typeof(decimal?)),
                            null,
                            false,
                            true,
                            true);
                    }
                }

                /* Optimization: dividing by 1. */
                if (rightExpression.Expression is ConstantExpression rightConstantExpression)
                {
                    var rightValue = rightConstantExpression.Value;

                    // A null right constant likewise gives a null decimal? constant.
                    if (rightValue == null)
                    {
                        return new ExpressionMeta(
                            owner,
                            executionOptions,
                            Expression.Constant(null, typeof(decimal?)),
                            null,
                            false,
                            true,
                            true);
                    }
                    // A numeric right constant that equals 1M under
                    // GenericDataComparer.CaseSensitiveVariant returns the left operand's meta
                    // unchanged, so the result keeps the left operand's own type, for example int,
                    // rather than returnType.
                    if (DotnetDataType.IsNumericDataType(rightValue.GetType())
                        && GenericDataComparer.CaseSensitiveVariant.Equals(rightValue, 1M))
                    {
                        return leftExpression;
                    }
                }

                // The general case passes A the compiled operands, a null constant of returnType,
                // a builder for the Divide call and both operands' null flags; the builder's
                // result is converted to returnType, and the last argument is true when either
                // side uses a field.
                return new ExpressionMeta(
                    owner,
                    executionOptions,
                    this.A(
                        owner,
                        executionOptions,
                        leftExpression.Expression,
                        rightExpression.Expression,
                        Expression.Constant(null, returnType),
                        (q, @as) =>
                            Coerce.Convert(
                                owner,
                                executionOptions,
                                Expression.Call(
                                    null,
                                    divideMethodInfo,
                                    Expression.Constant(
                                        owner,
                                        typeof(GlobalState)),
                                    Expression.Constant(
                                        executionOptions,
                                        typeof(ExecutionOptions)),
                                    Expression.Constant(
                                        queryState.B,
                                        typeof(IProviderManager)),
                                    Coerce.Convert(
                                        owner,
                                        executionOptions,
                                        q,
                                        typeof(object)),
                                    Coerce.Convert(
                                        owner,
                                        executionOptions,
                                        @as,
                                        typeof(object))),
                                returnType),
                    leftExpression.ExpressionEvaluatesToNull,
                    rightExpression.ExpressionEvaluatesToNull),
                    null,
                    leftExpression.UsesField || rightExpression.UsesField);
            }
            catch (Exception ex)
            {
                // The type names of the left and right expressions are added to ex.Data under
                // fixed keys to help diagnose the failure.
                Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(
                    ex.Data,
                    owner,
                    executionOptions,
                    "draritix-sql-transform-make-binary-expr-divide-left-type",
                    leftExpression.Expression.Type.Name,
                    false);

                Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(
                    ex.Data,
                    owner,
                    executionOptions,
                    "draritix-sql-transform-make-binary-expr-divide-right-type",
                    rightExpression.Expression.Type.Name,
                    false);

                // throw; rethrows the same exception, which keeps its original stack trace
                // together with the added data.
                throw;
            }
        }

        /// <summary>
        /// Compute the outcome of a division.
        /// </summary>
        /// <param name="owner">The owner of the context.</param>
        /// <param name="executionOptions">The executionOptions of the query.</param>
        /// <param name="dataProviderManager">The manager of data providers.</param>
        /// <param name="leftValue">Value acting as left operand of the expression.</param>
        /// <param name="rightValue">Value acting as right operand of the expression.</param>
        /// <returns>If either operand is null, then null is returned; otherwise the quotient.</returns>
        public static object? Divide(
            GlobalState owner,
            ExecutionOptions? executionOptions,
            IProviderManager dataProviderManager,
            object? leftValue,
            object? rightValue)
        {
            // Null on either side gives null, the same rule that the folding in Evaluate applies.
            if (leftValue == null
                || rightValue == null)
            {
                return null;
            }

            // Speed.
            if (leftValue is double leftDouble
                && rightValue is double rightDouble)
            {
                // This path needs both values to be boxed doubles already, so a double divided by
                // an int goes through decimal below; a zero divisor throws ValidationException
                // itgenttn083 with a translated message formatted with the dividend.
                if (rightDouble == 0)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenttn083",
                        Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_ttn083_user_message_par1")
                            .FormatSafe(
                                leftDouble));
                }

                // A zero divisor cannot reach this line, because that case threw above.
                return leftDouble / rightDouble;
            }

            // Any other pairing, including float or mixed numeric types, is converted to decimal.
            var asDecimalLeftValue =
                DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    leftValue);

            var asDecimalRightValue =
                DataUtility.ConvertToDecimal(
                    owner,
                    executionOptions,
                    rightValue);

            // A value that converts to null also makes the quotient null.
            if (asDecimalLeftValue == null
                || asDecimalRightValue == null)
            {
                return null;
            }

            // A divisor that is zero after conversion throws ValidationException itgenttn082, with
            // the translated message formatted with the decimal dividend.
            if (asDecimalRightValue == 0M)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenttn082",
                    Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_ttn082_user_message_par1")
                        .FormatSafe(
                            asDecimalLeftValue));
            }

            // The quotient is divided once more by 1 written with 28 decimal places, which leaves
            // its numeric value unchanged; for 1 and 4 the value is 0.25.
            return
                asDecimalLeftValue.Value
                    /
                asDecimalRightValue.Value
                    /
                1.0000000000000000000000000000M;
        }
    }
}
