namespace Draritix.Data;

/// <summary>
/// What a relation analysis does before its next call to the platform.
/// </summary>
public enum AllowanceGateAction
{
    /// <summary>
    /// Make the call.
    /// </summary>
    Proceed,

    /// <summary>
    /// Wait until the allowance renews.
    /// </summary>
    Wait,

    /// <summary>
    /// Stop reading: the allowance is used.
    /// </summary>
    Stop
}
