namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Describes the way how the update of a data cache table is performed in <see cref="DataCacheDraritixCommand"/>.
/// </summary>
public enum DcUpdateStrategy
{
    /// <summary>
    /// Default behavior, currently equal to <see cref="DcUpdateStrategy.Copy"/>.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Loading one record at a time.
    /// </summary>
    TrickleLoading = 1,

    /// <summary>
    /// Keeps stale records and adds new records in order to limit API calls.
    /// </summary>
    SmartSampling = 2,

    /// <summary>
    /// Copies all records at once in order to minimize API calls by pagination.
    /// </summary>
    Copy = 0,

    /// <summary>
    /// Do not use this table, implemented locally or just to much of a hassle (just 1 record?).
    /// </summary>
    Unspecified = 3,
}
