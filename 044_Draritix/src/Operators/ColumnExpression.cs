using System;
using System.Linq.Expressions;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using a;
using B;

namespace Operators;

/// <summary>
/// Complex field primitive.
/// </summary>
internal sealed class ColumnExpression : ExecutionNode
{
    private readonly AliasedColumn aliasedColumn;
    private readonly DatabaseColumn columnMetadata;

    /// <summary>
    /// Creates a new instance of this class.
    /// </summary>
    /// <param name="function"></param>
    /// <param name="executionOptions">Draritix SQL Options.; Execution options, e.g. optimizer mode in effect.</param>
    /// <param name="query">SQL</param>
    /// <param name="aliasedColumn">Column with possible alias.</param>
    /// <param name="columnMetadata">Columns metadata..</param>
    public ColumnExpression(GlobalState function, ExecutionOptions executionOptions, string query, AliasedColumn aliasedColumn, DatabaseColumn columnMetadata)
        : base(
              function, executionOptions, query)
    {
        this.aliasedColumn   = aliasedColumn;
        this.columnMetadata  = columnMetadata;
    }

    /// <summary>
    /// Column with possible alias.
    /// </summary>
    public AliasedColumn GetAliasedColumn()
    {
        return aliasedColumn;
    }

    public DatabaseColumn Column
    {
        get { return columnMetadata; }
    }

    /// <summary>
    /// Optimises this expression..
    /// </summary>
    /// <remarks>Used to perform optimisations that return new Linq expression trees.</remarks>
    /// <returns>An optionally optimised expression.</returns>
    public override ExecutionNode Optimize(
        GlobalState function, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        OptimizeContext optimizeContext, OptimizerMode optimizerMode)
    {
        // The column is rebound only when every bit of CompleteObjects is set in the mode. Any
        // other mode keeps the metadata captured at construction.
        if (( optimizerMode & OptimizerMode.CompleteObjects ) == OptimizerMode.CompleteObjects)
        {
            // Metadata is looked up again by alias in the current tables layout. If there is no
            // layout, the new node keeps the metadata captured at construction.
            var columnMetadata  = optimizeContext.GetTablesLayout()
                ?.GetColumnMetadata(function, executionOptions, optimizeContext, GetAliasedColumn());

            return new ColumnExpression(
                function, executionOptions,
                Query(),
                GetAliasedColumn(),
                columnMetadata ?? Column);
        }
        else
        {
            return this;
        }
    }

    /// <summary>
    /// Optimises this expression.
    /// </summary>
    /// <remarks>Used to perform optimisations that return new Linq expression trees.</remarks>
    /// <returns>An optionally optimised expression.</returns>
    public override ExecutionNode Simplify(
        GlobalState function, ExecutionOptions executionOptions)
    {
        // This always builds a fresh node with the same query, alias and metadata, so simplifying
        // never changes which column is read.
        return new ColumnExpression(
            function, executionOptions,
            Query(),
            GetAliasedColumn(),
            columnMetadata);
    }

    /// <summary>
    /// Creates a meta-expression of the the expression associated with this primitive. 
    /// </summary>
    /// <param name="function">Function context.; The active function state.</param>
    /// <param name="executionOptions">SQL Options.; Execution options, e.g. optimizer mode in effect.</param>
    /// <param name="executionStep">SQL execution step context.</param>
    /// <param name="tablesLayout">The tables layout used to compile. Used to look for 'bind' columns on tables on lower levels.</param>
    /// <returns></returns>
    public override ExpressionMeta BuildExpression(
        GlobalState function, ExecutionOptions executionOptions, SqlExecutionStep executionStep,
        ExpressionContext tablesLayout)
    {
        var columnToUse                 = Column;

        var columnName                  = columnToUse?.Name;

        // A column typed as "object" is rejected before the null check. It gets its own error
        // code, separate from a missing type, so the two failures can be told apart.
        if (columnToUse?.DotnetDataType == "object")
        {
            throw new DraritixSystemException(
                function, executionOptions,
                "itgensql377",
                "Undefined data type for '" + columnName + "'.");
        }

        if (columnToUse?.DotnetDataType == null)
        {
            throw new DraritixSystemException(
                function, executionOptions,
                "itgensql378",
                "Unknown data type for '" + columnName + "'.");
        }

        // Position is the column's slot in the row values array. It is baked in as an Int32
        // constant, so the compiled expression stays tied to this row layout.
        var elementInfo                     = columnToUse.Position;

        var indexerPropertyInfo             = RowAccessors.ValuesIndexer;

        // The read goes through the values indexer on the shared row array, e.g. Position 3
        // compiles to RowValuesArray[3].
        var readIndexerExpression           =
            Expression.Property(RowAccessors.RowValuesArray, indexerPropertyInfo!,
                Expression.Constant(elementInfo, typeof(Int32)));

        // The constant value handed on here is the column metadata object, not a row value.
        object? constantValue           = columnToUse;
        // Null means nothing is known at compile time about whether the column value can be null.
        bool? expressionEvaluatesToNull = null;

        ExpressionMeta result;

        if (readIndexerExpression is ConstantExpression constExpr)
        {
            result = new ExpressionMeta(
                function, executionOptions,
                readIndexerExpression,
                constExpr.Value,
                false,
                true,
                expressionEvaluatesToNull);
        }
        else
        {
            // Marked as using a field, so the expression must be evaluated per row and cannot be
            // folded.
            result = new ExpressionMeta(
                function, executionOptions,
                readIndexerExpression,
                constantValue,
                true,
                true,
                expressionEvaluatesToNull);
        }

        return result;
    }
}
