/*
 * Whether a step filter matches by source or by unit.
 */
namespace Draritix.Data;


public enum PSqlStepFilterKind
{
  Source,

  Unit
}
