using System;

namespace Draritix.Basics;

/// <summary>
/// Cache for DNS names and their IP addresses.
/// </summary>
public class DnsCache : StorageEntryCollection<string, StorageEntry<DnsCacheEntryValue>, DnsCacheEntryValue>
{
  /// <summary>
  /// The default lifetime of cache entries.
  /// </summary>
  public const int DNS_CACHE_LIFETIME_SEC = 3600;

  /// <summary>
  /// The minimum lifetime of cache entries.
  /// </summary>
  public const int DNS_CACHE_LIFETIME_MINIMUM_SEC = 30;

  /// <summary>
  /// The maximum lifetime of cache entries.
  /// </summary>
  public const int DNS_CACHE_LIFETIME_MAXIMUM_SEC = 3600;

  /// <summary>
  /// DI-instance of the cache for DNS names and their IP addresses.
  /// </summary>
  static DnsCache current;

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <returns>An instance.</returns>
  public DnsCache() :
    base(3600, true, null, 900)
  {
  }

  /// <summary>
  /// Returns when the cache entry may be thrown away, given the number of seconds the name may be cached.
  /// </summary>
  /// <param name="timeToLiveSec">The number of seconds the DNS name may be cached, limited to its minimum and maximum.</param>
  public static (DateTime PurgeableAfterUtc, int EffectiveTimeToLiveSec) GetPurgeableAfterUtc(int? timeToLiveSec)
  {
    // Null falls back to the default; a set value is clamped, so 5 becomes 30 and 86400 becomes
    // 3600.
    var effectiveTimeToLiveSec = !timeToLiveSec.HasValue
      ?
      DNS_CACHE_LIFETIME_SEC
      :
      Math.Min(Math.Max(timeToLiveSec.Value, DNS_CACHE_LIFETIME_MINIMUM_SEC), DNS_CACHE_LIFETIME_MAXIMUM_SEC);

    // Returns the clamped lifetime too, so callers can store what was actually applied.
    return (DateTime.UtcNow.AddSeconds(effectiveTimeToLiveSec), effectiveTimeToLiveSec);
  }

  /// <summary>
  /// Obtains/sets the shared instance.
  /// </summary>
  /// <returns>The member.</returns>
  public static DnsCache Current
  {
    get
    {
      // Double-checked lazy creation: the lock is taken only while no instance exists, and the
      // inner check stops a second instance.
      if (current == null)
      {
        lock (currentDoubleCheckedLocker)
        {
          current ??= new DnsCache();
        }
      }

      return current;
    }
  }

  static readonly object currentDoubleCheckedLocker = new();
}
