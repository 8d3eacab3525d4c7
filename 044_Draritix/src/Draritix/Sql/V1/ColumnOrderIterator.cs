/*
 * Wraps another result set and re-emits each of its rows with the columns picked and reordered by
 * a position list, never adding or dropping rows. When row-position columns are given, every
 * reordered row is held in memory, with long keys read from those source columns, and nothing is
 * yielded until the source is exhausted; the rows are then sorted by those keys, with arrival
 * order breaking ties. The plan text comes from GetAlgorithm, kept within a fixed length. Each
 * enumeration opens its own execution step, counts bytes read and produced, and closes the step in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Re-sequences the field columns of an iterator without changing its rows.
/// Used to present columns in the order of the from clause after the join
/// order has been chosen by estimate.
/// </summary>
internal class ColumnOrderIterator
    : FirehoseResultSet
{
    /// <summary>
    /// Output column i reads source column sourcePositions[i], and the array length is the output
    /// width; for example {2, 0, 1} puts source column 2 first.
    /// </summary>
    private readonly int[]                sourcePositions;
    private readonly string               orderDescription;
    private readonly FirehoseResultSet    source;
    /// <summary>
    /// Source columns holding per-row sort keys; when this is non-null, Iterator buffers and sorts
    /// instead of streaming.
    /// </summary>
    private readonly int[]                rowPositionColumns;
    /// <summary>
    /// Upper bound, in characters, on the text returned by GetAlgorithm.
    /// </summary>
    internal const   int                  MAXIMUM_ALGORITHM_LENGTH = 240;

    /// <summary>
    /// Constructor.
    /// </summary>
    public ColumnOrderIterator(GlobalState                 owner,
                               ExecutionOptions            executionOptions,
                               IProviderManager            manager,
                               FirehoseResultSet           source,
                               int[]                       sourcePositions,
                               string                      orderDescription,
                               int[]                       rowPositionColumns = null)
        : base(owner, executionOptions, manager, source.Alias, source, false)
    {
        this.source           = source;
        this.sourcePositions  = sourcePositions;
        this.orderDescription = orderDescription;
        this.rowPositionColumns = rowPositionColumns;

        var fields = new SqlColumnDefinitionCollection();

        for (var i = 0; i < sourcePositions.Length; i++)
        {
            // Position is set to the output index i, so the field list matches the layout that
            // Iterator writes into each new row.
            var field = source.Fields[sourcePositions[i]].Clone(owner, executionOptions);
            field.Position = i;
            fields.Add(owner, executionOptions, field);
        }

        Fields      = fields;
        SymbolTable = SymbolTableFactory.Create(this, owner, executionOptions, Alias, null, null, 0);
    }

    /// <summary>
    /// The wrapped iterator whose rows this one re-sequences.
    /// </summary>
    internal FirehoseResultSet Source => source;

    /// <summary>
    /// Where terms attached to this join node.
    /// </summary>
    internal HashSet<string> AttachedWhereTerms { get; set; }

    /// <inheritdoc />
    protected override bool IsRowCountPreserving => true;

    /// <inheritdoc />
    protected override string GetPlanDescription(GlobalState owner, ExecutionOptions executionOptions)
    {
        return "Columns in the order of the from clause";
    }

    /// <inheritdoc />
    protected override string GetPlanParameters(GlobalState owner, ExecutionOptions executionOptions)
    {
        return orderDescription;
    }

    /// <inheritdoc />
    protected override string GetPlanAlgorithm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Algorithm;
    }

    /// <summary>
    /// The chosen join order, for display in the plan algorithm. When the
    /// rows are put back in the original order, the algorithm states that.
    /// </summary>
    private string Algorithm => GetAlgorithm(orderDescription, rowPositionColumns != null);

    /// <summary>
    /// Builds the plan algorithm text from the chosen order description,
    /// bounded to <see cref="MAXIMUM_ALGORITHM_LENGTH" /> characters: a long description is
    /// truncated at a table boundary with the total table count appended.
    /// </summary>
    internal static string GetAlgorithm(string orderDescription, bool rowsPutBack)
    {
        var putBackNote = rowsPutBack
                              ? "; rows put back in the order as written"
                              : string.Empty;

        var full = "join order by estimate: " + orderDescription + putBackNote;

        if (full.Length <= MAXIMUM_ALGORITHM_LENGTH)
        {
            return full;
        }

        // With StringSplitOptions.None, empty names are kept as parts, so the table count in the
        // tail counts them as well.
        var parts   = orderDescription.Split(new[] { ", " }, StringSplitOptions.None);
        // The count is the total number of tables, not the number shown before the ellipsis.
        var tail    = ", ... (" + parts.Length.ToString(CultureInfo.InvariantCulture) + " tables)" + putBackNote;
        // The prefix is 24 characters; with a tail such as ", ... (50 tables)" (17 characters) and
        // no note, the table names may take up to 199 characters.
        var builder = new System.Text.StringBuilder("join order by estimate: ");

        for (var i = 0; i < parts.Length; i++)
        {
            var part = (i == 0 ? string.Empty : ", ") + parts[i];

            // Reserving room for the tail keeps prefix, names and tail within the bound. If even
            // the first name does not fit, the result is only the prefix and the tail.
            if (builder.Length + part.Length + tail.Length > MAXIMUM_ALGORITHM_LENGTH)
            {
                break;
            }

            builder.Append(part);
        }

        return builder.ToString() + tail;
    }

    /// <inheritdoc />
    protected override long? GetPlanEstimatedRows(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The estimate is passed through unchanged because every source row becomes exactly one
        // output row.
        return source.GetEstimatedRows(owner, executionOptions);
    }

    /// <inheritdoc />
    protected override async IAsyncEnumerable<ISparseArray> Iterator(
        GlobalState              owner,
        ExecutionOptions         executionOptions,
        IQueryStatePerExecution  queryStatePerExecution,
        SparseArrayPool          sparseArrayPool,
        SqlExecutionStep         parentStep,
        ISparseArray             outerRow,
        ISparseArray             pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray             oldTriggerRow,
        ISparseArray             newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray             sourceTriggerRow)
    {
        // A new step is created on every enumeration, and CurrentStep points at the most recent
        // one.
        var step = new SqlExecutionStep(
                                        owner,
                                        executionOptions,
                                        parentStep,
                                        GetPlanDescription(owner, executionOptions),
                                        orderDescription,
                                        Alias,
                                        null,
                                        null,
                                        DateTime.UtcNow,
                                        null,
                                        null,
                                        null,
                                        null,
                                        null,
                                        default)
                   {
                       Algorithm       = Algorithm,
                       EstimatedRows   = GetPlanEstimatedRows(owner, executionOptions)
                   };

        CurrentStep = step;

        // Incremented once per enumeration, not once per row.
        step.Counters.Increment(SqlExecutionCounterKind.JoinOrdersChosenByEstimate);

        var        readRows     = 0L;
        var        readBytes    = new StepByteCounter(step);
        var        producedBytes = new StepByteCounter(step);
        var        width        = sourcePositions.Length;

        // When row positions are given, the original position rides along
        // per row and the rows are put back in the order as written before
        // leaving.
        var keyWidth          = rowPositionColumns?.Length ?? 0;
        // The buffer and key list exist only in put-back mode; their null state selects the path
        // taken inside the loop.
        var restoreBuffer     = rowPositionColumns != null
                                    ? new List<SparseArray>()
                                    : null;
        var restoreKeys       = rowPositionColumns != null
                                    ? new List<long>()
                                    : null;

        try
        {
            // Enumeration of the source stops when the execution options' cancellation token is
            // signalled.
            await foreach (var row in source.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, step, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow).WithCancellation(executionOptions.CancellationToken).ConfigureAwait(false))
            {
                readRows++;

                readBytes.Add(owner, executionOptions, row);

                // Each output row is taken from the pool at the output width, not the source
                // width.
                var newRow = SparseArray.CreateWithPooling(owner, executionOptions, width, width, sparseArrayPool);

                for (var columnNumber = 0; columnNumber < width; columnNumber++)
                {
                    ((ISparseArray)newRow)[columnNumber] = row[sourcePositions[columnNumber]];
                }

                if (restoreBuffer != null)
                {
                    for (var dimension = 0; dimension < keyWidth; dimension++)
                    {
                        // Keys are stored flat, keyWidth entries per row, so row r's keys start at
                        // index r * keyWidth in restoreKeys.
                        var keyItem              = row[rowPositionColumns[dimension]];
                        // A key that is not a boxed long, including null, is treated as 0 and so
                        // sorts before any positive key.
                        var keyValue             = keyItem is long key
                                                       ? key
                                                       : 0L;

                        restoreKeys.Add(keyValue);
                    }

                    restoreBuffer.Add(newRow);

                    // Buffered rows are not counted as produced here; their bytes are added when
                    // they are finally yielded.
                    continue;
                }

                producedBytes.Add(owner, executionOptions, newRow);

                yield return newRow;
            }

            if (restoreBuffer != null)
            {
                // The key list is copied to an array so the comparer can index it directly during
                // the sort.
                long[] keyArray = restoreKeys.ToArray();

                var order = new int[restoreBuffer.Count];

                for (var index = 0; index < order.Length; index++)
                {
                    order[index] = index;
                }

                // The sort permutes row indices rather than rows; for example, single keys [3, 1,
                // 3] give the order [1, 0, 2].
                Array.Sort(order, (first, second) => CompareKeys(keyArray, keyWidth, first, second));

                for (var sorted = 0; sorted < order.Length; sorted++)
                {
                    var         buffered = restoreBuffer[order[sorted]];

                    producedBytes.Add(owner, executionOptions, buffered);

                    yield return buffered;
                }
            }
        }
        finally
        {
            // Runs even when enumeration is cancelled or stopped early; readRows is reported as
            // both the input and the output row count.
            step.End(owner, executionOptions, readRows, readRows, width, width, readBytes.Bytes, producedBytes.Bytes);
        }
    }

    /// <summary>
    /// Compares two buffered rows on their row position keys, falling back
    /// to the arrival order.
    /// </summary>
    private static int CompareKeys(long[] keys, int keyWidth, int first, int second)
    {
        // Offsets of each row's first key in the flat key array.
        var firstBase  = first  * keyWidth;
        var secondBase = second * keyWidth;

        for (var dimension = 0; dimension < keyWidth; dimension++)
        {
            var compared = keys[firstBase + dimension].CompareTo(keys[secondBase + dimension]);

            if (compared != 0)
            {
                return compared;
            }
        }

        // Rows with equal keys keep their arrival order. This gives a fixed result even though
        // Array.Sort is not a stable sort.
        return first.CompareTo(second);
    }
}
