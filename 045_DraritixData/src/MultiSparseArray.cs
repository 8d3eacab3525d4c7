using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A row that places two rows after each other without copying their values: positions below the length of the
/// left row read from the left row, the others from the right row. The two rows are borrowed while the view
/// exists, so a pool does not reuse them (see <see cref="SparseArrayPool.Return"/>). The first write copies the
/// values into a row of its own, so the borrowed rows never change through the view.
/// </summary>
public sealed class MultiSparseArray : ISparseArray
{
    /// <summary>Left row.</summary>
    private ISparseArray left;

    /// <summary>Right row.</summary>
    private ISparseArray right;

    /// <summary>Own copy after the first write; null while the view only reads.</summary>
    private SparseArray own;

    /// <summary>Whether the backing rows go back to the pool with the view; otherwise their owner returns them.</summary>
    private readonly bool returnsBackingRows = true;

    /// <summary>Whether this is a reused view on pairs of rows, which borrows nothing (see <see cref="CreatePairView"/>).</summary>
    private readonly bool isPairView;

    /// <summary>
    /// Create a view on two rows.
    /// </summary>
    private MultiSparseArray(ISparseArray left, ISparseArray right)
    {
        this.left = left;
        this.right = right;
        left.Borrow();
        right.Borrow();
    }

    /// <summary>
    /// Create a view on two rows, which goes back to the pool with them or not.
    /// </summary>
    private MultiSparseArray(ISparseArray left, ISparseArray right, bool returnsBackingRows)
        : this(left, right)
    {
        this.returnsBackingRows = returnsBackingRows;
    }

    /// <summary>
    /// Create a reused view on pairs of rows.
    /// </summary>
    private MultiSparseArray()
    {
        isPairView = true;
    }

    /// <summary>
    /// A row holding the values of <paramref name="leftRow"/> followed by those of <paramref name="rightRow"/>, which
    /// the caller hands over: when <paramref name="returnsBackingRows"/> is set, returning the row to a pool also
    /// returns the two rows, else their owner keeps returning them.
    /// </summary>
    public static ISparseArray ConcatOwnedRows(GlobalState owner, ExecutionOptions executionOptions, bool returnsBackingRows, ISparseArray leftRow, ISparseArray rightRow)
    {
        if (leftRow == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsa001", "Left row missing.");
        }

        if (rightRow == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsa002", "Right row missing.");
        }

        return new MultiSparseArray(leftRow, rightRow, returnsBackingRows);
    }

    /// <summary>
    /// A view that is reused for pair after pair of rows (see <see cref="SetPairParts"/>), such as to evaluate a join
    /// predicate without combining the rows. The view borrows no row, so it must be read before either row changes or
    /// goes back to a pool.
    /// </summary>
    public static MultiSparseArray CreatePairView(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new MultiSparseArray();
    }

    /// <summary>
    /// Points a view made by <see cref="CreatePairView"/> at the next pair of rows.
    /// </summary>
    public void SetPairParts(GlobalState owner, ExecutionOptions executionOptions, ISparseArray firstRow, ISparseArray secondRow)
    {
        if (!isPairView)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsa003", "Only a pair view can be pointed at other rows.");
        }

