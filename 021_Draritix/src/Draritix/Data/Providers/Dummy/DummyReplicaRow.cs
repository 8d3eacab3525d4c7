/*
 * Pairs one row's values with a column-name-to-position map. Its typed accessors look up the value
 * by name and give null for an unknown column or a null value.
 */
namespace Draritix.Data.Providers.Dummy;

using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>Row of a Dummy replica table with access to the values by column name.</summary>
public readonly struct DummyReplicaRow
{
    readonly ISparseArray _values;
    readonly Dictionary<string, int> _columnPositions;

    internal DummyReplicaRow(ISparseArray values, Dictionary<string, int> columnPositions)
    {
        _values = values;
        _columnPositions = columnPositions;
    }

    /// <summary>The value of the column: null when the column is unknown.</summary>
    public object? this[string column] => _columnPositions.TryGetValue(column, out int position) ? _values[position] : null;

    /// <summary>
    /// Reads by index without the name lookup.
    /// </summary>
    internal object? GetByPosition(int position) => _values[position];

    public string? Text(string column)
    {
        object? value = this[column];
        // Invariant culture, so 12.5m becomes "12.5" whatever the current culture.
        return value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
    }

    public decimal? Number(string column)
    {
        object? value = this[column];
        // Text such as "12.5" converts to 12.5m, while non-numeric text throws a FormatException.
        return value != null ? Convert.ToDecimal(value, CultureInfo.InvariantCulture) : null;
    }

    /// <summary>
    /// Only a stored DateTime is returned, and a date held as text gives null.
    /// </summary>
    public DateTime? Date(string column) => this[column] as DateTime?;

    public bool Flag(string column)
    {
        object? value = this[column];
        // A stored bool is returned as is. Otherwise only "Y" or "y" counts as true, and null or
        // an unknown column gives false.
        return value is bool flag ? flag : string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), "Y", StringComparison.OrdinalIgnoreCase);
    }
}
