/*
 * Describes one database table for reading. The constructor supplies its schema, name, alias,
 * owning endpoint kind, select path, key column and columns. Paging, filter, WHERE clause,
 * distinctness, ordering, grouping and joins are optional init-only settings given in an object
 * initializer, and the derived flags and FindColumn only read these stored values.
 */
using System.Linq;
using ArgumentAccess;

namespace App.Discretion;

internal sealed class TableDefinition(
    string schema,
    string tableName,
    string alias,
    EndpointKind2 owner,
    string selectPath,
    string keyColumn,
    params ColumnDefinition[] columns)
{
    private readonly SyncMode paging;
    private readonly string filter;
    private readonly string whereClause;
    private readonly bool isDistinct;
    private readonly string orderBy;
    private readonly string groupBy;
    private readonly (string Column, string Expression, bool Descending)[] joins;

    internal string Schema => schema;

    internal string Name => tableName;

    internal string Alias => alias;

    internal EndpointKind2 Owner => owner;

    internal string SelectPath => selectPath;

    internal string KeyColumn => keyColumn;

    internal ColumnDefinition[] Columns => columns;

    internal SyncMode Paging { get => paging; init => paging = value; }

    internal string Filter { get => filter; init => filter = value; }

    internal string WhereClause { get => whereClause; init => whereClause = value; }

    internal bool IsDistinct { get => isDistinct; init => isDistinct = value; }

    internal string OrderBy { get => orderBy; init => orderBy = value; }

    internal string GroupBy { get => groupBy; init => groupBy = value; }

    internal (string Column, string Expression, bool Descending)[] Joins { get => joins; init => joins = value; }

    /// <summary>
    /// Paging counts as on for every SyncMode other than Value0, which is also the value when
    /// Paging is never set.
    /// </summary>
    internal bool IsPaged => Paging is not SyncMode.Value0;

    /// <summary>
    /// True when a WHERE clause is set or the table is distinct, even if WhereClause itself is
    /// null.
    /// </summary>
    internal bool HasWhere => WhereClause is not null || IsDistinct;

    internal bool HasOrderBy => OrderBy is not null;

    /// <summary>
    /// Returns the first column whose name matches case-insensitively, or null when none does.
    /// </summary>
    internal ColumnDefinition FindColumn(string columnName)
    {
        var wantedName = columnName;
        return Columns.FirstOrDefault(column => string.Equals(column.Name, wantedName, System.StringComparison.OrdinalIgnoreCase));
    }
}
