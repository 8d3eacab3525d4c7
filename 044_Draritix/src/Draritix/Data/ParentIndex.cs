using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// The referenced keys of a parent table in one partition, shared by the relations to the same parent columns.
/// </summary>
internal sealed class ParentIndex
{
    public ParentIndex(string parentTable, IReadOnlyList<string> parentColumns, bool unique)
    {
        ParentTable = parentTable;
        ParentColumns = parentColumns;
        Unique = unique;
    }

    /// <summary>
    /// Full name of the parent table.
    /// </summary>
    public string ParentTable { get; }

    /// <summary>
    /// The referenced columns of the parent.
    /// </summary>
    public IReadOnlyList<string> ParentColumns { get; }

    /// <summary>
    /// Whether the key is guaranteed unique.
    /// </summary>
    public bool Unique { get; }

    /// <summary>
    /// The parent columns of the attributes carried by the relations to this index.
    /// </summary>
    public List<string> CarriedAttributeColumns { get; } = new List<string>();

    /// <summary>
    /// Whether the key is compared case sensitive.
    /// </summary>
    public bool CaseSensitive { get; set; }

    /// <summary>
    /// Per canonical key, the page it was first found on and the hashes of its carried attributes.
    /// </summary>
    public Dictionary<string, (long, ulong[])> EntryByKey { get; } = new Dictionary<string, (long, ulong[])>(StringComparer.Ordinal);

    /// <summary>
    /// Whether a key was found on more than one row.
    /// </summary>
    public bool NotUnique { get; set; }

    /// <summary>
    /// A key found on more than one row; null when none was.
    /// </summary>
    public string NotUniqueExample { get; set; }
}
