namespace Draritix.Basics;

/// <summary>
/// Defines method(s) to read information about the Producer platform (Engine).
/// </summary>
public interface IProgressPlatformReader
{
    /// <summary>
    /// Reads the limiters (timeout, memory size) currently active for the Producer instance.
    /// </summary>
    /// <param name="owner">
    /// The global state of the executing process.
    /// </param>
    /// <param name="executionOptions">
    /// Options governing execution of the command.
    /// </param>
    /// <param name="dataContainerAlias">
    /// Alias to use for the data container to use the statement on.
    /// </param>
    /// <param name="providerName">
    /// Name of the remote data container, only if different than the alias.
    /// </param>
    IReadOnlyList<ProgressLimiter> ReadLimiters(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string dataContainerAlias,
        string providerName);
}
