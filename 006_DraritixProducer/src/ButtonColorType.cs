namespace Draritix.Producer;

/// <summary>
/// Available button colors which map on Metro styling.
/// </summary>
public enum ButtonColorType
{
    /// <summary>
    /// Light Cyan
    /// </summary>
    LightBlue,
    /// <summary>
    /// Dark blue
    /// </summary>
    DarkBlue
}
