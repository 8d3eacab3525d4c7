namespace Draritix.Data;

/// <summary>
/// Type of a cache.
/// </summary>
public enum CacheType
{
    /// <summary>
    /// Temporary memory cache, initialized during a flush.
    /// </summary>
    Temporary,

    /// <summary>
    /// Incrementally filled cache.
    /// </summary>
    Incremental,

    /// <summary>
    /// Filled cache stored in memory, initialized once and not clearable.
    /// </summary>
    Permanent,
}
