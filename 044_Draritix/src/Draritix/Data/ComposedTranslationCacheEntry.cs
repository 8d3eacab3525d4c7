using Draritix.Basics;

using System;

namespace Draritix.Data;

/// <summary>
/// A time stamped composed translation.
/// </summary>
public class ComposedTranslationCacheEntry
{
  /// <summary>
  /// Moment this entry was stored.
  /// </summary>
  public DateTime MemorizedUtc { get; set; }

  /// <summary>
  /// Number of times this entry was found.
  /// </summary>
  public long CacheHits { get; set; }

  /// <summary>
  /// Translation.
  /// </summary>
  public string Translation { get; set; }


  /// <summary>
  /// Without a timestamp the entry is stamped with the current UTC time. Passing memorizedUtc and
  /// cacheHits restores an entry with its earlier values.
  /// </summary>
  public ComposedTranslationCacheEntry(GlobalState owner, ExecutionOptions executionOptions, string translation, DateTime? memorizedUtc = null, long cacheHits = 0)
  {
    MemorizedUtc = memorizedUtc ?? DateTime.UtcNow;
    CacheHits = cacheHits;
    Translation = translation;
  }
}
