namespace Draritix.Data;

/// <summary>
/// Type of database message not exception related, such as <see cref="Notification"/> and <see cref="Print"/>.
/// </summary>
public enum DatabaseMessageType
{
    /// <summary>
    /// Notification message.
    /// </summary>
    Notification,

    /// <summary>
    /// Print statement routed from the server and targeted at the user interface.
    /// </summary>
    Print,

    /// <summary>
    /// Error message routed from the server.
    /// </summary>
    Error
}
