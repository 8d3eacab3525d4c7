/*
 * Represents a reference to one column of the current row, paired with optional column metadata. A
 * complete-objects optimizer pass can replace the metadata, and binding produces a fresh copy for
 * the given state and options. Building turns the metadata's position into an indexed read from
 * the row object array, so the metadata must carry a concrete data type and position before
 * BuildExpression is called.
 */
using A;
using App.Firehose;
using Draritix.Basics;
using Draritix.Data;

using Draritix.Sql.V2;

using System.Linq.Expressions;

namespace Draritix.Sql.Transform;

internal sealed class ColumnReferenceExpression : FirehoseSettings
{
    public ColumnReferenceExpression(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, AliasedColumn aliasedColumn, DatabaseColumn? columnMetadata)
        : base(owner, executionOptions, originalExpressionText)
    {
        Column = aliasedColumn;
        ColumnMetadata = columnMetadata;
    }

    public AliasedColumn Column { get; }
    public DatabaseColumn? ColumnMetadata { get; }


    public override FirehoseSettings Optimize(
        GlobalState? executionBlock,
        ExecutionOptions executionOptions,
        SqlExecutionStep? statementExecutionPlan,
        OptimizerContext context, OptimizerMode mode)
    {
        // Only a complete-objects pass looks up metadata; if the lookup context is absent, a copy
        // with the original metadata is returned.
        if ((mode & OptimizerMode.CompleteObjects) == OptimizerMode.CompleteObjects)
        {
            // A lookup that finds nothing also yields null, and the metadata already held is then
            // kept rather than cleared.
            DatabaseColumn? getColumnMetadata =
                context.ExpressionMetadataContext
                    ?.GetDraritixContextMetadataColumnFeaturesEnhanced(
                        executionBlock,
                        executionOptions,
                        context,
                        Column);

            // A new instance is returned instead of changing this one, since both properties are
            // get-only.
            return new ColumnReferenceExpression(
                executionBlock,
                executionOptions,
                OriginalExpressionText,
                Column,
                getColumnMetadata ?? ColumnMetadata);
        }

        return this;
    }

    public override FirehoseSettings Bind(
        GlobalState? executionBlock,
        ExecutionOptions executionOptions)
    {
        // Binding copies the column and metadata into a new instance owned by the given state and
        // options.
        return new ColumnReferenceExpression(executionBlock, executionOptions, OriginalExpressionText, Column, ColumnMetadata);
    }

    public override
        ExpressionMeta
        BuildExpression(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? statementExecutionPlan,
            ExpressionContext expressionContext)
    {
        // The checks run in this order: a type of "object" gives itgensql377, while missing
        // metadata or a missing type falls through to itgensql378, because null never equals
        // "object".
        if (ColumnMetadata?.DotnetDataType == "object")
        {
            throw new DraritixSystemException(owner, executionOptions,
                "itgensql377", $"Undefined data type for '{ColumnMetadata?.Name}'.");
        }

        if (ColumnMetadata?.DotnetDataType == null)
        {
            throw new DraritixSystemException(owner, executionOptions,
                "itgensql378", $"Unknown data type for '{ColumnMetadata?.Name}'.");
        }

        // Past both checks ColumnMetadata is non-null, and its Position becomes the index passed
        // to the row's indexed property.
        int index = ColumnMetadata.Position;

        var valueExpression = System.Linq.Expressions.Expression.Property(
            ComparisonBuilder.StateRowExpression,
            ComparisonBuilder.PropertyInfoObjectArrayAtIndex,
            System.Linq.Expressions.Expression.Constant(index, typeof(int)));

        if (valueExpression is ConstantExpression ce)
        {
            return new ExpressionMeta(
                owner,
                executionOptions,
                valueExpression,
                ce.Value,
                false,
                true);
        }
        else {
            // The metadata is attached as the value, and the next flag is set to true. Concat and
            // the arithmetic expressions combine this flag through UsesField, so anything built on
            // a column is marked as reading the row.
            return new ExpressionMeta(
                owner,
                executionOptions,
                valueExpression,
                ColumnMetadata, 
                true,
                true);
        }
    }

}
