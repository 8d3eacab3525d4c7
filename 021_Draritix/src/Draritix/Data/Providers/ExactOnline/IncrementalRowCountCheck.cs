using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Outcome of comparing a merged row count against the supplier's authoritative counts.
/// </summary>
internal enum IncrementalRowCountVerdict
{
  /// <summary>
  /// Equal to the authoritative count at download start or at download end (both frozen; no race).
  /// </summary>
  Precise,

  /// <summary>
  /// Inside the configured band around an authoritative count that the download crossed - serving is permitted.
  /// </summary>
  WithinBand,

  /// <summary>
  /// Below the band around every authoritative count the download crossed.
  /// </summary>
  BelowMinimum,

  /// <summary>
  /// Above the band around every authoritative count the download crossed.
  /// </summary>
  AboveMaximum,
}

internal static class IncrementalRowCountCheck
{
  /// <summary>
  /// Judges a merged row count against the supplier's authoritative counts sampled at the start and at the end of the download.
  /// </summary>
  /// <remarks>
  /// A download crosses a row many times while paging, so a count captured at the end of it is relative to moving rows.
  /// Bounding the merged count against the two basically equals the moment it is read leaves room for that race.
  /// </remarks>
  public static IncrementalRowCountVerdict Judge(
    long rowCount,
    long exactOnlineRowCountAtStart,
    long exactOnlineRowCountAtEnd,
    long maximumRowsBelow,
    long maximumRowsAbove)
  {
    // An exact match with either frozen count wins before any band check, even when both bands are
    // zero.
    if (rowCount == exactOnlineRowCountAtStart || rowCount == exactOnlineRowCountAtEnd)
    {
      return IncrementalRowCountVerdict.Precise;
    }

    // The count is judged below only when it is under both lower bounds, and each bound is floored
    // at zero. With start 100, end 110 and below 5, the bounds are 95 and 105. So 100 is within
    // the band and 90 is below.
    if (rowCount < Math.Max(0, exactOnlineRowCountAtStart - maximumRowsBelow)
        && rowCount < Math.Max(0, exactOnlineRowCountAtEnd - maximumRowsBelow))
    {
      return IncrementalRowCountVerdict.BelowMinimum;
    }

    // The count is judged above only when it is over both upper bounds. With above 5 and counts
    // 100 and 110, the bounds are 105 and 115, so 110 is within the band.
    if (rowCount > exactOnlineRowCountAtStart + maximumRowsAbove
        && rowCount > exactOnlineRowCountAtEnd + maximumRowsAbove)
    {
      return IncrementalRowCountVerdict.AboveMaximum;
    }

    return IncrementalRowCountVerdict.WithinBand;
  }

  /// <summary>
  /// Describes the verdict in words fitting the noun inserted between the verb and the numbers in a diagnostic message.
  /// </summary>
  public static string Describe(IncrementalRowCountVerdict verdict)
  {
    switch (verdict)
    {
      case IncrementalRowCountVerdict.Precise:
        return "equal to";
      case IncrementalRowCountVerdict.WithinBand:
        return "within the band around";
      case IncrementalRowCountVerdict.BelowMinimum:
        return "below the band around";
      // The default case also catches values outside the defined enum members.
      default:
        return "above the band around";
    }
  }

  /// <summary>
  /// Estimates the row count of a merge from its cardinalities alone.
  /// </summary>
  /// <remarks>
  /// The exact merge bookkeeping is <see cref="CountRowsAfterMerge"/>.
  /// </remarks>
  public static long Estimate(
    long oldRowCount,
    long deletedRowCount,
    long modifiedAndNewRowCount)
  {
    // With 100 old, 5 deleted and 20 modified or new rows, the estimate is 115. Modified rows that
    // replace old ones count twice, and deleted identifiers missing from the old rows are still
    // subtracted.
    return oldRowCount - deletedRowCount + modifiedAndNewRowCount;
  }

  /// <summary>
  /// Counts the rows remaining after an incremental merge, by set bookkeeping over the row identifiers.
  /// </summary>
  /// <remarks>
  /// Modified and new rows that are deleted are skipped; old rows replaced by a modified row are not counted twice.
  /// </remarks>
  public static long CountRowsAfterMerge(
    IEnumerable<Guid> oldRowIds,
    HashSet<Guid> deletedRowIds,
    IEnumerable<Guid> modifiedAndNewRowIds,
    out long deletedRowsAbsentCount,
    out long modifiedRowsReplacingCount)
  {
    HashSet<Guid> distinctModifiedAndNewRowIds = new();
    long modifiedAndNewRowsCount = 0;

    foreach (Guid rowId in modifiedAndNewRowIds)
    {
      // A deletion overrides a modification or insertion of the same row in the same download.
      if (!deletedRowIds.Contains(rowId))
      {
        distinctModifiedAndNewRowIds.Add(rowId);
        // Every occurrence is counted, so an identifier listed twice adds two rows while the set
        // holds it once.
        modifiedAndNewRowsCount++;
      }
    }

    long oldRowsRemainingCount = 0;
    long oldRowsDeletedCount = 0;
    modifiedRowsReplacingCount = 0;

    // This loop must run after the set above is complete, because it looks up each old row there.
    foreach (Guid rowId in oldRowIds)
    {
      if (deletedRowIds.Contains(rowId))
      {
        oldRowsDeletedCount++;

        continue;
      }

      // An old row superseded by a modified row is already counted in modifiedAndNewRowsCount, so
      // it is skipped here.
      if (distinctModifiedAndNewRowIds.Contains(rowId))
      {
        modifiedRowsReplacingCount++;

        continue;
      }

      oldRowsRemainingCount++;
    }

    // This counts deleted identifiers not found among the old rows. With 3 deleted identifiers and
    // 2 matched, it is 1. The floor at zero matters when old identifiers repeat a deleted one.
    deletedRowsAbsentCount = Math.Max(0, deletedRowIds.Count - oldRowsDeletedCount);

    // With 10 old rows, 2 deleted, 3 replaced and 5 modified or new, the result is 5 + 5 = 10.
    return oldRowsRemainingCount + modifiedAndNewRowsCount;
  }
}
