/*
 * Reports how many fields a query plan produces.
 */
namespace Draritix.Data;


public interface
  IQueryPlan
{
  int
    GetFieldCount(GlobalState        owner,
                  ExecutionOptions   executionOptions,
                  SqlExecutionStep   sqlExecutionStep);
}
