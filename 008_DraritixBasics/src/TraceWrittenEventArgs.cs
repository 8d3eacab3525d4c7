/*
 * Carries one trace message as event data, together with the global state and execution options it
 * was written under and an optional line separator.
 */
using System;

namespace Draritix.Basics;

/// <summary>
/// The data of a message written to the trace.
/// </summary>
public class TraceWrittenEventArgs : EventArgs
{
    /// <summary>
    /// Leaves LineSeparator null.
    /// </summary>
    public TraceWrittenEventArgs(GlobalState owner, ExecutionOptions executionOptions, string message)
        : this(owner, executionOptions, message, null)
    {
    }

    public TraceWrittenEventArgs(GlobalState owner, ExecutionOptions executionOptions, string message, string lineSeparator)
    {
        Owner = owner;
        ExecutionOptions = executionOptions;
        Message = message;
        LineSeparator = lineSeparator;
    }

    public GlobalState Owner { get; private set; }

    public ExecutionOptions ExecutionOptions { get; private set; }

    /// <summary>
    /// Only Message has a public setter, so a handler can replace the text after construction.
    /// </summary>
    public string Message { get; set; }

    public string LineSeparator { get; private set; }
}
