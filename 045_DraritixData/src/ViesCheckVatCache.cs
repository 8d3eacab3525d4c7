using Draritix.Basics;

using Padi.Vies;

namespace Draritix.Data;

/// <summary>
///   Cache for the VIES calls.
/// </summary>
public class ViesCheckVatCache :
  StorageEntryCollection<string, StorageEntry<ViesCheckVatCacheEntryValue>, ViesCheckVatCacheEntryValue>
{
  //
  // Double-Checked Locking pattern for lazy initialization
  //
  // http://msdn.microsoft.com/en-us/library/system.threading.monitor.aspx
  private static ViesCheckVatCache instance;

  /// <summary>
  ///   Ctor.
  /// </summary>
  public ViesCheckVatCache()
    : base(60 * 60 * 24, true, null, 900)
  {
  }

  /// <summary>
  ///   Access to singleton instance.
  /// </summary>
  public static ViesCheckVatCache Current
  {
    get
    {
      // The first null check skips the lock once the instance exists; the second, inside the lock,
      // keeps two racing threads from each creating an instance.
      if (ViesCheckVatCache.instance == null)
      {
        lock (ViesCheckVatCache.syncObject)
        {
          if (ViesCheckVatCache.instance == null)
          {
            ViesCheckVatCache.instance = new();
          }
        }
      }

      return ViesCheckVatCache.instance;
    }
  }

  /// <summary>
  /// Static readonly initializers run before any static member is used, so the lock object exists
  /// before Current first locks on it.
  /// </summary>
  private static readonly object syncObject = new();
}
