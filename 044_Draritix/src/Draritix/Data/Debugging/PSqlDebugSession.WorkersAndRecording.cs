using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Draritix.Basics;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging;

public sealed partial class PSqlDebugSession : PSqlDebugContext, IDisposable, IPSqlDebugIoRecorder, IPSqlDebugIoObserver
{
#region Parallel workers
    /// <summary>
    ///   Closes a lane's open pass when the worker reaches the next iteration of the same
    ///   loop. Only the most recent passes per lane are kept, so cost is bounded
    ///   regardless of run duration.
    /// </summary>
    public override void OnWorkerPass(
      GlobalState          owner,
      PSqlDebugFrame       frame,
      PSqlStepPoint        stepPoint)
    {
    // A step point without a parent is not inside a loop, so it cannot start a pass.
    if (stepPoint.Parent is null)
      {
      return;
      }

    lock (stateLock)
      {
      lastWorkerOwner      = owner;
      lastWorkerOptions    = frame.ExecutionOptions;

      if (!lanes.TryGetValue(frame.Worker, out WorkerLane? lane))
        {
        lane = new(frame.Worker, frame.Unit.Name);
        lanes[frame.Worker] = lane;
        }

      // The lane follows a different loop when it has none yet, or when the step point belongs to
      // a loop that neither is the current one nor lies inside it; a nested loop keeps the outer
      // loop as the lane's loop.
      if (lane.Loop is null || (!ReferenceEquals(stepPoint.Parent, lane.Loop) && !lane.Loop.Encloses(stepPoint)))
        {
        lane.Loop = stepPoint.Parent;
        }

      // Only passes of the lane's current loop count; step points of a nested loop enclosed by it
      // are ignored here, so the nested loop's iterations do not split the outer pass into pieces.
      if (!ReferenceEquals(stepPoint.Parent, lane.Loop))
        {
        // Passing through a nested loop: neither a new lane pass nor still this one.
        return;
        }

      double now = ActiveMs();

      // Paused time is left out, so the origin is on the same clock as the pass times.
      parallelOriginMs ??= now;

      // A new pass means the previous one is done.
      lane.Open?.EndMs = now;

      lane.Open = new(frame.CurrentPass, frame.Id, now);
      lane.Passes.Add(lane.Open);

      // Oldest passes are dropped first, so with a limit of 100 the 101st pass removes pass 1 and
      // the list stays at 100 entries.
      if (lane.Passes.Count > MaximumPassesPerLane)
        {
        lane.Passes.RemoveAt(0);
        }
      }
    }

    /// <summary>
    ///   Marks the lane's open pass as failed; the pass is closed when the frame leaves,
    ///   not here, so the failed pass has a finish time as well.
    /// </summary>
    private void ParallelException(PSqlDebugFrame frame)
    {
    lock (stateLock)
      {
      // An exception outside any open pass, or on a worker never seen in a loop, leaves no mark.
      if (!lanes.TryGetValue(frame.Worker, out WorkerLane? lane) ||
           lane.Open is null)
        {
        return;
        }

      lane.Open.Failed = true;
      }
    }

    /// <summary>
    ///   Closes a lane's open pass when its worker's frame leaves before the next pass
    ///   started; the bars are otherwise closed only by the next pass's bar starting.
    /// </summary>
    private void ParallelFrameLeft(PSqlDebugFrame frame)
    {
    // A frame whose caller runs on another worker, or that has no caller, is the top frame of its
    // worker; when it leaves, the worker is done, so the open pass closes whichever frame started
    // it.
    bool topFrame = frame.Caller is null ||
                    frame.Caller.Worker != frame.Worker;

    lock (stateLock)
      {
      if (!lanes.TryGetValue(frame.Worker, out WorkerLane? lane) ||
           lane.Open is null)
        {
        return;
        }

      // A nested frame leaving closes the pass only if that frame opened it; otherwise the pass
      // goes on in the worker's outer frame.
      if (topFrame || lane.Open.FrameId == frame.Id)
        {
        lane.Open.EndMs = ActiveMs();
        lane.Open       = null;
        }
      }
    }
#endregion Parallel workers

#region Post-mortem
    public string? PostMortemPath { get; set; }

