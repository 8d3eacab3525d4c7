/*
 * Adds document and template listing to a data provider that also has row access through
 * IDmlProvider.
 */
namespace Draritix.Data;


public interface IDocumentManagement : IDataProvider, IDmlProvider
{
  /// <summary>
  /// The Can checks take only owner and execution options, while the Get listings also need a
  /// SqlExecutionStep.
  /// </summary>
  bool
    CanOpenDocuments
      ( GlobalState        owner
      , ExecutionOptions        executionOptions
      );

  bool
    CanSaveDocuments
      ( GlobalState        owner
      , ExecutionOptions        executionOptions
      );

  IEnumerable <IDmsDocument>
    GetDocuments
      ( GlobalState        owner
      , ExecutionOptions        executionOptions
      , SqlExecutionStep        sqlExecutionStep
      );

  /// <summary>
  /// Templates have their own open check, separate from the one for documents.
  /// </summary>
  bool
    CanOpenTemplates
      ( GlobalState        owner
      , ExecutionOptions        executionOptions
      );

  IEnumerable <IDmsTemplate>
    GetTemplates
      ( GlobalState        owner
      , ExecutionOptions        executionOptions
      , SqlExecutionStep        sqlExecutionStep
      );
}
