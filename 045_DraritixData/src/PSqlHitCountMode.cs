/*
 * How a breakpoint hit count is compared: not at all, equal, at least, or a multiple.
 */
namespace Draritix.Data;


public enum PSqlHitCountMode
{
  None,

  Equal,

  AtLeast,

  Multiple
}
