using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

/// <summary>
/// Firehose that represents a projection, transforming, selecting or discarding columns from the preceding firehose in the query.
/// </summary>
public class ProjectionIterator : ChainedFirehose
{
    /// <summary>
    /// The collection of projection metadata, to be used in <see cref="FirehoseResultSet.ProduceRow"/>.
    /// </summary>
    private readonly ProjectionMeta[] _projections;

    /// <summary>
    /// The collection of positions of columns, to be used in <see cref="FirehoseResultSet.ProduceRow"/>.
    /// </summary>
    private readonly int[] _positions;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectionIterator"/> class.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="sourceFirehoseResultSet">The source firehose result set.</param>
    /// <param name="ignoreDuplicateFields">Ignore duplicate columns.</param>
    /// <param name="selectParts">The list of columns to be projected.</param>
    public ProjectionIterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        FirehoseResultSet sourceFirehoseResultSet,
        bool ignoreDuplicateFields,
        AggregationMetadata[] selectParts)
        : base(
            owner,
            executionOptions,
            manager,
            sourceFirehoseResultSet,
            CreateAdjustedColumnMeta(owner, executionOptions, selectParts, sourceFirehoseResultSet, ignoreDuplicateFields))
    {
        // Both arrays are indexed by the same i in ProduceRow, so they must stay the same length
        // and in selectParts order.
        _projections = selectParts.Select(c => c.Meta.Expr).ToArray();
        // Only the count of positions is read in ProduceRow; it sets the result row width and the
        // loop bound.
        _positions = selectParts.Select(c => c.Position).ToArray();
    }

    /// <summary>
    /// Creates the column metadata.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="selectParts">The select parts.</param>
    /// <param name="sourceFirehoseResultSet">The source result set to get the metadata from.</param>
    /// <param name="ignoreDuplicateFields">Should duplicate fields be ignored or qualified?</param>
    /// <returns>The column metadata.</returns>
    private static SqlColumnDefinitionCollection CreateAdjustedColumnMeta(GlobalState owner, ExecutionOptions executionOptions, AggregationMetadata[] selectParts, FirehoseResultSet sourceFirehoseResultSet, bool ignoreDuplicateFields)
    {
        // Builds one column per select part, keeping the part's index so the column order matches
        // the projected row order.
        List<DatabaseColumn> lcdm =
            selectParts.Select(
                (c,
                 p) =>
                {
                    DatabaseColumn result = null;

                    // Only plain field references take metadata from the source; computed
                    // expressions always get a fresh column built from their expression type.
                    if (c.Meta.IsField)
                    {
                        // A clone is taken so renaming or relabelling below leaves the source
                        // firehose's column metadata unchanged. A field not found in the source
                        // falls through to the fresh-column path.
                        result = sourceFirehoseResultSet.ColumnMetadata(c.Meta.FullName)?.Clone(owner, executionOptions);

                        if (result != null)
                        {
                            // An empty alias keeps the source column name.
                            if (!string.IsNullOrEmpty(c.Meta.Alias))
                            {
                                result.SetName(owner, executionOptions, c.Meta.Alias, null);
                            }

                            if (!string.IsNullOrEmpty(c.Meta.LabelSingular))
                            {
                                result.LabelSingular = c.Meta.LabelSingular;
                            }
                        }
                    }

                    // Reached for non-field parts and for fields missing from the source; the
                    // column is named by the alias, which may be null or empty here.
                    if (result == null)
                    {
                        result =
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                c.Meta.Alias,
                                DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, c.Meta.ExprType),
                                DatabaseDataType.GetDatabaseDataType(owner, executionOptions, c.Meta.ExprType),
                                null);

                        if (!string.IsNullOrEmpty(c.Meta.LabelSingular))
                        {
                            result.LabelSingular = c.Meta.LabelSingular;
                        }
                    }

                    // Position is the index within selectParts, for example 0, 1, 2 for three
                    // select parts, matching result[i] in ProduceRow.
                    result.Position = p;

                    return result;
                })
                .ToList();

        // When duplicates are not ignored, QualifyFields is applied so columns with the same name
        // can be told apart.
        return ignoreDuplicateFields
            ? new SqlColumnDefinitionCollection(owner, executionOptions, lcdm)
            : FirehoseResultSet.QualifyFields(owner, executionOptions, null, lcdm);
    }

    /// <summary>
    /// Transforms a source row into the destination row using the columns accoroding to the specified options.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The execution step.</param>
    /// <param name="queryStatePerExecution">The state of the query per execution.</param>
    /// <param name="sparseArrayPool">The sparse array pool to use for reusable objects.</param>
    /// <param name="pSqlVariableRow">The SQL variable row.</param>
    /// <param name="oldNewTriggerFields">The old/new trigger fields.</param>
    /// <param name="oldTriggerRow">The old trigger row.</param>
    /// <param name="newTriggerRow">The new trigger row.</param>
    /// <param name="sourceTriggerFields">The source trigger fields.</param>
    /// <param name="sourceTriggerRow">The source trigger row.</param>
    /// <returns>The transformed row.</returns>
    protected override ISparseArray ProduceRow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        // The pooled row has exactly one slot per projection.
        SparseArray result = SparseArray.CreateWithPooling(owner, executionOptions, _positions.Length, sparseArrayPool);

        for (int i = 0; i < _positions.Length; i++)
        {
            ProjectionMeta q = _projections[i];

            try
            {
                // A null projection leaves the slot null instead of failing.
                result[i] =
                    q?.Projection(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sparseArrayPool,
                        queryStatePerExecution,
                        OriginalRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow);
            }
            catch (Exception ex)
            {
                // Make available important information for debugging purposes.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-index", i);
                // AddOrKeepUntyped is used so details added by an inner projection that already
                // failed are not overwritten as the exception passes outward.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-alias", Alias);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-original-row", OriginalRow?.ToString());
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-query-object", MinimumFilterQueryObject?.ToString());
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-fields", Fields?.ToString());
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-projection", q?.Expression?.GetDebugView());

                // A bare throw keeps the original stack trace, with the debug details attached in
                // ex.Data.
                throw;
            }
        }

        return result;
    }
}
