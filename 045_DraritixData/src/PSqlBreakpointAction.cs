/*
 * What a breakpoint does when hit: pause, log or take a snapshot.
 */
namespace Draritix.Data;


public enum PSqlBreakpointAction
{
  Pause,
  Log,
  Snapshot
}
