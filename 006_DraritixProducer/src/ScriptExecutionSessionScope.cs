/*
 * Ties one ScriptExecutionSession to a using block: the constructor begins the session and Dispose
 * ends it. Dispose reports the status and exit code last given to MarkOutcome, or "COMPLETED" and
 * null if MarkOutcome was never called.
 */
using System;

using Draritix.Basics;

namespace Draritix.Producer;

public sealed class ScriptExecutionSessionScope : IDisposable
{
    private readonly GlobalState _globalState;
    private readonly ExecutionOptions _executionOptions;
    private readonly ScriptExecutionSession _scriptExecutionSession;
    private int? _lastExitCode;
    private string _lastExecutionStatus = "COMPLETED";

    public ScriptExecutionSessionScope(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        string              sourceFileName,
        string              sourceKind)
    {
        _globalState    = owner;
        _executionOptions = executionOptions;

        _scriptExecutionSession = ScriptExecutionSession.Begin(
            owner,
            executionOptions,
            sourceFileName,
            sourceKind);
    }

    /// <summary>
    /// Returns null when a session is already current, so callers must check the result; a using
    /// block on a null scope does nothing at its end.
    /// </summary>
    public static ScriptExecutionSessionScope BeginWhenNoRunBusy(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           sourceKind)
    {
        if (ScriptExecutionSession.Current != null)
        {
            return null;
        }

        return new ScriptExecutionSessionScope(
            owner,
            executionOptions,
            sourceFileName: null,
            sourceKind);
    }

    public ScriptExecutionSession Session => _scriptExecutionSession;

    /// <summary>
    /// Each call overwrites the previous one, and only the values set before Dispose reach End.
    /// </summary>
    public void MarkOutcome(string outcome, int? exitCode)
    {
        _lastExecutionStatus = outcome;
        _lastExitCode        = exitCode;
    }

    public void Dispose() => _scriptExecutionSession.End(_globalState, _executionOptions, _lastExecutionStatus, _lastExitCode);
}
