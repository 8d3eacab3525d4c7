/*
 * Defines cache policies whose values are fixed at construction and exposes a set of shared,
 * ready-made presets for memory and disk caching. Each preset decides whether answers may be read
 * from and stored in an HTTP memory cache and a disk cache, and sets the maximum ages in seconds,
 * encryption, compression and a disk cache prefix. Callers turn a preset into a CacheSettings with
 * ClonePredefinedAndMerge, which takes the disk folder from the supplied ExecutionOptions and lets
 * those options override the prefix. The static GlobalState and ExecutionOptions fields feed the
 * preset initializers that need a folder path.
 */
using Draritix.Basics;

namespace Draritix.Data;

public class PredefinedCacheSettings
{
    private bool allowRetrieveFromHttpMemoryCache;
    private bool storeAnswerInHttpMemoryCache;
    private bool allowRetrieveFromDiskCache;

    /// <summary>
    /// Static initializers run in textual order, so this field and the options below must stay
    /// declared before the presets that call Eo. If they were moved after the presets, they would
    /// still be null while those presets are built.
    /// </summary>
    private static GlobalState globalStateConstructor =
        GlobalState.ForConstructor("CacheSettings");

    /// <summary>
    /// Passed by reference through Eo, which lets the called method assign it; later reads then see
    /// whatever value it stored.
    /// </summary>
    private static ExecutionOptions? cacheSettingsExecutionOptions;

