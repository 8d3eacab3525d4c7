namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// Kind of debug unit group.
/// </summary>
public enum PSqlDebugUnitKind
{
    /// <summary>
    /// Members after AnonymousBlock are numbered in declaration order, so reordering changes their
    /// values.
    /// </summary>
    AnonymousBlock = 0,
    Procedure,
    Function,
    Script
}
