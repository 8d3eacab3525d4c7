/*
 * A data provider with row access that is opened with an optional context string.
 */
namespace Draritix.Data;


public interface
  IServiceDataProvider : IDataProvider, IDmlProvider
{
  void
    Open(GlobalState              owner,
              ExecutionOptions   executionOptions,
              SqlExecutionStep   sqlExecutionStep,
         string? context);
}
