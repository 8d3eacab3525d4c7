using System;
using System.Threading;

namespace Draritix.Cloud.Shared.Runs;

/// <summary>
/// Execution time of an asynchronous run, which the run can <see cref="Hold">hold and resume</see>. While the clock is
/// being held, its <see cref="Executed"/> stands still and no alarm goes off. When a <see cref="Limit"/> was set, the
/// callback for reaching the limit is invoked once the clock has ticked for that long without being held.
/// </summary>
public sealed class CloudRunExecutionClock : IDisposable
{
    readonly TimeProvider _timeProvider;
    readonly TimeSpan? _limit;
    readonly Action _onLimitReached;
    readonly object _sync = new();
    ITimer? _alarm;
    bool _isRunning;
    bool _isStopped;
    bool _isHeld;
    bool _isLimitReached;
    long _runningSince;
    long _heldSince;
    TimeSpan _executedBeforeRunning;
    TimeSpan _heldBeforeResuming;

    /// <summary>
    /// A null limit means unlimited time: no alarm is ever created and the callback is never
    /// invoked.
    /// </summary>
    public CloudRunExecutionClock(TimeProvider timeProvider, TimeSpan? limit, Action onLimitReached)
    {
        _timeProvider = timeProvider;
        _limit = limit;
        _onLimitReached = onLimitReached;
    }

    /// <summary>
    /// Maximum execution time, or none when the execution time is not limited.
    /// </summary>
    public TimeSpan? Limit => _limit;

    /// <summary>
    /// Whether the run is held right now, so its clock is not ticking.
    /// </summary>
    public bool IsHeld
    {
        get { lock (_sync) { return _isHeld; } }
    }

    /// <summary>
    /// Whether the run has taken too long, so the <see cref="Limit">limit</see> was reached.
    /// </summary>
    public bool IsLimitReached
    {
        get { lock (_sync) { return _isLimitReached; } }
    }

    /// <summary>
    /// Execution time the statements have taken so far, without the time the run was held for waiting.
    /// </summary>
    public TimeSpan Executed
    {
        get { lock (_sync) { return ExecutedLocked(); } }
    }

    /// <summary>
    /// Time the run was held for, which is not counted among the <see cref="Executed"/> time.
    /// </summary>
    public TimeSpan Held
    {
        // While held, the current hold counts live; otherwise only holds already ended count.
        get { lock (_sync) { return _isHeld ? _heldBeforeResuming + _timeProvider.GetElapsedTime(_heldSince) : _heldBeforeResuming; } }
    }

    /// <summary>
    /// Starts ticking; called once the run starts executing.
    /// </summary>
    public void Start()
    {
        lock (_sync)
        {
            // A second Start would reset the running start and lose time already counted, so it is
            // ignored.
            if (_isRunning)
                return;

            _isRunning = true;
            _runningSince = _timeProvider.GetTimestamp();
            ArmLocked();
        }
    }

    /// <summary>
    /// Stops ticking and disarms the <see cref="Limit">limit</see> alarm, so <see cref="Executed"/> stands still and
    /// the time waited since is <b>not</b> counted; returns <see langword="false"/> if the run was not started, already
    /// held or already stopped.
    /// </summary>
    public bool Hold()
    {
        lock (_sync)
        {
            if (!_isRunning || _isStopped || _isHeld)
                return false;

            // Elapsed running time is folded in before the hold starts, so Executed stands still
            // while held.
            _executedBeforeRunning += _timeProvider.GetElapsedTime(_runningSince);
            _heldSince = _timeProvider.GetTimestamp();
            _isHeld = true;
            // The alarm is only disarmed, not disposed, so Resume can rearm the same timer.
            _alarm?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            return true;
        }
    }

    /// <summary>
    /// Resumes ticking, counting only time a statement executed; returns <see langword="false"/> if the run was not held or already stopped.
    /// </summary>
    public bool Resume()
    {
        lock (_sync)
        {
            if (!_isHeld || _isStopped)
                return false;

            _heldBeforeResuming += _timeProvider.GetElapsedTime(_heldSince);
            _runningSince = _timeProvider.GetTimestamp();
            _isHeld = false;
            // Rearming computes the time left from what was executed, so a run of limit 10s that
            // held after 7s gets an alarm in 3s.
            ArmLocked();
            return true;
        }
    }

    /// <summary>
    /// Stops ticking altogether, so the alarm is never set off; called once the run ends for any reason.
    /// </summary>
    public void Stop()
    {
        lock (_sync)
        {
            if (!_isRunning || _isStopped)
                return;

            // The open period, held or running, is closed into its total so both Executed and Held
            // are final after Stop.
            if (_isHeld)
            {
                _heldBeforeResuming += _timeProvider.GetElapsedTime(_heldSince);
                _isHeld = false;
            }
            else
            {
                _executedBeforeRunning += _timeProvider.GetElapsedTime(_runningSince);
            }

            _isStopped = true;
            _alarm?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }
    }

    public void Dispose()
    {
        ITimer? alarm;
        lock (_sync)
        {
            alarm = _alarm;
            _alarm = null;
        }
        // The timer is disposed outside the lock, so a callback waiting for the lock does not
        // block disposal.
        alarm?.Dispose();
    }

    /// <summary>
    /// Only a running, unheld, unstopped clock adds the live period; otherwise the stored total is
    /// the whole answer.
    /// </summary>
    TimeSpan ExecutedLocked() => _isRunning && !_isStopped && !_isHeld ? _executedBeforeRunning + _timeProvider.GetElapsedTime(_runningSince) : _executedBeforeRunning;

    void ArmLocked()
    {
        if (_limit is null || _isLimitReached)
            return;

        TimeSpan remaining = _limit.Value - ExecutedLocked();
        // A clock already past its limit fires at once rather than being given a negative due
        // time.
        if (remaining < TimeSpan.Zero)
            remaining = TimeSpan.Zero;

        if (_alarm is null)
            _alarm = _timeProvider.CreateTimer(AlarmRaised, null, remaining, Timeout.InfiniteTimeSpan);
        else
            _alarm.Change(remaining, Timeout.InfiniteTimeSpan);
    }

    void AlarmRaised(object? _)
    {
        bool raised = false;

        lock (_sync)
        {
            if (_limit is null || _isLimitReached)
                return;

            // A timer firing that raced with Hold or Stop finds the clock not ticking and does
            // nothing.
            if (!_isRunning || _isStopped || _isHeld)
                return;

            if (ExecutedLocked() >= _limit.Value)
            {
                _isLimitReached = true;
                raised = true;
            }
            else
            {
                // A timer firing early, as timers may, is rearmed for the rest rather than raising
                // the limit.
                ArmLocked();
            }
        }

        // The callback is invoked outside the lock and only once, as the flag was set under the
        // lock.
        if (raised)
            _onLimitReached();
    }
}
