using System.Collections.Concurrent;
using Draritix.Basics;
using System.Diagnostics.CodeAnalysis;
using Draritix.Cloud.Shared.Models;
using static Draritix.Basics.StringifyFormat;


namespace Draritix.Cloud.Shared;

/// <summary>
/// Handles page logging state.
/// </summary>
public static class PageLog
{
  /// <summary>
  /// Entries are keyed by request trace identifier and live until TryGetAndRemovePageLogData takes
  /// them out; nothing else here expires them.
  /// </summary>
  private static ConcurrentDictionary<string, PageLogData> _pageLogData = new();

  /// <summary>
  /// Adds page log data to the local storage.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="traceIdentifier">The trace identifier.</param>
  /// <returns>The page log data.</returns>
  /// <exception cref="DraritixSystemException">Thrown when the trace identifier is missing.</exception>
  public static PageLogData AddPageLogData(GlobalState owner, ExecutionOptions executionOptions, string traceIdentifier)
  {
    // An empty key would make every request share one entry, so it is rejected.
    if (string.IsNullOrEmpty(traceIdentifier))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenplg001", "Missing trace identifier.");
    }

    // GetOrAdd makes repeated calls for the same trace identifier return the same instance, so
    // data added earlier is kept rather than replaced.
    return _pageLogData.GetOrAdd(
      traceIdentifier,
      _ => new PageLogData()
    );
  }

  /// <summary>
  /// Tries to get page log data from the local storage.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="traceIdentifier">The trace identifier.</param>
  /// <param name="pageLogData">The page log data.</param>
  /// <returns>True when the page log data has been found; otherwise false.</returns>
  /// <exception cref="DraritixSystemException">Thrown when the trace identifier is missing.</exception>
  public static bool TryGetPageLogData(GlobalState owner, ExecutionOptions executionOptions, string traceIdentifier, [NotNullWhen(true)] out PageLogData? pageLogData)
  {
    if (string.IsNullOrEmpty(traceIdentifier))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenplg002", "Missing trace identifier.");
    }

    // A miss is reported as false, not as an exception; only a missing identifier throws.
    if (_pageLogData.TryGetValue(traceIdentifier, out pageLogData))
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Tries to get page log data from the local storage and remove it afterwards.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="traceIdentifier">The trace identifier.</param>
  /// <param name="pageLogData">The page log data.</param>
  /// <returns>True when the page log data has been found; otherwise false.</returns>
  /// <exception cref="DraritixSystemException">Thrown when the trace identifier is missing.</exception>
  public static bool TryGetAndRemovePageLogData(GlobalState owner, ExecutionOptions executionOptions, string traceIdentifier, [NotNullWhen(true)] out PageLogData? pageLogData)
  {
    if (string.IsNullOrEmpty(traceIdentifier))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenplg003", "Missing trace identifier.");
    }

    // TryRemove reads and deletes in one atomic step, so among concurrent callers for one
    // identifier only one receives the data.
    if (_pageLogData.TryRemove(traceIdentifier, out pageLogData))
    {
      return true;
    }

    return false;
  }
}
