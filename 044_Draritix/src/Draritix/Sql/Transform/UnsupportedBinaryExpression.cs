/*
 * Holds the left and right operands of a binary expression that cannot be evaluated;
 * CaseExpression stores its when branches as this type. Optimizing and binding return the same
 * instance without visiting either operand, and building an expression always throws.
 */
using System;
using System.Reflection;

using A;
using App.Firehose;
using Draritix.Basics;

using Draritix.Sql.V2;

namespace Draritix.Sql.Transform;

/// <summary>
/// Definition of a binary expression that can not be evaluated.
/// </summary>
internal sealed class UnsupportedBinaryExpression
    : FirehoseSettings
{
    /// <summary>
    /// Caches the parameterless GetValueOrDefault method of bool? through reflection, resolved once
    /// during static initialization of the type.
    /// </summary>
    private static readonly MethodInfo nullableBooleanGetValueOrDefaultMethodInfo =
        typeof(bool?).GetMethod("GetValueOrDefault", new Type[0])!;

    public UnsupportedBinaryExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, FirehoseSettings left, FirehoseSettings right)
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
        OptimizerContext context,
        OptimizerMode mode)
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
        // Compiling fails with code itgensql611, and the concrete type name is passed to the
        // exception.
        throw new DraritixSystemException(executionBlock, executionOptions, "itgensql611", "Not available.", null, null, GetType().FullName);
    }
}
