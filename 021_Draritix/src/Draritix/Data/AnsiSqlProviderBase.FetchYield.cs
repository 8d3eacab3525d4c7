/*
 * Reads only the column layout of a pass-through SQL query and returns a result set whose rows are
 * fetched later from the original statement, in a synchronous and an asynchronous variant. Each
 * variant first tries a remembered column mapping through CreateYieldFromRememberedColumns. On a
 * miss it borrows a pooled connection, runs either a describing statement or the query itself, and
 * fills the field list with EnumerateFields. A failed execution is run a second time only when
 * MustRetry and RecoverLogOn both allow it. Nested finally blocks cancel the command, dispose the
 * reader, log the native call and return the connection to the pool in that order. On the miss
 * path the single DEFAULT partition is attached only after all of them have run.
 */
using Draritix.Basics;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace Draritix.Data
{
    /// <summary>
    /// Base class for ANSI SQL based databases.
    /// </summary>
    public abstract partial class AnsiSqlProviderBase :
        GenericConnectionDataProvider,
        IDdlProvider,
        IDataProvider,
        DrabeDexProvider,
        IBasicProviderInfo,
        IDmlProvider,
        IDdlLockProvider,
        IDdlStreamingProvider,
        ISlowStatementProbes
    {
        #region Yield actions.

        /// <summary>
        /// Synchronous metadata step of a table yield. It returns Successful with a result set
        /// whose Fields hold the column layout and whose Data is one deferred partition, or Error
        /// with null when the provider is not open. An empty or null statement throws before the
        /// open check. useMetadataShortcuts gates both the column cache lookup and the
        /// describing-statement rewrite; when it is false, the original statement is executed,
        /// either schema-only or in full, to learn its columns.
        /// </summary>
        private (ActionResultStatus, YieldedResultSet)
                YieldPassthroughSqlTable(Draritix.Basics.GlobalState owner,
                  Draritix.Basics.ExecutionOptions executionOptions,
                  Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                  string actionSql,
                  ParameterList parameters,
                  string loggingTableName,
                  bool useMetadataShortcuts)
        {
            ActionResultStatus status;
            YieldedResultSet resultSet;

            // Checked before IsOpened, so a missing statement throws even on a closed provider
            // instead of returning Error.
            if (string.IsNullOrEmpty(actionSql))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenase079", "Missing SQL statement.");
            }

            // A closed provider does not throw: the else branch traces the fact and returns Error
            // with a null result set.
            if (IsOpened)
            {
                // The prepared text is used from here on by the cache lookup, the metadata
                // execution, the log call and the deferred fetch, so each of these steps sees the
                // same SQL.
                actionSql = PrepareActionSql(owner, executionOptions, actionSql);

                // The cache is consulted only when shortcuts are allowed; a null here, by choice
                // or by a cache miss, sends control to the full metadata execution below.
                resultSet = useMetadataShortcuts
                             ? CreateYieldFromRememberedColumns(owner, executionOptions, sqlExecutionStep, actionSql, parameters)
                             : null;

                if (resultSet != null)
                {
                    // Cache hit: nothing is executed in this method, and no SessionIOScope or
                    // native call log entry is written for the metadata step.
                    return (ActionResultStatus.Successful, resultSet);
                }
                else
                {
                    // Held outside the try so the outer finally can release it; MustRetry receives
                    // it by ref and may replace it, so the release sees whichever connection the
                    // variable holds at the end.
                    Connection connection         = null;
                    // Shared by the three cancel sites below so the command is cancelled at most
                    // once; it is set only after Cancel returns without throwing.
                    bool       commandCanceled    = false;
                    // A non-null describing statement replaces the query text for the metadata
                    // execution only; the deferred fetch still gets actionSql.
                    string     describingSql      = useMetadataShortcuts
                                    ? GetDescribingStatementForYieldMetadata(actionSql)
                                    : null;
                    // Describe behavior means the reader is opened with an explicit
                    // CommandBehavior and that none of the cancel sites run. Example:
                    // DescribeStatementForYieldMetadata false and describingSql null gives false,
                    // so the query is executed with no behavior flag and later cancelled if
                    // ShouldCancelCommand allows it.
                    bool useDescribeBehavior = DescribeStatementForYieldMetadata || describingSql != null;

                    // A describing statement runs with Default behavior; the original query, when
                    // opened with an explicit behavior, uses SchemaOnly so that only column
                    // information is requested.
                    CommandBehavior commandBehavior = describingSql != null
                                                 ? CommandBehavior.Default
                                                 : CommandBehavior.SchemaOnly;

                    // Set true at the end of the first execution attempt and passed to
                    // LogNativeCallAnsi as the outcome of the call.
                    bool       success = false;
                    System.Data.IDbCommand command;

                    try
                    {
                        // The scope brackets the metadata call for session IO tracking and
                        // supplies the start time; it is disposed after the cancel and log steps
                        // but before the connection release in the outer finally.
                        using (SessionIOScope ioScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ",
                                                  describingSql ?? actionSql, null, null,"SQL table yield (metadata)"))
                        {
                            // The start time comes from the scope, so the logged duration and the
                            // IO tracking share one clock origin.
                            DateTime startedUtc         = ioScope.StartedUtc;
                            // Filled in the reader's finally; it stays null in the log if
                            // BuildActionCommand throws, because that finally has not been entered
                            // yet.
                            DateTime? endedUtc          = null;
                            // Measured up to the end of field enumeration, before the reader is
                            // closed, so close time is not part of it; it stays 0.0 when execution
                            // fails and is not run again.
                            double    durationMs        = 0.0;

                            // The context carries the logon code, the SQL and a call-site name and
                            // number that label this acquisition.
                            connection         = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), actionSql, "PassthroughSqlActionTableYield", 6651));
                            ioScope.MarkConnectionAcquired();
                            // The synchronous path passes executionOptions.TimeoutSec as the
                            // command timeout argument.
                            command = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec);

                            try
                            {
                                // The SQL actually sent: the describing statement when there is
                                // one, otherwise the prepared query.
                                string     commandSql = describingSql ?? actionSql;

                                // BuildActionCommand may change commandSql through ref; the audit
                                // record, the field enumeration, the request size and the log all
                                // use the text it leaves there.
                                BuildActionCommand(owner, executionOptions, ref commandSql, parameters, command);

                                long       resultSize = 0L;
                                // Request size is the UTF-8 byte count of the final statement text
                                // without a byte order mark; for example SELECT 1 counts 8 bytes.
                                long       requestSize = EncodingUtility.Utf8NoBom.GetByteCount(commandSql);
                                // Both are filled by the catch blocks below and reported through
                                // LogNativeCallAnsi; when an exception leaves the inner block, the
                                // outer catch overwrites what the inner catch wrote.
                                string     errorCode    = null;
                                string     errorMessage    = null;

                                try
                                {
                                    System.Data.IDataReader dataReader = null;

                                    try
                                    {
                                        // Counted before execution, so a failed attempt is counted
                                        // too, and a second attempt increments the count again.
                                        sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                        // With describe behavior the reader opens with
                                        // commandBehavior; otherwise it is opened with no flags,
                                        // which runs the query as written.
                                        dataReader = useDescribeBehavior
                                                 ? command.ExecuteReader(commandBehavior)
                                                 : command.ExecuteReader();
                                        // Marked as soon as the reader comes back, before any
                                        // error or null check.
                                        ioScope.MarkFirstRow();
                                        // Called before the null check so that any exception it
                                        // throws reaches the catch below and its retry handling.
                                        ThrowOnReportedError(owner, executionOptions, command);

                                        // A null reader counts as a failure; the
                                        // ValidationException raised here goes through the catch
                                        // and MustRetry like any other error.
                                        if (dataReader == null)
                                        {
                                            throw new ValidationException(owner, executionOptions, "itgenase299", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase299_user_message"));
                                        }

                                        // Reader settings are applied before any column is read
                                        // from it.
                                        SetDataReaderProperties(owner, executionOptions, dataReader);

                                        // Only the first item of the returned tuple, the worker
                                        // limit, is used for the result set.
                                        int maxWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                                        // Built only after a usable reader exists; a failure
                                        // before this point leaves no result set and the method
                                        // ends with an exception.
                                        resultSet = new YieldedResultSet(owner, executionOptions,
                                                                  Manager,
                                                                  PageSize,
                                                                  maxWorkers);

                                        // The audit keeps the statement as actually sent, which
                                        // may be the describing SQL, while the deferred fetch uses
                                        // actionSql.
                                        resultSet.AuditInformation.SqlStatement = commandSql;
                                        resultSet.Fields = new DatabaseColumnDefinitionCollection();

                                        // Fills resultSet.Fields from the reader; the same
                                        // collection is later passed to FetchDataYieldedAsync.
                                        EnumerateFields(owner, executionOptions, sqlExecutionStep, connection, dataReader, resultSet.Fields, commandSql);

                                        // No rows are fetched in this step, so the logged result
                                        // size is 0.
                                        resultSize = 0L;

                                        // Duration covers execution and field enumeration, not
                                        // closing the reader.
                                        durationMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;

                                        success = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Records a code for the log, with itgenase469 passed as
                                        // the default to GetMessageCode.
                                        errorCode = ex.GetMessageCode(owner, executionOptions, "itgenase469");
                                        errorMessage = ex.Message;

                                        // Provider details are attached before the exception is
                                        // judged for retry or rethrown.
                                        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                                        // MustRetry decides whether to run the statement again; it
                                        // can replace the connection through ref and hands back
                                        // the exception to report.
                                        if (MustRetry(owner, executionOptions, sqlExecutionStep, ref connection, ex, "itgenape022", out Exception retryException))
                                        {
                                            // When MustRetry supplies no exception, the original
                                            // one is used, so the rethrow below never gets null on
                                            // this branch.
                                            retryException = retryException ?? ex;

                                            DraritixTrace.WriteLine(owner,
                                                                     executionOptions,
                                                                     "Database connection lost during execution of: " + actionSql.ReplaceLineEndings2(" "),
                                                                     "itgenase223",
                                                                     LoggingLevel.Debug);

                                            // The statement is run a second time only when the
                                            // logon is recovered; otherwise the exception is
                                            // traced and rethrown.
                                            if (RecoverLogOn(owner, executionOptions, sqlExecutionStep, connection))
                                            {
                                                DraritixTrace.WriteLine(owner,
                                                                         executionOptions,
                                                                         "Retry execute statement on database: " + actionSql.ReplaceLineEndings2(" "),
                                                                         "itgenase224",
                                                 LoggingLevel.Info);
                                                // The command still points at the connection of the
                                                // failed attempt, so it is rebound to the native
                                                // connection behind the current pooled one before
                                                // running again.
                                                command.Connection = ((IDbConnection)GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection));

                                                // The second attempt counts as its own API call and
                                                // then mirrors the first: same behavior flag, error
                                                // check, null check and field enumeration.
                                                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                                dataReader = useDescribeBehavior
                                                         ? command.ExecuteReader(commandBehavior)
                                                         : command.ExecuteReader();
                                                ioScope.MarkFirstRow();
                                                ThrowOnReportedError(owner, executionOptions, command);

                                                if (dataReader == null)
                                                {
                                                    throw new ValidationException(owner, executionOptions, "itgenase304", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase304_user_message"));
                                                }

                                                SetDataReaderProperties(owner, executionOptions, dataReader);

                                                int maxWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                                                // A fresh result set replaces any partial one, so
                                                // fields gathered by a failed first attempt are not
                                                // kept.
                                                resultSet = new YieldedResultSet(owner, executionOptions,
                                                                          Manager,
                                                                          PageSize,
                                                                          maxWorkers);

                                                resultSet.AuditInformation.SqlStatement = commandSql;
                                                resultSet.Fields = new DatabaseColumnDefinitionCollection();

                                                EnumerateFields(owner, executionOptions, sqlExecutionStep, connection, dataReader, resultSet.Fields, commandSql);

                                                // Duration is measured from the original start, so
                                                // it includes the failed attempt and the recovery.
                                                durationMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;
                                            }
                                            else
                                            {
                                                DraritixTrace.WriteLine(owner,
                                                                         executionOptions,
                                                                         "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + retryException.GetAllMessages(owner, executionOptions),
                                                                         "itgenase225",
                                                                         LoggingLevel.Debug);

                                                // Rethrows with the original stack trace kept.
                                                ExceptionDispatchInfo.Capture(retryException).Throw();

                                                // Not reached at run time; C# flow analysis does not
                                                // treat the Throw call as ending the block, so this
                                                // throw keeps the catch from appearing to fall
                                                // through to code that uses resultSet.
                                                throw new NeverOccurringException(owner, executionOptions, "itgenase499", "An error that should never occur was raised.");
                                            }
                                        }
                                        else
                                        {
                                            // No retry was allowed: the failure is traced and
                                            // rethrown with its original stack trace.
                                            DraritixTrace.WriteLine(owner,
                                                                     executionOptions,
                                                                     "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + retryException.GetAllMessages(owner, executionOptions),
                                                                     "itgenase226",
                                                                     LoggingLevel.Debug);

                                            ExceptionDispatchInfo.Capture(retryException).Throw();

                                            // Not reached at run time; it only ends the catch
                                            // block for flow analysis, as above.
                                            throw new NeverOccurringException(owner, executionOptions, "itgenase500", "An error that should never occur was raised.");
                                        }
                                    }
                                    finally
                                    {
                                        // Set here whether execution succeeded or failed, after
                                        // any second attempt.
                                        endedUtc = endedUtc ?? DateTime.UtcNow;

                                            // First of two mutually exclusive cancel sites, chosen
                                            // by CloseCommandBeforeDataReaderOnYield: here the
                                            // command is cancelled before the reader is disposed.
                                            // It is skipped with describe behavior and when
                                            // ShouldCancelCommand is false.
                                            if (CloseCommandBeforeDataReaderOnYield && command != null && !commandCanceled  && !useDescribeBehavior  && ShouldCancelCommand)
                                            {
                                                try
                                                {
                                                    // Cancel exceptions are traced and ignored, so they
                                                    // cannot replace an exception already in flight or
                                                    // stop the reader from being disposed.
                                                    command.Cancel();

                                                    commandCanceled = true;
                                                }
                                                catch (Exception cancelEx)
                                                {
                                                    DraritixTrace.WriteLine(owner, executionOptions, $@"Ignore exception during cancel: {cancelEx}", "itgenase340");
                                                }
                                            }

                                        // Close time is measured from here across the dispose and
                                        // the optional late cancel.
                                        DateTime closeStartedUtc = DateTime.UtcNow;

                                        if (dataReader != null)
                                        {
                                            try
                                            {
                                                // Only the three exception types caught below are
                                                // swallowed during dispose; any other propagates out
                                                // of the finally and replaces an exception already
                                                // in flight.
                                                dataReader.Dispose();
                                            }
                                            catch (ObjectDisposedException disposeEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Dispose of data reader raised ignored exception: {disposeEx}", "itgenase227", LoggingLevel.Info);
                                            }
                                            catch (InvalidOperationException disposeEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Dispose of data reader raised ignored exception: {disposeEx}", "itgenase228", LoggingLevel.Info);
                                            }
                                            catch (TimeoutException disposeEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Dispose of data reader raised ignored exception: {disposeEx}", "itgenase229", LoggingLevel.Info);
                                            }
                                        }

                                        // Second cancel site, used when
                                        // CloseCommandBeforeDataReaderOnYield is false: the reader
                                        // is disposed first, then the command is cancelled.
                                        if (!CloseCommandBeforeDataReaderOnYield && command != null && !commandCanceled && !useDescribeBehavior && ShouldCancelCommand)
                                        {
                                            try
                                            {
                                                command.Cancel();

                                                commandCanceled = true;
                                            }
                                            catch (Exception cancelEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Ignore exception during cancel: {cancelEx}", "itgenase339");
                                            }
                                        }

                                        // Covers reader disposal and, with the late-cancel
                                        // setting, the cancel.
                                        double closeDurationMs = (DateTime.UtcNow - closeStartedUtc).TotalMilliseconds;

                                        // Closes slower than 250 ms are traced with the duration
                                        // passed as a value; for example 1234.6 ms is shown as
                                        // 1,235 by the N0 format in an English culture.
                                        if (closeDurationMs > 250)
                                        {
                                            DraritixTrace.WriteLine(owner,
                                                                     executionOptions,
                                                                     $@"Closing the data reader for metadata took long: {closeDurationMs:N0} ms.",
                                                                     "itgenase230",
                                                 LoggingLevel.Info,
                                                                     null,
                                                                     null,
                                                                     closeDurationMs);
                                        }
                                    }
                                }
                                catch (Exception outerEx)
                                {
                                    // Any exception leaving the execution block, including one
                                    // thrown from its finally, is recorded here, replacing the
                                    // inner handler's code and message, and rethrown unchanged.
                                    errorCode = outerEx.GetMessageCode(owner, executionOptions, "itgenase459");
                                    errorMessage = outerEx.Message;

                                    throw;
                                }
                                finally
                                {
                                    // Signal that the command has been executed and that there's a SQL statement to log.
                                    OnAfterCommand(owner, executionOptions, command);

                                    int affectedRows = 0;    // commandAffectedRows is always 0 here.
                                    // Read after OnAfterCommand, so the log captures the command
                                    // as it stands once that call is done.
                                    string commandContents = GetDbCommandContents(owner, executionOptions, command);

                                    // Logs the native call on success and on failure. The
                                    // statement logged first is the built commandSql when a
                                    // describing statement was used and the prepared actionSql
                                    // otherwise; the built text is also passed on its own.
                                    LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null,
                                                      "itgenase222", CallDirection.Outbound, describingSql != null ? commandSql : actionSql,
                                                      startedUtc, endedUtc, durationMs,
                                                      "Execute statement on database",
                                                      null, null, commandSql, null, null, null,
                                                      parameters, commandContents, null, null,
                                                      success, "SQL table yield (metadata)", errorCode, errorMessage, affectedRows, resultSize, requestSize, false, null, null, ioScope);
                                }
                            }
                            catch (Exception)
                            {
                                // Rethrows unchanged; the finally below still runs before the
                                // exception leaves.
                                throw;
                            }
                            finally
                            {
                                // Cancel the command to prevent blocking the preparations for the other statements to execute.
                                if (command != null && !commandCanceled && !useDescribeBehavior && ShouldCancelCommand)
                                {
                                    // Last cancel site: it runs when neither earlier site
                                    // cancelled, for example when BuildActionCommand threw before
                                    // the reader's finally was entered.
                                    try
                                    {
                                        command.Cancel();

                                        commandCanceled = true;
                                    }
                                    catch (Exception cancelEx)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $@"Ignore exception during cancel: {cancelEx}", "itgenase338");
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Release the connection back to the pool.
                        if (connection != null)
                        {
                            // Runs after the IO scope is disposed, and also when acquiring the
                            // connection failed, in which case connection is null and nothing is
                            // released.
                            ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
                        }
                    }

                    // Actual data retrieval will be from the original query when GetData* is used.
                    resultSet.Data = new PartitionData[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, FetchDataYieldedAsync(owner, executionOptions, sqlExecutionStep, actionSql, parameters, resultSet.Fields)) };

                    // Reached only when the metadata step finished without an exception and the
                    // deferred partition has been attached.
                    status = ActionResultStatus.Successful;
                }

            }
            else
            {
                // Traced at Info level; callers see only the Error status and a null result set.
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         "Pass-through SQL action table not possible since provider not open.",
                                         "itgenase420", LoggingLevel.Info);

                status = ActionResultStatus.Error;
                resultSet = null;
            }

            return
                (status, resultSet);
        }

        // Cache-hit path: builds the result set from remembered columns without executing the statement.
        private YieldedResultSet CreateYieldFromRememberedColumns(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters)
        {
            // Returns null before touching the pool when the cache is unsupported or the statement
            // is not eligible, so callers fall back to executing the metadata query.
            if (!ColumnMappingCacheSupported || !ColumnMappingCache.IsEligible(actionSql))
            {
                return null;
            }

            // Both start null so the finally disposes and releases only what was actually
            // obtained.
            Connection           connection  = null;
            DbCommand            command = null;

            try
            {
                // A connection is borrowed even though nothing is executed, because the cache key
                // is computed from the connection and the built command text.
                connection  = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), actionSql, "TryCreateYieldedResultSetFromRememberedColumns", 7000));
                command = CreateCommand(owner, executionOptions, sqlExecutionStep, connection, executionOptions.TimeoutSec);

                // The key is taken from the built text, while the deferred fetch below receives
                // the unbuilt actionSql.
                string commandSql = actionSql;

                BuildActionCommand(owner, executionOptions, ref commandSql, parameters, command);

                // A null key makes this statement uncacheable here; returning null still runs the
                // finally, which releases the connection.
                ColumnMappingCacheKey? cacheKey = GetColumnMappingCacheKey(owner, executionOptions, sqlExecutionStep, connection, commandSql);

                // A miss or a null entry also returns null; the finally disposes the command and
                // releases the connection on every return.
                if (!cacheKey.HasValue || !ColumnMappingCache.TryGetRemembered(cacheKey.Value, out ColumnMappingCacheEntry cacheEntry) || cacheEntry == null)
                {
                    return null;
                }

                int maxWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                YieldedResultSet resultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, maxWorkers);

                resultSet.AuditInformation.SqlStatement = commandSql;
                resultSet.Fields = new DatabaseColumnDefinitionCollection();

                // Columns are added in cache order, index 0 to Count - 1; with Count 0 the field
                // list stays empty.
                for (int columnIndex = 0; columnIndex < cacheEntry.Count; columnIndex++)
                {
                    resultSet.Fields.Add(owner, executionOptions, cacheEntry.CopyColumn(columnIndex));
                }

                // Unlike the miss path, the deferred fetch here also receives the cache key and
                // the entry.
                resultSet.Data = new PartitionData[]
                              {
                                  new PartitionData(owner, executionOptions,
                                                    DataContainerId, Abbreviation,
                                                    "DEFAULT", this,
                                                    FetchDataYieldedAsync(owner, executionOptions, sqlExecutionStep, actionSql, parameters, resultSet.Fields, cacheKey, cacheEntry))
                              };

                // The finally still runs after this return, so the result set leaves without the
                // connection used to compute the key.
                return resultSet;
            }
            finally
            {
                // Disposed before the connection goes back to the pool.
                command?.Dispose();

                if (connection != null)
                {
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
                }
            }
        }

        /// <inheritdoc />
        public override async Task<(ActionResultStatus, YieldedResultSet)>
            PassthroughSqlActionTableYieldAsync(Draritix.Basics.GlobalState owner,
                                           Draritix.Basics.ExecutionOptions executionOptions,
                                           Draritix.Basics.SqlExecutionStep sqlExecutionStep,
                                           string actionSql,
                                           ParameterList parameters,
                                           string loggingTableName = null
                                           )
        {
            // Asynchronous counterpart of YieldPassthroughSqlTable: it always consults the column
            // cache, and the describing statement depends on CanDescribeStatement instead of a
            // caller flag.
            ActionResultStatus status;
            YieldedResultSet resultSet;

            // Checked before IsOpened, as in the synchronous path, so a closed provider still
            // throws on a missing statement.
            if (string.IsNullOrEmpty(actionSql))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenase079", "Missing SQL statement.");
            }

            if (IsOpened)
            {
                actionSql = PrepareActionSql(owner, executionOptions, actionSql);

                // There is no parameter to skip the cache here; a null result always falls through
                // to the metadata execution.
                resultSet = CreateYieldFromRememberedColumns(owner, executionOptions, sqlExecutionStep, actionSql, parameters);

                if (resultSet != null)
                {
                    return (ActionResultStatus.Successful, resultSet);
                }
                else
                {
                    Connection connection         = null;
                    bool       commandCanceled    = false;
                    // The rewrite is gated by the provider's CanDescribeStatement rather than by a
                    // shortcut flag.
                    string     describingSql      = CanDescribeStatement
                                    ? GetDescribingStatementForYieldMetadata(actionSql)
                                    : null;
                    // Example: a non-null describingSql gives Default behavior and no cancelling;
                    // a null one with DescribeStatementForYieldMetadata true gives SchemaOnly and
                    // no cancelling; a null one with the setting false runs the query in full and
                    // allows cancelling.
                    bool useDescribeBehavior = DescribeStatementForYieldMetadata || describingSql != null;

                    CommandBehavior commandBehavior = describingSql != null
                                             ? CommandBehavior.Default
                                             : CommandBehavior.SchemaOnly;

                    bool       success = false;
                    // Typed as DbCommand because ExecuteReaderAsync and the awaited reader
                    // disposal need the System.Data.Common types.
                    System.Data.Common.DbCommand command;

                    try
                    {
                        // Same bracketing as the synchronous path: the scope ends before the
                        // connection is released.
                        using (SessionIOScope metaScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ",
                                   describingSql ?? actionSql, null, null, "SQL table yield (metadata)"))
                        {
                            DateTime startedUtc         = metaScope.StartedUtc;
                            DateTime? endedUtc          = null;
                            double    durationMs        = 0.0;

                            // A distinct call-site name and number label this acquisition in the
                            // connection context.
                            connection         = AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), actionSql, "PassthroughSqlActionTableYieldAsync", 6650));
                            metaScope.MarkConnectionAcquired();
                            // Passes 0 as the timeout argument where the synchronous path passes
                            // executionOptions.TimeoutSec; if the created command is not a
                            // DbCommand, the cast throws before the inner try and only the scope
                            // disposal and connection release run.
                            command = (System.Data.Common.DbCommand) CreateCommand(owner, executionOptions, sqlExecutionStep, connection, 0);

                            try
                            {
                                string     commandSql = describingSql ?? actionSql;

                                BuildActionCommand(owner, executionOptions, ref commandSql, parameters, command);

                                long       resultSize = 0L;
                                // UTF-8 byte count of the built statement, without a byte order
                                // mark.
                                long       requestSize = EncodingUtility.Utf8NoBom.GetByteCount(commandSql);
                                string     errorCode    = null;
                                string     errorMessage    = null;

                                try
                                {
                                    System.Data.Common.DbDataReader dataReader = null;

                                    try
                                    {
                                        // Counted before execution, so failed attempts are counted
                                        // too.
                                        sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                        // Both awaits run without a cancellation token; the reader
                                        // type is DbDataReader so it can be disposed
                                        // asynchronously.
                                        dataReader = useDescribeBehavior
                                            ? await command.ExecuteReaderAsync(commandBehavior)
                                            : await command.ExecuteReaderAsync();
                                        metaScope.MarkFirstRow();
                                        // Called before the null check so its exception goes
                                        // through the retry handling below.
                                        ThrowOnReportedError(owner, executionOptions, command);

                                        if (dataReader == null)
                                        {
                                            throw new ValidationException(owner, executionOptions, "itgenase298", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase298_user_message"));
                                        }

                                        SetDataReaderProperties(owner, executionOptions, dataReader);

                                        // Only the worker limit from the tuple is used.
                                        int maxWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                                        resultSet = new YieldedResultSet(owner, executionOptions,
                                                                  Manager,
                                                                  PageSize,
                                                                  maxWorkers);

                                        resultSet.AuditInformation.SqlStatement = commandSql;
                                        resultSet.Fields = new DatabaseColumnDefinitionCollection();

                                        // The collection filled here is later passed to
                                        // FetchDataYieldedAsync.
                                        EnumerateFields(owner, executionOptions, sqlExecutionStep, connection, dataReader, resultSet.Fields, commandSql);

                                        resultSize = 0L;

                                        durationMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;

                                        // Set only at the end of the first attempt and reported to
                                        // LogNativeCallAnsi.
                                        success = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        // Records a code for the log, with itgenase458 passed as
                                        // the default to GetMessageCode.
                                        errorCode = ex.GetMessageCode(owner, executionOptions, "itgenase458");
                                        errorMessage = ex.Message;

                                        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                                        // MustRetry may replace the connection through ref and
                                        // hands back the exception to report.
                                        if (MustRetry(owner, executionOptions, sqlExecutionStep, ref connection, ex, "itgenape021", out Exception retryException))
                                        {
                                            retryException = retryException ?? ex;

                                            // The trace text is picked by calling RecoverLogOn;
                                            // the branch below calls it again to decide whether to
                                            // run the statement a second time.
                                            DraritixTrace.WriteLine(owner,
                                                                     executionOptions,
                                                                     RecoverLogOn(owner, executionOptions, sqlExecutionStep, connection)
                                                                         ? "Retry execute statement on database: " + actionSql.ReplaceLineEndings2(" ")
                                                                         : "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + retryException.GetAllMessages(owner, executionOptions));

                                            if (RecoverLogOn(owner, executionOptions, sqlExecutionStep, connection))
                                            {
                                                DraritixTrace.WriteLine(owner,
                                                                         executionOptions,
                                                                         "Retry execute statement on database: " + actionSql.ReplaceLineEndings2(" "),
                                                                         "itgenase223",
                                                 LoggingLevel.Info);

                                                // Rebinds the command to the native connection
                                                // behind the current pooled one before the second
                                                // attempt.
                                                command.Connection = (DbConnection) GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

                                                // The second attempt counts as its own API call.
                                                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                                dataReader = useDescribeBehavior
                                                     ? await command.ExecuteReaderAsync(commandBehavior)
                                                     : await command.ExecuteReaderAsync();
                                                metaScope.MarkFirstRow();
                                                ThrowOnReportedError(owner, executionOptions, command);

                                                if (dataReader == null)
                                                {
                                                    throw new ValidationException(owner, executionOptions, "itgenase303", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase303_user_message"));
                                                }

                                                SetDataReaderProperties(owner, executionOptions, dataReader);

                                                int maxWorkers = GetMaximumNumberPartitionWorkers(owner, executionOptions).Item1;

                                                // A fresh result set replaces any partial one from
                                                // the failed attempt.
                                                resultSet = new YieldedResultSet(owner, executionOptions,
                                                                          Manager,
                                                                          PageSize,
                                                                          maxWorkers);

                                                resultSet.AuditInformation.SqlStatement = commandSql;
                                                resultSet.Fields = new DatabaseColumnDefinitionCollection();

                                                EnumerateFields(owner, executionOptions, sqlExecutionStep, connection, dataReader, resultSet.Fields, commandSql);

                                                // Measured from the original start, so it includes
                                                // the failed attempt and the recovery.
                                                durationMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;
                                            }
                                            else
                                            {
                                                DraritixTrace.WriteLine(owner,
                                                                         executionOptions,
                                                                         "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + retryException.GetAllMessages(owner, executionOptions),
                                                                         "itgenase225",
                                                 LoggingLevel.Debug);

                                                // Rethrows with the original stack trace kept.
                                                ExceptionDispatchInfo.Capture(retryException).Throw();

                                                // Not reached at run time; it only ends the catch
                                                // block for flow analysis.
                                                throw new NeverOccurringException(owner, executionOptions, "itgenase501", "An error that should never occur was raised.");
                                            }
                                        }
                                        else
                                        {
                                            // No retry was allowed: the failure is traced and
                                            // rethrown.
                                            DraritixTrace.WriteLine(owner,
                                                                     executionOptions,
                                                                     "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + retryException.GetAllMessages(owner, executionOptions),
                                                                     "itgenase226",
                                                 LoggingLevel.Debug);

                                            ExceptionDispatchInfo.Capture(retryException).Throw();

                                            throw new NeverOccurringException(owner, executionOptions, "itgenase500", "An error that should never occur was raised.");
                                        }
                                    }
                                    finally
                                    {
                                        // Set here on both success and failure.
                                        endedUtc = endedUtc ?? DateTime.UtcNow;

                                        // Only cancel before closing the data reader when configured so.
                                        if (CloseCommandBeforeDataReaderOnYield && command != null && !commandCanceled  && !useDescribeBehavior  && ShouldCancelCommand)
                                        {
                                            try
                                            {
                                                    command.Cancel();
                                                    commandCanceled = true;
                                            }
                                            catch (Exception cancelEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Ignore exception during cancel: {cancelEx}", "itgenase340");
                                            }
                                        }

                                        DateTime closeStartedUtc = DateTime.UtcNow;

                                        if (dataReader != null)
                                        {
                                            try
                                            {
                                                // Awaited inside the finally, so the close timing
                                                // includes the asynchronous close; the same three
                                                // exception types as in the synchronous path are
                                                // swallowed, any other replaces an exception in
                                                // flight.
                                                await dataReader.DisposeAsync();
                                            }
                                            catch (ObjectDisposedException disposeEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Dispose of data reader raised ignored exception: {disposeEx}", "itgenase227", LoggingLevel.Info);
                                            }
                                            catch (InvalidOperationException disposeEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Dispose of data reader raised ignored exception: {disposeEx}", "itgenase228", LoggingLevel.Info);
                                            }
                                            catch (TimeoutException disposeEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Dispose of data reader raised ignored exception: {disposeEx}", "itgenase229", LoggingLevel.Info);
                                            }
                                        }

                                        // Only cancel after closing the data reader when configured so or if configured to never use the describing statement which returns 0 records.
                                        if (!CloseCommandBeforeDataReaderOnYield && command != null && !commandCanceled && !useDescribeBehavior && ShouldCancelCommand)
                                        {
                                            try
                                            {
                                                    command.Cancel();
                                                    commandCanceled = true;
                                            }
                                            catch (Exception cancelEx)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, $@"Ignore exception during cancel: {cancelEx}", "itgenase339");
                                            }
                                        }

                                        // Covers the awaited disposal and, with the late-cancel
                                        // setting, the cancel.
                                        double closeDurationMs = (DateTime.UtcNow - closeStartedUtc).TotalMilliseconds;

                                        // Closes slower than 250 ms are traced with the rounded
                                        // duration.
                                        if (closeDurationMs > 250)
                                        {
                                            DraritixTrace.WriteLine(owner,
                                                                     executionOptions,
                                                                     $@"Closing the data reader for metadata took long: {closeDurationMs:N0} ms.",
                                                                     "itgenase230",
                                                 LoggingLevel.Info,
                                                                     null,
                                                                     null,
                                                                     closeDurationMs);
                                        }
                                    }
                                }
                                catch (Exception outerEx)
                                {
                                    // Overwrites the inner handler's code and message for any
                                    // exception leaving the execution block, then rethrows
                                    // unchanged.
                                    errorCode = outerEx.GetMessageCode(owner, executionOptions, "itgenase459");
                                    errorMessage = outerEx.Message;

                                    throw;
                                }
                                finally
                                {
                                    // Signal that the command has been executed and that there's a SQL statement to log.
                                    OnAfterCommand(owner, executionOptions, command);

                                    int affectedRows = 0;    // commandAffectedRows is always 0 here.
                                    // Read after OnAfterCommand so the log captures the command in
                                    // its final state.
                                    string commandContents = GetDbCommandContents(owner, executionOptions, command);

                                    // Logs the call on success and failure; the first logged
                                    // statement is the built text only when a describing statement
                                    // was used.
                                    LogNativeCallAnsi(owner, executionOptions, sqlExecutionStep, null,
                                                      "itgenase222", CallDirection.Outbound, describingSql != null ? commandSql : actionSql,
                                                      startedUtc, endedUtc, durationMs,
                                                      "Execute statement on database",
                                                      null, null, commandSql, null, null, null,
                                                      parameters, commandContents, null, null,
                                                      success, "SQL table yield (metadata)", errorCode, errorMessage, affectedRows, resultSize, requestSize, false, null, null, metaScope);
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                            finally
                            {
                                // Cancel the command to prevent blocking the preparations for the other statements to execute.
                                if (command != null && !commandCanceled && !useDescribeBehavior && ShouldCancelCommand)
                                {
                                    // Last cancel site, reached for example when
                                    // BuildActionCommand threw before the reader's finally ran.
                                    try
                                    {
                                            command.Cancel();
                                            commandCanceled = true;
                                    }
                                    catch (Exception cancelEx)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $@"Ignore exception during cancel: {cancelEx}", "itgenase338");
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Release the connection back to the pool.
                        if (connection != null)
                        {
                            // Runs after the scope is disposed; a null connection means
                            // acquisition failed and nothing is released.
                            ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, connection);
                        }
                    }

                    // Actual data retrieval will be from the original query when GetData* is used.
                    resultSet.Data = new PartitionData[] { new PartitionData(owner, executionOptions, DataContainerId, Abbreviation, "DEFAULT", this, FetchDataYieldedAsync(owner, executionOptions, sqlExecutionStep, actionSql, parameters, resultSet.Fields)) };

                    // Reached only after the metadata step and all cleanup finished without an
                    // exception.
                    status = ActionResultStatus.Successful;
                }

            }
            else
            {
                // Traced at Info level; callers see only the Error status and a null result set.
                DraritixTrace.WriteLine(owner,
                                         executionOptions,
                                         "Pass-through SQL action table not possible since provider not open.",
                                         "itgenase420", LoggingLevel.Info);

                status = ActionResultStatus.Error;
                resultSet = null;
            }

            return
            (status, resultSet);
        }

        #endregion
    }
}
