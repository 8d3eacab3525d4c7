using Draritix.Basics;

namespace Draritix.Data.Providers;

/// <summary>
/// Limits how many native calls of a provider run at the same time, with the wait statistics of
/// <see cref="SemaphoreSlimInstrumented"/>.
/// </summary>
public class NativeCallSemaphore : SemaphoreSlimInstrumented
{
    public NativeCallSemaphore(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string semaphoreStyle, int maxCount, string context, string categoryCode)
        : base(owner, executionOptions, sqlExecutionStep, semaphoreStyle, maxCount, maxCount, context, categoryCode)
    {
    }
}