    private void WritePostMortem(
      GlobalState      owner,
      PSqlDebugFrame   frame,
      PSqlStepPoint    stepPoint,
      Exception        exception,
      PSqlDebugHandler? handler)
    {
    // Without a path nothing is written; a handled exception is written only when swallowed
    // exceptions are asked for as well.
    if (PostMortemPath is null ||
      (handler is not null &&
       !PostMortemSwallowed))
      {
      return;
      }

    string code =
      exception is ValidationException validation
        ? validation.MessageCode
        : exception.GetType()
                    .Name;

    // The key joins message code, unit and first source line, such as "E1|orders|42", so the same
    // failure at the same place writes once when only the first is kept.
    string key =
      $"{code}|{stepPoint.Unit.Name}|{stepPoint.SourceFirstLine.ToString(CultureInfo.InvariantCulture)}";

    // The key set is locked because workers can fail at the same time.
    lock (postMortemKeys)
      {
      if (PostMortemFirstPerCodeAndLocation &&
         !postMortemKeys.Add(key))
        {
        return;
        }
      }

    string message =
      handler is null
        ? FormattableString.Invariant($"Post-mortem: an exception nobody handles at line {stepPoint.SourceFirstLine} of {stepPoint.Unit.Name}.")
        : FormattableString.Invariant($"Post-mortem: an exception at line {stepPoint.SourceFirstLine} of {stepPoint.Unit.Name}, taken by {handler}.");

    string content =
      WriteSnapshot(frame,
                    stepPoint,
                    null,
                    message,
                    exception,
                    handler);

    // The counter is shared across threads, so each snapshot gets its own number even when two are
    // written at once.
    int index = Interlocked.Increment(ref postMortemCount);

    // The first snapshot uses the path as given; later ones put the number before the extension,
    // so "dump.json" becomes "dump.2.json", "dump.3.json" and so on in the same directory.
    string path = 
      index == 1
        ? PostMortemPath
        : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PostMortemPath)) ?? string.Empty,
                       $"{Path.GetFileNameWithoutExtension(PostMortemPath)}.{index.ToString(CultureInfo.InvariantCulture)}{Path.GetExtension(PostMortemPath)}");

    // The path is the operator's, not a data container; this is the debugger's own output,
    // so it goes direct.
    FileBasicUtility.WriteAllTextToFile(owner,
                                        frame.ExecutionOptions,
                                        path,
                                        content);

    // Locked because several workers can add paths at the same time.
    lock (PostMortemFiles)
      {
      PostMortemFiles.Add(path);
      }

    RaiseEvent(PSqlDebugEventKind.Output,
               GetLocation(frame,
                           stepPoint),
               message: $"{message} Written to {path}.",
               fill: e =>
                {
                e.OutputKind            = "post-mortem";
                e.ExceptionMessageCode  = (exception as ValidationException)?.MessageCode;
                });
    }
#endregion Post-mortem

#region Recorded evaluation output
    /// <summary>
    /// The recording a debugging session attaches for an I/O recording mode; null in the
    /// other modes.
    /// </summary>
    public PSqlDebugIoRecordingFile? Recording { get; private set; }

    public PSqlDebugIoRecordingMode IoRecordingMode => Recording?.Mode ?? PSqlDebugIoRecordingMode.None;

    /// <summary>
    /// Attaches a recording to the debugging session.
    /// </summary>
    public void AttachRecording(PSqlDebugIoRecordingFile recording)
    {
        Recording = recording;
    }

    void IPSqlDebugIoRecorder.Position(PSqlDebugIoRequest request)
    {
        Recording?.Position(request);
    }

    void IPSqlDebugIoRecorder.Record(
        GlobalState owner, ExecutionOptions executionOptions, PSqlDebugIoRequest request, PSqlDebugIoAnswer answer)
    {
        Recording?.Write(request, answer);
    }

    PSqlDebugIoAnswer IPSqlDebugIoRecorder.PlayBack(
        GlobalState owner, ExecutionOptions executionOptions, PSqlDebugIoRequest request)
    {
        // Read once, so a recording attached or replaced meanwhile cannot change between the check
        // and the read.
        PSqlDebugIoRecordingFile? recording = Recording;

        if (recording is null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendbg217",
                "Missing recording.");
        }

        return recording.Read(owner, executionOptions, request);
    }

    private void RecordingEnd()
    {
        Recording?.Dispose();
    }
    #endregion Recorded evaluation output

