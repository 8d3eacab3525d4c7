using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

using Draritix.Basics;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging;

/// <summary>
/// Drives the step debugger for a run.
/// </summary>
public sealed partial class PSqlDebugSession: PSqlDebugContext, IDisposable, IPSqlDebugIoRecorder, IPSqlDebugIoObserver
{
    /// <summary>
    /// The breakpoints of the session, as set; kept apart from the actions so the two cannot skew.
    /// </summary>
    public PSqlBreakpoint[] GetBreakpoints()
    {
        lock (stateLock)
        {
            // Clones are returned, ordered by id, so callers cannot change the live breakpoints.
            return breakpoints.Values.Select(s => s.Breakpoint.Clone()).OrderBy(b => b.Id).ToArray();
        }
    }

    #region Breakpoints

    public void SetExceptionSettings(PSqlExceptionSettings settings)
    {
        lock (stateLock) { exceptionSettings = settings; }
    }

    public PSqlExceptionSettings GetExceptionSettings()
    {
        lock (stateLock) { return exceptionSettings; }
    }

    public void SetStepFilters(IEnumerable<PSqlStepFilter> filters)
    {
        // The sequence is copied before taking the lock, so enumerating it never runs under the
        // lock and later changes to it do not reach the session.
        var array = filters.ToArray();
        lock (stateLock) { stepFilters = array; }
    }

    public PSqlStepFilter[] GetStepFilters()
    {
        // A copy is returned, so callers cannot change the filters in use.
        lock (stateLock) { return stepFilters.ToArray(); }
    }
    #endregion

    #region Units

    /// <summary>
    /// Binds the breakpoints to a unit that was compiled.
    /// </summary>
    public override void OnUnitCompiled(GlobalState owner, PSqlDebugUnit unit)
    {
        // Bound breakpoints are collected under the lock and their events raised after it is
        // released.
        var bound = new List<BreakpointState>();

        lock (stateLock)
        {
            foreach (var state in breakpoints.Values)
            {
                if (Bind(state, unit))
                {
                    bound.Add(state);
                }

                UpdatePendingReason(state);
            }
        }

        var message = FormattableString.Invariant($"{unit.Kind} {unit.Name} compiled with {unit.StepPoints.Count:N0} step points{(unit.Source == null ? string.Empty : " from " + unit.Source.Name)}.");

        RaiseEvent(PSqlDebugEventKind.UnitCompiled, null, null, message,
                   e => e.Location = new PSqlDebugLocation
                                     {
                                         UnitId   = unit.Id,
                                         Unit     = unit.Name,
                                         UnitKind = unit.Kind.ToString(),
                                         Source   = unit.Source?.Name,
                                     });

        foreach (var state in bound)
        {
            message = FormattableString.Invariant($"Breakpoint {state.Breakpoint.Id} bound to line {string.Join(", ", state.Breakpoint.BoundLines)} of {unit.Name}.");
            RaiseEvent(PSqlDebugEventKind.BreakpointChanged, null, null, message, e => e.Breakpoint = state.Breakpoint.Id);
        }
    }

