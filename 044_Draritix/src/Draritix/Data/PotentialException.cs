using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// A value of a child without a parent so far, kept until the parent is read completely: the values and
/// row identifier of the first row with it, and each distinct combination of its carried attributes.
/// </summary>
internal sealed class PotentialException
{
    public PotentialException(object[] rawValues, string rowId)
    {
        RawValues = rawValues;
        RowId = rowId;
    }

    /// <summary>
    /// The values of the child columns of the first row.
    /// </summary>
    public object[] RawValues { get; }

    /// <summary>
    /// Identifier of the first row; null when the table has no single-column primary key.
    /// </summary>
    public string RowId { get; }

    /// <summary>
    /// The hashes of the carried attributes, by the hash of the combination.
    /// </summary>
    public Dictionary<ulong, ulong[]> ChildValueHashes { get; } = new Dictionary<ulong, ulong[]>();
}
