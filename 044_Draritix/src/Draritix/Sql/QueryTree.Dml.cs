namespace Draritix.Sql.V1;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// What the trees of statements which write rows share: the budget of rows which may fail under
/// CONTINUE ON ERRORS, the log of the rows which failed, and the row tap which watches the rows
/// written.
/// </summary>
internal abstract partial class QueryTree
{
    /// <summary>
    /// Progress of one execution of a statement which writes rows, shared with the wrapper which
    /// ends the write when the statement fails.
    /// </summary>
    internal sealed class DmlWriteProgress
    {
        /// <summary>
        /// Step of the write; null until the write starts.
        /// </summary>
        public SqlExecutionStep WriteSqlExecutionStep { get; set; }

        /// <summary>
        /// Rows written so far.
        /// </summary>
        public long RowsAffected { get; set; }

        /// <summary>
        /// Budget of rows which may fail; null when every failure ends the statement.
        /// </summary>
        public BulkModificationBudget Budget { get; set; }

        /// <summary>
        /// Log the rows which failed are kept in.
        /// </summary>
        public DmlRowFailureLog FailureLog { get; set; }
    }

    /// <summary>
    /// Budget of the rows of one statement which may fail under CONTINUE ON ERRORS: a failed row
    /// is skipped and recorded until the number of failures exceeds the maximum.
    /// </summary>
    internal sealed class BulkModificationBudget
    {
        private readonly object syncRoot = new();

        private long used;

        /// <summary>
        /// Constructs a budget.
        /// </summary>
        /// <param name="continueOnErrors">Whether failed rows are skipped instead of ending the statement.</param>
        /// <param name="maximumFailures">Largest number of rows which may fail; null for no limit.</param>
        /// <param name="sqlExecutionId">Execution of the statement.</param>
        /// <param name="resultSetName">Name of the result set of the statement.</param>
        /// <param name="action">What the statement does, such as "insert".</param>
        /// <param name="dataContainerAlias">Data container written to.</param>
        /// <param name="tableName">Table written to.</param>
        public BulkModificationBudget(
            bool   continueOnErrors,
            long?  maximumFailures,
            Guid?  sqlExecutionId,
            string resultSetName,
            string action,
            string dataContainerAlias,
            string tableName)
        {
            ContinueOnErrors   = continueOnErrors;
            MaximumFailures    = maximumFailures;
            SqlExecutionId     = sqlExecutionId;
            ResultSetName      = resultSetName;
            Action             = action;
            DataContainerAlias = dataContainerAlias;
            TableName          = tableName;
        }

        /// <summary>
        /// Whether failed rows are skipped instead of ending the statement.
        /// </summary>
        public bool ContinueOnErrors { get; }

        /// <summary>
        /// Largest number of rows which may fail; null for no limit.
        /// </summary>
        public long? MaximumFailures { get; }

        public Guid? SqlExecutionId { get; }

        public string ResultSetName { get; }

        public string Action { get; }

        public string DataContainerAlias { get; }

        public string TableName { get; }

        /// <summary>
        /// Whether the failed rows are recorded one by one, so a batch is written in runs around
        /// the rows which fail.
        /// </summary>
        public bool FailureLogEnabled => ContinueOnErrors;

        /// <summary>
        /// Number of rows which failed.
        /// </summary>
        public long Used => Interlocked.Read(ref used);

        /// <summary>
        /// Whether a row failed.
        /// </summary>
        public bool IsFailed => Used > 0;

        /// <summary>
        /// The failures, in the order they occurred.
        /// </summary>
        public List<Exception> ErrorsOverall { get; } = new();

        /// <summary>
        /// Log the failed rows are written to; null for none.
        /// </summary>
        public DmlRowFailureLog FailureLog { get; set; }

