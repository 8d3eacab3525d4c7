using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Firehose that represents a projection, transforming, selecting or discarding columns from the preceding firehose in the query.
/// The computed columns are appended after the columns of the source.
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
    /// Number of computed columns, which follow the source columns in a row.
    /// </summary>
    internal readonly int miProjectionFieldCount;

    /// <summary>
    /// Number of source columns, which lead a row.
    /// </summary>
    private readonly int _sourceFieldCount;

    /// <summary>
    /// For each computed column, the position in the source row of the field it passes on unchanged; -1 when it is computed otherwise.
    /// </summary>
    private readonly int[] _sourcePositions;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectionIterator"/> class.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="manager">The provider manager.</param>
    /// <param name="sourceFirehoseResultSet">The source firehose result set.</param>
    /// <param name="selectParts">The list of columns to be projected.</param>
    public ProjectionIterator(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        FirehoseResultSet sourceFirehoseResultSet,
        AggregationMetadata[] selectParts)
        : base(
            owner,
            executionOptions,
            manager,
            sourceFirehoseResultSet,
            CreateAdjustedColumnMeta(owner, executionOptions, selectParts, sourceFirehoseResultSet),
            true)
    {
        // Both arrays are indexed by the same i in ProduceRow, so they must stay the same length
        // and in selectParts order.
        _projections = selectParts.Select(c => c.Meta.Expr).ToArray();
        // Only the count of positions is read in ProduceRow; it sets the result row width and the
        // loop bound.
        _positions = selectParts.Select(c => c.Position).ToArray();
        miProjectionFieldCount = _positions.Length;
        _sourceFieldCount = sourceFirehoseResultSet.FieldCount;
        // The computed columns are the select list's: a source column of the same name stays reachable by its name.
        SymbolTable = SymbolTableFactory.Create(this, owner, executionOptions, Alias, null, null, 0, _sourceFieldCount);
        _sourcePositions =
            selectParts
                .Select(c => c.Meta.IsField ? sourceFirehoseResultSet.IndexOf(owner, executionOptions, c.Meta.SourceAlias, c.Meta.Name, false) : -1)
                .ToArray();
    }

    /// <summary>
    /// Creates the column metadata.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="selectParts">The select parts.</param>
    /// <param name="sourceFirehoseResultSet">The source result set to get the metadata from.</param>
    /// <returns>The column metadata.</returns>
    private static SqlColumnDefinitionCollection CreateAdjustedColumnMeta(GlobalState owner, ExecutionOptions executionOptions, AggregationMetadata[] selectParts, FirehoseResultSet sourceFirehoseResultSet)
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
                        result = sourceFirehoseResultSet.TryGetColumnMetadata(owner, executionOptions, c.Meta.SourceAlias, c.Meta.Name)?.Clone(owner, executionOptions);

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

                    // Position follows the source columns, for example 5, 6, 7 for three select
                    // parts after five source columns, matching result[i] in ProduceRow.
                    result.Position = sourceFirehoseResultSet.FieldCount + p;

                    return result;
                })
                .ToList();

        // QualifyFields is applied so columns with the same name can be told apart.
        return FirehoseResultSet.QualifyFields(owner, executionOptions, null, sourceFirehoseResultSet.Fields.Concat(lcdm));
    }

    /// <summary>
    /// Transforms a source row into the destination row using the columns accoroding to the specified options.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="sqlExecutionStep">The execution step.</param>
    /// <param name="queryStatePerExecution">The state of the query per execution.</param>
    /// <param name="sparseArrayPool">The sparse array pool to use for reusable objects.</param>
    /// <param name="originalRow">The source row.</param>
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
        ISparseArray originalRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        return ConstructProjectionRow(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool, originalRow, 0, _positions.Length, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
    }

    /// <summary>
    /// Computes the values of the computed columns from <paramref name="start"/> on, <paramref name="count"/> of them, for a source row.
    /// </summary>
    internal ISparseArray ConstructProjectionRow(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, ISparseArray originalRow, int start, int count)
    {
        return ConstructProjectionRow(owner, executionOptions, null, null, sparseArrayPool, originalRow, start, count, null, null, null, null, null, null);
    }

    /// <summary>
    /// Computes the values of all computed columns without a source row, from SQL variables and trigger rows only.
    /// </summary>
    internal ISparseArray ConstructProjectionRow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SparseArrayPool sparseArrayPool,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow,
        SqlExecutionStep sqlExecutionStep)
    {
        return ConstructProjectionRow(owner, executionOptions, sqlExecutionStep, null, sparseArrayPool, null, 0, _positions.Length, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
    }

    /// <summary>
    /// Projects a source row into a row of this firehose: the source columns followed by the computed ones.
    /// </summary>
    internal ISparseArray ProjectRow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray originalRow,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        return Chain(owner, executionOptions, sqlExecutionStep, queryStatePerExecution, sparseArrayPool, originalRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
    }

    /// <summary>
    /// Maps columns of this firehose onto the columns of its source, so that the source can be read instead.
    /// False, with null out values, when a column is computed and not a field of the source.
    /// </summary>
    internal bool TryGetSourceIndexer(int[] selectedOrdinals, out FirehoseResultSet sourceFirehoseResultSet, out int[] sourceOrdinals)
    {
        sourceFirehoseResultSet = null;
        sourceOrdinals = new int[selectedOrdinals.Length];

        for (int i = 0; i < selectedOrdinals.Length; i++)
        {
            int ordinal = selectedOrdinals[i];
            int projection = ordinal - _sourceFieldCount;

            if (ordinal >= 0 && ordinal < _sourceFieldCount)
            {
                sourceOrdinals[i] = ordinal;
            }
            else if (projection >= 0 && projection < _sourcePositions.Length && _sourcePositions[projection] >= 0)
            {
                sourceOrdinals[i] = _sourcePositions[projection];
            }
            else
            {
                sourceOrdinals = null;
                return false;
            }
        }

        sourceFirehoseResultSet = ChainedFirehoseResultSet;
        return true;
    }

    /// <summary>
    /// Gives the source and, for every column of this firehose, its position in the source row, when all computed columns are fields of the source.
    /// </summary>
    internal bool AcquireSource(out FirehoseResultSet sourceFirehoseResultSet, out int[] sourcePositions)
    {
        return TryGetSourceIndexer(Enumerable.Range(0, _sourceFieldCount + _positions.Length).ToArray(), out sourceFirehoseResultSet, out sourcePositions);
    }

    private ISparseArray ConstructProjectionRow(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IQueryStatePerExecution queryStatePerExecution,
        SparseArrayPool sparseArrayPool,
        ISparseArray originalRow,
        int start,
        int count,
        ISparseArray pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray oldTriggerRow,
        ISparseArray newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray sourceTriggerRow)
    {
        // The pooled row has exactly one slot per projection.
        SparseArray result = SparseArray.CreateWithPooling(owner, executionOptions, count, sparseArrayPool);

        for (int i = 0; i < count; i++)
        {
            ProjectionMeta q = _projections[start + i];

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
                        originalRow,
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
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-index", start + i);
                // AddOrKeepUntyped is used so details added by an inner projection that already
                // failed are not overwritten as the exception passes outward.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-alias", Alias);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-original-row", originalRow?.ToString());
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-query-object", MinimumFilterQueryObject?.ToString());
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-fields", Fields?.ToString());
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-projection-iterator-produce-row-projection", q?.Expression?.ToString());

                // A bare throw keeps the original stack trace, with the debug details attached in
                // ex.Data.
                throw;
            }
        }

        return result;
    }
}
