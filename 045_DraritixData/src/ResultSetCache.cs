using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// The cached result sets, persisted to a file with compression.
/// </summary>
public class ResultSetCache: PersistentStorage<string, StorageEntry<ResultSetCacheEntryValue>, ResultSetCacheEntryValue>
{
  /// <summary>
  /// Level of compression of the backing file.
  /// </summary>
  private const int DefaultCompressionLevel = 5;

  /// <summary>
  /// Default seconds between successive purging.
  /// </summary>
  private const int DefaultMinimumLifetimeBeforePurgeSec = 86400;

  /// <summary>
  /// Creates a new cache.
  /// </summary>
  /// <param name="fileName">File name of the persistent storage of the cache.</param>
  /// <param name="minimumLifetimeBeforePurgeSec">Seconds between successive purging.</param>
  public ResultSetCache(string? fileName, int? minimumLifetimeBeforePurgeSec)
    : base(
        fileName,
        minimumLifetimeBeforePurgeSec,
        DefaultCompressionLevel)
  {
  }

  /// <summary>
  /// Creates an new instance.
  /// </summary>
  [JsonConstructor]
  public ResultSetCache()
    : base(
        fileName:                      null,
        minimumLifetimeBeforePurgeSec: DefaultMinimumLifetimeBeforePurgeSec,
        compressionLevel:              DefaultCompressionLevel)
  {
  }
}

/// <summary>
/// Groups the cached data of one data object and partition; all three values are set only through
/// the constructor.
/// </summary>
public class ResultSetCacheObject
{
  public ResultSetCacheObject(string dataObject, string partition, List<ISparseArray> data)
  {
    DataObject = dataObject;
    Partition = partition;
    Data = data;
  }

  public string DataObject { get; private set; }
  public string Partition { get; private set; }
  public List<ISparseArray> Data { get; private set; }
}
