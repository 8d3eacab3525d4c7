using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Sorting of a query on one column.
/// </summary>
public class SortExpression
{
    /// <summary>
    /// Create a sorting on a column.
    /// </summary>
    public SortExpression(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn field, SortDirection sortDirection)
    {
        Field = field;
        SortDirection = sortDirection;
    }

    /// <summary>Column sorted on.</summary>
    public DatabaseColumn Field { get; }

    /// <summary>Direction of the sorting.</summary>
    public SortDirection SortDirection { get; }

    /// <summary>
    /// A copy of the sorting.
    /// </summary>
    public SortExpression Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new SortExpression(owner, executionOptions, Field, SortDirection);
    }
}
