using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// An execution that runs now, such as a statement, as the usage pages show it.
/// </summary>
/// <param name="Kind">What kind of execution it is, such as "statement".</param>
/// <param name="User">Who runs it.</param>
/// <param name="Database">The database it runs on.</param>
/// <param name="What">What it runs, such as the text of the statement.</param>
/// <param name="StartedUtc">When it started (UTC).</param>
/// <param name="Root">The root step of its execution, whose progress is read.</param>
/// <param name="RequestId">The request it runs for.</param>
public sealed record RunningExecution(string Kind, string User, string Database, string What, DateTime StartedUtc, SqlExecutionStep Root, string RequestId);

/// <summary>
/// The executions that run now in this process: the product registers each one for the time it runs.
/// </summary>
public static class RunningExecutions
{
    private static readonly ConcurrentDictionary<Guid, RunningExecution> running = new();

    /// <summary>
    /// Registers a running execution; disposing the result ends the registration.
    /// </summary>
    public static IDisposable Register(RunningExecution execution)
    {
        Guid key = Guid.NewGuid();
        running[key] = execution;

        return new Registration(key);
    }

    /// <summary>
    /// The executions that run now, the longest running first.
    /// </summary>
    public static IReadOnlyList<RunningExecution> Now() => running.Values.OrderBy(_execution => _execution.StartedUtc).ToList();

    private sealed class Registration(Guid key) : IDisposable
    {
        public void Dispose() => running.TryRemove(key, out _);
    }
}
