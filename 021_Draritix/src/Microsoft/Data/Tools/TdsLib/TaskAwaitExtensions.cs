/*
 * Wraps ConfigureAwait for both Task and Task<T>, with continueOnCapturedContext defaulting to
 * false, so each await skips the captured context without passing the argument every time.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Microsoft.Data.Tools.TdsLib;

/// <summary>
/// Awaiting without returning to the captured context, unless asked.
/// </summary>
public static class TaskAwaitExtensions
{
    /// <summary>
    /// Passing true gives the usual await behaviour, resuming on the captured synchronization
    /// context.
    /// </summary>
    public static ConfiguredTaskAwaitable<T> DisabledConfigureAwait<T>(this Task<T> task, bool continueOnCapturedContext = false)
    {
        return task.ConfigureAwait(continueOnCapturedContext);
    }

    public static ConfiguredTaskAwaitable DisabledConfigureAwait(this Task task, bool continueOnCapturedContext = false)
    {
        return task.ConfigureAwait(continueOnCapturedContext);
    }
}
