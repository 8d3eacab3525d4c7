namespace Draritix.Sql;

/// <summary>
/// Type of trigger variable.
/// </summary>
public enum TriggerVariableType
{
    /// <summary>
    /// Old values.
    /// </summary>
    Old,
    /// <summary>
    /// New values.
    /// </summary>
    New,
    /// <summary>
    /// Source rows, that is new and then old as in an insert or delete.
    /// </summary>
    Source
}
