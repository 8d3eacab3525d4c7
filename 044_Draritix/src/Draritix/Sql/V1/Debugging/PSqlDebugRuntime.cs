using System;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// Runtime of the PSQL debugger: the current call stack of the thread and the
/// hook for the step points embedded in the PSQL tree.
/// </summary>
public static class PSqlDebugRuntime
{
  /// <summary>
  /// Method of the hook <see cref="OnStep"/>.
  /// </summary>
  internal static readonly MethodInfo onStepMethodInfo = ExpressionUtility.EnsureNotNull(
    typeof(PSqlDebugRuntime).GetMethod("OnStep", BindingFlags.Static | BindingFlags.Public),
    nameof(onStepMethodInfo));

  /// <summary>
  /// Method of the hook <see cref="OnException"/>.
  /// </summary>
  internal static readonly MethodInfo onExceptionMethodInfo = ExpressionUtility.EnsureNotNull(
    typeof(PSqlDebugRuntime).GetMethod("OnException", BindingFlags.Static | BindingFlags.Public),
    nameof(onExceptionMethodInfo));

  /// <summary>
  /// One call stack per thread; frames pushed on one thread are never seen by another.
  /// </summary>
  [ThreadStatic]
  private static PSqlDebugFrame? currentFrame;

  /// <summary>
  /// The frame of the PSQL unit currently running on this thread, or <c>null</c>.
  /// </summary>
  public static PSqlDebugFrame? CurrentFrame => currentFrame;

  /// <summary>
  /// Gets the debug context of the given process, or <c>null</c> when debugging
  /// is not active.
  /// </summary>
  public static PSqlDebugContext? GetDebugContext(ExecutionOptions? executionOptions) =>
    executionOptions?.PSqlDebugContext as PSqlDebugContext;

  /// <summary>
  /// Hook running at each step point embedded in the PSQL trees.
  /// </summary>
  public static void OnStep(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    PSqlStepPoint stepPoint,
    ISparseArray? row)
  {
    PSqlDebugFrame? frame = currentFrame;

    // A step point of a unit without its own frame on this thread gets a throw-away frame, which
    // is not pushed as the current frame.
    if (frame is null || !ReferenceEquals(frame.Unit, stepPoint.Unit))
    {
      frame = GetTransientFrame(stepPoint, row, executionOptions);

      if (frame is null)
      {
        // No debugging, tracing or flamegraph.
        return;
      }
    }

    frame.Current = stepPoint;

    // A null row keeps the last known row so variables stay visible.
    if (!ReferenceEquals(frame.Row, row) && row is not null)
    {
      frame.Row = row;
    }

    if (stepPoint.Kind == PSqlStepPointKind.Pass)
    {
      frame.CountPass(stepPoint);

      if (frame.Worker != 0)
      {
        frame.Context.OnWorkerPass(owner, frame, stepPoint);
      }
    }
    else if (stepPoint.PassStepPoint is not null)
    {
      // A statement of the loop body is reached: reset the passes of the surrounding loop.
      frame.ResetPasses(stepPoint.PassStepPoint);
    }

    frame.MarkRan(stepPoint);

    PSqlDebugUnitCounters? counters = frame.Counters;

    if (counters is not null)
    {
      counters.CountHit(stepPoint);

      // An open interval, or a step point that runs SQL or calls out, closes the current
      // measurement so its cost goes to the right step point.
      if (frame.IntervalNeedsClosing || IsBoundary(stepPoint))
      {
        frame.MeasureBoundary(owner, stepPoint);
      }
    }

    PSqlDebugContext context = frame.Context;

    // Counting alone ends here; only step points where the context may stop go on to OnStep.
    if (context.CanPass(stepPoint))
    {
      // Nothing more to do for this step point.
      return;
    }

    context.OnStep(owner, frame, stepPoint, sqlExecutionStep);

    // Time spent paused in the debugger must not count against the statement, so measuring
    // restarts after OnStep.
    frame.RestartInterval(owner);
  }

  private static bool IsBoundary(PSqlStepPoint stepPoint)
  {
    return stepPoint.Kind switch
    {
      PSqlStepPointKind.EmbeddedSql or
      PSqlStepPointKind.Call or
      PSqlStepPointKind.ExecuteImmediate or
      PSqlStepPointKind.FunctionCall => true,
      _ => false,
    };
  }

