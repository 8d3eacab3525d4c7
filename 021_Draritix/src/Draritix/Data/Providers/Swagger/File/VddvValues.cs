using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// The exact distinct values of an indexed column with the number of rows of each, held as read from the index
/// and answering lookups without building the lists of FileIndexColumnStatistics (see its Materialize).
/// </summary>
public sealed class VddvValues
{
    private readonly Dictionary<string, long> _counts;

    public VddvValues(IDictionary<string, long> counts, bool exact, bool hasCounts)
    {
        _counts   = new Dictionary<string, long>(counts, StringComparer.Ordinal);
        Exact     = exact;
        HasCounts = hasCounts;
    }

    /// <summary>
    /// Whether these are all the distinct values of the column.
    /// </summary>
    public bool Exact { get; }

    /// <summary>
    /// Whether the number of rows of each value is known.
    /// </summary>
    public bool HasCounts { get; }

    public bool ContainsValue(string value, out long count) => _counts.TryGetValue(value, out count);

    public bool Any(Func<string, bool> predicate) => _counts.Keys.Any(predicate);

    public IEnumerable<KeyValuePair<string, long>> AllValuesWithCounts() => _counts;
}
