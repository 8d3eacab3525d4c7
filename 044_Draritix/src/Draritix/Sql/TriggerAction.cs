namespace Draritix.Sql;

/// <summary>
/// Action that fires a trigger.
/// </summary>
public enum TriggerAction
{
    /// <summary>
    /// Insert
    /// </summary>
    Insert,
    /// <summary>
    /// Update
    /// </summary>
    Update,
    /// <summary>
    /// Delete
    /// </summary>
    Delete
}
