using System;

namespace Draritix.Data;

/// <summary>
/// Identification of a statement execution for the process level remembering of the column
/// mapping of its result: the provider, the data source, the database name and the statement
/// text.
/// </summary>
public readonly struct ColumnMappingCacheKey : IEquatable<ColumnMappingCacheKey>
{
    private readonly Type   _provider;
    private readonly string _dataSource;
    private readonly string _database;
    private readonly string _statementText;

    public ColumnMappingCacheKey(Type providerType, string dataSource, string database, string statementText)
    {
        _provider       = providerType;
        _dataSource     = dataSource;
        _database       = database;
        _statementText  = statementText;
    }

    public bool Equals(ColumnMappingCacheKey other)
    {
        // Strings compare ordinally, so statements that differ only in case or white space are
        // different keys.
        return    _provider      == other._provider
               && String.Equals(_dataSource,    other._dataSource,    StringComparison.Ordinal)
               && String.Equals(_database,      other._database,      StringComparison.Ordinal)
               && String.Equals(_statementText, other._statementText, StringComparison.Ordinal);
    }

    public override bool Equals(object? obj)
    {
        return obj is ColumnMappingCacheKey other && Equals(other);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Statement text and provider must not be null here, while data source and database
            // may be. unchecked lets the multiply-by-31 combination wrap on overflow.
            int hash = _statementText.GetHashCode();

            hash = (hash * 31) + _provider.GetHashCode();
            hash = (hash * 31) + (_dataSource?.GetHashCode() ?? 0);
            hash = (hash * 31) + (_database?.GetHashCode() ?? 0);

            return hash;
        }
    }
}