#region Resource use
    /// <summary>
    ///   The counters of a unit while resource use collection is switched on, created on
    ///   first use.
    /// </summary>
    public override PSqlDebugUnitCounters? GetCounters(PSqlDebugUnit unit)
    {
    // Counters are only handed out while collection is on; GetUnitCounters still finds ones made
    // earlier.
    if (!CollectResourceUse)
      {
      // Not collected.
      return null;
      }

    return counters.GetOrAdd(unit,
                            static u => new PSqlDebugUnitCounters(u));
    }

    /// <summary>
    ///   The counters of a unit, when any were collected, whether a worker continuation is
    ///   still counting or the evaluation has been read after it ended.
    /// </summary>
    public PSqlDebugUnitCounters? GetUnitCounters(PSqlDebugUnit unit)
    {
    return counters.TryGetValue(unit,
                               out PSqlDebugUnitCounters? result)
      ? result
      : null;
    }

    /// <summary>
    ///   The resource use per unit, and per statement point within a unit in source
    ///   order. The figures shown for a statement add those of the statements it
    ///   encloses; the self CPU figures are the statement's own.
    /// </summary>
    public PSqlDebugResourceUse[] GetResourceUse()
    {
    List<PSqlDebugResourceUse> result = [];

    // Stopwatch ticks to milliseconds.
    double toMs = 1000.0 / Stopwatch.Frequency;

    foreach (PSqlDebugUnitCounters c in counters.Values.OrderBy(static c => c.Unit.Id))
      {
      PSqlDebugUnit u       = c.Unit;
      // Arrays are sized by whichever is smaller, the step point count plus one or the collected
      // array length, so numbers beyond either bound are skipped, not indexed.
      int           size    = Math.Min(u.StepPoints.Count + 1,
                                       c.Hits.Length);

      long[]        elapsed = new long[size];
      long[]        cpu     = new long[size];
      long[]        sql     = new long[size];
      long[]        aPSql   = new long[size];
      long[]        aSql    = new long[size];
      long[]        io      = new long[size];
      long[]        bytes   = new long[size];

      var unitUse =
        new PSqlDebugResourceUse
          {
          Unit        = u.Name,
          Source      = u.Source?.Name,
          Kind        = u.Kind.ToString(),
          Level       = 0,
          };

      foreach (PSqlStepPoint sp in u.StepPoints)
        {
        int n = sp.Number;

        if (n >= size)
          {
          continue;
          }

        // Inclusive parts: attributed to this statement and the ones enclosing it.
        for (PSqlStepPoint? enc = sp; enc is not null; enc = enc.Parent)
          {
          int m = enc.Number;

          if (m < size)
            {
            elapsed[m] += c.ElapsedTicks[n];
            cpu    [m] += c.CpuPSqlNs   [n];
            sql    [m] += c.CpuSqlNs    [n];
            aPSql  [m] += c.AllocatedPSqlBytes[n];
            aSql   [m] += c.AllocatedSqlBytes[n];
            io     [m] += c.IoOperations[n];
            bytes  [m] += c.IoBytes      [n];
            }
          }

        // The unit total adds only each statement's own figures once, so nesting is not counted
        // twice.
        unitUse.ElapsedMs           += c.ElapsedTicks[n]           * toMs;
        unitUse.CpuPSqlMs           += c.CpuPSqlNs      [n]        / 1e6;
        unitUse.CpuSqlMs            += c.CpuSqlNs       [n]        / 1e6;
        unitUse.AllocatedPSqlBytes  += c.AllocatedPSqlBytes[n];
        unitUse.AllocatedSqlBytes   += c.AllocatedSqlBytes[n];
        unitUse.IoOperations        += c.IoOperations   [n];
        unitUse.IoBytes             += c.IoBytes        [n];
        }

      // The unit row's self CPU is its total, since the unit encloses no other unit's figures
      // here.
      unitUse.SelfCpuPSqlMs = unitUse.CpuPSqlMs;
      unitUse.SelfCpuSqlMs  = unitUse.CpuSqlMs;

      // The unit row shows the passes of its first statement, the invocation count.
      unitUse.Passes =
        u.StepPoints.Count > 0 && u.StepPoints[0].Number < size
          ? c.Hits[u.StepPoints[0].Number]
          : 0L;

      result.Add(unitUse);

      foreach (PSqlStepPoint sp in u.StepPoints
                                   .Where(sp => sp.Number < size && sp.Kind != PSqlStepPointKind.Pass)
                                   .OrderBy(static sp => sp.FirstLine)
                                   .ThenBy(static sp => sp.FirstColumn))
        {
        int n = sp.Number;

        result.Add(
          new PSqlDebugResourceUse
            {
            Unit                = u.Name,
            Source              = u.Source?.Name,
            Line                = sp.SourceFirstLine,
            Kind                = sp.StatementKind,
            Level               = sp.Depth + 1,
            Passes              = c.Hits[n],
            ElapsedMs           = elapsed[n] * toMs,
            CpuPSqlMs           = cpu[n]               / 1e6,
            CpuSqlMs            = sql[n]               / 1e6,
            AllocatedPSqlBytes  = aPSql[n],
            AllocatedSqlBytes   = aSql[n],
            IoOperations        = io[n],
            IoBytes             = bytes[n],
            SelfCpuPSqlMs       = c.CpuPSqlNs[n]              / 1e6,
            SelfCpuSqlMs        = c.CpuSqlNs[n]               / 1e6,
            });
        }
      }

    return result.ToArray();
    }
