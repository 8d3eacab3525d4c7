using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// The state of the reading of one table in one partition.
/// </summary>
internal sealed class TableWork
{
    public TableWork(RelationTableInfo info)
    {
        Info = info;
    }

    /// <summary>
    /// The table read.
    /// </summary>
    public RelationTableInfo Info { get; }

    /// <summary>
    /// Estimated number of pages of the table when the reading started.
    /// </summary>
    public long NoOfPagesAtStart { get; set; }

    /// <summary>
    /// The columns read, in the order of the values of a row.
    /// </summary>
    public IReadOnlyList<string> Columns { get; set; } = Array.Empty<string>();

    /// <summary>
    /// Position of each column read in a row, by name.
    /// </summary>
    public Dictionary<string, int> ColumnIndex { get; set; } = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Number of pages read.
    /// </summary>
    public long Page { get; set; }

    /// <summary>
    /// Number of pages served from the cache.
    /// </summary>
    public long PagesInCache { get; set; }

    /// <summary>
    /// Number of rows read.
    /// </summary>
    public long RowsRead { get; set; }

    /// <summary>
    /// Number of calls made to the platform for the table.
    /// </summary>
    public long CallsMade { get; set; }

    /// <summary>
    /// Whether all rows are read.
    /// </summary>
    public bool Complete { get; set; }

    /// <summary>
    /// Moment all rows were read.
    /// </summary>
    public DateTime? CompletedUtc { get; set; }

    /// <summary>
    /// Whether the reading was given up.
    /// </summary>
    public bool Abandoned { get; set; }

    /// <summary>
    /// Whether the platform did not answer the table.
    /// </summary>
    public bool Unanswered { get; set; }

    /// <summary>
    /// What the platform answered instead, when it did not answer the table.
    /// </summary>
    public string UnansweredMessage { get; set; }

    /// <summary>
    /// Number of times each key was found, by the canonical key; null before the first key.
    /// </summary>
    public Dictionary<string, long> Keys { get; set; }

    /// <summary>
    /// Number of rows with a key.
    /// </summary>
    public long KeyRows { get; set; }

    /// <summary>
    /// Number of rows without a value in the key.
    /// </summary>
    public long NullKeyRows { get; set; }

    /// <summary>
    /// Number of keys found on more than one row of different pages.
    /// </summary>
    public long DuplicateKeys { get; set; }

    /// <summary>
    /// Number of keys found again on the same page.
    /// </summary>
    public long RepeatedKeys { get; set; }

    /// <summary>
    /// Number of distinct keys.
    /// </summary>
    public long DistinctKeys { get; set; }

    /// <summary>
    /// A key found more than once; null when none was.
    /// </summary>
    public string Example { get; set; }
}
