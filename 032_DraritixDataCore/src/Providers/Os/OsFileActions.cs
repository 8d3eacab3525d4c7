using System.Collections.Concurrent;

using Draritix.Basics;

namespace Draritix.Data.Providers.Os;

/// <summary>
/// The file actions executed through an OS provider, in the order they were registered; the
/// file_actions table lists them. Safe for concurrent registration and reading: a reader sees the
/// actions registered when it starts enumerating.
/// </summary>
public class OsFileActions : ConcurrentQueue<OsFileAction>
{
    /// <summary>
    /// Registers an executed file action.
    /// </summary>
    /// <param name="owner">Session for the executing user.</param>
    /// <param name="executionOptions">Options for execution messages.</param>
    /// <param name="fileAction">The action, with its outcome.</param>
    public void RegisterAction(GlobalState owner, ExecutionOptions executionOptions, OsFileAction fileAction)
    {
        Enqueue(fileAction);
    }
}