#endregion Resource use

#region I/O breakpoints
    /// <summary>
    ///   Registers a breakpoint on I/O under a new id.
    /// </summary>
    public PSqlIoBreakpoint SetIoBreakpoint(PSqlIoBreakpoint breakpoint)
    {
    PSqlIoBreakpoint stored =
      new()
        {
        Id           = Interlocked.Increment(ref nextIoBreakpointId),
        WhenStarting = breakpoint.WhenStarting,
        WhenFailed   = breakpoint.WhenFailed,
        Contains     = breakpoint.Contains,
        };

    lock (ioBreakpoints)
      {
      ioBreakpoints.Add(stored.Id, stored);
      }

    return stored;
    }

    public bool RemoveIoBreakpoint(int id)
    {
    lock (ioBreakpoints)
      {
      return ioBreakpoints.Remove(id);
      }
    }
#endregion I/O breakpoints

#region PSql breakpoints, session I/O

    /// <summary>
    ///   A location that is the same wherever a loop happens to be is of no use when debugging
    ///   a parallel execution; the iteration is added when there is one.
    /// </summary>
    internal static string FormatPSqlLocation(PSqlDebugFrame frame,
                                              PSqlStepPoint  stepPoint)
    {
    int pass = frame.CurrentPass;

    // A pass of zero or less means no loop iteration, and the location is unit and line alone.
    return
      pass <= 0
        ? FormattableString.Invariant($"{stepPoint.Unit.Name}:{stepPoint.SourceFirstLine}")
        : FormattableString.Invariant($"{stepPoint.Unit.Name}:{stepPoint.SourceFirstLine} {"·"} iteration {pass}");
    }

    public void OnIoStarting(
      GlobalState        owner,
      ExecutionOptions   executionOptions,
      LoggedSessionIO    sessionIO)
    {
    // Counted for each I/O, whether or not it happens in a debugged frame.
    CountEvaluationIo(owner, executionOptions);

    PSqlDebugFrame? frame = PSqlDebugRuntime.CurrentFrame;
    PSqlStepPoint?  at    = frame?.Current;

    // Only I/O from a frame of this session gets a location or can pause here; frames of other
    // contexts are left alone.
    if (frame is null || at is null || !ReferenceEquals(frame.Context, this))
      {
      return;
      }

    sessionIO.PSqlLocation = FormatPSqlLocation(frame, at);

    PSqlIoBreakpoint? hit = FindIoBreakpoint(sessionIO, starting: true);

    if (hit is null)
      {
      return;
      }

    hit.Hits++;

    PauseHere(owner,
              frame,
              at,
              default,
              PSqlDebugPauseReason.IoBreakpoint,
              $"Paused on I/O breakpoint {hit.Id} before {sessionIO.Action} on {sessionIO.DataContainerAlias ?? "a data container"}{(string.IsNullOrEmpty(sessionIO.Url) ? string.Empty : " to " + sessionIO.Url)}.",
              evt => evt.Breakpoint = hit.Id);
    }
