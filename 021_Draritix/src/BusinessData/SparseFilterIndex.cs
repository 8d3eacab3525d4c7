/*
 * Narrows the rows a query must scan when its top-level filter groups are AND-ed and contain plain
 * equality filters. One SparseFilterIndex is attached to each row list instance. For every column
 * a query filters on, it lazily builds a ColumnValueIndex that maps each distinct value to the
 * first row holding it and a chain to the rest. TryFilterCandidates is the entry point: it finds
 * the equality filter whose value matches the fewest rows and follows that value's chain through
 * NextIndexes to collect those rows. Indexing starts only from the second qualifying query on a
 * row list of at least MinimumRowCount rows.
 */
namespace BusinessData
{
    // Per row set, lazily built equality indexes on single columns, used to
    // narrow the rows that a query with AND-ed equality filters must scan.
    internal sealed class SparseFilterIndex
    {
        /// <summary>
        /// Below this many rows TryFilterCandidates returns false, so small row sets are scanned in
        /// full and never indexed.
        /// </summary>
        internal const int MinimumRowCount = 256;

        /// <summary>
        /// Keyed by the identity of the List instance, not by its contents, so two lists holding
        /// the same rows get separate indexes; an entry goes away once its list is garbage
        /// collected.
        /// </summary>
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<System.Collections.Generic.List<Draritix.Data.ISparseArray>, SparseFilterIndex> Instances =
            new System.Runtime.CompilerServices.ConditionalWeakTable<System.Collections.Generic.List<Draritix.Data.ISparseArray>, SparseFilterIndex>();

        private readonly System.Collections.Generic.List<Draritix.Data.ISparseArray> rows;

        /// <summary>
        /// Keyed by column position; the Lazy wrapper means Build runs once per column even when
        /// threads race in GetOrAdd, and a null result (column not indexable) is cached so it is
        /// never retried.
        /// </summary>
        private readonly System.Collections.Concurrent.ConcurrentDictionary<int, System.Lazy<ColumnValueIndex>> columnIndexes =
            new System.Collections.Concurrent.ConcurrentDictionary<int, System.Lazy<ColumnValueIndex>>();

        /// <summary>
        /// Counts qualifying queries on this row list, updated with Interlocked because several
        /// queries may run concurrently.
        /// </summary>
        private int queryCount;

        private SparseFilterIndex(System.Collections.Generic.List<Draritix.Data.ISparseArray> rows)
        {
            this.rows = rows;
        }

        /// <summary>
        /// ConditionalWeakTable.GetValue guarantees a single instance per list even under
        /// concurrent calls.
        /// </summary>
        internal static SparseFilterIndex GetOrCreate(System.Collections.Generic.List<Draritix.Data.ISparseArray> rows)
        {
            return Instances.GetValue(rows, (System.Collections.Generic.List<Draritix.Data.ISparseArray> key) => new SparseFilterIndex(key));
        }

        /// <summary>
        /// On true, candidates holds the rows that match only the single most selective equality
        /// filter, in ascending row order; none of the other filters are checked here. On false,
        /// candidates is null and the caller gets no narrowing.
        /// </summary>
        internal static bool TryFilterCandidates(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            System.Collections.Generic.List<Draritix.Data.ISparseArray> rows,
            Draritix.Data.DatabaseColumnDefinitionCollection columns,
            Draritix.Data.QueryObject queryObject,
            out System.Collections.Generic.List<Draritix.Data.ISparseArray> candidates)
        {
            candidates = null;

            if (rows.Count < MinimumRowCount || queryObject is null || queryObject.FilterGroups is null || queryObject.FilterGroups.Count == 0)
            {
                return false;
            }

            // With OR-ed top-level groups, no single group's filter can restrict the result set,
            // so no narrowing is attempted.
            if (!queryObject.AreTopLevelFilterGroupsAnd)
            {
                return false;
            }

            SparseFilterIndex index = GetOrCreate(rows);

            // The first query on a row set is answered without building indexes.
            if (System.Threading.Interlocked.Increment(ref index.queryCount) < 2)
            {
                // Only the call that raises the count to 1 returns here; from the second call on,
                // indexes are built and used.
                return false;
            }

            // Tracks the smallest match count seen across all usable filters of all groups,
            // together with the column index that produced it.
            ColumnValueIndex.IndexEntry? bestEntry = null;
            ColumnValueIndex bestIndex = null;

            foreach (Draritix.Data.FilterGroup filterGroup in queryObject.FilterGroups)
            {
                // A group is used only if it is AND-ed, and its own filters and direct child
                // groups are AND-ed too; nested child groups are not scanned for filters.
                if (filterGroup.LogicalOperator != Draritix.Data.LogicalOperator.And || filterGroup.SimpleFilters is null || !IsAndOnly(filterGroup))
                {
                    continue;
                }

                foreach (Draritix.Data.SimpleFilter filter in filterGroup.SimpleFilters)
                {
                    // Only a plain literal equality qualifies: no subquery, no arithmetic on the
                    // field, no null, and no comparison against another column.
                    if (filter.CompareOperator != Draritix.Data.CompareOperator.Equals
                        || filter.Field is null
                        || !(filter.SubQueryObject is null)
                        || filter.EquationOperation != Draritix.Data.EquationOperation.None
                        || filter.Value is null
                        || filter.Value is Draritix.Data.DatabaseColumn)
                    {
                        continue;
                    }

                    // Columns that cannot be resolved or have no storage position are skipped
                    // rather than failing the query.
                    Draritix.Data.DatabaseColumn column = columns.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, filter.Field.Name, true);
                    if (column is null || column.Position < 0)
                    {
                        continue;
                    }

                    // The first use of a column builds its index over every row, so this is the
                    // costly step.
                    ColumnValueIndex columnIndex = index.GetColumnIndex(column.Position);
                    // A null index (mixed or unsupported column types) or a value type that does
                    // not match the column leaves this filter unused.
                    if (columnIndex == null || !columnIndex.TryFind(filter.Value, out ColumnValueIndex.IndexEntry entry))
                    {
                        continue;
                    }

                    // Ties keep the earlier filter. An unmatched value yields Count 0, which beats
                    // every other entry and leads to an empty candidate list.
                    if (bestEntry.HasValue && entry.Count >= bestEntry.Value.Count)
                    {
                        continue;
                    }

                    bestEntry = entry;
                    bestIndex = columnIndex;
                }
            }

