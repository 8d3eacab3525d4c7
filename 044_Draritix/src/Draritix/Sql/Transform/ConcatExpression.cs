/*
 * Builds a string-concatenation expression from two operand expressions, building both operands
 * first. When both are constants, the result is folded into one string constant at build time.
 * When only some are constants, each run of adjacent constants is merged into a single string
 * constant, and the remaining parts are passed as an object array to string.Concat. The result is
 * typed as string and is marked as reading row data when any part does.
 */
#nullable enable


using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Sql.V2;

namespace Draritix.Sql.Transform;

/// <summary>
/// Definition of a concatenation expression.
/// </summary>
internal sealed class ConcatExpression 
    : ArithmeticOperationBase
{
    /// <summary>
    /// Resolves the String.Concat(object[]) overload, so the built call receives every part in one
    /// array, however many parts remain.
    /// </summary>
    private static readonly MethodInfo stringConcatMethodInfo =
        typeof(string).GetMethod("Concat", new Type[] { typeof(object[]) })!;

    public FirehoseSettings Left { get; }
    public FirehoseSettings Right { get; }


    /// <summary>
    /// Preparation for expression evaluation.
    /// </summary>
    /// <param name="owner">state being evaluated</param>
    /// <param name="originalExpressionText">original expression text being evaluated</param>
    /// <param name="left">left expression part</param>
    /// <param name="right">right expression part</param>
    public ConcatExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, FirehoseSettings left, FirehoseSettings right)
        : base(owner, executionOptions, originalExpressionText)
    {
        Left = left;
        Right = right;
    }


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

    /// <summary>
    /// Concatenation expression <code>lhs || rhs</code>.
    /// </summary>
    /// <returns>lhs || rhs</returns>
    public override ExpressionMeta BuildExpression(GlobalState executionBlock, ExecutionOptions executionOptions, SqlExecutionStep? statementExecutionPlan, ExpressionContext expressionContext)
    {
        // Both operands are checked before either is built, giving itgenepn030 for a missing left
        // side and itgenepn031 for a missing right side.
        if (Left == null)
        {
            throw new DraritixSystemException(executionBlock, executionOptions, "itgenepn030", "Missing left expression.");
        }

        if (Right == null)
        {
            throw new DraritixSystemException(executionBlock, executionOptions, "itgenepn031", "Missing right expression.");
        }

        ExpressionMeta[] expressions = new[] {Left, Right}.Select(p => p.BuildExpression(executionBlock, executionOptions, statementExecutionPlan, expressionContext)).ToArray();
        Type baseType = typeof(string); // concatenation can result only in strings.

        // This is full folding: each constant is converted with DataBasicUtility.ConvertToString
        // and joined, so constants "ab" and "cd" become the single constant "abcd". The last flag
        // is set when the joined text is null or empty.
        if (expressions.All(p => p.Expression is ConstantExpression))
        {
            string concatenationExpressions = string.Concat(expressions.Select(p => DataBasicUtility.ConvertToString(executionBlock, executionOptions, ((ConstantExpression)p.Expression).Value)));
            var constantExpression = Expression.Constant(concatenationExpressions, baseType);

            return new ExpressionMeta(
                executionBlock,
                executionOptions,
                constantExpression,
                concatenationExpressions,
                false,
                true,
                string.IsNullOrEmpty(concatenationExpressions));
        }

        if (expressions.Any(p => p.Expression is ConstantExpression))
        {
            List<ExpressionMeta> newExpressions = new List<ExpressionMeta>();

            // The builder collects a run of consecutive constant texts; 32 characters per operand
            // is only its initial capacity.
            StringBuilder constantConcatenation = new StringBuilder(expressions.Length * 32);
            foreach (ExpressionMeta expression in expressions)
            {
                if (expression.Expression is ConstantExpression constantExpression)
                {
                    constantConcatenation.Append(DataBasicUtility.ConvertToString(executionBlock, executionOptions, constantExpression.Value));
                }
                else
                {
                    // A non-constant operand ends the current run: the collected text is emitted
                    // as one string constant before the operand, which keeps the parts in their
                    // original order.
                    string concatenationExpressions2 = constantConcatenation.ToString();

                    constantConcatenation.Clear();

                    // Empty runs are dropped. For example, a left constant "" with a column on the
                    // right leaves only the column, since an empty part adds nothing.
                    if (!string.IsNullOrEmpty(concatenationExpressions2))
                    {
                        newExpressions.Add(
                            new ExpressionMeta(
                                executionBlock, 
                                executionOptions,
                                Expression.Constant(concatenationExpressions2, baseType),
                                concatenationExpressions2,
                                false,
                                true,
                                false));
                    }

                    newExpressions.Add(expression);
                }
            }

            // A run of constants after the last non-constant operand is flushed here in the same
            // way.
            string concatenationExpressions3 = constantConcatenation.ToString();

            if (!string.IsNullOrEmpty(concatenationExpressions3))
            {
                newExpressions.Add(
                    new ExpressionMeta(
                        executionBlock, 
                        executionOptions,
                        Expression.Constant(concatenationExpressions3, baseType),
                        concatenationExpressions3,
                        false,
                        true,
                        false));
            }

            expressions = newExpressions.ToArray();
        }

        // Each part is converted to object to match the array element type. String.Concat then
        // renders each element as text, and null elements contribute nothing.
        var newExpressionArray =
            Expression.NewArrayInit(
                typeof(object),
                expressions.Select(
                    p => Coerce.Convert(executionBlock, executionOptions, p.Expression, typeof(object))));

        // No constant value is recorded for the runtime call, and the row-reading flag is true
        // when any remaining part reads the row.
        return new ExpressionMeta(
            executionBlock,
            executionOptions,
            Expression.Call(
                stringConcatMethodInfo, newExpressionArray),
            null,
            expressions.Any(p => p.UsesField));
    }
}
