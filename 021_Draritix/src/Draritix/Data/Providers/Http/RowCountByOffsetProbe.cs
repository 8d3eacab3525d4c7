namespace Draritix.Data.Providers.Http;

/// <summary>
/// Determines the total row count of a paged data set with a logarithmic number of bounded GET requests.
/// </summary>
/// <remarks>
/// A data set is paged by offset when its row access is described by an offset- and size-based paging device, for example
/// an OData data service. Such a data set does not supply its row count with the first row; the common way to determine it
/// is traversing the complete data set by following the 'next page link'. For a data set of n rows that costs ceiling(n /
/// pageSize) requests.
///
/// This probe first counts a fixed number of leading pages; a data set which has fewer rows than those pages is then
/// complete. Beyond that, the probe doubles the probed page until the probed page is empty, which brackets the last
/// non-empty row. Bisection then pins the exact count with page requests of at most the regular page size, for a total
/// of O(log n) requests.
///
/// The probed offsets are bounded: the probe gives up - returning no count - when the data set extends beyond the
/// maximum offset, or when a page returns an inconsistent row count.
/// </remarks>
public static class RowCountByOffsetProbe
{
  /// <summary>
  /// Leading pages counted blindly.
  /// </summary>
  /// <remarks>
  /// A data set which has fewer rows than that is complete already, for a cost of at most this number of requests.
  /// </remarks>
  public const int DEFAULT_INITIAL_PAGES = 5;

  /// <summary>
  /// Determines the total row count of the data set, or indicates that it is unknown.
  /// </summary>
  /// <param name="pageSize">The row count of a non-trailing page.</param>
  /// <param name="initialPages">Leading pages counted blindly.</param>
  /// <param name="maximumOffset">The upper bound for the probed offsets; exceeding it yields an unknown total row count.</param>
  /// <param name="countRowsAt">Function returning the row count of the page starting at the given offset.</param>
  /// <returns>The total row count, if determined; and the number of requests made.</returns>
  public static (long? totalRowCount, int requests) Count(int pageSize, int initialPages, long maximumOffset, Func<long, int, int> countRowsAt)
  {
    // pageSize divides maximumOffset and multiplies page indices below, so zero would divide by
    // zero and a negative size would invert the offsets.
    if (pageSize <= 0)
    {
      throw new ArgumentOutOfRangeException(nameof(pageSize), pageSize, "The page size must be positive.");
    }

    if (countRowsAt == null)
    {
      throw new ArgumentNullException(nameof(countRowsAt));
    }

    var requests = 0;

    // Every request goes through here, so the returned count includes inconsistent pages too; an
    // exception from countRowsAt propagates and no count is returned.
    int CountRowsAt(long offset, int limit)
    {
      requests += 1;

      return countRowsAt(offset, limit);
    }

    // Count the leading pages blindly. A data set which has fewer rows than counted so far is complete already.

    var pages = Math.Max(1, initialPages);
    long totalRowCount = 0;

    for (long page = 0; page < pages; page += 1)
    {
      var rows = CountRowsAt(page * pageSize, pageSize);

      if (rows < 0 || rows > pageSize)
      {
        // Inconsistent paging implementation.
        return (null, requests);
      }

      totalRowCount += rows;

      // A short page is the trailing one. With pageSize 100, rows 100, 100, 37 give 237 after 3
      // requests; an empty data set gives 0 after 1 request.
      if (rows < pageSize)
      {
        return (totalRowCount, requests);
      }
    }

    // Index of the last page whose start offset fits maximumOffset; a negative bound counts as 0.
    // With maximumOffset 1050 and pageSize 100 it is 10.
    var lastPage = Math.Max(0L, maximumOffset) / pageSize;
    var lowerPage = (long)pages - 1;

    // Double the probed page until the probed page is empty. Then the last non-empty row lies in
    // (lowerPage, upperPage].

    var upperPage = (long)pages;
    bool lastNonEmpty;

    do
    {
      var probedPage = Math.Min(upperPage, lastPage);

      if (probedPage <= lowerPage)
      {
        // The data set has more rows than can be probed within the allowed number of pages.
        return (null, requests);
      }

      lastNonEmpty = CountRowsAt(probedPage * pageSize, 1) > 0;

      if (!lastNonEmpty)
      {
        upperPage = probedPage;
      }
      else
      {
        // The probe was clamped to lastPage and that page still holds rows, so the end lies beyond
        // the bound.
        if (upperPage > lastPage)
        {
          // The data set has more rows than can be probed within the allowed number of pages.
          return (null, requests);
        }

        lowerPage = probedPage;
        // With 5 initial pages the probes hit pages 5, 10, 20 and so on, until one is empty.
        upperPage = probedPage * 2;
      }
    }
    while (lastNonEmpty);

    // Bisect to the last non-empty page. The invariant is that the page at lowerPage is non-empty and that the
    // page at upperPage is empty.

    while (upperPage - lowerPage > 1)
    {
      var page = lowerPage + (upperPage - lowerPage) / 2;

      if (CountRowsAt(page * pageSize, 1) > 0)
      {
        lowerPage = page;
      }
      else
      {
        upperPage = page;
      }
    }

    // Determine the row count of the trailing page in one bounded request. Together with the rows of the non-trailing
    // pages, which counted one page size each, it amounts to the total row count.

    var offset = lowerPage * pageSize;
    var count = CountRowsAt(offset, pageSize);

    if (count <= 0 || count > pageSize)
    {
      // Inconsistent paging implementation.
      return (null, requests);
    }

    // Pages before lowerPage are taken as full without being read. With lowerPage 13, pageSize 100
    // and 42 trailing rows, the total is 1342.
    return (offset + count, requests);
  }
}
