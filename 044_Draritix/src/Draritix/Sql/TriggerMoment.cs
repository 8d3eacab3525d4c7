namespace Draritix.Sql;

/// <summary>
/// Moment when a trigger is fired.
/// </summary>
public enum TriggerMoment
{
    /// <summary>
    /// Before.
    /// </summary>
    Before,
    /// <summary>
    /// Instead of.
    /// </summary>
    InsteadOf,
    /// <summary>
    /// After
    /// </summary>
    After
}
