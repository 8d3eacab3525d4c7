using System;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// 1-based dictionary of columns statistics.
/// </summary>
[Serializable]
public class ColumnsStatistics
    : SerializableDictionary<int, ColumnStatistics>
{
    /// <summary>
    /// Constructs a 1-based dictionary of columns statistics.
    /// </summary>
    public ColumnsStatistics()
        : base()
    {
    }

    /// <summary>
    /// Constructs a 1-based dictionary of columns statistics.
    /// </summary>
    /// <param name="capacity">Initial nr columns.</param>
    public ColumnsStatistics
    (
        int capacity
    )
    : base(capacity)
    {
    }

    /// <summary>
    /// Registers a single value of a specific column.
    /// </summary>
    /// <param name="owner">The owning context for this invocation.</param>
    /// <param name="executionOptions">The execution options to apply.</param>
    /// <param name="index">Column index to register to.</param>
    /// <param name="val">Value being registered.</param>
    public void RegisterColumnValue
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        int index,
        object val
    )
    {
        var columnStatistics =
            RegisterColumn(owner, executionOptions, index);

        // The value is counted even when null, through the column's own registration rules.
        columnStatistics.RegisterValue(owner, executionOptions, val);
    }

    /// <summary>
    /// Register a known column index.
    /// </summary>
    /// <param name="owner">The owning context for this invocation.</param>
    /// <param name="executionOptions">The execution options to apply.</param>
    /// <param name="index">Columns index to find.</param>
    public ColumnStatistics RegisterColumn
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        int index
    )
    {
        // A stored null entry is replaced as well, so callers always get back an instance whose
        // Index matches the key.
        if (!this.TryGetValue(index, out ColumnStatistics? result) || result is null)
        {
            result =
                new ColumnStatistics(index);
            // Creates the column on first use, so indexes need not be contiguous or known
            // beforehand.
            this[index] = result;
        }

        return result;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        // Null entries are tolerated while joining.
        string columnsStat =
            StringifyFormat.JoinNull(", ", this.Values);

        return $"{Count:N0} columns: {columnsStat}";
    }
}
