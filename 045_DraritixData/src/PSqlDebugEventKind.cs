namespace Draritix.Data;


/// <summary>
/// The events a debug session reports to the client.
/// </summary>
public enum PSqlDebugEventKind
{
  Paused,

  Resumed,

  Output,

  /// <summary>
  /// A unit was parsed and checked as it is seen by the client — which may be a unit from a debugging
  /// session on another tenant that a compile listener mirrors here, so that the interactive session sees
  /// its source.
  /// </summary>
  UnitCompiled,

  BreakpointChanged,

  ValueChanged,

  /// <summary>
  /// A command was turned down: eager evaluation present, data access not allowed, dependency not
  /// accepted. The runtime has NOT moved — there is no <c>PSqlDebugPauseInfo</c>, no <c>Resumed</c>, and
  /// clients must present the refusal and keep the session suspended in its previous state. A reason, for
  /// instance a host REPL that still owns this session's input stream, may travel with it.
  /// </summary>
  Refused,

  Ended
}
