using System;
using System.Data.Common;
using Draritix.Basics;

namespace Draritix.Data
{
/// <summary>
/// A provider supporting the acquisition and release of an advisory lock, generally used for DDL synchronization. 
/// </summary>
public interface IDdlLockProvider : IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Returns true if the DDL lock is supported (optional part of the interface).
    /// </summary>
    bool SupportsDdlLock { get; }

    /// <summary>
    /// Acquires an advisory lock on the <paramref name="resource"/> within <paramref name="wait"/> time. If the lock cannot be acquired a list of <paramref name="holders"/> is returned.
    /// </summary>
    /// <param name="sqlExecutionStep">Name of the step used for performance monitoring, if applicable for the parallel processing.</param>
    /// <param name="resource">What to lock.</param>
    /// <param name="wait">Maximum wait time for obtaining the lock.</param>
    /// <param name="holders">Who prevents us from obtaining the lock.</param>
    System.IDisposable AcquireDdlLock(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string resource, TimeSpan wait, out string holders);
}
}