    private static ExecutionOptions Eo => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalStateConstructor,
        ref cacheSettingsExecutionOptions);

    /// <summary>
    /// Arguments follow the constructor order: memory retrieve, memory store, memory max age, disk
    /// retrieve, disk store, disk retrieve max age, disk store max age, encryption, user disk root,
    /// prefix, compression, public flag, public disk root. This preset turns memory caching off and
    /// disk caching on, with no age limits, and uses the incremental data folder.
    /// </summary>
    public static readonly PredefinedCacheSettings AllUserIncrementalSettings =
        new PredefinedCacheSettings(false, false, null,
                                    true, true,
                                    null, null, true,
                                    Helpers.Environment.GetIncrementalDataFolder(globalStateConstructor, Eo), null,
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserPermanentSettings =
        new PredefinedCacheSettings(false, false, null,
                                    true, true,
                                    null, null, true,
                                    Helpers.Environment.GetPermanentCacheFolder(globalStateConstructor, Eo), null,
                                    null, false, null);
    /// <summary>
    /// Built from the same arguments as AllUserPermanentSettings, so the two presets carry
    /// identical values.
    /// </summary>
    public static readonly PredefinedCacheSettings AllUserInmutableSettings =
        new PredefinedCacheSettings(false, false, null,
                                    true, true,
                                    null, null, true,
                                    Helpers.Environment.GetPermanentCacheFolder(globalStateConstructor, Eo), null,
                                    null, false, null);
    /// <summary>
    /// Turns off all four read and store switches; encryption stays true, but no folder or prefix
    /// is set.
    /// </summary>
    public static readonly PredefinedCacheSettings AllUserDisabledSettings =
        new PredefinedCacheSettings(false, false, null,
                                    false, false,
                                    null, null, true,
                                    null, null,
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserPermanentSettingsWithMemoryCache =
        new PredefinedCacheSettings(true, true, null,
                                    true, true,
                                    null, null, true,
                                    Helpers.Environment.GetPermanentCacheFolder(globalStateConstructor, Eo), null,
                                    null, false, null);

    /// <summary>
    /// Sets both read flags to false, keeps both store flags true, sets all three ages to 0 and
    /// uses the prefix "0min".
    /// </summary>
    public static readonly PredefinedCacheSettings AllUserEnabledMax0MinuteSettings =
        new PredefinedCacheSettings(false, true, 0,
                                    false, true,
                                    0, 0, true,
                                    null, "0min",
                                    null, false, null);
    /// <summary>
    /// From here on, each preset enables all four switches, uses one value in seconds for all three
    /// ages, and gives a matching prefix: 60 for "1min", 3600 for "1h", and so on.
    /// </summary>
    public static readonly PredefinedCacheSettings AllUserEnabledMax1MinuteSettings =
        new PredefinedCacheSettings(true, true, 60,
                                    true, true,
                                    60, 60, true,
                                    null, "1min",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax5MinuteSettings =
        new PredefinedCacheSettings(true, true,  300,
                                    true, true,
                                    300, 300, true,
                                    null, "5min",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax15MinutesSettings =
        new PredefinedCacheSettings(true, true, 900,
                                    true, true,
                                    900, 900, true,
                                    null, "15min",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax30MinutesSettings =
        new PredefinedCacheSettings(true, true, 1800,
                                    true, true,
                                    1800, 1800, true,
                                    null, "30min",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax1HourSettings =
        new PredefinedCacheSettings(true, true,  3600,
                                    true, true,
                                    3600, 3600, true,
                                    null, "1h",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax5HoursSettings =
        new PredefinedCacheSettings(true, true,  18000,
                                    true, true,
                                    18000, 18000, true,
                                    null, "5h",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax10HoursSettings =
        new PredefinedCacheSettings(true, true,  36000,
                                    true, true,
                                    36000, 36000, true,
                                    null, "10h",
                                    null, false, null);
    public static readonly PredefinedCacheSettings AllUserEnabledMax16HoursSettings =
        new PredefinedCacheSettings(true, true,  57600,
                                    true, true,
                                    57600, 57600, true,
                                    null, "16h",
                                    null, false, null);

    /// <summary>
    /// One day is 60*60*24 = 86,400 seconds. The longest preset, 366 days, is 31,622,400 seconds,
    /// well within int range.
    /// </summary>
    public static readonly PredefinedCacheSettings AllUserEnabledMax1DaySettings =
        new PredefinedCacheSettings(true, true,  (60*60*24),
                                    true, true,
                                    (60*60*24), (60*60*24), true,
                                    null, "1d",
                                    null, false, null);
    /// <summary>
    /// Same as the one-day preset except that requireEncryption is false.
    /// </summary>
    public static readonly PredefinedCacheSettings AllUserEnabledMax1DayNoEncryptionSettings =
        new PredefinedCacheSettings(true, true,  (60*60*24),
                                    true, true,
                                    (60*60*24), (60*60*24), false,
                                    null, "1d",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax7DaysSettings =
        new PredefinedCacheSettings(true, true,  (60*60*24*7),
                                    true, true,
                                    (60*60*24*7), (60*60*24*7), true,
                                    null, "7d",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax30DaysSettings =
        new PredefinedCacheSettings(true, true,  (60*60*24*30),
                                    true, true,
                                    (60*60*24*30), (60*60*24*30), true,
                                    null, "30d",
                                    null, false, null);
    public static readonly PredefinedCacheSettings AllUserEnabledMax30DaysNoEncryptionSettings =
        new PredefinedCacheSettings(true, true,  (60*60*24*30),
                                    true, true,
                                    (60*60*24*30), (60*60*24*30), false,
                                    null, "30d",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax90DaysSettings =
        new PredefinedCacheSettings(true, true,  (60*60*24*90),
                                    true, true,
                                    (60*60*24*90), (60*60*24*90), true,
                                    null, "90d",
                                    null, false, null);
    public static readonly PredefinedCacheSettings AllUserEnabledMax366DaysSettings =
        new PredefinedCacheSettings(true, true,  (60*60*24*366),
                                    true, true,
                                    (60*60*24*366), (60*60*24*366), true,
                                    null, "366d",
                                    null, false, null);

    public static readonly PredefinedCacheSettings AllUserEnabledMax366DaysNoEncryptionSettings =
        new PredefinedCacheSettings(true, true,  (60*60*24*366),
                                    true, true,
                                    (60*60*24*366), (60*60*24*366), false,
                                    null, "366d",
                                    null, false, null);

    /// <summary>
    /// The age limits and compression are nullable, so a preset can leave them unset, as the first
    /// five presets do. The constructor only copies its arguments and does no validation.
    /// </summary>
    public PredefinedCacheSettings(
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
        bool isPublicData,
        string publicDiskCacheRootDirectory)
    {
        this.allowRetrieveFromHttpMemoryCache = allowRetrieveFromHttpMemoryCache;
        this.storeAnswerInHttpMemoryCache = storeAnswerInHttpMemoryCache;
        this.allowRetrieveFromDiskCache = allowRetrieveFromDiskCache;
        this.StoreAnswerInDiskCache = storeAnswerInDiskCache;
        this.RetrieveFromHttpMemoryCacheMaxAgeSec = retrieveFromHttpMemoryCacheMaxAgeSec;
        this.RetrieveFromDiskCacheMaxAgeSec = retrieveFromDiskCacheMaxAgeSec;
        this.StoreAnswerInDiskCacheMaxAgeSec = storeAnswerInDiskCacheMaxAgeSec;
        this.RequireEncryption = requireEncryption;
        this.UserDiskCacheRootDirectory = userDiskCacheRootDirectory;
        this.DiskCachePrefix = diskCachePrefix;
        this.Compression = compression;
        this.IsPublicData = isPublicData;
        this.PublicDiskCacheRootDirectory = publicDiskCacheRootDirectory;
    }

    public bool AllowRetrieveFromHttpMemoryCache => this.allowRetrieveFromHttpMemoryCache;

    public bool StoreAnswerInHttpMemoryCache => this.storeAnswerInHttpMemoryCache;

    public bool AllowRetrieveFromDiskCache => this.allowRetrieveFromDiskCache;

    public int? RetrieveFromHttpMemoryCacheMaxAgeSec { get; }

    public int? RetrieveFromDiskCacheMaxAgeSec { get; }

    /// <summary>
    /// Only the constructor assigns this, so no member changes any value after construction,
    /// including on the shared presets.
    /// </summary>
    public bool StoreAnswerInDiskCache { get; private set; }


    public int? StoreAnswerInDiskCacheMaxAgeSec { get; }

    public bool RequireEncryption { get; }

    public bool? Compression { get; }

    public bool IsPublicData { get; }

    public string UserDiskCacheRootDirectory { get; }

    public string PublicDiskCacheRootDirectory { get; }

    public string DiskCachePrefix { get; }

    /// <summary>
    /// Passes every value back through the constructor, producing a separate instance with
    /// identical settings.
    /// </summary>
    public PredefinedCacheSettings Clone()
    {
        return new PredefinedCacheSettings(
            AllowRetrieveFromHttpMemoryCache,
            StoreAnswerInHttpMemoryCache,
            RetrieveFromHttpMemoryCacheMaxAgeSec,
            AllowRetrieveFromDiskCache,
            StoreAnswerInDiskCache,
            RetrieveFromDiskCacheMaxAgeSec,
            StoreAnswerInDiskCacheMaxAgeSec,
            RequireEncryption,
            UserDiskCacheRootDirectory,
            DiskCachePrefix,
            Compression,
            IsPublicData,
            PublicDiskCacheRootDirectory
        );
    }

    /// <summary>
    /// The folder paths stored on the preset are not read here; the folder always comes from
    /// executionOptions. PublicDiskCacheRootDirectory is not passed on to CacheSettings.
    /// </summary>
    public CacheSettings ClonePredefinedAndMerge(GlobalState owner, ExecutionOptions executionOptions, CacheType cacheType, bool? isPublicData)
    {
        string folder;
        string diskCachePrefix;
        bool requireEncryption;

        // An explicit isPublicData argument wins; null falls back to the preset's own flag.
        bool publicData = isPublicData ?? IsPublicData;

        // Public data always gets requireEncryption set to false, whatever the preset says.
        if (publicData)
        {
            requireEncryption = false;
        }
        else
        {
            requireEncryption = RequireEncryption;
        }

        // A non-empty prefix on executionOptions overrides the preset's; a null or empty one keeps
        // the preset's, for example "1d".
        if (!String.IsNullOrEmpty(executionOptions.DiskCachePrefix))
        {
            diskCachePrefix = executionOptions.DiskCachePrefix;
        }
        else
        {
            diskCachePrefix = DiskCachePrefix;
        }

        if (publicData)
        {
            folder = executionOptions.PublicDiskCacheRootDirectory;
        }
        else
        {
            // For private data the root is chosen by cache type; any type other than Permanent or
            // Incremental uses the user disk cache root.
            switch (cacheType)
            {
                case CacheType.Permanent:
                    folder = executionOptions.PermanentDataCacheRootDirectory;
                    break;
                case CacheType.Incremental:
                    folder = executionOptions.IncDataCacheRootDirectory;
                    break;
                default:
                    folder = executionOptions.UserDiskCacheRootDirectory;
                    break;
            }
        }

        // Example: AllUserEnabledMax1DaySettings with isPublicData null, an empty options prefix
        // and CacheType.Incremental yields encryption true, prefix "1d", the incremental root and
        // ages of 86,400. With isPublicData true, it yields encryption false and the public root
        // instead.
        return 
            new CacheSettings(
                AllowRetrieveFromHttpMemoryCache,
                StoreAnswerInHttpMemoryCache,
                RetrieveFromHttpMemoryCacheMaxAgeSec,
                AllowRetrieveFromDiskCache,
                StoreAnswerInDiskCache,
                RetrieveFromDiskCacheMaxAgeSec,
                StoreAnswerInDiskCacheMaxAgeSec,
                requireEncryption,
                folder,
                diskCachePrefix,
                Compression,
                publicData);
    }
}
