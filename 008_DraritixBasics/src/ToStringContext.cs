/*
 * Lazily builds, on first read, the global state and execution options used when formatting
 * objects as text, both tied to the method name "ToString".
 */
using System;
using System.Threading;

namespace Draritix.Basics;

/// <summary>
/// The global state and execution options used when formatting objects as text.
/// </summary>
public static class ToStringContext
{
    private static readonly Lazy<GlobalState> _globalState =
        new Lazy<GlobalState>(
            () => Draritix.Basics.GlobalState.ForMethod("ToString"),
            LazyThreadSafetyMode.PublicationOnly);

    /// <summary>
    /// Its factory reads GlobalState, so the first use also builds the global state; racing threads
    /// may each run a factory, but only one value is kept.
    /// </summary>
    private static readonly Lazy<ExecutionOptions> _executionOptions =
        new Lazy<ExecutionOptions>(
            () => Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptions(GlobalState, null, null, true, "ToString"),
            LazyThreadSafetyMode.PublicationOnly);

    public static GlobalState GlobalState
    {
        get { return _globalState.Value; }
    }

    public static ExecutionOptions ExecutionOptions
    {
        get { return _executionOptions.Value; }
    }
}
