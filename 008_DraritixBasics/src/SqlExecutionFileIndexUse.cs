namespace Draritix.Basics;

/// <summary>
/// What the file index meant for one moment of a run, reported with every file
/// progress event.
/// </summary>
public enum SqlExecutionFileIndexUse
{
    /// <summary>
    /// Not yet known.
    /// </summary>
    None,

    /// <summary>
    /// There was no index on the place at all.
    /// </summary>
    Off,

    /// <summary>
    /// The moment offered no filter.
    /// </summary>
    NoFilter,

    /// <summary>
    /// The filter was usable, so the index was consulted.
    /// </summary>
    Consulted,

    /// <summary>
    /// An aggregate answered from the index
    /// alone with no file opened.
    /// </summary>
    Aggregate,
    FullSortedListing // named by the Query Tool's progress help (062, its sample file read)
}