#endregion

    /// <summary>
    /// Milliseconds on the stopwatch clock, less the time spent paused.
    /// </summary>
    private double ActiveMs()
    {
    // Paused time is taken off so pass durations and the parallel origin leave out time stopped at
    // a breakpoint.
    return Stopwatch.GetTimestamp() * 1000.0 / Stopwatch.Frequency -
            GetPausedTime().TotalMilliseconds;
    }

    /// <summary>
    /// Remembers the owner, options and session manager of the last worker, so the shared
    /// items can still be read after the execution has ended.
    /// </summary>
    private void NoteWorkerSession(GlobalState owner, PSqlDebugFrame frame)
    {
    lastWorkerOwner      = owner;
    lastWorkerOptions    = frame.ExecutionOptions;
    lastWorkerManager    = frame.SessionManager;
    }

    /// <summary>
    /// A row is recorded in the loop table when an iteration ends, and written to the
    /// journal when there is one.
    /// </summary>
    private void EndPass(PSqlDebugFrame frame, PSqlDebugLoopTable table, OpenPass open)
    {
    int pass = open.Pass;

    Dictionary<string, string?> end =
      ReadLoopValues(frame,
                     table,
                     open.Variables,
                     fieldsOfTheLoop: false);

    PSqlDebugLoopRow row =
      new()
        {
        Pass   = pass,
        Worker = frame.Worker
        };

    foreach (string variable in table.Variables)
      {
      // A variable the statement defines has no start value; it is afterwards.
      row.Values[variable] =
        open.AtStart.TryGetValue(variable, out string? start)
          ? start
          : (end.TryGetValue(variable, out string? end2) ? end2 : null);
      }

    lock (stateLock)
      {
      // The table keeps at most 10000 rows; beyond that rows are only counted as not kept, while
      // the journal still gets every pass.
      if (table.Rows.Count < 10000)
        {
        table.Rows.Add(row);
        }
      else
        {
        table.RowsNotKept++;
        }
      }

    PSqlDebugJournal? journal = Journal;

    if (journal is not null)
      {
      JsonObject values = new();

      foreach (KeyValuePair<string, string?> value in row.Values)
        {
        values[value.Key] = value.Value;
        }

      JsonObject json =
        new()
          {
          ["kind"]   = "pass",
          };

      if (table.Source is not null)
        {
        json["source"] = table.Source;
        }

      json["line"]   = table.Line;
      json["unit"]   = table.Unit;
      json["pass"]   = pass;
      json["worker"] = frame.Worker;
      json["table"]  = table.Id;
      json["values"] = values;

      journal.Write(json, Run);
      }
    }

    /// <summary>
    ///   Where the lanes are, as they were at the moment of the request: paused for one
    ///   with a paused thread, running for one with a frame still entered, and done for
    ///   the rest.
    /// </summary>
    public List<PSqlDebugWorkerLane> GetParallel()
    {
    lock (stateLock)
      {
      // Read under the lock, so all lanes share one "now" and a running pass's elapsed time
      // matches its state.
      double         now = ActiveMs();
      List<PSqlDebugWorkerLane> result = [];

      foreach (WorkerLane lane in lanes.Values.OrderBy(static l => l.Worker))
        {
        PausedState? paused =
          pausedThreads.Values
                        .FirstOrDefault(p => p.Frame.Worker == lane.Worker);

        // The deepest frame of the worker that is still entered, if any.
        PSqlDebugFrame? running =
          workers.Values
                  .Where(f => f.Worker == lane.Worker)
                  .OrderByDescending(f => f.Depth)
                  .FirstOrDefault();

        PSqlDebugWorkerLane laneStatus =
          new()
            {
            Worker = lane.Worker,
            Unit   = lane.Unit,
            State  =
                paused is not null ? "paused"
              : running is not null ? "running"
              : "done",
            Location =
                paused?.Location ?? (running?.Current is null
                  ? null
                  : GetLocation(running, running.Current)),
            };

        foreach (OpenWorkerPass pass in lane.Passes)
          {
          laneStatus.Passes.Add(
            new PSqlDebugWorkerPass
              {
              Pass      = pass.Pass,
              StartMs   = pass.StartMs - parallelOriginMs.GetValueOrDefault(),
              ElapsedMs = (pass.EndMs ?? now) - pass.StartMs,
              Failed    = pass.Failed,
              Running   = pass.EndMs is null,
              });
          }

        result.Add(laneStatus);
        }

      return result;
      }
    }

    /// <summary>
    /// The items shared between the workers: locks, buffered output and atomics. Taken
    /// with the owner and options of a paused worker, or else of the last worker
    /// continuation, and the session manager its result was read with, where the
    /// environment still holds them.
    /// </summary>
    public List<PSqlDebugSharedItem> GetBetweenWorkers()
    {
    GlobalState?   owner;
    ExecutionOptions? options;

    lock (stateLock)
      {
      PausedState? paused = pausedThreads.Values.FirstOrDefault();
      owner               = paused?.Owner ?? lastWorkerOwner;
      options             = paused?.Frame.ExecutionOptions ?? lastWorkerOptions;
      }

    List<PSqlDebugSharedItem> result = [];

    // With no lanes, no worker has run, and nothing is shared.
    if (owner is null || options is null || lanes.Count == 0)
      {
      return result;
      }

    // The manager a worker's result was read with is preferred; the default one is looked up only
    // when none was noted.
    IProviderManager? manager = lastWorkerManager;

    if (manager is null)
      {
      try
        {
        manager =
          DefaultPSqlPackages.GetProviderManager_RemoteDb(
                                owner,
                                options, null, null);
        }
      catch (DraritixSystemException)
        {
        // Without a provider manager no shared items can be read, so the list is returned empty.
        return result;
        }
      }

    // The locks of the session.
    foreach ((string name, string userName, int _, int queue, DateTime? _, DateTime? lastUtc, DateTime? _, DateTime? _) in
             PSqlSessionLockRegistry.GetAllLocks(owner,
                                                 options,
                                                 manager))
      {
      result.Add(
        new PSqlDebugSharedItem
          {
          Kind    = "lock",
          Name    = name,
          Holder  = userName,
          Waiters = queue,
          LastUtc = lastUtc,
          });
      }

    List<PSqlDebugFrame> entered;

    lock (stateLock)
      {
      // Only top frames of each worker are taken, one per worker, since the output buffer belongs
      // to the worker, not the frame.
      entered =
        workers.Values
               .Where(static f => f.Caller is null ||
                                  f.Caller.Worker != f.Worker)
               .OrderBy(static f => f.Worker)
               .ToList();
      }

    foreach (PSqlDebugFrame topFrame in entered)
      {
      ValueTuple<string, string, bool, DateTime>[]? lines = null;

      try
        {
        lines =
          PSqlParallel.GetWorkerContext(topFrame.ExecutionOptions)
                      ?.OutputBuffer
                      ?.ToArray();
        }
      // The worker's context may be gone already; its output is then skipped.
      catch (Exception exception) when (exception is InvalidOperationException or ArgumentException)
        {
        lines = null;
        }

      if (lines is not { Length: > 0 })
        {
        continue;
        }

      // The most recent non-empty text; longer than 80 characters it is cut to 80 and an ellipsis
      // added.
      string? last =
        lines.LastOrDefault(static b => !string.IsNullOrEmpty(b.Item2)).Item2;

      result.Add(
        new PSqlDebugSharedItem
          {
          Kind          = "output",
          Name          = FormattableString.Invariant($"worker {topFrame.Worker}"),
          Value         = FormattableString.Invariant($"{lines.Count(static b => b.Item3)} line(s) buffered"),
          LastChangedBy = last is null ? null : last.Length > 80 ? last[..80] + "…" : last,
          LastUtc       = lines[^1].Item4,
          });
      }

    // The atomics of the session.
    foreach ((string name, string variable, decimal? number, long? element, long? character, long _, long _, (double _, DateTime _, DateTime? lastChangedUtc, string? gate)) in
             PSqlSessionAtomicRegistry.GetAll(owner,
                                              options,
                                              manager))
      {
      string? value =
        number?.ToString(CultureInfo.InvariantCulture)
          ?? (element is not null
                ? FormattableString.Invariant($"{element} element(s)")
                : character is not null
                    ? FormattableString.Invariant($"{character} character(s)")
                    : null);

      result.Add(
        new PSqlDebugSharedItem
          {
          Kind          = "atomic",
          Name          = name,
          Value         = value,
          LastChangedBy = gate ?? variable,
          LastUtc       = lastChangedUtc,
          });
      }

    return result;
    }
}
