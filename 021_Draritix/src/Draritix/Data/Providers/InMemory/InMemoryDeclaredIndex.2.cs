using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.InMemory;

/// <summary>Immutable description of a named index over one or more columns.</summary>
public sealed class InMemoryDeclaredIndex
{
    private readonly string _name;
    private readonly bool _isUnique;
    private readonly IReadOnlyList<string> _columnNames;
    private readonly IReadOnlyList<int> _columnPositions;
    /// <summary>
    /// Holds column names rather than positions.
    /// </summary>
    private readonly IReadOnlyCollection<string> _descendingColumns;

    /// <summary>
    /// Keeps the caller's collections as given, without copying or checking them, so callers must
    /// pass names and positions of equal length, in the same order, and must not change them
    /// afterwards.
    /// </summary>
    internal InMemoryDeclaredIndex(
        string name,
        bool isUnique,
        IReadOnlyList<string> columnNames,
        IReadOnlyList<int> columnPositions,
        IReadOnlyCollection<string> descendingColumns)
    {
        _name = name;
        _isUnique = isUnique;
        _columnNames = columnNames;
        _columnPositions = columnPositions;
        _descendingColumns = descendingColumns;
    }

    /// <summary>Object name.</summary>
    public string Name => _name;

    /// <summary>True if the index is unique.</summary>
    public bool IsUnique => _isUnique;

    /// <summary>Ordered column names.</summary>
    public IReadOnlyList<string> ColumnNames => _columnNames;

    /// <summary>Ordered column positions, aligned with ColumnNames.</summary>
    public IReadOnlyList<int> ColumnPositions => _columnPositions;

    /// <summary>Column names whose sort direction is DESC.</summary>
    public IReadOnlyCollection<string> DescendingColumns => _descendingColumns;
}
