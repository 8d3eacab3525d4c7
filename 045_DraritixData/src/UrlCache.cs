using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// The map of addresses of the host with the content received from them.
/// </summary>
public class UrlCache: StorageEntryCollection<string, StorageEntry<UrlCacheEntryValue>, UrlCacheEntryValue>
{
  /// <summary>
  /// Creates a new instance.
  /// </summary>
  public UrlCache()
    : base(3600, true, null, 900L)
  {
  }

  /// <summary>
  /// The cache of the host: one cache per process.
  /// </summary>
  public static UrlCache Current
  {
    get
    {
      {
        // Double-checked locking: the outer test skips the lock once created, the inner test stops
        // two threads that both saw null from each creating a cache.
        if (current == null)
        {
          lock (lockCache)
          {
            if (current == null)
            {
              current =
                new UrlCache();
            }
          }
        }
      }

      // Never null here, because the getter creates the instance on first use.
      return current;
    }
  }

  /// <summary>
  /// The cache of the process: one memory structure for all providers.
  /// </summary>
  private static UrlCache? current;

  /// <summary>
  /// A non-null synchronization primitive to ensure thread safety.
  /// </summary>
  private static readonly object lockCache = new();
}
