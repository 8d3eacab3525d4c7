namespace Draritix.Basics;

/// <summary>
/// Helper that keeps state per session or for the process; registered by the program.
/// </summary>
public interface IStateHelper
{
    /// <summary>
    /// Identifier of the current session.
    /// </summary>
    string SessionId { get; }

    /// <summary>
    /// Whether all callers share one session.
    /// </summary>
    bool IsSharedSession { get; }

    /// <summary>
    /// Gets the value stored under the key in the current session, creating and storing it when
    /// missing.
    /// </summary>
    T Get<T>(GlobalState owner, ExecutionOptions executionOptions, string key, Func<T> creator);
}
