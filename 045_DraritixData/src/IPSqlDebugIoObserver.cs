/*
 * Receives a callback when a logged session IO starts and another when it ends, both with the same
 * LoggedSessionIO.
 */
namespace Draritix.Data;


public interface IPSqlDebugIoObserver
{
  void OnIoStarting
    (GlobalState        owner
   , ExecutionOptions   executionOptions
   , LoggedSessionIO    sessionIO);

  void OnIoEnded
    (GlobalState        owner
   , ExecutionOptions   executionOptions
   , LoggedSessionIO    sessionIO);
}