    /// <summary>
    /// Binds a breakpoint to the step points of the unit, or to the single step point starting on its
    /// line. Returns whether a step point was newly bound.
    /// </summary>
    bool Bind(BreakpointState state, PSqlDebugUnit unit)
    {
        var breakpoint = state.Breakpoint;

        PSqlStepPoint? stepPoint;

        if (breakpoint.Kind == PSqlBreakpointKind.Unit)
        {
            // A code breakpoint binds to the first step point of a procedure or function with its
            // name, never of a script.
            stepPoint = unit.Kind != PSqlDebugUnitKind.Script && string.Equals(unit.Name, breakpoint.Unit, StringComparison.OrdinalIgnoreCase)
                      ? unit.StepPoints.FirstOrDefault()
                      : null;
        }
        else if (String.Equals(unit.Source?.Name, breakpoint.Source, StringComparison.OrdinalIgnoreCase))
        {
            // In a script only the statement starting on the line binds; in other units the
            // statement covering the line is looked up.
            stepPoint = unit.Kind == PSqlDebugUnitKind.Script
                      ? unit.StepPoints.FirstOrDefault(sp => sp.SourceFirstLine == breakpoint.Line)
                      : unit.FindStepPointForSourceLine(breakpoint.Line);
        }
        else
        {
            stepPoint = null;
        }

        // A step point already bound is skipped, so binding twice raises no second BreakpointBound
        // event.
        if (stepPoint is null || state.BoundStepPoints.Contains(stepPoint))
        {
            return false;
        }

        state.BoundStepPoints.Add(stepPoint);

        if (!breakpointsByStepPoint.TryGetValue(stepPoint, out var boundTo))
        {
            boundTo = new List<BreakpointState>();
            breakpointsByStepPoint.Add(stepPoint, boundTo);

            // A step point is armed only when its first breakpoint binds.
            stepPoint.Arm();
        }

        boundTo.Add(state);

        breakpoint.Bound         = true;
        breakpoint.PendingReason = null;

        if (!breakpoint.BoundLines.Contains(stepPoint.SourceFirstLine))
        {
            // Several statements of one line (a join condition, for one) bind in turn; the line is
            // listed once.
            breakpoint.BoundLines.Add(stepPoint.SourceFirstLine);
        }

        return true;
    }

    void Unbind(BreakpointState state)
    {
        foreach (var stepPoint in state.BoundStepPoints)
        {
            if (breakpointsByStepPoint.TryGetValue(stepPoint, out var boundTo))
            {
                boundTo.Remove(state);

                if (boundTo.Count == 0)
                {
                    breakpointsByStepPoint.Remove(stepPoint);
                    // The step point is disarmed only when its last breakpoint is unbound.
                    stepPoint.Disarm();
                }
            }
        }

        state.BoundStepPoints.Clear();
        state.Breakpoint.Bound = false;
    }

    void UpdatePendingReason(BreakpointState state)
    {
        // A bound breakpoint keeps no pending reason.
        if (state.Breakpoint.Bound)
        {
            return;
        }

        state.Breakpoint.PendingReason = state.Breakpoint.Kind == PSqlBreakpointKind.Unit
                                       ? $"Binds when the procedure or function '{state.Breakpoint.Unit}' is first called."
                                       : FormattableString.Invariant($"Binds when a statement of {state.Breakpoint.Source ?? "the run"} covering line {state.Breakpoint.Line} is compiled.");
    }
    #endregion

    #region Step filters

