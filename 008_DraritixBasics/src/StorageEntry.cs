namespace Draritix.Basics;

/// <summary>
/// A value kept in a <see cref="StorageEntryCollection{TKey, TEntry, TValue}"/>, with the moment
/// after which it may be thrown away.
/// </summary>
/// <typeparam name="TValue">Type of the value.</typeparam>
public class StorageEntry<TValue>
{
    /// <summary>
    /// Construct an entry.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="purgeableAfterUtc">When the entry may be thrown away; null for the lifetime of the collection it is stored in.</param>
    /// <param name="estimatedSizeBytes">Estimated size of the value in memory in bytes; null when not known.</param>
    public StorageEntry(TValue value, DateTime? purgeableAfterUtc = null, long? estimatedSizeBytes = null)
    {
        Value = value;
        PurgeableAfterUtc = purgeableAfterUtc;
        EstimatedSizeBytes = estimatedSizeBytes;
        LastRetrievalTimeUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// Estimated size of the value in memory in bytes; null when not known.
    /// </summary>
    public long? EstimatedSizeBytes { get; }

    /// <summary>
    /// The value.
    /// </summary>
    public TValue Value { get; }

    /// <summary>
    /// When the value was retrieved from its source: when the entry was made.
    /// </summary>
    public DateTime? LastRetrievalTimeUtc { get; }

    /// <summary>
    /// When the entry may be thrown away.
    /// </summary>
    public DateTime? PurgeableAfterUtc { get; internal set; }

    /// <summary>
    /// Gets when the entry may be thrown away.
    /// </summary>
    public DateTime? GetPurgeableAfterUtc() => PurgeableAfterUtc;

    /// <summary>
    /// Whether the entry may be thrown away now.
    /// </summary>
    public bool IsPurgeable() => PurgeableAfterUtc.HasValue && PurgeableAfterUtc.Value <= DateTime.UtcNow;
}