        /// <summary>
        /// Records the failure of a row and tells whether it must end the statement: without
        /// CONTINUE ON ERRORS, for a failure which is no failure of the row, or when the failure
        /// exceeds the maximum.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exception">Failure.</param>
        /// <param name="ordinal">Position of the row in the statement, starting at 1; null when unknown.</param>
        /// <param name="describeRow">Description of the row, asked only when recorded; null for none.</param>
        /// <param name="outcome">Word for the outcome, such as "failed".</param>
        /// <returns>Whether the failure must end the statement.</returns>
        public bool RuleOutBreach(GlobalState owner, ExecutionOptions executionOptions, Exception exception, long? ordinal, Func<string> describeRow, string outcome)
        {
            if (!ContinueOnErrors || IsFatalFailure(owner, executionOptions, exception))
            {
                return true;
            }

            RecordFailure(owner, executionOptions, exception, ordinal, describeRow, outcome);

            return MaximumFailures.HasValue && Used > MaximumFailures.Value;
        }

        /// <summary>
        /// Records the failure of a row, to be judged by the final check.
        /// </summary>
        public void RecordFailure(GlobalState owner, ExecutionOptions executionOptions, Exception exception, long? ordinal, Func<string> describeRow, string outcome)
        {
            Interlocked.Increment(ref used);

            lock (syncRoot)
            {
                ErrorsOverall.Add(exception);
            }

            var rowDescription = describeRow?.Invoke();

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Row {ordinal?.ToString() ?? "?"} of the {Action} of '{TableName}' {outcome}: {exception.Message}{(string.IsNullOrEmpty(rowDescription) ? string.Empty : " Values: " + rowDescription)}",
                "itgensql975",
                LoggingLevel.Warning);

            FailureLog?.Add(this, ordinal, exception, rowDescription);
        }

        /// <summary>
        /// Final check after all rows were written: throws when more rows failed than allowed.
        /// </summary>
        public void RuleOutBreach(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (!MaximumFailures.HasValue || Used <= MaximumFailures.Value)
            {
                return;
            }

            Exception first;

            lock (syncRoot)
            {
                first = ErrorsOverall.FirstOrDefault();
            }

            throw new DraritixSqlException(
                owner,
                executionOptions,
                "itgensql976",
                $"{Used:N0} rows of the {Action} of '{TableName}' failed, more than the {MaximumFailures.Value:N0} allowed by CONTINUE ON ERRORS.",
                null,
                null,
                null,
                first);
        }

        /// <summary>
        /// Records the failure of a row and tells whether it must end the statement; see <see cref="RuleOutBreach(GlobalState, ExecutionOptions, Exception, long?, Func{string}, string)"/>.
        /// </summary>
        public bool RegisterError(GlobalState owner, ExecutionOptions executionOptions, Exception exception, long? ordinal, Func<string> describeRow, string outcome)
            => RuleOutBreach(owner, executionOptions, exception, ordinal, describeRow, outcome);

        /// <summary>
        /// Adds the failures the log holds for the execution of this budget and which it does not
        /// hold yet.
        /// </summary>
        public void AddRange(DmlRowFailureLog failureLog)
        {
            if (failureLog == null)
            {
                return;
            }

            lock (syncRoot)
            {
                foreach (var failure in failureLog.GetFailures(SqlExecutionId))
                {
                    if (!ErrorsOverall.Contains(failure.Exception))
                    {
                        ErrorsOverall.Add(failure.Exception);
                    }
                }
            }
        }

