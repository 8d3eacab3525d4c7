using System.IO;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// Where the REST provider keeps the chunks of its incremental images (ExactOnlineRestProvider.Selectors.cs, .EntityTypes.cs), which no
// file declares; written from their callers: a chunk is a disk cache file (read by HttpWorker.TryGetHttpFromDiskCacheFromFile,
// written by MemorizeInHttpDiskCacheToFile) in the folder of the incremental cache settings, named by the provider's
// result cache ID with the chunk's postfix; its data file records the name relative to that folder.
public partial class ExactOnlineRestProvider
{
  /// <summary>
  /// The folder of the incremental images: that of the cache settings, else the incremental data folder.
  /// </summary>
  internal string GetIncrementalCacheFolderPath(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings cacheSettings)
    => !string.IsNullOrEmpty(cacheSettings?.UserDiskCacheRootDirectory) ? cacheSettings.UserDiskCacheRootDirectory : Helpers.Environment.GetIncrementalDataFolder(owner, executionOptions);

  /// <summary>
  /// The file of one chunk of an incremental image (its full path, the cache ID the disk cache reads it by) and its name
  /// relative to the folder of the incremental images.
  /// </summary>
  internal (string httpCacheId, string fileName) GetIncrementalHttpCacheId(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CacheSettings cacheSettings, string absoluteUrl, ObjectDefinition objectDefinition, string partitionCode, string dataContainerId, string postfix)
  {
    string fileName = GetResultCacheId(owner, executionOptions, sqlExecutionStep, cacheSettings, absoluteUrl, objectDefinition, partitionCode, dataContainerId, cacheSettings?.DiskCachePrefix, postfix, null, absoluteUrl, true);

    return (Path.Combine(GetIncrementalCacheFolderPath(owner, executionOptions, sqlExecutionStep, cacheSettings), fileName), fileName);
  }
}
