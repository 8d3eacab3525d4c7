namespace Draritix.Data;

/// <summary>
/// State of a connection.
/// </summary>
public enum ConnectionStates
{
    /// <summary>
    /// Connection is closed.
    /// </summary>
    Closed,
    /// <summary>
    /// Connection is being opened.
    /// </summary>
    Opening,
    /// <summary>
    /// Connection is open.
    /// </summary>
    Open,
    /// <summary>
    /// Connection is being closed.
    /// </summary>
    Closing
}
