/*
 * Declares a DDL provider that starts creating a table and hands back an ICreateTableWriter, with
 * batch size, retry count, retry interval and tolerated failed rows fixed when creation begins.
 */
namespace Draritix.Data;


public interface IDdlStreamingProvider : IDdlProvider
{
  /// <summary>
  /// Read-only capability flag describing whether an existing table can be replaced atomically;
  /// replaceExisting on BeginCreateTable is the related request.
  /// </summary>
  bool
    CanReplaceTableAtomically
  {
    get;
  }

  ( ActionResultStatus   ResultStatus
  , ICreateTableWriter   Writer
  ) BeginCreateTable
    ( GlobalState           owner
    , ExecutionOptions      executionOptions
    , SqlExecutionStep      sqlExecutionStep
    , string                applicationCode
    , string                nonStandardizedPartitionCode
    , string                catalogName
    , string                schemaName
    , string                name
    , string                code
    , DatabaseColumnDefinitionCollection   fields
    , bool                  replaceExisting
    , long?                 maxBatchSizeRows
    , int                   maxBatchRetryCount
    , int                   retryBatchIntervalMs
    , long                  retryMaxBatchAcceptableFailedRows
    , string                documentation
    );
}
