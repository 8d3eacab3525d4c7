/*
 * Keeps an in-memory reverse index from column values to the row indices that hold them. Null
 * values go in a separate set because dictionary keys cannot be null. SqlUtility.ValueComparer
 * decides equality, so values it treats as equal share one row set. Insert, Update, Delete and
 * Move change the sets and then stamp TransactionIdLastUpdated with the caller's transaction id.
 * Update and Delete must receive the row's current value, because removal searches only under that
 * value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.InMemory;

public class InMemoryTableIndex
{
    private readonly long _TransactionIdCreated;
    private          long _TransactionIdLastUpdated;
    private          Dictionary<object, HashSet<long>> _ValueRowIndices = new(SqlUtility.ValueComparer);
    private          HashSet<long> _NullIndices = [];

    public InMemoryTableIndex(long transactionIdCreated)
    {
        // Both ids start equal, so a new index reads as last updated in the transaction that
        // created it.
        TransactionIdLastUpdated = _TransactionIdCreated = transactionIdCreated;
    }

    public long TransactionIdCreated => _TransactionIdCreated;

    public long TransactionIdLastUpdated
    {
        get => _TransactionIdLastUpdated;
        private set => _TransactionIdLastUpdated = value;
    }

    public void Insert(long rowIndex, object? newValue, long newTransactionId)
    {
        if (newValue is not null)
        {
            // The null check on the found set covers entries that the indexer setter stored as
            // null.
            if (!_ValueRowIndices.TryGetValue(newValue, out var rowIndicesHashSet) || rowIndicesHashSet == null)
            {
                rowIndicesHashSet = [];
                _ValueRowIndices[newValue] = rowIndicesHashSet;
            }

            // Adding a row index that is already present leaves the set unchanged.
            rowIndicesHashSet.Add(rowIndex);
        }
        else
        {
            _NullIndices.Add(rowIndex);
        }

        TransactionIdLastUpdated = newTransactionId;
    }

    public void Update(long rowIndex, object? oldValue, object? newValue, long newTransactionId)
    {
        // Removal runs first, so when oldValue equals newValue the row is still present at the
        // end.
        RemoveRowIndex(rowIndex, oldValue);

        if (newValue is not null)
        {
            if (!_ValueRowIndices.TryGetValue(newValue, out var rowIndicesHashSet) || rowIndicesHashSet == null)
            {
                rowIndicesHashSet = [];
                _ValueRowIndices[newValue] = rowIndicesHashSet;
            }

            rowIndicesHashSet.Add(rowIndex);
        }
        else
        {
            _NullIndices.Add(rowIndex);
        }

        TransactionIdLastUpdated = newTransactionId;
    }

    public void Delete(long rowIndex, object? oldValue, long newTransactionId)
    {
        RemoveRowIndex(rowIndex, oldValue);

        TransactionIdLastUpdated = newTransactionId;
    }

    public void Move(long fromRowIndex, long toRowIndex, object? value, long newTransactionId)
    {
        if (value is not null)
        {
            // If the value has no entry, Move changes no set but still stamps the transaction id.
            if (_ValueRowIndices.TryGetValue(value, out var rowIndicesHashSet) && rowIndicesHashSet != null)
            {
                rowIndicesHashSet.Remove(fromRowIndex);
                rowIndicesHashSet.Add(toRowIndex);
            }
        }
        else
        {
            _NullIndices.Remove(fromRowIndex);
            _NullIndices.Add(toRowIndex);
        }

        TransactionIdLastUpdated = newTransactionId;
    }

    private void RemoveRowIndex(long rowIndex, object? oldValue)
    {
        if (oldValue is not null)
        {
            if (_ValueRowIndices.TryGetValue(oldValue, out var rowIndicesHashSet) && rowIndicesHashSet != null)
            {
                rowIndicesHashSet.Remove(rowIndex);

                // Emptied value sets are dropped so that Count reflects only values still in use.
                // The null set is kept even when it is empty.
                if (rowIndicesHashSet.Count == 0)
                {
                    _ValueRowIndices.Remove(oldValue);
                }
            }
        }
        else
        {
            _NullIndices.Remove(rowIndex);
        }
    }

    public bool TryGetValue(object? value, [NotNullWhen(true)] out HashSet<long>? indexedRows)
    {
        if (value is not null)
        {
            return _ValueRowIndices.TryGetValue(value, out  indexedRows);
        }

        // A null value always returns true with the null set, which may be empty. A non-null value
        // returns false if it was never inserted or its last row was removed.
        indexedRows = _NullIndices;
        return true;
    }

    public HashSet<long> this[object? index]
    {
        // Reading an unknown non-null key throws KeyNotFoundException. The setter replaces a whole
        // set without stamping a transaction id.
        get => index is not null? _ValueRowIndices[index] : _NullIndices;
        set
        {
            if (index is not null)
                _ValueRowIndices[index] = value;
            else
                _NullIndices = value;
        }
    }

    /// <summary>
    /// Counts distinct values, not rows. For example, rows holding 5, 5, 7 and null give 2 non-null
    /// keys plus 1 for null, so the result is 3.
    /// </summary>
    public long Count => _ValueRowIndices.Count + (_NullIndices.Count > 0 ? 1 : 0);
}
