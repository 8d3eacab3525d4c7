namespace Draritix.Cloud.Shared.Site;

/// <summary>
/// Administrative state.
/// </summary>
public enum AdminState
{
    /// <summary>
    /// None is 0, the value an unset AdminState field holds.
    /// </summary>
    None = 0,
    Ok = 1,
    Warning = 2,
    Bad = 3,
}
