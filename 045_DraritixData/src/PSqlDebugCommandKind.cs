namespace Draritix.Data;


/// <summary>
/// The commands a client sends to a procedural-SQL debug session.
/// </summary>
public enum PSqlDebugCommandKind
{
  Continue,

  Pause,

  StepInto,

  StepOver,

  StepOut,

  LeaveLoop,

  RunToCursor,

  Stop,

  SetBreakpoint,

  RemoveBreakpoint,

  GetBreakpoints,

  SetIoBreakpoint,

  SetExceptionSettings,

  SetStepFilters,

  /// <summary>Make a parallel worker the one whose pauses are reported and whose variables are read.</summary>
  SelectWorker,

  GetCallStack,

  GetScope,

  Evaluate,

  SetValue,

  ReadValue,

  /// <summary>Registers a watch expression that is re-evaluated each time a pause is reported.</summary>
  AddWatch,

  GetWatches,

  /// <summary>Arms a data breakpoint: a value of the paused scope to watch for changes.</summary>
  PauseWhenValueChanges,

  /// <summary>Gets the current value of every visible variable, for inline display.</summary>
  GetInlineValues,

  GetWorkers,

  GetResourceUse,

  GetSnapshot,

  GetSource,

  /// <summary>Gets the group just started and the workers of the innermost active group.</summary>
  GetParallel,

  SetCoverage,

  GetCoverage,

  AddLoopTable,

  GetLoopTables
}
