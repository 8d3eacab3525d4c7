using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Bounded log of the <see cref="CloudRunEvent">events</see> of one run, numbered by <see cref="CloudRunEvent.Sequence"/>.
/// Holding all events would let a long run or an endless loop of dbms_output.put_line stop the server, so the log is
/// bounded, in number and in text, and forgets its oldest events. A client that polls asks for the events after
/// the newest it saw and sees a <see cref="CloudRunEventPage.IsGap">gap</see> when events it had not yet asked for were
/// forgotten.
/// </summary>
public sealed class CloudRunEventLog
{
    /// <summary>
    /// Maximum number of events kept; older ones are forgotten. Must cover a long export's output trickling in.
    /// </summary>
    public const int MAX_EVENTS = 10_000;

    /// <summary>
    /// Maximum number of characters of event text kept in total, so a few very long lines cannot stand in for many short ones.
    /// </summary>
    public const long MAX_TEXT_CHARACTERS = 4_000_000;

    /// <summary>
    /// Maximum number of events returned for one read, so a very chatty run cannot build an oversized response.
    /// </summary>
    public const int MAX_EVENTS_PER_READ = 1_000;

    /// <summary>
    /// The time provider stamps each event, and it also times the waits of ReadAsync, so tests can
    /// drive both with a fake clock.
    /// </summary>
    readonly TimeProvider _timeProvider;
    readonly int _maxEventCount;
    readonly long _maxTextCharacters;
    readonly object _sync = new();
    readonly Queue<CloudRunEvent> _retained = new();
    long _lastSequence;
    long _retainedTextCharacters;
    bool _isCompleted;
    /// <summary>
    /// Continuations run asynchronously, so waking waiters never runs their code on the thread
    /// which appends, nor inside the lock.
    /// </summary>
    TaskCompletionSource _arrived = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public CloudRunEventLog(TimeProvider timeProvider, int maximumEvents = MAX_EVENTS, long maximumTextCharacters = MAX_TEXT_CHARACTERS)
    {
        _timeProvider = timeProvider;
        // At least one event is always kept, so even a zero or negative maximum leaves the newest
        // event readable.
        _maxEventCount = Math.Max(1, maximumEvents);
        // At least one character, for the same reason; a single event longer than this is still
        // kept, as the trimming loop below never removes the last event.
        _maxTextCharacters = Math.Max(1, maximumTextCharacters);
    }

    /// <summary>
    /// Number of the newest event, or zero if none is recorded yet.
    /// </summary>
    public long LastSequence
    {
        get { lock (_sync) { return _lastSequence; } }
    }

    /// <summary>
    /// Whether the run has ended so no more events follow.
    /// </summary>
    public bool IsCompleted
    {
        get { lock (_sync) { return _isCompleted; } }
    }

    /// <summary>
    /// Appends an event and wakes up anyone waiting for events to arrive. A long lived loop of put_line would
    /// otherwise overrun the server, so the oldest events are forgotten once the log holds
    /// <see cref="MAX_EVENTS">too many</see> in number or <see cref="MAX_TEXT_CHARACTERS">too much</see> text.
    /// </summary>
    public CloudRunEvent Append(
        CloudRunEventKind kind,
        int? statementOrdinal,
        string? text,
        bool? newLine,
        CloudRunStatementState? statementState,
        CloudRunState? runState,
        long? rowCount,
        double? durationMs,
        string? messageCode)
    {
        CloudRunEvent stored;
        TaskCompletionSource toWake;

        lock (_sync)
        {
            // Numbers start at 1 and have no gaps, as the increment happens under the lock
            // together with the enqueue.
            ++_lastSequence;
            stored = new CloudRunEvent(_lastSequence, _timeProvider.GetUtcNow().UtcDateTime, kind, statementOrdinal, text, newLine, statementState, runState, rowCount, durationMs, messageCode);
            _retained.Enqueue(stored);
            _retainedTextCharacters += text?.Length ?? 0;
            // Count above one protects the newest event: with a limit of 100 characters and a
            // single line of 150 characters, that line stays while all older ones go.
            while (_retained.Count > 1 && (_retained.Count > _maxEventCount || _retainedTextCharacters > _maxTextCharacters))
            {
                CloudRunEvent forgotten = _retained.Dequeue();
                _retainedTextCharacters -= forgotten.Text?.Length ?? 0;
            }

            // Swapping in a fresh source under the lock means each waiter is woken exactly once,
            // and a waiter arriving later waits for the next event.
            toWake = _arrived;
            _arrived = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        // Waking outside the lock keeps continuations from running while the lock is held.
        toWake.TrySetResult();
        return stored;
    }

    /// <summary>
    /// Records that the run has ended and wakes up anyone waiting for events to arrive.
    /// </summary>
    public void Complete()
    {
        TaskCompletionSource toWake;
        lock (_sync)
        {
            // Completion also swaps the source, so pollers waiting on an idle run return at once
            // with IsCompleted set.
            _isCompleted = true;
            toWake = _arrived;
            _arrived = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        }
        toWake.TrySetResult();
    }

    /// <summary>
    /// Reads up to <paramref name="maximum"/> events with a number beyond <paramref name="after"/>, oldest first.
    /// </summary>
    public CloudRunEventPage Read(long after, int maximum = MAX_EVENTS_PER_READ)
    {
        // The maximum is clamped to 1..1000, so zero or a negative number still returns one event
        // and a huge one cannot build an oversized page.
        int take = Math.Clamp(maximum, 1, MAX_EVENTS_PER_READ);

        lock (_sync)
        {
            List<CloudRunEvent> events = new(Math.Min(take, _retained.Count));
            foreach (CloudRunEvent candidate in _retained)
            {
                if (candidate.Sequence > after)
                {
                    events.Add(candidate);
                    if (events.Count >= take)
                        break;
                }
            }

            // With nothing retained, the first available number is one beyond the newest, so an
            // empty log reports a range that is empty.
            long firstAvailable = _retained.Count > 0 ? _retained.Peek().Sequence : _lastSequence + 1;
            // A gap needs a missing number between after and the oldest kept, and something new to
            // have been missed; for example after 5 with events 8..20 kept is a gap, while after
            // 20 with 8..20 kept is not.
            bool isGap = after + 1 < firstAvailable && after < _lastSequence;

            return new CloudRunEventPage(events, firstAvailable, _lastSequence, _isCompleted, isGap);
        }
    }

    /// <summary>
    /// Waits until an event with a number beyond <paramref name="after"/> arrives, the run has ended, or
    /// <paramref name="wait"/> is over, then reads as <see cref="Read"/> does.
    /// </summary>
    public async Task<CloudRunEventPage> ReadAsync(long after, int maximum, TimeSpan wait, CancellationToken cancellationToken)
    {
        Task arrived;
        lock (_sync)
        {
            // No waiting when there is already something newer, the run has ended, or no wait was
            // asked; the source is taken under the lock so an append right after cannot be missed.
            arrived = wait <= TimeSpan.Zero || _isCompleted || _lastSequence > after ? Task.CompletedTask : _arrived.Task;
        }

        if (!arrived.IsCompleted)
        {
            try
            {
                // Cancellation is not caught here, so it reaches the caller; only the timeout
                // turns into an ordinary read.
                await arrived.WaitAsync(wait, _timeProvider, cancellationToken).ConfigureAwait(false);
            }
            catch (TimeoutException)
            {
                // Waiting is merely an optimisation: an empty page lets the client ask again.
            }
        }

        // Reading after the wait, not before, picks up events which arrived during it.
        return Read(after, maximum);
    }
}
