namespace Draritix.Sql;

/// <summary>
/// Direction of a trigger.
/// </summary>
public enum TriggerDirection
{
    /// <summary>
    /// On-left
    /// </summary>
    OnLeft,
    /// <summary>
    /// On-right
    /// </summary>
    OnRight
}
