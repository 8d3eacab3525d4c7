namespace Draritix.Data;

/// <summary>
/// The outcome of testing a relation on the rows read.
/// </summary>
public enum RelationVerdict
{
    /// <summary>
    /// Not decided yet.
    /// </summary>
    Open,

    /// <summary>
    /// Every value of the child has a parent.
    /// </summary>
    Confirmed,

    /// <summary>
    /// A candidate relation whose every value of the child has a parent.
    /// </summary>
    ConfirmedCandidate,

    /// <summary>
    /// A candidate relation that holds on the rows read so far.
    /// </summary>
    HoldsCandidate,

    /// <summary>
    /// Values of the child have no parent.
    /// </summary>
    Contradicted,

    /// <summary>
    /// Only the rows were counted.
    /// </summary>
    Counted,

    /// <summary>
    /// The child column holds no values.
    /// </summary>
    EmptyColumn,

    /// <summary>
    /// The relation cannot be tested.
    /// </summary>
    NotTestable
}