        left = firstRow ?? throw new DraritixSystemException(owner, executionOptions, "itgenmsa001", "Left row missing.");
        right = secondRow ?? throw new DraritixSystemException(owner, executionOptions, "itgenmsa002", "Right row missing.");
        own = null;
    }

    /// <summary>
    /// A row holding the values of <paramref name="leftRow"/> followed by those of <paramref name="rightRow"/>.
    /// </summary>
    public static ISparseArray ConcatRows(GlobalState owner, ExecutionOptions executionOptions, ISparseArray leftRow, ISparseArray rightRow)
    {
        if (leftRow == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsa001", "Left row missing.");
        }

        if (rightRow == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenmsa002", "Right row missing.");
        }

        return new MultiSparseArray(leftRow, rightRow);
    }

    /// <summary>
    /// Ends the borrowing of the backing rows and hands each row that no other view reads back to the pool.
    /// </summary>
    /// <returns>Whether the backing rows were released; false when they had already been released.</returns>
    public bool ReturnBackingItems(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool pool)
    {
        ISparseArray leftRow = Interlocked.Exchange(ref left, null);
        ISparseArray rightRow = Interlocked.Exchange(ref right, null);

        if (leftRow == null || rightRow == null)
        {
            return false;
        }

        if (isPairView)
        {
            // A pair view borrows nothing; the rows stay with their owners.
            return true;
        }

        // Rows are read through the copy from here on, if the view is still used.
        own ??= Materialize(owner, executionOptions, leftRow, rightRow);

        if (leftRow.Release() && returnsBackingRows)
        {
            pool?.Return(owner, executionOptions, leftRow);
        }

        if (rightRow.Release() && returnsBackingRows)
        {
            pool?.Return(owner, executionOptions, rightRow);
        }

        return true;
    }

    /// <summary>
    /// Copies the values of both rows into one new row.
    /// </summary>
    private static SparseArray Materialize(GlobalState owner, ExecutionOptions executionOptions, ISparseArray leftRow, ISparseArray rightRow)
    {
        int leftLength = leftRow.Length;
        var result = SparseArray.CreateWithPooling(owner, executionOptions, leftRow.UsedIndexesCount + rightRow.UsedIndexesCount, leftLength + rightRow.Length, (SparseArrayPool)null);

        foreach (int position in leftRow.GetUsedPositions())
        {
            result.SetValue(owner, executionOptions, position, leftRow[position]);
        }

        foreach (int position in rightRow.GetUsedPositions())
        {
            result.SetValue(owner, executionOptions, leftLength + position, rightRow[position]);
        }

        result.SetLength(leftLength + rightRow.Length);

        return result;
    }

    /// <summary>
    /// The own copy, made on first use.
    /// </summary>
    private SparseArray Own(GlobalState owner, ExecutionOptions executionOptions)
    {
        return own ??= Materialize(owner, executionOptions, left, right);
    }

    /// <inheritdoc/>
    public override int Capacity => Length;

    /// <inheritdoc/>
    public override int Length => own?.Length ?? left.Length + right.Length;

    /// <inheritdoc/>
    public override int UsedIndexesCount => own?.UsedIndexesCount ?? left.UsedIndexesCount + right.UsedIndexesCount;

    /// <inheritdoc/>
    public override bool IsCompressed => own?.IsCompressed ?? (left.IsCompressed && right.IsCompressed);

    /// <inheritdoc/>
    public override bool IsReadOnly => own == null;

    /// <inheritdoc/>
    public override object this[int position]
    {
        get
        {
            if (own != null)
            {
                return own[position];
            }

            int leftLength = left.Length;

            return position < leftLength ? left[position] : right[position - leftLength];
        }

        set => Own(GlobalStateAutoGenerated, ExecutionOptionsAutoGenerated)[position] = value;
    }

    /// <inheritdoc/>
    public override void MarkCompressed(GlobalState owner, ExecutionOptions executionOptions)
    {
        Own(owner, executionOptions).MarkCompressed(owner, executionOptions);
    }

    /// <inheritdoc/>
    public override void Compress(GlobalState owner, ExecutionOptions executionOptions)
    {
        Own(owner, executionOptions).Compress(owner, executionOptions);
    }

    /// <inheritdoc/>
    public override IEnumerable<int> GetUsedPositions()
    {
        if (own != null)
        {
            return own.GetUsedPositions();
        }

        int leftLength = left.Length;

        return left.GetUsedPositions().Concat(right.GetUsedPositions().Select(position => position + leftLength));
    }

    /// <inheritdoc/>
    public override Dictionary<int, object> ToDictionary(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetUsedPositions().ToDictionary(position => position, position => this[position]);
    }

    /// <inheritdoc/>
    public override Dictionary<int, object> ToDictionary(GlobalState owner, ExecutionOptions executionOptions, out int maxIndexValueSet)
    {
        maxIndexValueSet = Length - 1;

        return ToDictionary(owner, executionOptions);
    }

    /// <inheritdoc/>
    public override long GetEstimateSizeBytes(GlobalState owner, ExecutionOptions executionOptions)
    {
        return own?.GetEstimateSizeBytes(owner, executionOptions) ?? 32 + left.GetEstimateSizeBytes(owner, executionOptions) + right.GetEstimateSizeBytes(owner, executionOptions);
    }

    /// <inheritdoc/>
    public override ISparseArray Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return own != null ? own.Clone(owner, executionOptions) : Materialize(owner, executionOptions, left, right);
    }

    /// <inheritdoc/>
    public override string GetLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (own != null)
        {
            return own.GetLabel(owner, executionOptions);
        }

        var sb = new StringBuilder(128);
        sb.Append("Multi sparse array of ");
        sb.Append(left.GetLabel(owner, executionOptions));
        sb.Append(" and ");
        sb.Append(right.GetLabel(owner, executionOptions));

        return sb.ToString();
    }

    /// <inheritdoc/>
    public override string MapToString(GlobalState owner, ExecutionOptions executionOptions, IColumnDefinitionCollection columns, bool includeOrigin, bool includeDataType, int maxLengthPerColumnValue = 30, string essentialFieldName = null)
    {
        return Own(owner, executionOptions).MapToString(owner, executionOptions, columns, includeOrigin, includeDataType, maxLengthPerColumnValue, essentialFieldName);
    }

    /// <inheritdoc/>
    public override ISparseArray RemoveLastColumn(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        return RemoveLastColumns(owner, executionOptions, sparseArrayPool, 1);
    }

    /// <inheritdoc/>
    public override ISparseArray RemoveLastColumns(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, int count)
    {
        return Own(owner, executionOptions).RemoveLastColumns(owner, executionOptions, sparseArrayPool, count);
    }

    /// <inheritdoc/>
    public override void Clear()
    {
        Own(GlobalStateAutoGenerated, ExecutionOptionsAutoGenerated).Clear();
    }

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, object item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, int item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, uint item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, char item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, bool item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, DateTime item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, long item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, ulong item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, short item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, ushort item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, decimal item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, Guid item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, double item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override void Add(GlobalState owner, ExecutionOptions executionOptions, float item) => Own(owner, executionOptions).Add(owner, executionOptions, item);

    /// <inheritdoc/>
    public override IEnumerator<object> GetEnumerator()
    {
        int length = Length;

        for (int i = 0; i < length; i++)
        {
            yield return this[i];
        }
    }
}
