/*
 * Describes one declared index as an immutable record: its name, whether it is unique, its column
 * names and positions, and which columns sort descending.
 */
using System.Collections.Generic;

namespace Draritix.Data.Providers.InMemory;

public sealed class InMemoryDeclaredIndex
{
    private readonly string _Name;
    private readonly bool _IsUnique;
    private readonly IReadOnlyList<string> _ColumnNames;
    private readonly IReadOnlyList<int> _ColumnPositions;
    private readonly IReadOnlyCollection<string> _DescendingColumns;

    /// <summary>
    /// The constructor is internal, so only code in the same assembly can create instances. It
    /// stores the given collections as passed, and the properties return those same references.
    /// </summary>
    internal InMemoryDeclaredIndex(string               name,
                                   bool                 isUnique,
                                   IReadOnlyList<string> columnNames,
                                   IReadOnlyList<int>    columnPositions,
                                   IReadOnlyCollection<string> descendingColumns)
    {
        _Name                  = name;
        _IsUnique             = isUnique;
        _ColumnNames          = columnNames;
        _ColumnPositions      = columnPositions;
        _DescendingColumns    = descendingColumns;
    }

    public string Name => _Name;

    public bool IsUnique => _IsUnique;

    public IReadOnlyList<string> ColumnNames => _ColumnNames;

    public IReadOnlyList<int> ColumnPositions => _ColumnPositions;

    public IReadOnlyCollection<string> DescendingColumns => _DescendingColumns;
}
