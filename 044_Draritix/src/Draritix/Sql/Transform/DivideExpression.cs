/*
 * Builds a division expression over two operand expressions, using double arithmetic when both
 * operands are typed double or double? and decimal otherwise. Constant operands are handled at
 * build time: a null constant on either side gives a typed null, two constants with a non-zero
 * divisor are folded through Divide, and a constant divisor equal to one returns the left operand
 * as is. Everything else compiles to a call of the public static Divide method, which is reached
 * by reflection. Divide also serves the folding path, so both paths share its null, zero and
 * conversion rules.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;

namespace Draritix.Sql.Transform;

internal sealed class DivideExpression : ArithmeticOperationBase
{
    /// <summary>
    /// Looks up Divide by name among public static members. The built call passes state, options,
    /// provider manager and both operands in that order, so the method's signature must keep that
    /// shape.
    /// </summary>
    private static readonly MethodInfo divideMethodInfo =
        typeof(DivideExpression).GetMethod("Divide", BindingFlags.Static | BindingFlags.Public)!;

    public DivideExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, FirehoseSettings left, FirehoseSettings right)
        : base(owner, executionOptions, originalExpressionText)
    {
        Left = left;
        Right = right;
    }

    public FirehoseSettings Left { get; }
    public FirehoseSettings Right { get; }


    public override FirehoseSettings Optimize(
        GlobalState? executionBlock,
        ExecutionOptions executionOptions,
        SqlExecutionStep? statementExecutionPlan,
        OptimizerContext context, OptimizerMode mode)
    {
        return this;
    }

    public override FirehoseSettings Bind(
        GlobalState? executionBlock,
        ExecutionOptions executionOptions)
    {
        return this;
    }


    public override ExpressionMeta BuildExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? statementExecutionPlan, ExpressionContext expressionContext)
    {
        ExpressionMeta leftMeta = Left.BuildExpression(owner, executionOptions, statementExecutionPlan, expressionContext);
        ExpressionMeta rightMeta = Right.BuildExpression(owner, executionOptions, statementExecutionPlan, expressionContext);
        // The operator info is captured once and its provider manager embedded in the runtime call as a constant.
        var numericTypeDefinition = expressionContext.NumericTypeDefinition;

        // For example, double and double? operands give double?, while a double paired with an int
        // or decimal operand gives decimal?.
        Type commonBaseType;

        try
        {
            if (
                (
                    (leftMeta.Expression.Type == typeof(double) || leftMeta.Expression.Type == typeof(double?))
                    && (rightMeta.Expression.Type == typeof(double) || rightMeta.Expression.Type == typeof(double?))
                )
            )
            {
                commonBaseType = typeof(double?);
            }
            else
            {
                commonBaseType = typeof(decimal?);
            }

            if (leftMeta.Expression is ConstantExpression leftExpressionConstant)
            {
                if (rightMeta.Expression is ConstantExpression rightExpressionConstant)
                {
                    object? leftConstant = leftExpressionConstant.Value;
                    object? rightConstant = rightExpressionConstant.Value;

                    // A null constant on either side folds to a null constant typed decimal?,
                    // before any zero check runs.
                    if (leftConstant == null || rightConstant == null)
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

                    // A constant zero divisor is not folded, so no error is raised at build time.
                    // The node compiles to the runtime call instead, which raises the
                    // division-by-zero error only when evaluated.
                    if (!IsZero(rightConstant))
                    {
                        // For example, int constants 7 and 2 are not both double, so Divide
                        // converts them to decimal and folds 3.5m; the constant takes the result's
                        // runtime type.
                        object? newObject = Divide(owner, executionOptions, numericTypeDefinition.OperatorInfo.ProviderManager, leftConstant, rightConstant);

                        return new ExpressionMeta(
                            owner,
                            executionOptions,
                            Expression.Constant(newObject, newObject?.GetType() ?? commonBaseType),
                            newObject,
                            false,
                            true,
                            newObject == null);
                    }
                }
            }

            // When the left side is a null constant and the right side is not a constant, the
            // result still folds to null.
            if (leftMeta.Expression is ConstantExpression constantExpressionLeft)
            {
                if (constantExpressionLeft.Value == null)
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

            // A null constant divisor likewise folds to null, whatever the left side is.
            if (rightMeta.Expression is ConstantExpression constantExpressionRight)
            {
                object? rightConstant = constantExpressionRight.Value;
                if (rightConstant == null)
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
                else
                {
                    // A numeric constant divisor that the case-sensitive comparer finds equal to
                    // 1m, as in x / 1, returns the left operand's metadata unchanged, keeping its
                    // own type rather than commonBaseType.
                    if (
                        DotnetDataType
                            .IsNumericDataType(rightConstant.GetType())
                        &&
                        GenericDataComparer.CaseSensitiveVariant
                            .Equals(rightConstant, 1m)
                    )
                    {
                        return leftMeta;
                    }
                }
            }

            // The base helper receives a typed null of commonBaseType, both operands' null flags
            // and the lambda. The lambda wraps the Divide call and converts its object result back
            // to commonBaseType.
            return new ExpressionMeta(
                owner,
                executionOptions,
                MakeBinaryExpression(
                    owner,
                    executionOptions,
                    leftMeta.Expression,
                    rightMeta.Expression,
                    Expression.Constant(null, commonBaseType),
                    (p1, p2) => Coerce.Convert(
                        owner,
                        executionOptions,
                        Expression.Call(
                            divideMethodInfo,
                            Expression.Constant(owner, typeof(GlobalState)),
                            Expression.Constant(executionOptions, typeof(ExecutionOptions)),
                            Expression.Constant(numericTypeDefinition.OperatorInfo.ProviderManager, typeof(IProviderManager)),
                            Coerce.Convert(owner, executionOptions, p1, typeof(object)),
                            Coerce.Convert(owner, executionOptions, p2, typeof(object))),
                        commonBaseType),
                    leftMeta.ExpressionEvaluatesToNull,
                    rightMeta.ExpressionEvaluatesToNull),
                null,
                leftMeta.UsesField || rightMeta.UsesField);
        }
        catch (Exception e)
        {
            // Both operand type names are attached to the exception data before rethrowing, and
            // throw; keeps the original stack trace.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-make-binary-expr-divide-left-type", leftMeta.Expression.Type.Name);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-transform-make-binary-expr-divide-right-type", rightMeta.Expression.Type.Name);

            throw;
        }
    }

    /// <summary>
    /// Recognises zero only for double, float, decimal, int, long and short. Any other boxed type
    /// reports false, so folding proceeds and Divide itself decides.
    /// </summary>
    private static bool IsZero(object value)
    {
        if (value is double rightC)
        {
            return rightC == 0.0;
        }

        if (value is float rightF)
        {
            return rightF == 0.0f;
        }

        if (value is decimal rightD)
        {
            return rightD == 0m;
        }

        if (value is int rightI)
        {
            return rightI == 0;
        }

        if (value is long rightL)
        {
            return rightL == 0L;
        }

        if (value is short rightS)
        {
            return rightS == 0;
        }

        return false;
    }

    public static object? Divide(GlobalState owner, ExecutionOptions executionOptions, IProviderManager providerManager, object? left, object? right)
    {
        // A null on either side yields null rather than an error.
        if (left == null || right == null)
        {
            return null;
        }

        // Double division is used only when both values are boxed doubles; a double paired with
        // any other type goes through the decimal conversion below.
        if (left is double && right is double)
        {
            double rightDouble = (double)right;

            if (rightDouble == 0.0)
            {
                // Division by zero raises a ValidationException carrying the translated message
                // for itgenttn083, formatted with the dividend.
                throw new ValidationException(owner, executionOptions, "itgenttn083", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn083_user_message_par1"), (double)left));
            }

            return (double)left / rightDouble;
        }

        // For example, ints 10 and 4 convert to 10m and 4m, giving 2.5m.
        decimal? leftCast = DataUtility.ConvertToDecimal(owner, executionOptions, left);
        decimal? rightCast = DataUtility.ConvertToDecimal(owner, executionOptions, right);

        if (!leftCast.HasValue || !rightCast.HasValue)
        {
            return null;
        }

        if (rightCast == 0m)
        {
            throw new ValidationException(owner, executionOptions, "itgenttn082", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn082_user_message_par1"), leftCast));
        }

        // The extra division by one written with 28 decimal places keeps the numeric value and
        // only affects the decimal's scale.
        return leftCast.Value / rightCast.Value / 1.0000000000000000000000000000m;
    }
}