            // No usable equality filter was found, so the caller must scan every row.
            if (!bestEntry.HasValue || bestIndex == null)
            {
                return false;
            }

            var result = new System.Collections.Generic.List<Draritix.Data.ISparseArray>(bestEntry.Value.Count);
            // Walks the chain built by Build. For example, if rows 3, 7 and 9 hold the value, then
            // Position is 3, NextIndexes[3] is 7, NextIndexes[7] is 9 and NextIndexes[9] is -1.
            for (int position = bestEntry.Value.Position; position >= 0; position = bestIndex.NextIndexes[position])
            {
                result.Add(rows[position]);
            }

            candidates = result;
            return true;
        }

        /// <summary>
        /// Checks one level only: the direct child groups and the group's own filters must all
        /// carry And, including the first filter.
        /// </summary>
        private static bool IsAndOnly(Draritix.Data.FilterGroup filterGroup)
        {
            if (!(filterGroup.FilterGroups is null))
            {
                foreach (Draritix.Data.FilterGroup child in filterGroup.FilterGroups)
                {
                    if (child.LogicalOperator != Draritix.Data.LogicalOperator.And)
                    {
                        return false;
                    }
                }
            }

            if (!(filterGroup.SimpleFilters is null))
            {
                foreach (Draritix.Data.SimpleFilter filter in filterGroup.SimpleFilters)
                {
                    if (filter.LogicalOperator != Draritix.Data.LogicalOperator.And)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private ColumnValueIndex GetColumnIndex(int position)
        {
            // GetOrAdd may call CreateLazyColumnIndex on several racing threads, but only one
            // stored Lazy is returned, and reading Value runs its Build exactly once.
            return columnIndexes.GetOrAdd(position, CreateLazyColumnIndex).Value;
        }

        private System.Lazy<ColumnValueIndex> CreateLazyColumnIndex(int position)
        {
            return new System.Lazy<ColumnValueIndex>(
                () => ColumnValueIndex.Build(rows, position),
                System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        }

        /// <summary>
        /// Equality index over one column's values as read at build time, holding one dictionary
        /// per supported value kind; only the dictionary matching kind is filled.
        /// </summary>
        internal sealed class ColumnValueIndex
        {
            private readonly ValueKind kind;

            /// <summary>
            /// Text keys are stored with trailing whitespace removed and compared with the SQL text
            /// comparer, so "abc  " and "abc" share an entry.
            /// </summary>
            private readonly System.Collections.Generic.Dictionary<string, IndexEntry> textEntries =
                new System.Collections.Generic.Dictionary<string, IndexEntry>(Draritix.Data.SqlTextComparison.Comparer);

            private readonly System.Collections.Generic.Dictionary<decimal, IndexEntry> decimalEntries =
                new System.Collections.Generic.Dictionary<decimal, IndexEntry>();

            private readonly System.Collections.Generic.Dictionary<long, IndexEntry> integerEntries =
                new System.Collections.Generic.Dictionary<long, IndexEntry>();

            private ColumnValueIndex(ValueKind kind, int rowCount)
            {
                this.kind = kind;
                NextIndexes = new int[rowCount];
            }

            // Per row, the index of the next row with the same value, or -1.
            internal int[] NextIndexes { get; }

            // Returns null when the column holds no values or values of mixed or unsupported types.
            internal static ColumnValueIndex Build(System.Collections.Generic.List<Draritix.Data.ISparseArray> rows, int position)
            {
                // First pass fixes one value kind for the whole column; rows too short to reach
                // the position, and null values, do not count.
                ValueKind? columnKind = null;
                int rowCount = rows.Count;

                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    Draritix.Data.ISparseArray row = rows[rowIndex];
                    if (position >= row.Length)
                    {
                        continue;
                    }

                    object value = row[position];
                    if (value == null)
                    {
                        continue;
                    }

                    // int and long both map to Integer, so a column mixing them is still
                    // indexable; any other type makes the column unindexable.
                    ValueKind? valueKind = value switch
                    {
                        string _ => ValueKind.Text,
                        decimal _ => ValueKind.Decimal,
                        int _ => ValueKind.Integer,
                        long _ => ValueKind.Integer,
                        _ => (ValueKind?)null,
                    };

                    if (!valueKind.HasValue || (columnKind.HasValue && columnKind.Value != valueKind.Value))
                    {
                        return null;
                    }

                    columnKind = valueKind;
                }

                // Every value was null or missing, so there is nothing to index.
                if (!columnKind.HasValue)
                {
                    return null;
                }

                var index = new ColumnValueIndex(columnKind.Value, rowCount);

                // Rows are walked backwards so each Add prepends the row to its value's chain; as
                // a result, chains and Position run in ascending row order.
                for (int rowIndex = rowCount - 1; rowIndex >= 0; rowIndex--)
                {
                    // Rows without a value keep -1, so they never link to another row.
                    index.NextIndexes[rowIndex] = -1;

                    Draritix.Data.ISparseArray row = rows[rowIndex];
                    if (position >= row.Length)
                    {
                        continue;
                    }

                    object value = row[position];
                    if (value == null)
                    {
                        continue;
                    }

                    switch (index.kind)
                    {
                        case ValueKind.Text:
                            Add(index.textEntries, ((string)value).TrimEnd(), rowIndex, index.NextIndexes);
                            break;
                        case ValueKind.Decimal:
                            Add(index.decimalEntries, (decimal)value, rowIndex, index.NextIndexes);
                            break;
                        default:
                            // Integers are widened to long so int and long keys with the same
                            // number share one entry.
                            Add(index.integerEntries, value is int intValue ? intValue : (long)value, rowIndex, index.NextIndexes);
                            break;
                    }
                }

                return index;
            }

            /// <summary>
            /// Links rowIndex in front of any existing chain for key and raises the count. Example:
            /// an entry at row 9 with count 1, after adding row 7, becomes row 7 with count 2, and
            /// NextIndexes[7] is 9.
            /// </summary>
            private static void Add<TKey>(System.Collections.Generic.Dictionary<TKey, IndexEntry> entries, TKey key, int rowIndex, int[] nextIndexes)
            {
                if (entries.TryGetValue(key, out IndexEntry existing))
                {
                    nextIndexes[rowIndex] = existing.Position;
                    entries[key] = new IndexEntry(rowIndex, existing.Count + 1);
                    return;
                }

                entries[key] = new IndexEntry(rowIndex, 1);
            }

            // Returns false when the value type does not match the indexed column type.
            internal bool TryFind(object value, out IndexEntry entry)
            {
                // A found entry overwrites this value; a missing value or a type mismatch leaves
                // an entry with Position -1 and Count 0.
                entry = new IndexEntry(-1, 0);

                switch (kind)
                {
                    case ValueKind.Text:
                        // Text is trimmed the same way as in Build so that lookups match the
                        // stored keys.
                        if (!(value is string text))
                        {
                            return false;
                        }

                        if (!textEntries.TryGetValue(text.TrimEnd(), out entry))
                        {
                            entry = new IndexEntry(-1, 0);
                        }

                        return true;

                    case ValueKind.Decimal:
                        if (!(value is decimal decimalValue))
                        {
                            return false;
                        }

                        if (!decimalEntries.TryGetValue(decimalValue, out entry))
                        {
                            entry = new IndexEntry(-1, 0);
                        }

                        return true;

                    // Integer columns accept int or long filter values; any other type, such as
                    // decimal, reports a mismatch rather than no match.
                    default:
                        long integerValue;
                        if (value is int intValue)
                        {
                            integerValue = intValue;
                        }
                        else if (value is long longValue)
                        {
                            integerValue = longValue;
                        }
                        else
                        {
                            return false;
                        }

                        if (!integerEntries.TryGetValue(integerValue, out entry))
                        {
                            entry = new IndexEntry(-1, 0);
                        }

                        return true;
                }
            }

            /// <summary>
            /// Head of one value's chain: the first row holding the value plus the number of rows
            /// linked behind it.
            /// </summary>
            internal readonly struct IndexEntry
            {
                internal IndexEntry(int position, int count)
                {
                    Position = position;
                    Count = count;
                }

                // First row with the value, or -1 when there is none.
                internal int Position { get; }

                /// <summary>
                /// Number of rows holding the value; used to pick the most selective filter and to
                /// size the candidate list.
                /// </summary>
                internal int Count { get; }
            }

            private enum ValueKind
            {
                Text = 0,
                Decimal = 1,
                Integer = 2,
            }
        }
    }
}
