using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Writes the rows of a table that is being created through the bulk insert of its provider: the
/// rows are kept until a batch is full, the rest is written at completion. Aborting drops the table.
/// </summary>
public sealed class GenericBufferedCreateTableWriter : ICreateTableWriter
{
    private readonly IDmlProvider provider;
    private readonly SqlExecutionStep sqlExecutionStep;
    private readonly string applicationCode;
    private readonly string nonStandardizedPartitionCode;
    private readonly string tableName;
    private readonly DatabaseColumnDefinitionCollection fields;
    private readonly EntityFieldCollection entityFields;
    private readonly long batchSizeRows;
    private readonly long? maxBatchSizeRows;
    private readonly int maxBatchRetryCount;
    private readonly int retryBatchIntervalMs;
    private readonly long retryMaxBatchAcceptableFailedRows;

    /// <summary>
    /// The rows not written yet.
    /// </summary>
    private readonly List<ISparseArray> buffer = new();

    /// <summary>
    /// The rows written so far.
    /// </summary>
    private long rowCount;

    /// <summary>
    /// Set by Complete or Abort; after it nothing more is written.
    /// </summary>
    private bool finished;

    /// <summary>
    /// New writer for the table <paramref name="tableName"/>, which exists already with
    /// <paramref name="tableSpecification"/>.
    /// </summary>
    public GenericBufferedCreateTableWriter(IDmlProvider provider, SqlExecutionStep sqlExecutionStep, string applicationCode, string nonStandardizedPartitionCode, string tableName, DatabaseColumnDefinitionCollection fields, TableSpecification tableSpecification, EntityFieldCollection entityFields, long batchSizeRows, long? maxBatchSizeRows, int maxBatchRetryCount, int retryBatchIntervalMs, long retryMaxBatchAcceptableFailedRows)
    {
        this.provider = provider;
        this.sqlExecutionStep = sqlExecutionStep;
        this.applicationCode = applicationCode;
        this.nonStandardizedPartitionCode = nonStandardizedPartitionCode;
        this.tableName = tableName;
        this.fields = fields;
        this.entityFields = entityFields;
        this.batchSizeRows = batchSizeRows;
        this.maxBatchSizeRows = maxBatchSizeRows;
        this.maxBatchRetryCount = maxBatchRetryCount;
        this.retryBatchIntervalMs = retryBatchIntervalMs;
        this.retryMaxBatchAcceptableFailedRows = retryMaxBatchAcceptableFailedRows;
    }

    /// <inheritdoc/>
    public long BatchSizeRows => batchSizeRows;

    /// <inheritdoc/>
    public ActionResultStatus WriteBatch(GlobalState owner, ExecutionOptions executionOptions, ResultSet batch)
    {
        EnsureNotFinished(owner, executionOptions);

        foreach (ISparseArray row in batch.Data)
        {
            buffer.Add(row);

            if (buffer.Count >= batchSizeRows)
            {
                Flush(owner, executionOptions);
            }
        }

        return ActionResultStatus.Successful;
    }

    /// <inheritdoc/>
    public long Complete(GlobalState owner, ExecutionOptions executionOptions)
    {
        EnsureNotFinished(owner, executionOptions);

        Flush(owner, executionOptions);

        finished = true;

        return rowCount;
    }

    /// <inheritdoc/>
    /// <remarks>A second Abort, or one after Complete, does nothing.</remarks>
    public void Abort(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (finished)
        {
            return;
        }

        finished = true;
        buffer.Clear();

        if (provider is IDdlProvider ddlProvider)
        {
            ddlProvider.DropTable(owner, executionOptions, sqlExecutionStep, applicationCode, nonStandardizedPartitionCode, null, null, tableName);
        }
    }

    /// <summary>
    /// Inserts the buffered rows.
    /// </summary>
    private void Flush(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (buffer.Count == 0)
        {
            return;
        }

        var rows = new ResultSet(owner, executionOptions, null, "itgenase716", QueryTreeType.Select, fields, buffer);

        (ActionResultStatus status, InsertResponse response) =
            provider.InsertBulk(owner, executionOptions, sqlExecutionStep, entityFields, rows, maxBatchSizeRows, nonStandardizedPartitionCode, maxBatchRetryCount, retryBatchIntervalMs, retryMaxBatchAcceptableFailedRows);

        if (!status.IsSuccessState())
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase717", $"The rows could not be written to the table '{tableName}': the driver answered {status}.");
        }

        rowCount += response?.RowsInserted ?? buffer.Count;
        buffer.Clear();
    }

    private void EnsureNotFinished(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (finished)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenase718", $"The writing of the table '{tableName}' has ended already.");
        }
    }
}
