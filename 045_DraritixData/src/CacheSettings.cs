/*
 * Holds an immutable set of options for an HTTP memory cache and a disk cache: retrieve and store
 * flags, maximum ages in seconds, encryption, compression, root directory, prefix and a
 * public-data flag. CloneAndMerge derives a per-call copy by combining these stored values with
 * execution options, a cache type and an optional public-data override. It leaves the current
 * instance unchanged.
 */
namespace Draritix.Data;

public class CacheSettings
{
    public CacheSettings(
      bool allowRetrieveFromHttpMemoryCache,
      bool storeAnswerInHttpMemoryCache,
      int? retrieveFromHttpMemoryCacheMaxAgeSec,
      bool allowRetrieveFromDiskCache,
      bool storeAnswerInDiskCache,
      int? retrieveFromDiskCacheMaxAgeSec,
      int? storeAnswerInDiskCacheMaxAgeSec,
      bool requireEncryption,
      string userDiskCacheRootDirectory,
      string diskCachePrefix,
      bool? compression,
      bool isPublicData)
    {
        AllowRetrieveFromHttpMemoryCache = allowRetrieveFromHttpMemoryCache;
        StoreAnswerInHttpMemoryCache = storeAnswerInHttpMemoryCache;
        AllowRetrieveFromDiskCache = allowRetrieveFromDiskCache;
        StoreAnswerInDiskCache = storeAnswerInDiskCache;
        RetrieveFromHttpMemoryCacheMaxAgeSec = retrieveFromHttpMemoryCacheMaxAgeSec;
        RetrieveFromDiskCacheMaxAgeSec = retrieveFromDiskCacheMaxAgeSec;
        StoreAnswerInDiskCacheMaxAgeSec = storeAnswerInDiskCacheMaxAgeSec;
        RequireEncryption = requireEncryption;
        UserDiskCacheRootDirectory = userDiskCacheRootDirectory;
        DiskCachePrefix = diskCachePrefix;
        Compression = compression;
        IsPublicData = isPublicData;
    }

    public bool AllowRetrieveFromHttpMemoryCache { get; }

    public bool StoreAnswerInHttpMemoryCache { get; }
    
    public bool AllowRetrieveFromDiskCache { get; }
    
    public int? RetrieveFromDiskCacheMaxAgeSec { get; }
    
    public int? StoreAnswerInDiskCacheMaxAgeSec { get; }

    public bool RequireEncryption { get; }

    public bool? Compression { get; }
    
    public bool IsPublicData { get; }

    public string UserDiskCacheRootDirectory { get; }

    public string DiskCachePrefix { get; }

    public bool StoreAnswerInDiskCache { get; private set; }
    
    public int? RetrieveFromHttpMemoryCacheMaxAgeSec { get; }

    public CacheSettings CloneAndMerge(Draritix.Basics.GlobalState owner,
        Draritix.Basics.ExecutionOptions executionOptions, CacheType cacheType, bool? isPublicData)
    {
        // A null argument falls back to the stored IsPublicData. The resolved value decides both
        // encryption and the root directory, and it is stored in the result.
        var isPublicData2 = isPublicData ?? IsPublicData;

        bool requireEncryption;

        // Public data never requires encryption, whatever the stored flag says. For example,
        // stored RequireEncryption true with isPublicData true yields false.
        if (isPublicData2)
        {
            requireEncryption = false;
        }
        else
        {
            requireEncryption = RequireEncryption;
        }

        string diskCachePrefix;
        
        // A non-empty prefix from the execution options wins, while a null or empty one keeps the
        // stored prefix.
        if (string.IsNullOrEmpty(executionOptions.DiskCachePrefix))
        {
            diskCachePrefix = DiskCachePrefix;
        }
        else
        {
            diskCachePrefix = executionOptions.DiskCachePrefix;
        }

        string userDiskCacheRootDirectory;

        // For public data the cache type is ignored. The instance's own UserDiskCacheRootDirectory
        // is not consulted in either branch.
        if (isPublicData2)
        {
            userDiskCacheRootDirectory = executionOptions.PublicDiskCacheRootDirectory;
        }
        else
        {
            // Any CacheType other than Permanent or Incremental lands on the execution options'
            // user root.
            switch (cacheType)
            {
                case CacheType.Permanent:
                    userDiskCacheRootDirectory = executionOptions.PermanentDataCacheRootDirectory;
                    break;
                case CacheType.Incremental:
                    userDiskCacheRootDirectory = executionOptions.IncDataCacheRootDirectory;
                    break;
                default:
                    userDiskCacheRootDirectory = executionOptions.UserDiskCacheRootDirectory;
                    break;
            }
        }


        // Arguments must follow the constructor's parameter order. Several neighbouring parameters
        // share the bool or int? type, so a swap would still compile but silently mix up settings.
        var result = new CacheSettings(
            AllowRetrieveFromHttpMemoryCache,
            StoreAnswerInHttpMemoryCache,
            RetrieveFromHttpMemoryCacheMaxAgeSec,
            AllowRetrieveFromDiskCache,
            StoreAnswerInDiskCache,
            RetrieveFromDiskCacheMaxAgeSec,
            StoreAnswerInDiskCacheMaxAgeSec,
            requireEncryption,
            userDiskCacheRootDirectory,
            diskCachePrefix,
            Compression,
            isPublicData2);

        return result;
    }
}
