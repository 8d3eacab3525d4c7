namespace Draritix.Basics;

/// <summary>
/// What one count of a step of a run is measuring.
///
/// The kind is the key of a percentage: `completed` divided by the total which fits the kind.
/// The report sums counts of the same kind only.
/// </summary>
public enum SqlExecutionWorkUnit
{
    /// <summary>
    /// Records of a data container.
    /// </summary>
    Partitions = 0,

    /// <summary>
    /// Files of a search of a folder.
    /// </summary>
    Files = 1
}
