namespace Draritix.Data;

/// <summary>
/// The window in which a platform allows a number of calls.
/// </summary>
public enum AllowanceWindow
{
    /// <summary>
    /// No window: the allowance does not renew.
    /// </summary>
    None,

    /// <summary>
    /// The allowance renews every second.
    /// </summary>
    Second,

    /// <summary>
    /// The allowance renews every minute.
    /// </summary>
    Minute,

    /// <summary>
    /// The allowance renews every hour.
    /// </summary>
    Hour,

    /// <summary>
    /// The allowance renews every day.
    /// </summary>
    Day
}
