/*
 * Lets callers run work under a named selection, switching it only when no other thread is inside
 * a call under a different one. Threads with the same selection can run at the same time, and a
 * thread may nest calls as long as it keeps the same selection. Callers that cannot enter wait in
 * first-come order, so a later caller cannot overtake an earlier waiter with another selection.
 * The change callback runs outside the lock while a switching flag holds every other caller back,
 * and the result of the callback decides the recorded selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Draritix.Basics;

using static System.Environment;

namespace Draritix.Data;

/// <summary>
/// Applies selection switches with exclusive access. Re-entrant switches for the same selection are allowed.
/// </summary>
public sealed class SessionSelectionGate
{
    /// <summary>
    /// Timed waits make each waiter check for cancellation at least this often, even when nothing
    /// pulses the monitor.
    /// </summary>
    private const int MillisecondsBetweenCancellationChecks = 100;

    private readonly object _mutex = new();
    private readonly LinkedList<string> _waitingSelections = new();
    /// <summary>
    /// Maps a managed thread id to its nesting depth; _activeCallCount counts threads, not nested
    /// calls.
    /// </summary>
    private readonly Dictionary<int, int> _activeCounts = new();

    private string _currentSelection;
    private bool _switching;
    private int _activeCallCount;

    /// <summary>
    /// Gets the selection that was explicitly applied by this gate.
    /// </summary>
    public string CurrentSelection
    {
        get
        {
            lock (_mutex)
            {
                return _currentSelection;
            }
        }
    }

    /// <summary>
    /// Runs the supplied action while the selection is guaranteed to be current.
    /// </summary>
    /// <typeparam name="T">Callback result type.</typeparam>
    public T Run<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string selection,
        Action<string, string> change,
        Func<T> call)
    {
        var threadId = CurrentManagedThreadId;
        var switched = false;
        string previousSelection = null;
        Stopwatch waitingStopwatch = null;

        lock (_mutex)
        {
            if (_activeCounts.TryGetValue(threadId, out var activeCount))
            {
                // A nested call cannot switch, because the outer call depends on the current
                // selection and waiting here would deadlock on itself.
                if (_currentSelection != selection)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenssg001",
                        $"A call for '{selection}' was made from within a call for '{_currentSelection}' on the same session.");
                }

                _activeCounts[threadId] = activeCount + 1;
            }
            else
            {
                LinkedListNode<string> waitingNode = null;
                try
                {
                    // With queue [A, B], the waiter A at the head may enter. A new caller for A
                    // walks past A, reaches B and must wait.
                    while (!CanEnter(selection, waitingNode))
                    {
                        if (waitingNode is null)
                        {
                            // A caller that can enter at once is never queued or timed.
                            waitingNode = _waitingSelections.AddLast(selection);
                            waitingStopwatch = Stopwatch.StartNew();
                        }

                        executionOptions.CancellationToken.ThrowIfCancellationRequested();

                        Monitor.Wait(_mutex, MillisecondsBetweenCancellationChecks);
                    }
                }
                finally
                {
                    // Also runs when cancellation throws, so the queue never keeps a dead entry,
                    // and the pulse lets the callers behind it check again.
                    if (waitingNode is not null)
                    {
                        _waitingSelections.Remove(waitingNode);
                        Monitor.PulseAll(_mutex);
                    }
                }

                if (_currentSelection != selection)
                {
                    switched = true;
                    previousSelection = _currentSelection;
                    // Cleared during the switch so that a failed change leaves no selection
                    // recorded, which forces the next caller to switch again.
                    _currentSelection = null;
                    _switching = true;
                }

                _activeCallCount++;
                _activeCounts[threadId] = 1;
            }
        }

        if (waitingStopwatch is not null)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                $"Waited {waitingStopwatch.Elapsed.TotalMilliseconds:N0} ms for the session to take a call for '{selection}'.",
                "itgenssg002",
                LoggingLevel.Debug,
                durationMs: waitingStopwatch.Elapsed.TotalMilliseconds);
        }

        try
        {
            if (switched)
            {
                var installed = false;

                try
                {
                    // Runs outside the lock; _switching blocks new entries, including callers with
                    // the same selection, until this completes.
                    change(selection, previousSelection);
                    installed = true;
                }
                finally
                {
                    lock (_mutex)
                    {
                        _currentSelection = installed ? selection : null;
                        _switching = false;
                        Monitor.PulseAll(_mutex);
                    }
                }
            }

            return call();
        }
        finally
        {
            lock (_mutex)
            {
                var activeCount = _activeCounts[threadId];

                if (activeCount > 1)
                {
                    _activeCounts[threadId] = activeCount - 1;
                }
                else
                {
                    // Only the outermost call of a thread releases its slot and wakes waiters, who
                    // may now switch to another selection.
                    _activeCounts.Remove(threadId);
                    _activeCallCount--;
                    Monitor.PulseAll(_mutex);
                }
            }
        }
    }

    private bool CanEnter(
        string selection,
        LinkedListNode<string> waiting)
    {
        if (_switching)
        {
            return false;
        }

        if (_activeCallCount > 0 && _currentSelection != selection)
        {
            return false;
        }

        for (var node = _waitingSelections.First; node is not null && node != waiting; node = node.Next)
        {
            if (node.Value != selection)
            {
                return false;
            }
        }

        return true;
    }
}
