using System;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// Provides feedback on background tasks like connection logons.
/// </summary>
public interface IProgressNotifier: IDisposable
{
    /// <summary>
    /// Sent when the progress notification's abort button is pressed.
    /// </summary>
    event EventHandler? Abort;

    /// <summary>
    /// Shows a progress notification.
    /// When <paramref name="resume"/> is true: does not take focus when possible.
    /// </summary>
    void Show(GlobalState owner, ExecutionOptions executionOptions, bool resume);

    /// <summary>
    /// Hides a progress notification.
    /// </summary>
    void Hide(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Sets the progress textual message.
    /// </summary>
    void SetProgressText(GlobalState owner, ExecutionOptions executionOptions, string? text);

    /// <summary>
    /// Sets the progress details.
    /// </summary>
    void SetProgressDetails(GlobalState owner, ExecutionOptions executionOptions, string? details);
}
