using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Provides access to user interaction via the console.
/// </summary>
public interface IConsoleUserInteraction: IUserInteraction
{
    /// <summary>
    /// An event for logging from the console.
    /// </summary>
    event LogMessageEventHandler? LogMessage;

    /// <summary>
    /// Logs a message.
    /// </summary>
    void OnLogMessage(LogMessageEventArgs e);
}
