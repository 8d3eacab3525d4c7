/*
 * Why a PSQL debug session paused, from start and breakpoints to steps and exceptions.
 */
namespace Draritix.Data;


public enum PSqlDebugPauseReason
{
  Start,
  Breakpoint,
  Step,
  Pause,
  Exception,
  DataBreakpoint,
  IoBreakpoint
}
