/*
 * Builds a multiplication expression over two operand expressions, typed double? when both
 * operands are double or double? and decimal? otherwise. When both operands are constants,
 * including null ones, the product is computed at build time through Multiply. Otherwise the node
 * compiles to a runtime call of the same public static Multiply method, so both paths share its
 * conversion rules. Unlike division, there is no zero or null short-circuit at build time.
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

internal sealed class MultiplyExpression : ArithmeticOperationBase
{
    /// <summary>
    /// Found by name among public static members. The built call supplies state, options and both
    /// operands boxed as object, so the signature must keep that order.
    /// </summary>
    private static readonly MethodInfo multiplyMethodInfo =
        typeof(MultiplyExpression).GetMethod("Multiply", BindingFlags.Static | BindingFlags.Public)!;

    public MultiplyExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, FirehoseSettings left, FirehoseSettings right)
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

    public override ExpressionMeta BuildExpression(GlobalState executionBlock, ExecutionOptions executionOptions, SqlExecutionStep? statementExecutionPlan, ExpressionContext expressionContext)
    {
        ExpressionMeta leftMeta = Left.BuildExpression(executionBlock, executionOptions, statementExecutionPlan, expressionContext);
        ExpressionMeta rightMeta = Right.BuildExpression(executionBlock, executionOptions, statementExecutionPlan, expressionContext);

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

            // Two constants are always folded; for example, ints 3 and 4 become the decimal
            // constant 12m. The constant is typed by the result's runtime type, or by
            // commonBaseType when the product is null.
            if (leftMeta.Expression is ConstantExpression leftExpressionConstant)
            {
                if (rightMeta.Expression is ConstantExpression rightExpressionConstant)
                {
                    object? leftConstant = leftExpressionConstant.Value;
                    object? rightConstant = rightExpressionConstant.Value;
                    object? newObject = Multiply(executionBlock, executionOptions, leftConstant, rightConstant);

                    return new ExpressionMeta(
                        executionBlock,
                        executionOptions,
                        Expression.Constant(newObject, newObject?.GetType() ?? commonBaseType),
                        newObject,
                        false,
                        true,
                        newObject == null);
                }
            }

            // Otherwise the base helper receives a typed null of commonBaseType, both null flags
            // and a lambda. The lambda calls Multiply on the object-converted operands and
            // converts its result back to commonBaseType.
            return new ExpressionMeta(
                executionBlock,
                executionOptions,
                MakeBinaryExpression(
                    executionBlock,
                    executionOptions,
                    leftMeta.Expression,
                    rightMeta.Expression,
                    Expression.Constant(null, commonBaseType),
                    (p1, p2) => Coerce.Convert(
                        executionBlock,
                        executionOptions,
                        Expression.Call(
                            multiplyMethodInfo,
                            Expression.Constant(executionBlock, typeof(GlobalState)),
                            Expression.Constant(executionOptions, typeof(ExecutionOptions)),
                            Coerce.Convert(executionBlock, executionOptions, p1, typeof(object)),
                            Coerce.Convert(executionBlock, executionOptions, p2, typeof(object))),
                        commonBaseType),
                    leftMeta.ExpressionEvaluatesToNull,
                    rightMeta.ExpressionEvaluatesToNull),
                null,
                leftMeta.UsesField || rightMeta.UsesField);
        }
        catch (Exception e)
        {
            // Operand type names are added to the exception data, and throw; rethrows with the
            // original stack trace.
            e.Data.AddOrKeepUntyped(executionBlock, executionOptions, "draritix-sql-transform-make-binary-expr-multiply-left-type", leftMeta.Expression.Type.Name);
            e.Data.AddOrKeepUntyped(executionBlock, executionOptions, "draritix-sql-transform-make-binary-expr-multiply-right-type", rightMeta.Expression.Type.Name);

            throw;
        }
    }

    public static object? Multiply(GlobalState owner, ExecutionOptions executionOptions, object? left, object? right)
    {
        // Two boxed doubles multiply in double arithmetic with no conversion.
        if (left is double && right is double)
        {
            return ((double)left) * (double)right;
        }

        if (left is double? && right is double?)
        {
            double? leftCast = DataUtility.ConvertToDouble(owner, executionOptions, left);
            double? rightCast = DataUtility.ConvertToDouble(owner, executionOptions, right);

            if (!leftCast.HasValue || !rightCast.HasValue)
            {
                return null;
            }

            return leftCast.GetValueOrDefault() * rightCast.GetValueOrDefault();
        }

        // Two boxed decimals multiply directly. A product outside decimal's range throws
        // OverflowException, which the caller's catch only annotates and rethrows.
        if (left is decimal && right is decimal)
        {
            var retval =  ((decimal)left) * (decimal)right / 1.0000000000000000000000000000m;

            return retval;
        }

        // Mixed or other types are converted to decimal, so int 3 and double 2.5 give 7.5m. If
        // either conversion yields no value, the product is null.
        decimal? leftCastX = DataUtility.ConvertToDecimal(owner, executionOptions, left);
        decimal? rightCastX = DataUtility.ConvertToDecimal(owner, executionOptions, right);

        if (!leftCastX.HasValue || !rightCastX.HasValue)
        {
            return null;
        }

        // Dividing by one written with 28 decimal places keeps the value and only affects its
        // scale, as in the decimal branch above.
        var retvalX =  leftCastX.Value * rightCastX.Value / 1.0000000000000000000000000000m;

        return retvalX;
    }
}
