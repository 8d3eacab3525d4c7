using System;
using System.Threading;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// A per statement abort: the cancellation token of the execution options of a statement is replaced by a token which
/// is also cancelled when the <see cref="IProgressNotifier.Abort"/> event is raised.
/// </summary>
public sealed class QueryAbortScope : IDisposable
{
    /// <summary>
    /// Keeps the token it replaces so Dispose can restore it, and the notifier so the handler can
    /// be removed again.
    /// </summary>
    private readonly ExecutionOptions _executionOptions;
    private readonly CancellationToken _previousToken;
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly IProgressNotifier _progressNotifier;
    private readonly EventHandler _handler;

    public QueryAbortScope(
        GlobalState owner
    ,   ExecutionOptions executionOptions
    ,   IProgressNotifier notifier)
        : this(owner, executionOptions, notifier, CancellationToken.None)
    {
    }

    /// <summary>
    /// A scope which cancels also when an external token is cancelled.
    /// </summary>
    public QueryAbortScope(
        GlobalState owner
    ,   ExecutionOptions executionOptions
    ,   CancellationToken cancellationToken)
        : this(owner, executionOptions, null, cancellationToken)
    {
    }

    private QueryAbortScope(
        GlobalState owner
    ,   ExecutionOptions executionOptions
    ,   IProgressNotifier notifier
    ,   CancellationToken cancellationToken)
    {
        _executionOptions = executionOptions;
        _previousToken = executionOptions.CancellationToken;
        // The linked source cancels when the previous token or the external token cancels, and
        // also when the abort handler calls Cancel.
        _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_previousToken, cancellationToken);
        _progressNotifier = notifier;
        // The delegate is stored once so the same instance is added and removed; a new delegate
        // from OnAbort would not unsubscribe.
        _handler = OnAbort;

        // From here on, the execution options carry the scoped token until Dispose puts the
        // previous one back.
        executionOptions.CancellationToken = _cancellationTokenSource.Token;

        if (notifier != null)
        {
            notifier.Abort += _handler;
        }
    }

    public ExecutionOptions ExecutionOptions => _executionOptions;

    /// <summary>
    /// Opens a scope on a copy of the execution options, with the cancellation token which is also cancelled by the
    /// abort of the notifier.
    /// </summary>
    public static QueryAbortScope BeginOnCopy(GlobalState owner, ExecutionOptions executionOptions, IProgressNotifier notifier)
    {
        // Works on a clone, so the caller's execution options keep their own token and are not
        // touched by Dispose.
        ExecutionOptions copy = executionOptions.Clone(owner, executionOptions, "BeginOnCopy");

        return new QueryAbortScope(owner, copy, notifier);
    }

    /// <summary>
    /// An abort may arrive after Dispose has disposed the source; that exception is swallowed.
    /// </summary>
    private void OnAbort(Object sender, EventArgs ea)
    {
        try
        {
            _cancellationTokenSource.Cancel();
        }
        catch (ObjectDisposedException)
        {
            // probably already disposed.
        }
    }

    /// <summary>
    /// Unsubscribes first, so no abort can reach a disposed source, then restores the token and
    /// disposes the source.
    /// </summary>
    public void Dispose()
    {
        if (_progressNotifier != null)
        {
            _progressNotifier.Abort -= _handler;
        }

        _executionOptions.CancellationToken = _previousToken;

        _cancellationTokenSource.Dispose();
    }
}
