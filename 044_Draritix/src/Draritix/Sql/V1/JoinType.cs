namespace Draritix.Sql.V1;

/// <summary>
/// Join type.
/// </summary>
public enum JoinType
{
    /// <summary>
    /// Inner join.
    /// </summary>
    Inner,
    /// <summary>
    /// Left outer join.
    /// </summary>
    LeftOuter,
    /// <summary>
    /// Right outer join.
    /// </summary>
    RightOuter,
    /// <summary>
    /// Full outer join.
    /// </summary>
    FullOuter
}
