using System;
using System.Collections.Generic;


namespace Draritix.Data.Providers.ExactOnline;


/// <summary>
/// Decides whether a row count after an incremental load is plausible compared to the
/// Exact Online row counts at the start and the end of the load.
/// </summary>
internal static class IncrementalRowCountCheck
{
  /// <summary>
  /// Judges whether a Row Count is plausibly between two Exact Online row counts, allowing
  /// a maximum number of rows below and above them.
  /// </summary>
  public static IncrementalRowCountVerdict Judge(
    long rowCount, long exactOnlineRowCountAtStart, long exactOnlineRowCountAtEnd, long maximumRowsBelow, long maximumRowsAbove
  )
  {
    // An exact match is checked first, so it wins over any band result.
    if (rowCount == exactOnlineRowCountAtStart || rowCount == exactOnlineRowCountAtEnd)
    {
      return IncrementalRowCountVerdict.Precise;
    }

    // A count is below the band only when it is below both lower bounds. Each bound is clamped at
    // zero. With start 100, end 120 and 10 below, 89 is below, but 95 still passes against 90.
    if (
      rowCount < Math.Max(0, exactOnlineRowCountAtStart - maximumRowsBelow) &&
      rowCount < Math.Max(0, exactOnlineRowCountAtEnd - maximumRowsBelow)
    )
    {
      return IncrementalRowCountVerdict.BelowMinimum;
    }

    // As with the lower bound, a count is above only when it exceeds both upper bounds.
    if (
      rowCount > exactOnlineRowCountAtStart + maximumRowsAbove &&
      rowCount > exactOnlineRowCountAtEnd + maximumRowsAbove
    )
    {
      return IncrementalRowCountVerdict.AboveMaximum;
    }

    return IncrementalRowCountVerdict.WithinBand;
  }

  /// <summary>Describes a verdict in the order it is read: count, verdict, band.</summary>
  public static string Describe(IncrementalRowCountVerdict verdict)
  {
    // The default arm also covers AboveMaximum.
    return verdict switch
    {
      IncrementalRowCountVerdict.Precise => "equal to",
      IncrementalRowCountVerdict.WithinBand => "within the band around",
      IncrementalRowCountVerdict.BelowMinimum => "below the band around",
      _ => "above the band around",
    };
  }

  /// <summary>
  /// Estimates the count of Rows after an incremental load from the old count, the count of
  /// deleted Rows and the count of modified and new Rows.
  /// </summary>
  public static long Estimate(long oldRowCount, long deletedRowCount, long modifiedAndNewRowCount)
  {
    // The sum of the Rows lost and the Rows gained against the Rows there were.
    //
    return oldRowCount - deletedRowCount + modifiedAndNewRowCount;
  }

  /// <summary>
  /// Counts the Rows after merging the old Rows with the deleted Rows and the modified and
  /// new Rows, identified by their row ids.
  /// </summary>
  public static long CountRowsAfterMerge(
    IEnumerable<Guid> oldRowIds, HashSet<Guid> deletedRowIds, IEnumerable<Guid> modifiedAndNewRowIds,
    out long deletedRowsAbsentCount, out long modifiedRowsReplacingCount
  )
  {
    // The rows which will be inserted into the full Rows of the current year.
    //
    var realModifiedAndNewRowIds = new HashSet<Guid>();

    long realModifiedAndNewRowCount = 0;

    foreach (var modifiedAndNewRowId in modifiedAndNewRowIds)
    {
      if (!deletedRowIds.Contains(modifiedAndNewRowId))
      {
        realModifiedAndNewRowIds.Add(modifiedAndNewRowId);
        realModifiedAndNewRowCount++;
      }
    }

    // The rows which will remain in the full Rows of the current year.
    //
    long oldRowsStayingCount = 0;
    long oldAndDeletedRowsCount = 0;

    modifiedRowsReplacingCount = 0;

    foreach (var oldRowId in oldRowIds)
    {
      // Deletion is checked first, so an old row that is both deleted and modified counts as
      // deleted.
      if (deletedRowIds.Contains(oldRowId))
      {
        oldAndDeletedRowsCount++;
      }
      else if (realModifiedAndNewRowIds.Contains(oldRowId))
      {
        modifiedRowsReplacingCount++;
      }
      else
      {
        oldRowsStayingCount++;
      }
    }

    // This counts deleted ids not found among the old rows: 5 deleted and 3 found give 2.
    deletedRowsAbsentCount = Math.Max(0, deletedRowIds.Count - oldAndDeletedRowsCount);

    // Replaced old rows are left out because their new versions are already counted.
    return oldRowsStayingCount + realModifiedAndNewRowCount;
  }
}
