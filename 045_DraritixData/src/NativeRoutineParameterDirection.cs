/*
 * Direction of a native routine parameter, including a return value.
 */
namespace Draritix.Data;


public enum
  NativeRoutineParameterDirection
{
  In
  , Out
  , InOut
  , Return
}
