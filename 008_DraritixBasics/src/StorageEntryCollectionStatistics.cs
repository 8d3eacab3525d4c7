using System;

namespace Draritix.Basics;

/// <summary>
/// Snapshot of the statistics of a created <see cref="StorageEntryCollection{T}"/>.
/// </summary>
public sealed class StorageEntryCollectionStatistics
{
  /// <summary>
  /// Creates a statistics snapshot for a <see cref="StorageEntryCollection{T}"/>.
  /// </summary>
  /// <param name="valueTypeName">name of the type of the value of this collection</param>
  /// <param name="entries">number of entries in this collection at the moment of this snapshot</param>
  /// <param name="maxEntries">maximum allowed number of entries in this collection</param>
  /// <param name="oldestEntryUtc">date/time UTC of the oldest entry in this collection</param>
  /// <param name="hits">number of times an entry in this collection has been retrieved by key</param>
  /// <param name="misses">number of unsuccessfull attempts to retrieve an entry in this collection</param>
  /// <param name="stores">number of times an entry has been put in this collection</param>
  /// <param name="entriesPurged">number of entries in this collection that have been purged</param>
  /// <param name="lastPurgeUtc">date/time UTC of the last purge of an entry in this collection</param>
  /// <param name="creationDateUtc">date/time of creation of this collection</param>
  public StorageEntryCollectionStatistics(
    string name,
    string valueTypeName,
    int entries,
    int? maxEntries,
    DateTime? oldestEntryUtc,
    long hits,
    long misses,
    long stores,
    long entriesPurged,
    DateTime? lastPurgeUtc,
    DateTime creationDateUtc)
  {
    // Values are stored as given, with no checks, so a negative count or a non-UTC time passes
    // through unchanged and callers must supply consistent figures.
    ValueTypeName = valueTypeName;
    Name = name;
    Entries = entries;
    MaxEntries = maxEntries;
    OldestEntryUtc = oldestEntryUtc;
    Hits = hits;
    Misses = misses;
    Stores = stores;
    EntriesPurged = entriesPurged;
    LastPurgeUtc = lastPurgeUtc;
    CreationDateUtc = creationDateUtc;
  }

  #region Properties

  public string Name { get; }

  public string ValueTypeName { get; }

  public int Entries { get; }

  /// <summary>
  /// Null when the collection has no size limit, so code comparing Entries against it must handle
  /// the missing value.
  /// </summary>
  public int? MaxEntries { get; }

  /// <summary>
  /// Null when the collection held no entries at the moment of the snapshot.
  /// </summary>
  public DateTime? OldestEntryUtc { get; }

  /// <summary>
  /// Counters are long so they do not overflow on busy collections, unlike Entries which is bounded
  /// by the collection size.
  /// </summary>
  public long Hits { get; }

  public long Misses { get; }

  public long Stores { get; }

  public long EntriesPurged { get; }

  /// <summary>
  /// Null until the first purge has happened.
  /// </summary>
  public DateTime? LastPurgeUtc { get; }

  public DateTime CreationDateUtc { get; }

  #endregion Properties
}