    /// <summary>
    /// Whether the step point is in a unit or source that is filtered out, and whether that filter
    /// has the breakpoints of the filtered step points ignored.
    /// </summary>
    bool IsFiltered(PSqlStepPoint stepPoint, out bool ignoreBreakpoints)
    {
        ignoreBreakpoints = false;

        // The first filter that matches decides whether breakpoints are ignored.
        foreach (var filter in stepFilters)
        {
            // A source filter never matches a unit without a source.
            var name = filter.Kind == PSqlStepFilterKind.Unit ? stepPoint.Unit.Name : stepPoint.Unit.Source?.Name;

            if (name is not null && Matches(filter.Pattern, name))
            {
                ignoreBreakpoints = filter.IgnoreBreakpoints;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A pattern matches the whole name: a star matches anything, names are compared without case.
    /// </summary>
    internal static bool Matches(string pattern, string text)
    {
        // Without a star the pattern is compared as a plain name, with no regular expression.
        if (!pattern.Contains('*'))
        {
            return string.Equals(pattern, text, StringComparison.OrdinalIgnoreCase);
        }

        // Each piece between stars is escaped and the result anchored, so "P_*" becomes ^P_.*$ and
        // must match the whole name.
        var regex = "^" + string.Join(".*", pattern.Split('*').Select(Regex.Escape)) + "$";
        return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    }
    #endregion

    #region Control

    public void Continue()
    {
        Send(new Command(CommandKind.Continue, null));
    }

    public void StepInto()
    {
        Send(new Command(CommandKind.StepInto, null));
    }

    public void StepOver()
    {
        Send(new Command(CommandKind.StepOver, null));
    }

    public void StepOut()
    {
        Send(new Command(CommandKind.StepOut, null));
    }

    public void LeaveLoop()
    {
        Send(new Command(CommandKind.LeaveLoop, null));
    }

    public void RunToCursor(GlobalState owner, string source, int line)
    {
        // The temporary breakpoint is removed once the run pauses on it.
        SetBreakpoint(owner, new PSqlBreakpoint { Kind = PSqlBreakpointKind.Line, Source = source, Line = line, Temporary = true });
        // Continue releases all paused threads so the run can reach the cursor line.
        Continue();
    }

    public void Pause()
    {
        lock (stateLock)
        {
            pauseRequested = true;
            UpdateMode();
        }
    }

    public void Stop()
    {
        lock (stateLock)
        {
            stopRequested = true;
            UpdateMode();
        }

        // Cancelling happens after the lock is released, so callbacks of the cancellation cannot
        // run under it.
        stopSource.Cancel();
    }

    /// <summary>
    /// Runs the action on the selected thread while that thread is paused, and waits for it up to the
    /// timeout. Returns false when the selected thread is not paused or the action did not finish in time.
    /// </summary>
    internal bool InvokeWhilePaused(Action<PausedState> action, TimeSpan timeout)
    {
        PausedState? paused;

        // The paused thread is looked up under the lock; waiting for the action happens outside
        // it.
        lock (stateLock) { pausedThreads.TryGetValue(selectedThreadId, out paused); }

        if (paused is null)
        {
            return false;
        }

        var command = new Command(CommandKind.Invoke, action);
        paused.Commands.Add(command);

        // Returns false when the timeout passes before the paused thread signals the command as
        // done.
        return command.Done.Wait(timeout);
    }

    void Send(Command command)
    {
        // After the run has ended, commands are dropped.
        if (HasEnded)
            return;

        var targets = new List<PausedState>();

        lock (stateLock)
        {
            if (command.Kind == CommandKind.Continue)
            {
                // Continue releases all paused threads; the run then stops at the next breakpoint it
                // reaches.
                allStop = false;
                // Continue also clears the all-stop, so the released threads do not halt again
                // along with one another.
                targets.AddRange(pausedThreads.Values);
            }
            else
            {
                if (pausedThreads.TryGetValue(selectedThreadId, out var paused))
                {
                    targets.Add(paused);
                }
            }
        }

        foreach (var target in targets)
        {
            // Each thread receives its own command object, so each has its own completion signal.
            target.Commands.Add(new Command(command.Kind, command.Action));
        }
    }
    #endregion

    #region Step reporting

    /// <summary>
    /// Called as execution of each step point is about to begin: the point where execution of a new
    /// statement begins, that can pause the run. Throws if the run was stopped.
    /// </summary>
    public override void OnStep(GlobalState owner, PSqlDebugFrame frame, PSqlStepPoint stepPoint, SqlExecutionStep sqlExecutionStep)
    {
        // The stop check comes first, so a stopped run neither counts coverage nor journals the
        // step.
        if (Volatile.Read(ref stopRequested))
        {
            throw CreateStopException(owner, frame.ExecutionOptions);
        }

        if (collectCoverage)
        {
            CountCoverage(stepPoint);
        }

        if (HasLoopTables)
        {
            LoopStep(frame, stepPoint);
        }

        if (JournalNeedsSteps)
        {
            JournalStep(frame, stepPoint);
        }

        PSqlDebugPauseReason? pauseReason         = null;
        string?               message             = null;
        int?                  breakpointId        = null;
        bool                  pausedForAll        = false;
        // Filtering is decided before the lock; it reads the stepFilters array, which is only ever
        // replaced as a whole.
        var                   filtered            = IsFiltered(stepPoint, out var ignoreBreakpoints);

        lock (stateLock)
        {
            // The checks run in priority order: pause at start, then a requested pause, then a
            // step target, then halting with another paused thread; only the first applies.
            if (pauseAtStartPending)
            {
                pauseAtStartPending = false;
                pauseReason         = PSqlDebugPauseReason.Start;
                message             = "Paused at the start of the run.";
            }
            else if (pauseRequested)
            {
                pauseRequested = false;
                pauseReason    = PSqlDebugPauseReason.Pause;
                message        = "Paused on request.";
            }
            else if (stepKind != StepKind.None && !filtered && IsStepTarget(frame, stepPoint))
            {
                pauseReason = PSqlDebugPauseReason.Step;
                message     = "Paused after a step.";
            }
            else if (allStop)
            {
                // Halt along with the thread that paused, except the thread being stepped.
                if (stepKind == StepKind.None || frame.ManagedThreadId != stepThreadId)
                {
                    pauseReason   = PSqlDebugPauseReason.Pause;
                    message       = FormattableString.Invariant($"Worker {frame.Worker} paused because another thread of the run paused.");
                    pausedForAll  = true;
                }
            }

            // The mode is recomputed under the lock after the pause flags above have been cleared.
            UpdateMode();
        }

        // A filtered step point still pauses on breakpoints, unless its filter ignores them.
        if (!filtered || !ignoreBreakpoints)
        {
            var (breakpointReason, breakpointMessage, hitBreakpointId) = CheckBreakpoints(owner, frame, stepPoint, sqlExecutionStep);

            if (breakpointReason.HasValue)
            {
                pauseReason  = breakpointReason;
                message      = breakpointMessage;
                breakpointId = hitBreakpointId;
                // A breakpoint of this thread outranks halting along with another thread, so the
                // pause is no longer reported as one for all.
                pausedForAll = false;
            }
        }

        // Data breakpoints are checked only when nothing else pauses this thread, or when it would
        // pause merely along with another thread; a hit then replaces that all-stop pause.
        if ((pauseReason is null || pausedForAll) && HasDataBreakpoints)
        {
            var dataPause = CheckDataBreakpoints(frame);

            if (dataPause is not null)
            {
                pauseReason  = PSqlDebugPauseReason.DataBreakpoint;
                message      = dataPause;
                pausedForAll = false;
            }
        }

        if (pauseReason.HasValue)
        {
            PauseHere(owner, frame, stepPoint, sqlExecutionStep, pauseReason.Value, message!,
                      e => e.Breakpoint = breakpointId, pausedForAll);
        }
    }

    /// <summary>
    /// Whether the step point is the target of the stepping request in progress.
    /// </summary>
    bool IsStepTarget(PSqlDebugFrame frame, PSqlStepPoint stepPoint)
    {
        var start = stepFrame;

        // Only the stepping thread, or the next statement of the script, is a target.
        var isStatementOfScript = IsNextStatementOfScript(frame, start);

        // Other threads are never step targets, except for the next statement of the script.
        if (frame.ManagedThreadId != stepThreadId && !isStatementOfScript)
        {
            return false;
        }

        switch (stepKind)
        {
            case StepKind.Into:
                {
                    return true;
                }

            case StepKind.Over:
                {
                    // Step over stops in the starting frame, in a caller of it, or anywhere when
                    // no frame was recorded; deeper calls run through.
                    return (start == null || frame == start || frame.Depth < start.Depth)  || isStatementOfScript;
                }

            case StepKind.Out:
                {
                    // Step out stops only in a frame shallower than the starting one.
                    return start == null || frame.Depth < start.Depth;
                }

            case StepKind.LeaveLoop:
                {
                    if (start != null && frame.Depth < start.Depth)
                    {
                        // Out of a call made in the loop.
                        return true;
                    }

                    if (frame != start)
                    {
                        return false;
                    }

                    // The first step point of the same frame that lies outside the loop.
                    return stepLoop == null || (stepPoint != stepLoop && !stepLoop.Encloses(stepPoint));
                }

            default:
                {
                    return false;
                }
        }
    }
    #endregion

    #region Breakpoints of a step point

    /// <summary>
    /// Checks the breakpoints of a step point; returns the pause reason, message, and possibly the
    /// breakpoint, when one applies. Conditions are evaluated outside the lock, since that may query
    /// the database.
    /// </summary>
    (PSqlDebugPauseReason? PauseReason, string? Message, int? BreakpointId) CheckBreakpoints(GlobalState owner, PSqlDebugFrame frame, PSqlStepPoint stepPoint, SqlExecutionStep sqlExecutionStep)
    {
        BreakpointState[] states;

        lock (stateLock)
        {
            if (!breakpointsByStepPoint.TryGetValue(stepPoint, out var boundTo))
            {
                return (null, null, null);
            }

            // Only enabled breakpoints are copied under the lock; the copy lets conditions be
            // evaluated after the lock is released.
            states = boundTo.Where(s => s.Breakpoint.Enabled).ToArray();
        }

        PSqlDebugPauseReason? pauseReason = null;
        string? message = null;
        int? stoppedOn = null;

        foreach (var state in states)
        {
            var breakpoint = state.Breakpoint;

            if (!string.IsNullOrWhiteSpace(breakpoint.Condition))
            {
                bool conditionHolds;

                try
                {
                    conditionHolds = PSqlDebugEvaluator.EvaluateCondition(owner, frame, stepPoint, sqlExecutionStep, breakpoint.Condition);
                }
                catch (Exception ex)
                {
                    // A condition that throws pauses rather than being taken as false; the loop
                    // goes on, so a later breakpoint of the same step point can overwrite the
                    // message and id.
                    pauseReason = PSqlDebugPauseReason.Breakpoint;
                    message     = $"Paused because the condition '{breakpoint.Condition}' of breakpoint {breakpoint.Id} failed to evaluate: {ex.Message}";
                    stoppedOn   = breakpoint.Id;

                    continue;
                }

                if (!conditionHolds)
                {
                    continue;
                }
            }

            // Several threads can hit the same breakpoint outside the lock, so the count is raised
            // atomically; hits are only counted once the condition holds.
            var hitCount = Interlocked.Increment(ref state.Hits);
            breakpoint.Hits = hitCount;

            bool hitCountMatches;

            switch (breakpoint.HitCountMode)
            {
                case PSqlHitCountMode.Equal:
                    {
                        hitCountMatches = hitCount == breakpoint.HitCount;
                        break;
                    }

                case PSqlHitCountMode.AtLeast:
                    {
                        hitCountMatches = hitCount >= breakpoint.HitCount;
                        break;
                    }

                case PSqlHitCountMode.Multiple:
                    {
                        // A Multiple mode with a hit count of zero or less never matches, which
                        // also keeps the modulo from dividing by zero.
                        hitCountMatches = breakpoint.HitCount > 0 && hitCount % breakpoint.HitCount == 0;
                        break;
                    }

                default:
                    {
                        hitCountMatches = true;
                        break;
                    }
            }

            if (!hitCountMatches)
            {
                continue;
            }

            // The && binds first: this is a log point when the action is Log, or when a log
            // message is set and the action is not Pause.
            if (breakpoint.Action == PSqlBreakpointAction.Log || !string.IsNullOrEmpty(breakpoint.LogMessage) && breakpoint.Action != PSqlBreakpointAction.Pause)
            {
                // Logging point: records the log message instead of pausing.
                var logMessage = PSqlDebugEvaluator.FormatMessage(owner, frame, stepPoint, sqlExecutionStep, breakpoint.LogMessage ?? string.Empty);

                RaiseEvent(PSqlDebugEventKind.Output, GetLocation(frame, stepPoint), null, logMessage,
                           e =>
                           {
                               e.OutputKind = "log point";
                               e.Breakpoint = breakpoint.Id;
                           });
            }
            else if (breakpoint.Action == PSqlBreakpointAction.Snapshot)
            {
                var snapshotFile = WriteSnapshot(frame, stepPoint, PSqlDebugPauseReason.Breakpoint, FormattableString.Invariant($"Snapshot of breakpoint {breakpoint.Id} at line {stepPoint.SourceFirstLine} of {stepPoint.Unit.Name}, hit {hitCount} times."), null, null);
                SnapshotWritten?.Invoke(snapshotFile);

                RaiseEvent(PSqlDebugEventKind.Output, GetLocation(frame, stepPoint), null,
                           FormattableString.Invariant($"Snapshot written for breakpoint {breakpoint.Id}, hit {hitCount} times."),
                           e =>
                           {
                               e.OutputKind = "snapshot";
                               e.Breakpoint = breakpoint.Id;
                           });
            }
            else
            {
                // When several breakpoints pause here, the last one in the list supplies the
                // message and the id.
                pauseReason = PSqlDebugPauseReason.Breakpoint;
                stoppedOn   = breakpoint.Id;
                message     = FormattableString.Invariant($"Paused on breakpoint {breakpoint.Id} at line {stepPoint.SourceFirstLine} of {stepPoint.Unit.Name}") +
                              (string.IsNullOrWhiteSpace(breakpoint.Condition) ? string.Empty : $"; condition {breakpoint.Condition} true") +
                              FormattableString.Invariant($", hit {hitCount} times.");

                if (breakpoint.Temporary)
                {
                    message = FormattableString.Invariant($"Paused at the cursor: line {stepPoint.SourceFirstLine} of {stepPoint.Unit.Name}.");
                    // The run-to-cursor breakpoint is removed on its first pausing hit, so the
                    // cursor position does not stop the run again.
                    RemoveBreakpoint(breakpoint.Id);
                }
            }
        }

        return (pauseReason, message, stoppedOn);
    }
    #endregion

    #region Exceptions

    /// <summary>
    /// An exception may stop the run, depending on the settings and on a handler catching it.
    /// </summary>
    public override void OnException(GlobalState owner, PSqlDebugFrame frame, PSqlStepPoint stepPoint, Exception exception)
    {
        // Cancellations and the session's own stop exception never pause the run.
        if (exception is OperationCanceledException || IsStopException(exception))
        {
            // Stopping the run is not an exception worth pausing for.
            return;
        }

        var (handler, _)   = FindHandler(frame, stepPoint, exception);
        var messageCode = (exception as ValidationException)?.MessageCode;

        JournalException(frame, stepPoint, exception, handler);

        // An exception on a worker other than zero is also reported to the parallel handling.
        if (frame.Worker != 0)
        {
            ParallelException(frame);
        }

        // Write the post mortem at once, even when the session pauses on the exception below.
        WritePostMortem(owner, frame, stepPoint, exception, handler);

        PSqlExceptionSettings settings;

        lock (stateLock)
        {
            settings = exceptionSettings;
        }

        var hasHandler = handler is not null;

        // Pausing is skipped only when both the raising code and the handler are filtered; with no
        // handler found, the filter does not prevent the pause.
        if (IsFiltered(stepPoint, out _) && handler is not null && IsFiltered(handler.StepPoint ?? stepPoint, out _))
        {
            // Do not pause when both the exception and its handler are in filtered code.
            return;
        }

        var rule       = FindRule(owner, frame.ExecutionOptions, settings, messageCode, stepPoint);
        // A matching rule overrides the general mode: it pauses when raised, or when uncaught and
        // there is no handler.
        var pause      = rule is not null
                       ? rule.WhenRaised || (!hasHandler && rule.WhenUncaught)
                       : settings.Mode switch
                           {
                               PSqlExceptionPauseMode.Uncaught => !hasHandler,
                               PSqlExceptionPauseMode.All   => true,
                               _                               => false,
                           };

        if (!pause)
        {
            return;
        }

        // Name the code, otherwise the class, since an exception may have a class without a code.
        var name   = messageCode ?? exception.GetType().Name;

        string message;

        if (handler is null)
        {
            message = $"Paused on exception {name} at line {stepPoint.SourceFirstLine} of {stepPoint.Unit.Name}; no handler will catch it.";
        }
        else
        {
            message = $"Paused on exception {name} at line {stepPoint.SourceFirstLine} of {stepPoint.Unit.Name}; it will be caught by {handler}.";
        }

        // The exception is recorded before pausing, so it is known while the thread is paused.
        pausingException = (exception, handler, stepPoint);

        PauseHere(owner, frame, stepPoint, null, PSqlDebugPauseReason.Exception, message,
                  e =>
                  {
                      e.ExceptionMessageCode = messageCode;
                      e.ExceptionMessage     = exception.Message;
                      e.Handler              = handler?.ToString();
                      e.HandlerLine          = handler?.SourceFirstLine;
                  });
    }

    /// <summary>
    /// Searches the enclosing handlers of the statement being executed, through the callers: an
    /// exception in a procedure is caught by a handler of the caller when the procedure itself has
    /// none. Also returns the frame the handler is in, so a step out can pause in it.
    /// </summary>
    internal static (PSqlDebugHandler? Handler, PSqlDebugFrame? Frame) FindHandler(PSqlDebugFrame frame, PSqlStepPoint stepPoint, Exception exception)
    {
        var current = stepPoint;

        for (var f = frame; f != null; f = f.Caller)
        {
            // For callers, the statement being executed in that frame is where its handlers are
            // searched.
            if (f != frame)
            {
                current = f.Current;
            }

            if (current is null)
            {
                // A frame without a current step point has no handlers to search.
                continue;
            }

            var handler = PSqlDebugHandler.FindCatchingHandler(current.EnclosingHandlers, exception);

            if (handler is not null)
            {
                return (handler, f);
            }
        }

        return (null, null);
    }

    /// <summary>
    /// The rule that matches most closely: a predefined exception name scores highest, then an exact
    /// code, then a pattern by the number of characters it fixes; on a tie the first rule wins.
    /// </summary>
    PSqlExceptionRule? FindRule(GlobalState owner, ExecutionOptions executionOptions, PSqlExceptionSettings settings, string? messageCode, PSqlStepPoint stepPoint)
    {
        PSqlExceptionRule? best      = null;
        var                bestScore = -1;

        foreach (var rule in settings.Rules)
        {
            // Blank patterns match nothing and are skipped rather than treated as a star.
            if (string.IsNullOrWhiteSpace(rule.Pattern))
            {
                continue;
            }

            int score;

            // Patterns are uppercased before the lookup of predefined names, so rule names are
            // matched without case.
            var codes = PSqlParser.GetPredefinedExceptionMessageCodes(owner, executionOptions, rule.Pattern.ToUpperInvariant(), null);

            if (codes is not null)
            {
                if (messageCode is null || !codes.Contains(messageCode, StringComparer.OrdinalIgnoreCase))
                {
                    continue;
                }

                // A predefined exception name outranks any code or pattern, whatever its length.
                score = 1000;
            }
            else if (messageCode is not null && Matches(rule.Pattern, messageCode))
            {
                // An exact code scores its length plus MaximumPassesPerLane, a pattern only the
                // characters it fixes; "ORA*" scores 3, so a longer fixed prefix beats a shorter
                // one.
                score = rule.Pattern.Replace("*", string.Empty).Length + (rule.Pattern.Contains('*') ? 0 : MaximumPassesPerLane);
            }
            else if (messageCode is null && rule.Pattern == "*")
            {
                // A bare star is the only pattern that can match an exception without a code, and
                // it scores lowest, so any other matching rule wins over it.
                score = 0;
            }
            else
            {
                continue;
            }

            // An empty OnlyIn list means the rule applies everywhere; a pattern may match either
            // the unit name or its source name.
            if (rule.OnlyIn.Count > 0 && !rule.OnlyIn.Any(p => Matches(p, stepPoint.Unit.Name) || stepPoint.Unit.Source is not null && Matches(p, stepPoint.Unit.Source.Name)))
            {
                continue;
            }

            // NeverIn wins over OnlyIn: a unit on both lists is excluded.
            if (rule.NeverIn.Any(p => Matches(p, stepPoint.Unit.Name) || stepPoint.Unit.Source is not null && Matches(p, stepPoint.Unit.Source.Name)))
            {
                continue;
            }

            // Strictly greater, so on equal scores the rule listed first is kept.
            if (score > bestScore)
            {
                best      = rule;
                bestScore = score;
            }
        }

        return best;
    }
    #endregion
}
