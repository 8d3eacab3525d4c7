/*
 * Supplies two helpers and a paged row enumeration for the dummy provider. HelloWorldExecution
 * yields a single one-column row holding a greeting, extended by the optional "txt" argument.
 * RowSortState gathers distinct sort columns by name into its position and direction lists. Its
 * CompareRows orders indices into the shared rows list using the sortPositions and sortDescending
 * arrays. EnumerateRowsAsync fetches one partition through FetchPartition and streams the rows of
 * its result set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Discretion2;
using Draritix.Basics;

namespace Draritix.Data.Providers.Dummy;

public partial class DummyProvider
    : GenericConnectionDataProvider, IFileManagementProvider, IDummyReplicaDataProvider, IDocumentManagement
{
    private sealed class HelloWorldExecution
    {
        public Dictionary<string, object>? arguments;
        public GlobalState owner;
        public ExecutionOptions executionOptions;
        public SparseArrayPool sparseArrayPool;

        internal IEnumerable<SparseArray> EnumerateRows()
        {
            string text = "Hello World!";
            // The suffix is used only when the dictionary exists and holds a "txt" key; for
            // example, txt = 5 gives "Hello World! 5".
            if (arguments?.TryGetValue("txt", out object? txt) == true)
            {
                text = $"Hello World! {txt}";
            }
            // One pooled row of width 1 is built, so the enumeration yields exactly one row.
            yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, text);
        }
    }

    private sealed class RowSortState
    {
        public DatabaseColumnDefinitionCollection fields;
        public GlobalState owner;
        public ExecutionOptions executionOptions;
        public List<int> positions;
        public List<bool> descending;
        public List<ISparseArray> rows;
        public int[] sortPositions;
        public IComparer comparer;
        public bool[] sortDescending;

        internal void AddSortColumn(string columnName, bool isDescending)
        {
            // Null or empty names add no sort column.
            if (string.IsNullOrEmpty(columnName))
            {
                return;
            }

            int index = fields.GetPositionByColumnNameUnchecked(owner, executionOptions, columnName);
            // Unknown names (negative index) and already listed positions are skipped, so each
            // position appears at most once and its first direction wins.
            if (index < 0 || positions.Contains(fields[index].Position))
            {
                return;
            }

            positions.Add(fields[index].Position);
            descending.Add(isDescending);
        }

        internal int CompareRows(int left, int right)
        {
            ISparseArray leftRow = rows[left];
            ISparseArray rightRow = rows[right];

            for (int sortIndex = 0; sortIndex < sortPositions.Length; sortIndex++)
            {
                int position = sortPositions[sortIndex];
                // A position past the end of a shorter row reads as null.
                object? leftValue = position < leftRow.Length ? leftRow[position] : null;
                object? rightValue = position < rightRow.Length ? rightRow[position] : null;

                int result;
                // Nulls sort after non-null values when ascending: null against 3 gives 1, and
                // descending flips it to -1, putting nulls first.
                if (leftValue == null)
                {
                    result = rightValue != null ? 1 : 0;
                }
                else if (rightValue == null)
                {
                    result = -1;
                }
                else
                {
                    result = comparer.Compare(leftValue, rightValue);
                }

                if (result != 0)
                {
                    // The first column that differs decides the order; later columns only break
                    // ties.
                    return sortDescending[sortIndex] ? -result : result;
                }
            }

            // Rows with equal keys fall back to index order, which keeps the ordering total and
            // stable.
            return left.CompareTo(right);
        }
    }

    /// <summary>
    /// The actual asynchonrous query. Irrespectively of the indexed sql execution step, the actual query is stored
    /// here to allow for paging.
    /// </summary>
    private async IAsyncEnumerable<ISparseArray> EnumerateRowsAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, ObjectDefinition? requestedObjectDefinition, EntityFieldCollection? entityFields, QueryObject queryObject, ParameterList? parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
    {
        // Only the tuple's second item is used; a null result set yields no rows.
        ResultSet résultSet = FetchPartition(owner, executionOptions, sqlExecutionStep, partitionCode, requestedObjectDefinition, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount).Item2;

        if (résultSet != null)
        {
            foreach (ISparseArray sparseArray in résultSet.Data)
            {
                yield return sparseArray;
            }
        }

        // Normally, you want an async method here, allowing for testing it being cancelled etc.
        await Task.CompletedTask.ConfigureAwait(false);
    }
}
