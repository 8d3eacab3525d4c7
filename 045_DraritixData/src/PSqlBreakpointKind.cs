/*
 * Whether a breakpoint is placed on a line or on a whole unit.
 */
namespace Draritix.Data;


public enum PSqlBreakpointKind
{
  Line,
  Unit
}