        /// <summary>
        /// Whether the failure is no failure of a row but ends the statement in any case, such as
        /// a cancellation or a licence which does not allow it.
        /// </summary>
        public static bool IsFatalFailure(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
        {
            return exception is OperationCanceledException
                       or DraritixLicenceException
                       or DraritixSystemException
                       or OutOfMemoryException
                       or StackOverflowException
                       or ThreadAbortException;
        }

        /// <summary>
        /// The values of the row as JSON, for the failure log.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="fields">Columns of the row.</param>
        public static string RowValuesAsJson(ISparseArray row, IEnumerable<DatabaseColumn> fields)
        {
            if (row == null || fields == null)
            {
                return null;
            }

            var values = new Dictionary<string, object>();
            var position = 0;

            foreach (var field in fields)
            {
                values[field.Name ?? position.ToString()] = position < row.Length ? row[position] : null;
                position++;
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(values);
        }
    }

    /// <summary>
    /// Log of the rows of the latest statements of a session which failed under CONTINUE ON
    /// ERRORS, with their error and values.
    /// </summary>
    internal sealed class DmlRowFailureLog
    {
        /// <summary>
        /// One failed row.
        /// </summary>
        internal sealed record Failure(
            Guid? SqlExecutionId,
            string ResultSetName,
            string Action,
            string DataContainerAlias,
            string TableName,
            long? Ordinal,
            Exception Exception,
            string RowValues);

        private readonly object syncRoot = new();

        private readonly LinkedList<(Guid? SqlExecutionId, List<Failure> Failures, Dictionary<string, long> CountsByMessageCode)> statements = new();

        /// <summary>
        /// Adds the failure of a row of a statement.
        /// </summary>
        public void Add(BulkModificationBudget budget, long? ordinal, Exception exception, string rowValues)
        {
            var settings = RuntimeSettings.Current.Sql.V1.DmlRowErrors;

            var retainedStatements = settings.RetainedStatements < 1 ? 10 : settings.RetainedStatements;
            var retainedRows       = settings.RetainedRowsPerStatement < 1 ? 1000 : settings.RetainedRowsPerStatement;

            lock (syncRoot)
            {
                var statement = statements.FirstOrDefault(s => s.SqlExecutionId == budget.SqlExecutionId);

                if (statement.Failures == null)
                {
                    statement = (budget.SqlExecutionId, new List<Failure>(), new Dictionary<string, long>());

                    statements.AddFirst(statement);

                    while (statements.Count > retainedStatements)
                    {
                        statements.RemoveLast();
                    }
                }

                if (statement.Failures.Count < retainedRows)
                {
                    statement.Failures.Add(new Failure(budget.SqlExecutionId, budget.ResultSetName, budget.Action, budget.DataContainerAlias, budget.TableName, ordinal, exception, rowValues));
                }
                else
                {
                    // Beyond the rows kept only a count per message code remains.
                    var messageCode = (exception as ValidationException)?.MessageCode ?? exception.GetType().Name;

                    statement.CountsByMessageCode[messageCode] = statement.CountsByMessageCode.TryGetValue(messageCode, out var count) ? count + 1 : 1;
                }
            }
        }

        /// <summary>
        /// The failed rows kept of the execution.
        /// </summary>
        public IReadOnlyList<Failure> GetFailures(Guid? sqlExecutionId)
        {
            lock (syncRoot)
            {
                return statements
                       .Where(s => s.SqlExecutionId == sqlExecutionId)
                       .SelectMany(s => s.Failures)
                       .ToList();
            }
        }

        /// <summary>
        /// All failed rows kept, the latest statement first.
        /// </summary>
        public IReadOnlyList<Failure> GetFailures()
        {
            lock (syncRoot)
            {
                return statements.SelectMany(s => s.Failures).ToList();
            }
        }
    }

    private static readonly ConditionalWeakTable<IProviderManager, DmlRowFailureLog> dmlRowFailureLogs = new();

    /// <summary>
    /// Writes rows in batches under CONTINUE ON ERRORS: a failed batch is narrowed down to the rows
    /// which fail, so the other rows are still written and each failed row is judged by the budget.
    /// </summary>
    internal static class DmlBatchExecutor
    {
        /// <summary>
        /// Writes the rows; returns the number of rows written.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="rows">Rows to write.</param>
        /// <param name="ordinals">Position of each row in the statement, starting at 1.</param>
        /// <param name="failureMode">What the server commits of a failed batch: when the batch is
        /// atomic it is split in halves and written again until the failing rows stand alone;
        /// otherwise retrying could write rows twice, so each row of the failed batch is recorded as failed.</param>
        /// <param name="writeBatch">Writes a batch of rows.</param>
        /// <param name="budget">Budget of the rows which may fail.</param>
        /// <param name="describeRow">Description of a row for the failure log.</param>
        public static long Execute(
            GlobalState                                       owner,
            ExecutionOptions                                  executionOptions,
            IReadOnlyList<ISparseArray>                       rows,
            IReadOnlyList<long>                               ordinals,
            DmlBatchFailureMode                               failureMode,
            Func<IReadOnlyList<ISparseArray>, InsertResponse> writeBatch,
            BulkModificationBudget                            budget,
            Func<ISparseArray, string>                        describeRow)
        {
            long written = 0;
            var pending = new Stack<(int Start, int Count)>();

            pending.Push((0, rows.Count));

            while (pending.Count > 0)
            {
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                var (start, count) = pending.Pop();

                if (count == 0)
                {
                    continue;
                }

                var part = new List<ISparseArray>(count);

                for (int i = start; i < start + count; i++)
                {
                    part.Add(rows[i]);
                }

                InsertResponse response;

                try
                {
                    response = writeBatch(part);
                }
                catch (Exception exception) when (!BulkModificationBudget.IsFatalFailure(owner, executionOptions, exception))
                {
                    if (count > 1 && failureMode == DmlBatchFailureMode.Atomic)
                    {
                        // The second half is pushed first, so the rows are written in their order.
                        pending.Push((start + count / 2, count - count / 2));
                        pending.Push((start, count / 2));

                        continue;
                    }

                    for (int i = start; i < start + count; i++)
                    {
                        var row = rows[i];

                        if (budget.RuleOutBreach(owner, executionOptions, exception, ordinals?[i], () => describeRow?.Invoke(row), "failed"))
                        {
                            throw;
                        }
                    }

                    continue;
                }

                written += Math.Max(0, response?.RowsInserted ?? 0);

                // Rows the server refused while it wrote the others.
                foreach (var refused in response?.RowsRefused ?? new List<Exception>())
                {
                    if (budget.RuleOutBreach(owner, executionOptions, refused, null, null, "refused"))
                    {
                        throw refused;
                    }
                }
            }

            return written;
        }
    }

    /// <summary>
    /// Provider which a statement writes the table to when the statement names no data container:
    /// the given provider when it holds the table, else the first active data container, in order
    /// of preference, which holds it; the given provider when none does, so the write reports the
    /// missing table.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="provider">Provider of the active connection.</param>
    /// <param name="objectSpecification">Table written.</param>
    protected IDataProvider GetDefaultProviderOfWrite(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        SqlExecutionStep    sqlExecutionStep,
        IDataProvider       provider,
        ObjectSpecification objectSpecification)
    {
        bool HoldsTable(IDataProvider candidate)
        {
            var (status, metadata, _, _, _) = candidate.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectSpecification, false);

            return status.IsSuccessState() && metadata != null && metadata.Count > 0;
        }

        if (provider == null || HoldsTable(provider))
        {
            return provider;
        }

        foreach (var dataContainer in Manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep))
        {
            if (dataContainer.Value != null && !ReferenceEquals(dataContainer.Value, provider) && HoldsTable(dataContainer.Value))
            {
                return dataContainer.Value;
            }
        }

