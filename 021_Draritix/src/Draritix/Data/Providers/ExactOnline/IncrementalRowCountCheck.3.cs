using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Pure arithmetic for incremental mirror replication consistency (unit-testable without Exact Online).
/// </summary>
internal static class IncrementalRowCountCheck
{
    /// <summary>
    /// Predicts row count after applying modified+new rows and <paramref name="deletedRowIds"/> to
    /// <paramref name="oldRowIds"/> (replace old version of any modified id).
    /// </summary>
    /// <param name="oldRowIds">Primary keys currently in the base replica table.</param>
    /// <param name="deletedRowIds">Primary keys from the deleted feed (effective for replication).</param>
    /// <param name="modifiedAndNewRowIds">Primary keys from the modified+new refresh (may contain duplicates).</param>
    /// <param name="deletedRowsAbsentCount">Deleted ids not present in the base set (no-op deletes).</param>
    /// <param name="modifiedRowsReplacingCount">Number of base rows whose key appears in the modified feed (replaced in-place).</param>
    public static long CountRowsAfterMerge(
        IEnumerable<Guid> oldRowIds,
        HashSet<Guid> deletedRowIds,
        IEnumerable<Guid> modifiedAndNewRowIds,
        out long deletedRowsAbsentCount,
        out long modifiedRowsReplacingCount)
    {
        HashSet<Guid> fresh = new HashSet<Guid>();
        long freshFeedRowCount = 0;

        foreach (Guid id in modifiedAndNewRowIds)
        {
            // An id in both feeds is dropped here, so a delete always wins over a modification.
            if (deletedRowIds.Contains(id))
            {
                continue;
            }

            fresh.Add(id);
            // This counts every feed entry, duplicates included, while the set keeps each id once;
            // a feed of [a, a] adds 2 to the result.
            freshFeedRowCount++;
        }

        long survivingOldCount = 0;
        long deletedBaseHits = 0;

        modifiedRowsReplacingCount = 0;

        foreach (Guid id in oldRowIds)
        {
            // Deletes are checked first, so a deleted base id is never also counted as replaced.
            if (deletedRowIds.Contains(id))
            {
                deletedBaseHits++;
                continue;
            }

            if (fresh.Contains(id))
            {
                modifiedRowsReplacingCount++;
                continue;
            }

            survivingOldCount++;
        }

        // Max keeps the count at zero or above when duplicate base ids push the hits past the
        // delete-set size.
        deletedRowsAbsentCount = Math.Max(0, deletedRowIds.Count - deletedBaseHits);

        // Example: base {a,b,c}, deleted {c,d}, feed {b,e} gives survivors {a} plus 2 feed rows =
        // 3, with 1 replaced and 1 absent.
        return survivingOldCount + freshFeedRowCount;
    }
}
