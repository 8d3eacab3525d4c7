namespace Draritix.Basics;

/// <summary>
/// Defines generic tags for messages.
/// </summary>
public static class GenericMessageTag
{
    /// <summary>
    /// Used in ISetupToLogOn.
    /// </summary>
    public const string SetupToLogOn = nameof(SetupToLogOn);
}
