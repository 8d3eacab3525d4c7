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
    FullOuter,
    /// <summary>
    /// Cross join: every row of the left side with every row of the right side.
    /// </summary>
    Cross,
    /// <summary>
    /// Outer join without its side.
    /// </summary>
    Outer,
    /// <summary>
    /// Join without its kind, an inner join.
    /// </summary>
    Join,
    /// <summary>
    /// Kind not given; taken as an inner join.
    /// </summary>
    Undefined
}
