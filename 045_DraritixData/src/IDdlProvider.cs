namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Provider of data definition statements.
/// </summary>
public interface IDdlProvider : IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <summary>
  /// Creates a table and returns the status and the number of created records in case of select into.
  /// </summary>
  (ActionResultStatus, long) CreateTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string applicationCode, string? nonStandardizedPartitionCode, string? catalogName, string? schemaName, string name, string? code, ResultSet resultSet, long? maxBatchSizeRows, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows, string? documentation);

  /// <summary>
  /// Drops a table and returns the status and a count.
  /// </summary>
  (ActionResultStatus, long) DropTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string applicationCode, string? nonStandardizedPartitionCode, string? catalogName, string? schemaName, string tableName);

  /// <summary>
  /// Optionally creates the given table when it cannot currently be found in the
  /// information schema.
  /// </summary>
  ActionResultStatus EnsureTableExists(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string? nonStandardizedPartitionCode, TableSpecification table, int preferredSqlDdlPerBatch);

  /// <summary>
  ///  Creates an index inside a table in a catalog and schema.
  /// </summary>
  (ActionResultStatus, long) CreateIndex(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string? nonStandardizedPartitionCode, string? catalogName, string? schemaName, string tableName, IndexSpecification index, bool failIfExists);

  /// <summary>
  ///  Drops an index inside a table in a catalog and schema.
  /// </summary>
  (ActionResultStatus, long) DropIndex(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string? nonStandardizedPartitionCode, string? catalogName, string? schemaName, string tableName, string indexName, bool failIfNotFound);
}
