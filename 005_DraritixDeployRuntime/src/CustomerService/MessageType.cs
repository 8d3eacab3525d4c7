/*
 * Declares a five-member enum of message kinds and a separate set of one-letter string codes for
 * user message levels.
 */
namespace Draritix.Deploy.Runtime.CustomerService;

/// <summary>
/// Type of message.
/// </summary>
public enum  MessageType
{
    /// <summary>
    /// Values are implicit, so Information is 0 and Error is 4.
    /// </summary>
    Information,
    Question,
    Warning,
    Exclamation,
    Error
}

public static class UserMessageLevel
{
    /// <summary>
    /// Each level is a distinct single uppercase letter.
    /// </summary>
    public const string Advertorial = "M";
    public const string Debug = "D";
    public const string Information = "I";
    public const string Warning = "W";
    public const string Error = "E";
}