        return provider;
    }

    /// <summary>
    /// Log of the failed rows of the session of the manager.
    /// </summary>
    internal static DmlRowFailureLog GetDmlRowFailureLog(IProviderManager manager)
    {
        return manager == null ? null : dmlRowFailureLogs.GetValue(manager, _ => new DmlRowFailureLog());
    }

    /// <summary>
    /// Whether failed rows are skipped, and how many may fail, from the CONTINUE ON [FIRST n]
    /// ERRORS clause.
    /// </summary>
    /// <returns>Whether failed rows are skipped, and the largest number which may fail; null for no limit.</returns>
    internal static (bool ContinueOnErrors, long? MaximumFailures) GetContinueOnErrors(
        GlobalState                                owner,
        ExecutionOptions                           executionOptions,
        SqlExecutionStep                           sqlExecutionStep,
        IProviderManager                           manager,
        DraritixSQL.ContinueOnErrorsClauseContext continueOnErrorsClause)
    {
        if (continueOnErrorsClause == null)
        {
            return (false, null);
        }

        var maximum = Coerce.ConvertToInt64(owner, executionOptions, sqlExecutionStep, manager, continueOnErrorsClause.numericConstant());

        if (maximum < 0)
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensql977", $"The number of errors to continue on must not be negative, but is {maximum}.");
        }

        return (true, maximum);
    }

    /// <summary>
    /// Runs the write, and when it fails ends its step as failed and keeps the number of rows
    /// written before the failure as the rows affected.
    /// </summary>
    internal static async IAsyncEnumerable<ISparseArray> EndWriteOnFailureAsync(
        GlobalState                        owner,
        ExecutionOptions                   executionOptions,
        IQueryStatePerExecution            queryStatePerExecution,
        DmlWriteProgress                   progress,
        Func<IAsyncEnumerable<ISparseArray>> write)
    {
        if (progress.Budget != null)
        {
            progress.Budget.FailureLog ??= progress.FailureLog;
        }

        await using var enumerator = write().GetAsyncEnumerator(executionOptions.CancellationToken);

        while (true)
        {
            ISparseArray row;

            try
            {
                if (!await enumerator.MoveNextAsync().ConfigureAwait(false))
                {
                    break;
                }

                row = enumerator.Current;
            }
            catch (Exception exception)
            {
                progress.WriteSqlExecutionStep?.End(owner, executionOptions, progress.RowsAffected, progress.RowsAffected, null, null, null, null);

                queryStatePerExecution?.SetLastRowsAffected(owner, executionOptions, progress.RowsAffected);

                throw;
            }

            yield return row;
        }
    }

    /// <summary>
    /// Row tap watching the rows written in the step; null when none watches.
    /// </summary>
    internal static DrabeDexExecutionRowTap GetWatcherOfWrite(
        GlobalState                 owner,
        ExecutionOptions            executionOptions,
        SqlExecutionStep            writeSqlExecutionStep,
        IEnumerable<DatabaseColumn> fields)
    {
        return writeSqlExecutionStep?.EffectiveRowTap;
    }

    /// <summary>
    /// Tells the row tap of the step that the write starts.
    /// </summary>
    internal static async ValueTask OfferStartToWatcherAsync(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep writeSqlExecutionStep)
    {
        if (writeSqlExecutionStep?.EffectiveRowTap is { } watcher)
        {
            await watcher.OnStepStartingAsync(owner, executionOptions, writeSqlExecutionStep, executionOptions.CancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Shows the row about to be written to the row tap; without one the row passes.
    /// </summary>
    internal static async ValueTask<SqlExecutionRowTapVerdict> OfferRowToWatcherAsync(
        GlobalState             owner,
        ExecutionOptions        executionOptions,
        DrabeDexExecutionRowTap watcher,
        SqlExecutionStep        writeSqlExecutionStep,
        object                  row)
    {
        return watcher == null
                   ? SqlExecutionRowTapVerdict.Pass
                   : await watcher.OnRowOutAsync(owner, executionOptions, writeSqlExecutionStep, row, executionOptions.CancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Shows the rows of a batch about to be written to the row tap: the rows up to and including
    /// the one the tap stops at are written, and whether it stopped.
    /// </summary>
    internal static async ValueTask<(List<ISparseArray> Rows, bool Stop)> OfferRowsToWatcherAsync(
        GlobalState               owner,
        ExecutionOptions          executionOptions,
        DrabeDexExecutionRowTap   watcher,
        SqlExecutionStep          writeSqlExecutionStep,
        IEnumerable<ISparseArray> batch)
    {
        var result = new List<ISparseArray>();

        foreach (var row in batch)
        {
            result.Add(row);

            if (await OfferRowToWatcherAsync(owner, executionOptions, watcher, writeSqlExecutionStep, row).ConfigureAwait(false) == SqlExecutionRowTapVerdict.Stop)
            {
                return (result, true);
            }
        }

        return (result, false);
    }

    /// <summary>
    /// The values of the parameters as JSON, for the failure log.
    /// </summary>
    internal static string ParameterValuesAsJson(ParameterList parameters)
    {
        if (parameters == null)
        {
            return null;
        }

        var values = new Dictionary<string, object>();

        foreach (var parameter in parameters)
        {
            values[parameter.Name] = parameter.Value;
        }

        return Newtonsoft.Json.JsonConvert.SerializeObject(values);
    }
}
