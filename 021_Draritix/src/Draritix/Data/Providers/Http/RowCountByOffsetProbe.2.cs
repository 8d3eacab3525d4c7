using System;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Counts an OData collection response by asking for single rows at increasing offsets, instead
/// of walking every page. A collection response may end on a boundary page: a later page then has
/// no rows, so the total row count cannot be judged from an empty page alone.
/// </summary>
public static class RowCountByOffsetProbe
  {
  public const int DEFAULT_INITIAL_PAGES = 5;

  /// <summary>
  /// Counts the total rows of a collection. <paramref name="countRowsAt"/> returns the number of
  /// rows at a page start.
  /// </summary>
  /// <returns>The total row count, or <c>null</c> when it cannot be established within the hard
  /// cap. The second component holds the number of requests issued by the probe.</returns>
  public static (long? Count, int Requests) Count
    ( int pageSize,
      int initialPages,
      long maximumOffset,
      Func<long, int, int> countRowsAt
    )
    {
    if (pageSize <= 0) throw new ArgumentOutOfRangeException(nameof(pageSize), pageSize, "The page size must be positive.");
    if (countRowsAt == null) throw new ArgumentNullException(nameof(countRowsAt));

    int requests = 0;
    int countFromOffset(long offsetFrom, int maximumRowCount) { requests++; return countRowsAt(offsetFrom, maximumRowCount); }

    // Sequential prefix: the common case where the whole table fits ends here.
    long known = 0;
    // At least one page is read, even when initialPages is zero or negative.
    for (long page = 0; page < Math.Max(1, initialPages); page++)
      {
      int inPage = countFromOffset(page * pageSize, pageSize);

      // A count outside 0..pageSize cannot be trusted, so no total is given.
      if (inPage < 0 || inPage > pageSize)
        return (null, requests);

      known += inPage;

      // A short page ends the table: pages of 100, 100 and 37 rows give 237.
      if (inPage < pageSize)
        return (known, requests);
      }

    // Exponential search for an empty page, then binary search for the last non-empty one.
    long maximumPages = Math.Max(0, maximumOffset) / pageSize;
    long lastKnown    = Math.Max(1, initialPages) - 1;
    long firstEmpty   = Math.Max(1, initialPages);
    long candidate;

    while (true)
      {
      candidate = Math.Min(firstEmpty, maximumPages);

      // The offset cap leaves no page beyond the last non-empty one to probe, so no total can be
      // established.
      if (candidate <= lastKnown)
        return (null, requests);

      if (countFromOffset(candidate * pageSize, 1) <= 0)
        break;

      if (candidate == maximumPages)
        return (null, requests);

      lastKnown  = candidate;
      // Doubling: with five initial pages the probe checks pages 5, 10, 20 and so on.
      firstEmpty = candidate * 2;
      }

    firstEmpty = candidate;

    // Keeps lastKnown non-empty and firstEmpty empty until the two are adjacent.
    while (firstEmpty - lastKnown > 1)
      {
      long middle = lastKnown + (firstEmpty - lastKnown) / 2;

      if (countFromOffset(middle * pageSize, 1) > 0)
        lastKnown = middle;
      else
        firstEmpty = middle;
      }

    int inLastPage = countFromOffset(lastKnown * pageSize, pageSize);

    if (inLastPage <= 0 || inLastPage > pageSize)
      return (null, requests);

    // Reading the whole last page also covers a table ending on a boundary: page 12 holding 40
    // rows at size 100 gives 1240.
    return (lastKnown * pageSize + inLastPage, requests);
    }
  }
