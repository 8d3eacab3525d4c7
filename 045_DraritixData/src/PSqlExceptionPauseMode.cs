/*
 * When to pause on exceptions: never, only on uncaught ones, or on all.
 */
namespace Draritix.Data;


public enum PSqlExceptionPauseMode
{
  None,
  Uncaught,
  All
}
