/*
 * Sorts the rows of a source result set for ORDER BY, either fully in memory or, when a small row
 * limit is set, by streaming them through a bounded heap that keeps only the first rows. The
 * constructor resolves each ORDER BY item to a column index, by ordinal position, by the source's
 * output columns or by the columns of a select list before projection, and raises an error for any
 * item it cannot resolve. SetLimit has to be called before enumeration for the heap path to be
 * chosen. Iterator picks the input shape and the sort strategy, yields the sorted projected rows
 * and records row and byte counts on an execution step.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#nullable disable

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Iterator for the order by part of the Firehose approach.
    /// </summary>
    public class OrderByIterator
        : FirehoseResultSet
    {
        /// <summary>
        /// Resolved rules in evaluation order; each holds the column index and whether that index
        /// points into the row before projection (SortOverFullSet) or into the projected output
        /// row.
        /// </summary>
        private SortingRule[] rulesOrderBy;
        /// <summary>
        /// Assigned only at the end of the constructor, so GetPlanSources yields nothing while the
        /// rules are still being resolved.
        /// </summary>
        private FirehoseResultSet fromFirehoseResultSet;
        /// <summary>
        /// Largest limit for which the heap-based partial sort is used; Iterator also uses it as
        /// the interval for tracing how many sorted rows have been returned.
        /// </summary>
        internal const int MaximumSortableRows = 10_000;
        /// <summary>
        /// Optional row limit; null, zero, a negative value or anything above MaximumSortableRows
        /// makes Iterator fall back to a full in-memory sort.
        /// </summary>
        private long? limitRowsTaken;

        /// <summary>
        /// Interface for Explain Plan.
        /// </summary>
        protected override string GetPlanDescription(
            Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions
            )
        {
            // Fixed label for the plan; the rule list and any limit appear only in the runtime
            // step description built in Iterator.
            return "Order by";
        }

        /// <summary>
        /// Interface for Explain Plan.
        /// </summary>
        protected override Basics.SqlExecutionStepKind GetPlanKind(
            Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions
            )
        {
            return Basics.SqlExecutionStepKind.Sort;
        }

        /// <summary>
        /// Interface for Explain Plan.
        /// </summary>
        protected override IEnumerable<FirehoseResultSet> GetPlanSources(
            Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions
            )
        {
            // The single plan source is the input result set.
            if (fromFirehoseResultSet != null)
            {
                yield return fromFirehoseResultSet;
            }
        }

        internal void SetLimit(long entries)
        {
            // For example, a limit of 50 makes Iterator keep at most 50 rows in a heap and adds "
            // (first 50 rows)" to the step description, while 20,000 exceeds MaximumSortableRows
            // and leads to a full sort.
            limitRowsTaken = entries;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner">Owner for context messages.</param>
        /// <param name="sourceFirehoseResultSet">Input of rows.</param>
        /// <param name="executionOptions">Options to consider.</param>
        /// <param name="manager">Database connection pool to use for queries.</param>
        /// <param name="orderByColumns">Columns in sort order.</param>
        public OrderByIterator(
            Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions,
            IProviderManager manager,
            FirehoseResultSet sourceFirehoseResultSet,
            SortingRule[] orderByColumns
            ) :
            base(owner, executionOptions, manager, sourceFirehoseResultSet.Alias, sourceFirehoseResultSet, false)
        {
            var effectiveSource = sourceFirehoseResultSet;
            // These casts are null for other source kinds, which switches off the matching
            // fallback lookups below.
            var sli =  effectiveSource as SelectListIterator;
            var di = effectiveSource as DistinctIterator;

            // Each item is tried in turn: ordinal position first, then the projected output
            // columns, then the select list's pre-projection columns. Anything left raises an
            // error, so a constructed iterator holds only resolved rules.
            rulesOrderBy = orderByColumns
                .Select(
                    d =>
                    {
                        int index;
                        bool sortOverFullSet;

                        if (d.Position != null)
                        {
                            return RewriteSortingRuleByOrdinal(
                                owner,
                                executionOptions,
                                sourceFirehoseResultSet,
                                d
                                );
                        }

                        // A match here sorts on the projected row that is also returned to the
                        // caller.
                        index = sourceFirehoseResultSet.IndexOf(owner, executionOptions, d.Alias, d.Name, false);

                        if (index >= 0)
                        {
                            sortOverFullSet = false;
                        }
                        else
                        {
                            // The column is not in the output but exists before projection of a
                            // select list, for example ORDER BY on a column that is not selected;
                            // the index then refers to the pre-projection row, which Iterator must
                            // fetch as combined rows.
                            if (sli?.ResultSetBeforeProjection is { } ubaSli)
                            {
                                index = ubaSli.IndexOf(owner, executionOptions, d.Alias, d.Name, true);
                                sortOverFullSet = true;
                            }
                            else
                            {
                                if (di != null)
                                {
                                    // DISTINCT collapses pre-projection columns (e.g. DateTime) to their projected type (e.g. Date).
                                    // Sorting over the pre-projection set silently drops the distinguishing precision, producing
                                    // non-deterministic tie-breaking across provider runs.
                                    var distinctUnderlying = di.ResultSetBeforeProjection;
                                    // A distinct may sit over a select list, so the lookup goes
                                    // one more level down to reach its pre-projection columns.
                                    if (distinctUnderlying is SelectListIterator iterMay)
                                    {
                                        distinctUnderlying = iterMay.ResultSetBeforeProjection;
                                    }

                                    // A hit means the column exists but is hidden by DISTINCT, so
                                    // the more specific itgensql482 error is raised instead of the
                                    // generic one below.
                                    if (distinctUnderlying?.IndexOf(owner, executionOptions, d.Alias, d.Name, true) >= 0)
                                    {
                                        throw new Basics.DraritixSqlException(
                                            owner,
                                            executionOptions,
                                            "itgensql482",
                                            Draritix.Basics.StringifyFormat.FormatSafe(Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql482_user_message_par1"), d.Name),
                                            Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql482_hint"),
                                            null,
                                            d.Name
                                            );
                                    }
                                }

                                // Reached when no lookup found the column, including the distinct
                                // case where it was also absent underneath.
                                throw new Basics.DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgensql509",
                                    Draritix.Basics.StringifyFormat.FormatSafe(Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql509_user_message_par1"), d.Name),
                                    Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql509_hint")
                                    );
                            }
                        }

                        // The original alias, name and direction are kept; only index and
                        // sortOverFullSet come from the resolution above.
                        return new SortingRule(d.Alias, d.Name, d.SortDirection, index, sortOverFullSet);
                    }
                )
            .ToArray();

            this.fromFirehoseResultSet = sourceFirehoseResultSet;
        }

        /// <summary>
        /// Rewrites an ordinal ORDER BY item (1..n, 1-based, referring to the SELECT list position) into a
        /// sorting rule pointing to the matching output column.
        /// </summary>
        /// <param name="owner">Query context.</param>
        /// <param name="executionOptions">Options to consider.</param>
        /// <param name="sourceFirehoseResultSet">Input for finishing.</param>
        /// <param name="d">Sorting rule to rewrite.</param>
        /// <returns>Rewritten sorting rule.</returns>
        private static SortingRule RewriteSortingRuleByOrdinal(
            Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions,
            FirehoseResultSet sourceFirehoseResultSet,
            SortingRule d
            )
        {
            // Ordinals are 1-based and checked against the output column count. With three output
            // columns, ORDER BY 2 gives index 1 and the name of Fields[1], while 0 or 4 raise
            // itgensql911.
            long ordinal = d.Position.Value;
            int columnCount = sourceFirehoseResultSet.FieldCount;

            if (ordinal < 1 || ordinal > columnCount)
            {
                throw new Basics.DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgensql911",
                    Basics.StringifyFormat.FormatSafe(Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql911_msg_par2"), ordinal, columnCount),
                    Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql911_hint")
                    );
            }

            int zeroBasedIndex = (int)(ordinal - 1);

            // Alias null and sortOverFullSet false: an ordinal always refers to the projected
            // output row. The original position is passed on as the last argument.
            return new SortingRule(
                null,
                sourceFirehoseResultSet.Fields[zeroBasedIndex].Name,
                d.SortDirection,
                zeroBasedIndex,
                false,
                ordinal
            );
        }

        /// <summary>
        /// Gets all the rows using an async iterator.
        /// </summary>
        protected override async IAsyncEnumerable<ISparseArray> Iterator(
            Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions,
            IQueryStatePerExecution queryStatePerExecution,
            SparseArrayPool sparseArrayPool,
            Basics.SqlExecutionStep parentStep,
            ISparseArray outerRow,
            ISparseArray pSqlVariableRow,
            SqlColumnDefinitionCollection oldNewTriggerFields,
            ISparseArray oldTriggerRow,
            ISparseArray newTriggerRow,
            SqlColumnDefinitionCollection sourceTriggerFields,
            ISparseArray sourceTriggerRow
            )
        {
            // Step description lists the rules; when the heap path applies it gets a suffix such
            // as " (first 50 rows)".
            string description = Basics.StringifyFormat.JoinNull(", ", rulesOrderBy.Select(d => d.ToString()));

            if (limitRowsTaken > 0 && limitRowsTaken <= MaximumSortableRows)
            {
                description += $" (first {limitRowsTaken} rows)";
            }

            var step =
                new Basics.SqlExecutionStep(
                    owner,
                    executionOptions,
                    parentStep,
                    "Order by",
                    description,
                    Alias,
                    null,
                    null,
                    DateTime.UtcNow,
                    null,
                    null,
                    null,
                    null,
                    null,
                    Basics.SqlExecutionStepKind.Sort
                );

            CurrentStep = step;

            // iRowsReturned counts every sorted row, including those without a projected row,
            // while iRowsPassed counts only the rows actually yielded.
            long iRowsReturned = 0L;
            long iRowsPassed = 0L;
            // Three counters: bytes of pre-projection rows, bytes of all projected rows, and bytes
            // of the rows yielded.
            var bytesPassedFetched = new StepByteCounter(step);
            var bytesPassedPartialReturned = new StepByteCounter(step);
            var bytesPassedReturned = new StepByteCounter(step);
            int fieldCount = 0;
            int capacityPreSelect = 0;

            // The span is ended in the finally block, whether enumeration completes, fails or is
            // abandoned early.
            var stepSpan = executionOptions.StartActivityLocked(owner, "Order by", "universalsql", null, null, "itgensql686");
            try
            {
                // If the declared field count is zero, it is taken later from the capacity of the
                // first pre-projection row.
                fieldCount = FieldCount;
                capacityPreSelect = fieldCount;

                IAsyncEnumerable<SelectListIterator.CombinedData> combinedRows = null;

                // Lifted comparisons on the nullable limit are false when it is null, so no limit
                // means a full sort.
                bool usePartialSelect = limitRowsTaken > 0 && limitRowsTaken <= MaximumSortableRows;

                IAsyncEnumerable<ISparseArray> plainRows = null;

                // Combined rows carrying both pre- and post-projection data are requested only
                // from a select list and only when needed: always for a full sort, and for the
                // heap path only if some rule reads a pre-projection column. Otherwise plain
                // output rows are enough.
                if (fromFirehoseResultSet is SelectListIterator iter
                    && (!usePartialSelect || rulesOrderBy.Any(d => d.SortOverFullSet)))
                {
                    combinedRows = iter.GetIProviderManagerDetailStatementEnumerables(
                        owner,
                        executionOptions,
                        queryStatePerExecution,
                        step,
                        sparseArrayPool,
                        outerRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow
                    );
                }
                else
                {
                    var rowsAsync = fromFirehoseResultSet.GetDataEnumerator(
                        owner,
                        executionOptions,
                        queryStatePerExecution,
                        step,
                        sparseArrayPool,
                        outerRow,
                        pSqlVariableRow,
                        oldNewTriggerFields,
                        oldTriggerRow,
                        newTriggerRow,
                        sourceTriggerFields,
                        sourceTriggerRow
                        );

                    // The heap path takes plain rows as they are; the full sort needs them wrapped
                    // into the combined shape.
                    if (usePartialSelect)
                    {
                        plainRows = rowsAsync;
                    }
                    else
                    {
                        // Wrapping with a null PreSelect lets SortAsync handle a single row shape.
                        // Rules with SortOverFullSet come only from a select-list source, and with
                        // such a source the combined branch above is always taken for a full sort.
                        combinedRows = rowsAsync.Select(d => new SelectListIterator.CombinedData(null, d));
                    }
                }

                IEnumerable<SelectListIterator.CombinedData> sortedRows;

                if (usePartialSelect)
                {
                    // Streaming heap-based Top-N: keeps at most `limit` rows in memory instead of
                    // materialising the entire input.
                    if (limitRowsTaken == null)
                    {
                        throw new Basics.DraritixSystemException(owner, executionOptions, "itgenoir006", "Missing maximum number of rows taken.");
                    }

                    // Exactly one of combinedRows and plainRows is set on this path, depending on
                    // the branch taken above.
                    sortedRows = await SortPartialAsync(
                        owner,
                        executionOptions,
                        step,
                        combinedRows,
                        plainRows,
                        rulesOrderBy,
                        limitRowsTaken.Value,
                        executionOptions.CancellationToken).ConfigureAwait(false);
                }
                else
                {
                    // Every branch that leaves usePartialSelect false assigns combinedRows.
                    if (combinedRows == null)
                    {
                        throw new Basics.DraritixSystemException(owner, executionOptions, "itgenoir007", "Missing sort data.");
                    }

                    // The full sort reads the whole input into memory before the first row can be
                    // returned.
                    sortedRows = await SortAsync(step, combinedRows, rulesOrderBy, executionOptions.CancellationToken).ConfigureAwait(false);
                }

                Basics.DraritixTrace.WriteLine(owner, executionOptions, "Return sorted data.", "itgenoir001");

                // For a full sort the LINQ ordering is deferred and runs when this loop first
                // enumerates it.
                foreach (var row in sortedRows)
                {
                    // Checked per returned row; the reading and sorting phase is covered by the
                    // token passed to the sort methods.
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();

                    iRowsReturned++;

                    if (row.PreSelect != null)
                    {
                        bytesPassedFetched.Add(owner, executionOptions, row.PreSelect);
                    }

                    if (row.PostSelect != null)
                    {
                        bytesPassedPartialReturned.Add(owner, executionOptions, row.PostSelect);
                    }

                    // Uses the first pre-projection row to fill in a field count that was not
                    // known up front.
                    if (fieldCount == 0 && row.PreSelect != null)
                    {
                        fieldCount = row.PreSelect.Capacity;
                    }

                    var rowPassed = row.PostSelect;
                    // Rows without a projected row are counted and their pre-projection bytes
                    // recorded, but nothing is yielded for them.
                    if (rowPassed == null) continue;

                    // With MaximumSortableRows at 10,000, progress is traced at 10,000, 20,000 and
                    // so on returned rows.
                    if (iRowsReturned % MaximumSortableRows == 0)
                    {
                        Basics.DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Returned {iRowsReturned:N0} sorted rows.",
                            "itgenoir002"
                            );
                    }

                    iRowsPassed++;
                    bytesPassedReturned.Add(owner, executionOptions, rowPassed);

                    if (capacityPreSelect == 0 && row.PreSelect != null)
                    {
                        capacityPreSelect = row.PreSelect.Capacity;
                    }

                    yield return rowPassed;
                }
            }
            finally
            {
                // Runs on completion, on an exception and on early disposal of the enumerator, so
                // the span and step close with the counts reached so far.
                stepSpan?.SetLabel("quantity", iRowsPassed);
                executionOptions.EndActivitySpanLocked(owner, stepSpan);

                // The fetched byte figure combines pre-projection bytes with the bytes of all
                // projected rows.
                step.End(
                    owner,
                    executionOptions,
                    iRowsReturned,
                    iRowsPassed,
                    fieldCount,
                    capacityPreSelect,
                    bytesPassedFetched.Bytes + bytesPassedPartialReturned.Bytes,
                    bytesPassedReturned.Bytes
                );
            }
        }

        /// <summary>
        /// Sort all rows asynchronously in memory.
        /// </summary>
        /// <returns>Task with sorted rows.</returns>
        private static async Task<IEnumerable<SelectListIterator.CombinedData>> SortAsync(
            Basics.SqlExecutionStep sqlExecutionStep,
            IAsyncEnumerable<SelectListIterator.CombinedData> fullDataAsync,
            SortingRule[] orderByIndexes,
            CancellationToken cancellationToken
            )
        {
            // Materialises the whole input; the RowsSorted counter receives the full row count.
            var sortList = await fullDataAsync.ToListAsync(cancellationToken).ConfigureAwait(false);
            sqlExecutionStep.Counters.Add(Basics.SqlExecutionCounterKind.RowsSorted, sortList.Count);

            // Needs at least one rule, since the first one becomes the primary OrderBy key. Each
            // key is read from PreSelect or PostSelect according to SortOverFullSet, and a missing
            // row side gives a null key, which the comparer places.
            var order = orderByIndexes[0];
            var comparer = SqlTextComparison.SortKeyComparer;
            IOrderedEnumerable<SelectListIterator.CombinedData> orderedEnumerable;

            if (order.SortDirection == SortDirection.Ascending)
            {
                if (order.SortOverFullSet)
                {
                    orderedEnumerable = sortList.OrderBy(d => d.PreSelect?[order.Index], comparer);
                }
                else
                {
                    orderedEnumerable = sortList.OrderBy(d => d.PostSelect?[order.Index], comparer);
                }
            }
            else
            {
                if (order.SortOverFullSet)
                {
                    orderedEnumerable = sortList.OrderByDescending(d => d.PreSelect?[order.Index], comparer);
                }
                else
                {
                    orderedEnumerable = sortList.OrderByDescending(d => d.PostSelect?[order.Index], comparer);
                }
            }

            // Remaining rules become ThenBy keys. sortingRule is declared inside the loop, so each
            // lambda captures its own rule. LINQ ordering is stable, so rows equal on every key
            // keep their input order.
            for (int i = 1; i < orderByIndexes.Length; i++)
            {
                var sortingRule = orderByIndexes[i];

                if (sortingRule.SortDirection == SortDirection.Ascending)
                {
                    orderedEnumerable = sortingRule.SortOverFullSet
                        ? orderedEnumerable.ThenBy(d => d.PreSelect?[sortingRule.Index], comparer)
                        : orderedEnumerable.ThenBy(d => d.PostSelect?[sortingRule.Index], comparer);
                }
                else
                {
                    orderedEnumerable = sortingRule.SortOverFullSet
                        ? orderedEnumerable.ThenByDescending(d => d.PreSelect?[sortingRule.Index], comparer)
                        : orderedEnumerable.ThenByDescending(d => d.PostSelect?[sortingRule.Index], comparer);
                }
            }

            return orderedEnumerable;
        }

        /// <summary>
        /// Compares the sort keys of two rows, using the insertion order as stable tie-breaker.
        /// </summary>
        private static int CompareKeys(
            object?[] leftKeys,
            long leftInsertion,
            object?[] rightKeys,
            long rightInsertion,
            SortingRule[] rules,
            IComparer<object> comparer
            )
        {
            // Keys are compared in rule order and the first non-zero result decides; leftKeys and
            // rightKeys must be parallel to rules.
            for (int i = 0; i < rules.Length; i++)
            {
                int cmp;

                try
                {
                    cmp = comparer.Compare(leftKeys[i], rightKeys[i]);
                }
                catch (Exception e)
                {
                    // Comparer failures are wrapped, keeping the original exception as the inner
                    // exception.
                    throw new InvalidOperationException("Failed to compare two elements in the array.", e);
                }

                if (cmp != 0)
                {
                    // Maps the raw result to the final order. Ascending with cmp > 0 gives 1 and
                    // with cmp < 0 gives -1, while descending inverts both, so a negative result
                    // always means the left row comes first.
                    if (rules[i].SortDirection == SortDirection.Ascending != cmp > 0)
                    {
                        return -1;
                    }

                    return 1;
                }
            }

            // Stable tie-breaker: earlier insertions rank first.
            return leftInsertion.CompareTo(rightInsertion);
        }

        /// <summary>
        /// Sort rows asynchronously, retaining only the first rows up to the limit.
        /// </summary>
        /// <returns>Task with sorted rows.</returns>
        private static Task<IEnumerable<SelectListIterator.CombinedData>> SortPartialAsync(
            Basics.GlobalState owner,
            Basics.ExecutionOptions executionOptions,
            Basics.SqlExecutionStep sqlExecutionStep,
            IAsyncEnumerable<SelectListIterator.CombinedData>? combinedRows,
            IAsyncEnumerable<ISparseArray>? plainRows,
            SortingRule[] orderByIndexes,
            long limit,
            CancellationToken cancellationToken
            )
        {
            // Combined rows can supply keys from either side. Plain rows hold only projected
            // values, so a rule over the full set gets a null key there.
            if (combinedRows != null)
            {
                // The combined rows are passed through unchanged as the returned elements.
                return SortPartialCore(
                    sqlExecutionStep,
                    combinedRows,
                    keyOf: (row, rule) => rule.SortOverFullSet
                        ? row.PreSelect?[rule.Index]
                        : row.PostSelect?[rule.Index],
                    wrap: row => row,
                    orderByIndexes,
                    limit,
                    cancellationToken);
            }

            // Reached only when neither input was supplied.
            if (plainRows == null) throw new Basics.DraritixSystemException(owner, executionOptions, "itgenoir008", "Missing rows to sort.");

            return SortPartialCore(
                sqlExecutionStep,
                plainRows,
                keyOf: (row, rule) => rule.SortOverFullSet ? null : row[rule.Index],
                wrap: row => new SelectListIterator.CombinedData(null, row),
                orderByIndexes,
                limit,
                cancellationToken);
        }

        /// <summary>
        /// Heap-based Top-N sort: streams <paramref name="rows"/> through a heap of size at most <paramref name="limit"/>,
        /// whose root is the retained row that sorts last.
        /// Memory usage is O(min(<paramref name="limit"/>, input cardinality) + key cache) rather than O(input cardinality).
        /// </summary>
        /// <typeparam name="TRow">Element type of the source enumeration.</typeparam>
        /// <param name="sqlExecutionStep">Step used to record rows-processed metric.</param>
        /// <param name="rows">Source rows (streaming).</param>
        /// <param name="keyOf">Selector for the per-row sort key of a given rule, evaluated at most once per row per rule.</param>
        /// <param name="wrap">Wrapper applied to produce the final element (e.g. wrapping a plain row into a CombinedData without pre-select).</param>
        /// <param name="rules">Sorting rules in evaluation order.</param>
        /// <param name="limit">Maximum number of rows to retain (heap capacity).</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        private static async Task<IEnumerable<SelectListIterator.CombinedData>> SortPartialCore<TRow>(
            Basics.SqlExecutionStep sqlExecutionStep,
            IAsyncEnumerable<TRow> rows,
            Func<TRow, SortingRule, object?> keyOf,
            Func<TRow, SelectListIterator.CombinedData> wrap,
            SortingRule[] rules,
            long limit,
            CancellationToken cancellationToken
            )
        {
            // Both the heap operations and the final sort use this same comparer, so retained rows
            // and output order agree.
            var comparer = SqlTextComparison.SortKeyComparer;

            // Cache the sort keys of each row alongside the wrapped row to avoid re-evaluating keys at every comparison.
            // The insertion counter breaks ties so that equal rows keep their input order.
            int heapCapacity = (int)limit;

            // The cast fits because Iterator uses this path only for limits up to
            // MaximumSortableRows. Storage starts at min(limit, 64) and doubles up to the limit;
            // with a limit of 100 it grows 64 → 100.
            var heapArray = new HeapEntry[Math.Min(heapCapacity, 64)];
            int heapCount = 0;

            // One key buffer is reused for every row and cloned only when the row enters the heap,
            // so rows that are dropped allocate nothing for their keys.
            var keysBuffer = new object?[rules.Length];
            long insertionCounter = 0;

            await foreach (var row in rows.WithCancellation(cancellationToken).ConfigureAwait(false))
            {
                for (int i = 0; i < rules.Length; i++)
                {
                    keysBuffer[i] = keyOf(row, rules[i]);
                }

                // The sequence number makes ties impossible between distinct rows, which turns
                // CompareKeys into a total order.
                long insertion = insertionCounter++;

                if (heapCount < heapCapacity)
                {
                    // Phase 1: heap still has room — push and grow when needed.
                    if (heapCount == heapArray.Length)
                    {
                        // Doubling is capped at the heap capacity, so the array never exceeds
                        // limit entries.
                        Array.Resize(ref heapArray, Math.Min(heapCapacity, heapArray.Length * 2));
                    }

                    var entry = new HeapEntry(wrap(row), (object?[])keysBuffer.Clone(), insertion);
                    int idx = heapCount++;

                    // Sift-up for a max-heap under CompareKeys: the entry rises while it sorts
                    // after its parent, so the root stays the retained row that sorts last. The
                    // parent of index 5 is (5-1)>>1 = 2.
                    while (idx > 0)
                    {
                        int parent = (idx - 1) >> 1;
                        if (CompareKeys(entry.Keys, entry.Insertion, heapArray[parent].Keys, heapArray[parent].Insertion, rules, comparer) <= 0) break;
                        heapArray[idx] = heapArray[parent];
                        idx = parent;
                    }

                    heapArray[idx] = entry;
                }
                else if (CompareKeys(keysBuffer, insertion, heapArray[0].Keys, heapArray[0].Insertion, rules, comparer) < 0)
                {
                    // Phase 2: heap is full and new row sorts strictly BEFORE the heap root — replace and bubble down.
                    var entry = new HeapEntry(wrap(row), (object?[])keysBuffer.Clone(), insertion);
                    // Replacing the root evicts the retained row that sorts last. The new entry
                    // then sinks toward whichever child sorts later; the children of index i are
                    // 2i+1 and 2i+2.
                    int idx = 0;

                    while (true)
                    {
                        int left = 2 * idx + 1;
                        if (left >= heapCount) break;

                        int swap = left;
                        int right = left + 1;
                        if (right < heapCount && CompareKeys(heapArray[right].Keys, heapArray[right].Insertion, heapArray[left].Keys, heapArray[left].Insertion, rules, comparer) > 0)
                        {
                            swap = right;
                        }

                        // Stops once the later-sorting child already sorts before the new entry,
                        // which restores the heap property.
                        if (CompareKeys(heapArray[swap].Keys, heapArray[swap].Insertion, entry.Keys, entry.Insertion, rules, comparer) <= 0) break;
                        heapArray[idx] = heapArray[swap];
                        idx = swap;
                    }

                    heapArray[idx] = entry;
                }
                // Else: heap is full and new row sorts after (or equal to) heap root — drop quickly, no allocation.
            }

            // The counter counts every row read, including the rows dropped by the heap.
            sqlExecutionStep.Counters.Add(Basics.SqlExecutionCounterKind.RowsSorted, insertionCounter);

            // Heap layout is not sorted order, so the retained entries are sorted here. Array.Sort
            // is not stable, but the insertion tie-breaker keeps rows with equal keys in input
            // order.
            Array.Sort(heapArray, 0, heapCount, Comparer<HeapEntry>.Create((l, r) => CompareKeys(l.Keys, l.Insertion, r.Keys, r.Insertion, rules, comparer)));

            // Only the wrapped rows are returned; the cached keys and sequence numbers are
            // discarded.
            var populatedResult = new List<SelectListIterator.CombinedData>(heapCount);

            for (int i = 0; i < heapCount; i++)
            {
                populatedResult.Add(heapArray[i].Value);
            }

            return populatedResult;
        }

        /// <summary>
        /// Immutable holder for a retained row, its own copy of the sort keys and its input
        /// sequence number, which CompareKeys uses to break ties.
        /// </summary>
        private sealed class HeapEntry
        {
            private readonly SelectListIterator.CombinedData value;
            private readonly object?[] keys;
            private readonly long insertion;

            public HeapEntry(SelectListIterator.CombinedData value, object?[] keys, long insertion)
            {
                this.value = value;
                this.keys = keys;
                this.insertion = insertion;
            }

            public SelectListIterator.CombinedData Value
            {
                get
                {
                    return value;
                }
            }

            public object?[] Keys
            {
                get
                {
                    return keys;
                }
            }

            public long Insertion
            {
                get
                {
                    return insertion;
                }
            }
        }
    }
}