  /// <summary>
  /// Hook running at exceptions to create exception points (PSQL error reporting LOG).
  /// </summary>
  public static void OnException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception exception,
    PSqlStepPoint stepPoint,
    ISparseArray? row)
  {
    PSqlDebugFrame? frame = currentFrame;

    if (frame is null || !ReferenceEquals(frame.Unit, stepPoint.Unit))
    {
      frame = GetTransientFrame(stepPoint, row, executionOptions);

      if (frame is null)
      {
        return;
      }
    }

    PSqlDebugContext context = frame.Context;

    // An exception propagating through several frames is reported once only.
    if (!context.NotifyExceptions || !context.IsNewException(exception))
    {
      return;
    }

    context.OnException(owner, frame, stepPoint, exception);
  }

  /// <summary>
  /// Enters a frame at the start of a procedure, a function or the anonymous block run.
  /// </summary>
  public static PSqlDebugFrame? EnterFrame(GlobalState owner, ExecutionOptions executionOptions, PSqlDebugUnit unit, ISparseArray? row)
  {
    PSqlDebugContext? context = GetDebugContext(executionOptions);

    if (context is null)
    {
      return null;
    }

    var frame = new PSqlDebugFrame(context, unit, row, executionOptions, currentFrame, false, null, null);

    // The caller's running interval is closed before the callee is pushed, so the call's cost is
    // split between them.
    currentFrame?.MeasureBoundary(owner, currentFrame.Current);

    frame.Counters = context.GetCounters(unit);

    currentFrame = frame;

    if (context.NotifyFrames)
    {
      context.OnFrameEntered(owner, frame);
    }

    return frame;
  }

  /// <summary>
  /// Leaves the given frame; step-out ending in this frame is applied.
  /// </summary>
  public static void LeaveFrame(GlobalState owner, PSqlDebugFrame? frame)
  {
    if (frame is null)
    {
      return;
    }

    // Time from the last step point up to the leaving belongs to the unit.
    frame.MeasureBoundary(owner, null);

    if (ReferenceEquals(currentFrame, frame))
    {
      // Only the top frame is popped; leaving a frame that is not current leaves the stack as it
      // is.
      currentFrame = frame.PreviousOnThread;

      // Back in the parent unit: restart its interval.
      currentFrame?.RestartInterval(owner);
    }

    // Worker frames running on another worker than their caller always report.
    bool reportToContext = frame.Context.NotifyFrames ||
      (frame.Worker != 0 && (frame.Caller is null || frame.Caller.Worker != frame.Worker));

    if (reportToContext)
    {
      frame.Context.OnFrameLeft(owner, frame);
    }
  }

  /// <summary>
  /// Enters a frame for a worker thread of a parallel (ORCHESTRATED) function.
  /// The worker frame is linked to the frame of the orchestrating thread.
  /// </summary>
  public static PSqlDebugFrame? EnterWorkerFrame(
    GlobalState owner,
    ExecutionOptions executionOptions,
    PSqlDebugFrame orchestratorFrame,
    int worker,
    IProviderManager sessionManager)
  {
    PSqlDebugContext? context = GetDebugContext(executionOptions);

    if (context is null)
    {
      return null;
    }

    // The worker frame takes its unit and row from the orchestrator frame but links to this
    // thread's own previous frame for popping.
    var frame = new PSqlDebugFrame(context, orchestratorFrame.Unit, orchestratorFrame.Row, executionOptions, orchestratorFrame, false, worker, currentFrame)
    {
      SessionManager = sessionManager,
    };

    currentFrame?.MeasureBoundary(owner, currentFrame.Current);

    frame.Counters = context.GetCounters(orchestratorFrame.Unit);

    currentFrame = frame;

    // Unlike EnterFrame, worker frames are always reported, whatever NotifyFrames says.
    context.OnFrameEntered(owner, frame);

    return frame;
  }

  /// <summary>
  /// The current time of the process; the fixed time while replaying a trace.
  /// </summary>
  public static DateTime GetUtcNow(ExecutionOptions? executionOptions) =>
    GetDebugContext(executionOptions)?.FixedUtcNow ?? DateTime.UtcNow;

  /// <summary>
  /// The current local time of the process; the fixed time while replaying a trace.
  /// </summary>
  public static DateTime GetLocalNow(ExecutionOptions? executionOptions) =>
    DateTime.SpecifyKind(GetUtcNow(executionOptions), DateTimeKind.Utc).ToLocalTime();

  /// <summary>
  /// The next fixed random number while replaying a trace, or <c>null</c>
  /// when the ordinary random number generator should be used.
  /// </summary>
  public static int? NextFixedRandom(ExecutionOptions? executionOptions, int minValue, int maxValue) =>
    GetDebugContext(executionOptions)?.NextFixedRandom(minValue, maxValue);

  /// <summary>
  /// Total time the debugged process has been paused.
  /// </summary>
  public static TimeSpan GetPausedTime(ExecutionOptions? executionOptions) =>
    GetDebugContext(executionOptions)?.GetPausedTime() ?? TimeSpan.Zero;

  private static PSqlDebugFrame? GetTransientFrame(PSqlStepPoint stepPoint, ISparseArray? row, ExecutionOptions executionOptions)
  {
    PSqlDebugContext? context = GetDebugContext(executionOptions);

    // Transient frames get the current frame as previous but are never made current.
    return context is null ? null : new PSqlDebugFrame(context, stepPoint.Unit, row, executionOptions, currentFrame, true, null, null);
  }
}
