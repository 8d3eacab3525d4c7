using System;

namespace Draritix.Data;

/// <summary>
/// Per-table progress and abandonment metadata used by the relation analysis
/// and inference engine.
/// </summary>
public sealed class RelationTableStatus
{
  /// <summary>
  /// Partition code.
  /// </summary>
  public string Partition
  {
    // Empty rather than null until set, so a status built without a partition still has a string
    // here.
    get; set;
  } = string.Empty;

  /// <summary>
  /// Logical table name.
  /// </summary>
  public string Table
  {
    get; set;
  } = string.Empty;

  /// <summary>
  /// Number of rows consumed so far along this iteration.
  /// </summary>
  public long RowsRead
  {
    get; set;
  }

  /// <summary>
  /// Last known total of rows, when the sequence is finite.
  /// </summary>
  public long? RowsTotal
  {
    // Null means the total is not known; zero is a real total of an empty source.
    get; set;
  }

  /// <summary>
  /// Number of pages read so far along this iteration.
  /// </summary>
  public long PagesRead
  {
    get; set;
  }

  /// <summary>
  /// Number of pages known to be already in the offline cache.
  /// </summary>
  public long PagesInCache
  {
    get; set;
  }

  /// <summary>
  /// Last known total of pages, when the total row count is known.
  /// </summary>
  public long? PagesTotal
  {
    get; set;
  }

  /// <summary>
  /// True when the upstream source reported an error instead of yielding rows or pages.
  /// </summary>
  public bool Failed
  {
    // Failed, Complete and Abandoned are separate flags and nothing here stops more than one being
    // true at once.
    get; set;
  }

  /// <summary>
  /// Error text from the upstream source, populated when <see cref="Failed"/> is true.
  /// </summary>
  public string? FailureMessage
  {
    get; set;
  }

  /// <summary>
  /// Upstream calls made so far during this iteration.
  /// </summary>
  public long CallsMade
  {
    get; set;
  }

  /// <summary>
  /// True when the upstream source has been enumerated to its natural end.
  /// </summary>
  public bool Complete
  {
    get; set;
  }

  /// <summary>
  /// True when enumeration was closed early and this iteration was abandoned.
  /// </summary>
  public bool Abandoned
  {
    get; set;
  }

  /// <summary>
  /// Time at which <see cref="Complete"/> became true, in UTC. Null while incomplete.
  /// </summary>
  public DateTime? CompletedUtc
  {
    // Stays null until something sets it, even when Complete is true.
    get; set;
  }
}
