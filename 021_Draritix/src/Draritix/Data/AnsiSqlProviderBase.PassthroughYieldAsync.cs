/*
 * Runs a caller-supplied SQL statement once to learn the shape of its result, then returns a
 * result set whose single partition fetches the rows through FetchDataYieldedAsync. On a pooled
 * connection it builds and runs a command, enumerates the columns into the result set's field
 * list, and, if the provider reports a lost connection, recovers the log-on and runs the statement
 * once more. Cleanup happens in nested finally blocks: cancel the command if needed, dispose the
 * reader, log the native call, and finally release the connection. The partition is attached only
 * after all of this succeeds, so any failure surfaces as an exception instead of a partial result.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data;

public abstract partial class AnsiSqlProviderBase: GenericConnectionDataProvider, IDdlProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
{
    /// <summary>
    /// Returns Error with a null result set only when the provider is not open; an empty statement
    /// and every execution failure are thrown rather than reported through the status.
    /// </summary>
    public async Task<(ActionResultStatus ars, YieldedResultSet yieldedResultSet)> PassthroughSqlActionTableYieldAsync(GlobalState owner, ExecutionOptions executionOptions, String actionSql, SqlExecutionStep sqlExecutionStep, ParameterList parameters)
    {
        // Null and empty are rejected, but a whitespace-only statement passes this check and
        // reaches PreparePassthroughSqlActionTable.
        if (string.IsNullOrEmpty(actionSql))
        {
            throw
                new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenase562"
                    , "Missing SQL statement."
                );
        }

        // This path only traces at Debug level, so a caller that ignores the status sees nothing
        // else.
        if (!IsOpened)
        {
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , "Pass-through SQL action table not possible since provider not open."
                , "itgenase601"
                , LoggingLevel.Debug
            );

            return (ActionResultStatus.Error, null);
        }

        // The prepared text replaces actionSql for the rest of the method, including the later
        // FetchDataYieldedAsync call and the request byte count.
        actionSql = PreparePassthroughSqlActionTable(owner, executionOptions, actionSql);

        // These are declared outside the outer try so the outer finally and the code after it can
        // reach them; yieldedResultSet is only dereferenced after the try completes without
        // throwing.
        var yieldedResultSet = default(YieldedResultSet);
        var con              = default(Connection);
        // Shared by the three cancel sites so the command is cancelled at most once, whichever
        // site succeeds first.
        var actionCancelled  = false;

        // Read once, so every execute, cancel check and log entry in this call uses the same value
        // even if the property changes meanwhile.
        var useMetadataBehavior = DescribeStatementForYieldMetadata;
        // Set only on the first-attempt success path; the retry path leaves it false, and the
        // value is passed to LogNativeCallAnsi.
        var metadataHandlerSet = false;

        var actionCommand = default(DbCommand);

        try
        {
            // The session scope supplies the start time and connection and first-row markers, and
            // is handed to the native call log before it is disposed.
            using (var sessionIo = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", actionSql, null, null, "SQL table yield (metadata)"))
            {
                var startedUtc         = sessionIo.StartedUtc;
                var firstRowUtc        = default(DateTime?);
                var metadataDurationMs = 0d;

                // The connection is acquired inside the outer try so the outer finally can release
                // it when any later step throws.
                con = AcquirePooledConnection(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , new ConnectionContext(
                        GetUserLogOnCode(owner, executionOptions)
                        , actionSql
                        , nameof(PassthroughSqlActionTableYieldAsync)
                        , 7118
                    )
                );

                sessionIo.MarkConnectionAcquired();

                // The command uses the timeout from the execution options; it is bound to con here
                // and rebound only on the retry path.
                actionCommand = CreateCommand(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , con
                    , executionOptions.TimeoutSec
                );

                // BuildActionCommand may rewrite the statement through the ref argument;
                // translatedStatement holds that rewritten text for the audit trail and the log,
                // while actionSql keeps the prepared input.
                var translatedStatement = actionSql;
                BuildActionCommand(owner, executionOptions, ref translatedStatement, parameters, actionCommand);

                long responseBytes = 0;
                // Counts UTF-8 bytes of the prepared statement, not the translated one; for
                // example "SELECT 1" counts as 8 bytes, and a non-ASCII character adds two or
                // more.
                long requestBytes  = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

                // Filled by the catch blocks so the finally log can record the failure; they stay
                // null when the call succeeds.
                string messageCode = null;
                string message     = null;

                try
                {
                    try
                    {
                        var dataReader      = default(DbDataReader);
                        var closeStartedUtc = default(DateTime);

                        try
                        {
                            try
                            {
                                // The actual API call counter is raised before each execute
                                // attempt, so a retried call counts twice.
                                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                // With SchemaOnly the provider only describes the columns; with
                                // Default the statement runs for real, and that is the case in
                                // which the finally blocks cancel the command.
                                dataReader = await
                                    actionCommand.ExecuteReaderAsync(useMetadataBehavior ? CommandBehavior.SchemaOnly : CommandBehavior.Default,
                                            executionOptions.CancellationToken)
                                        .ConfigureAwait(false);

                                sessionIo.MarkFirstRow();

                                // Called before the null check, so an error reported on the
                                // command is raised even when a reader came back.
                                ThrowOnReportedError(owner, executionOptions, actionCommand);

                                if (dataReader is null)
                                {
                                    throw
                                        new ValidationException(
                                            owner
                                            , executionOptions
                                            , "itgenase581"
                                            , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase299_user_message")
                                        );
                                }

                                // The reader settings are applied before EnumerateFields reads the
                                // column metadata from it.
                                SetDataReaderProperties(owner, executionOptions, dataReader);

                                // Only the first value of the tuple, the number of partition
                                // workers, is passed to the result set together with PageSize.
                                var (p, _)
                                    = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                                yieldedResultSet =
                                    new YieldedResultSet(
                                        owner
                                        , executionOptions
                                        , Manager
                                        , PageSize
                                        , p
                                    );

                                // The audit trail records the translated statement, so it matches
                                // what the database actually received.
                                yieldedResultSet.AuditInformation.SqlStatement = translatedStatement;

                                yieldedResultSet.Fields =
                                    new DatabaseColumnDefinitionCollection();

                                // Column definitions are gathered into the new collection; the
                                // same collection is later given to FetchDataYieldedAsync so the
                                // row fetch uses these fields.
                                EnumerateFields(owner, executionOptions, sqlExecutionStep, con, dataReader, yieldedResultSet.Fields, translatedStatement);

                                // No row data is read in this pass, so the response size stays
                                // zero in the log.
                                responseBytes = 0;

                                // Measured from the session start, so it includes acquiring the
                                // connection and building the command; if fields are ready 120 ms
                                // after the session began, 120 is logged.
                                metadataDurationMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;

                                metadataHandlerSet = true;
                            }
                            catch (Exception e)
                            {
                                // The code and message of the first failure are kept even if the
                                // retry below succeeds, so the log still shows them.
                                messageCode = e.GetMessageCode(owner, executionOptions, "itgenase608");

                                message = e.Message;

                                AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, e);

                                // MustRetry receives con by reference and may replace it; whatever
                                // it leaves there is what gets recovered, rebound and finally
                                // released.
                                if (MustRetry(owner, executionOptions, sqlExecutionStep, ref con, e, "itgenape908", out var newException))
                                {
                                    // When MustRetry supplies no replacement exception, the
                                    // original one is the one rethrown.
                                    newException = newException ?? e;

                                    DraritixTrace.WriteLine(
                                        owner
                                        , executionOptions
                                        , $"Database connection lost during execution of: {actionSql.ReplaceLineEndings2(" ")}"
                                        , "itgenase572"
                                        , LoggingLevel.Error
                                    );

                                    // The retry happens only if the log-on can be recovered;
                                    // otherwise the exception is traced and rethrown.
                                    if (RecoverLogOn(owner, executionOptions, sqlExecutionStep, con))
                                    {
                                        DraritixTrace.WriteLine(
                                            owner
                                            , executionOptions
                                            , $"Retry execute statement on database: {actionSql.ReplaceLineEndings2(" ")}"
                                            , "itgenase573"
                                            , LoggingLevel.Debug
                                        );

                                        // The existing command, with its parameters, is pointed at
                                        // the recovered native connection rather than being built
                                        // again.
                                        actionCommand.Connection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, con);

                                        sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                        // There is a single retry: an exception from this second
                                        // attempt is not caught here and goes straight to the
                                        // outer catch and finally blocks.
                                        dataReader = await
                                            actionCommand.ExecuteReaderAsync(
                                                useMetadataBehavior ? CommandBehavior.SchemaOnly : CommandBehavior.Default,
                                                executionOptions.CancellationToken)
                                                .ConfigureAwait(false);

                                        sessionIo.MarkFirstRow();

                                        ThrowOnReportedError(owner, executionOptions, actionCommand);

                                        if (dataReader is null)
                                        {
                                            throw
                                                new ValidationException(
                                                    owner
                                                    , executionOptions
                                                    , "itgenase583"
                                                    , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase304_user_message")
                                                );
                                        }

                                        SetDataReaderProperties(owner, executionOptions, dataReader);

                                        var (p, _)
                                            = GetMaximumNumberPartitionWorkers(owner, executionOptions);

                                        yieldedResultSet =
                                            new YieldedResultSet(
                                                owner
                                                , executionOptions
                                                , Manager
                                                , PageSize
                                                , p
                                            );

                                        yieldedResultSet.AuditInformation.SqlStatement = translatedStatement;

                                        yieldedResultSet.Fields =
                                            new DatabaseColumnDefinitionCollection();

                                        EnumerateFields(owner, executionOptions, sqlExecutionStep, con, dataReader, yieldedResultSet.Fields, translatedStatement);

                                        metadataDurationMs = (DateTime.UtcNow - startedUtc).TotalMilliseconds;
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            owner
                                            , executionOptions
                                            , $"Exception occurred during database execution of: {actionSql.ReplaceLineEndings2(" ")}. Error: {newException.GetAllMessages(owner, executionOptions, false, null, true, true, true, true)}"
                                            , "itgenase574"
                                            , LoggingLevel.Error
                                        );

                                        // Capture(...).Throw() rethrows the exception with its
                                        // original stack trace; the throw that follows runs only
                                        // if that call were to return.
                                        ExceptionDispatchInfo.Capture(newException).Throw();

                                        // ReSharper disable once HeuristicUnreachableCode
                                        throw
                                            new NeverOccurringException(
                                                owner
                                                , executionOptions
                                                , "itgenase611"
                                                , "An error that should never occur was raised."
                                            );
                                    }
                                }
                                else
                                {
                                    // This branch handles failures that MustRetry does not
                                    // consider retryable, such as a statement error rather than a
                                    // lost connection.
                                    DraritixTrace.WriteLine(
                                        owner
                                        , executionOptions
                                        , $"Exception occurred during database execution of: {actionSql.ReplaceLineEndings2(" ")}. Error: {newException.GetAllMessages(owner, executionOptions, false, null, true, true, true, true)}"
                                        , "itgenase575"
                                        , LoggingLevel.Error
                                    );

                                    ExceptionDispatchInfo.Capture(newException).Throw();

                                    // ReSharper disable once HeuristicUnreachableCode
                                    throw
                                        new NeverOccurringException(
                                            owner
                                            , executionOptions
                                            , "itgenase612"
                                            , "An error that should never occur was raised."
                                        );
                                }
                            }
                        }
                        finally
                        {
                            // Nothing earlier assigns firstRowUtc, so it is stamped with the time
                            // cleanup starts and passed to the native call log in that form.
                            firstRowUtc ??= DateTime.UtcNow;

                            // When the provider prefers it, the command is cancelled before the
                            // reader is disposed, because closing a reader on a running statement
                            // may first consume the remaining results.
                            if (CloseCommandBeforeDataReaderOnYield && actionCommand != null && !actionCancelled && !useMetadataBehavior && ShouldCancelCommand)
                            {
                                try
                                {
                                    actionCommand.Cancel();
                                    actionCancelled = true;
                                }
                                catch (Exception ex)
                                {
                                    DraritixTrace.WriteLine(
                                        owner
                                        , executionOptions
                                        , $"Ignore exception during cancel: {ex}"
                                        , "itgenase589"
                                        , LoggingLevel.Error
                                    );
                                }
                            }

                            // Marks the start of the cleanup work timed below, including any
                            // cancel made after the dispose.
                            closeStartedUtc = DateTime.UtcNow;

                            // Dispose errors of the three listed kinds are traced and swallowed so
                            // they do not hide the real outcome; any other exception type still
                            // propagates.
                            if (dataReader != null)
                            {
                                try
                                {
                                    dataReader.Dispose();
                                }
                                catch (ObjectDisposedException ex)
                                {
                                    DraritixTrace.WriteLine(
                                        owner
                                        , executionOptions
                                        , $"Dispose of data reader raised ignored exception: {ex}"
                                        , "itgenase576"
                                        , LoggingLevel.Debug
                                    );
                                }
                                catch (InvalidOperationException ex)
                                {
                                    DraritixTrace.WriteLine(
                                        owner
                                        , executionOptions
                                        , $"Dispose of data reader raised ignored exception: {ex}"
                                        , "itgenase577"
                                        , LoggingLevel.Debug
                                    );
                                }
                                catch (TimeoutException ex)
                                {
                                    DraritixTrace.WriteLine(
                                        owner
                                        , executionOptions
                                        , $"Dispose of data reader raised ignored exception: {ex}"
                                        , "itgenase578"
                                        , LoggingLevel.Debug
                                    );
                                }
                            }

                            // This block is the counterpart of the one above for providers that
                            // cancel after the reader is disposed; the
                            // CloseCommandBeforeDataReaderOnYield flag makes the two blocks
                            // mutually exclusive.
                            if (!CloseCommandBeforeDataReaderOnYield && actionCommand != null && !actionCancelled && !useMetadataBehavior && ShouldCancelCommand)
                            {
                                try
                                {
                                    actionCommand.Cancel();
                                    actionCancelled = true;
                                }
                                catch (Exception ex)
                                {
                                    DraritixTrace.WriteLine(
                                        owner
                                        , executionOptions
                                        , $"Ignore exception during cancel: {ex}"
                                        , "itgenase588"
                                        , LoggingLevel.Error
                                    );
                                }
                            }
                        }

                        // Computed only after the finally completes without an exception, so a
                        // failed attempt never logs this duration.
                        var closeDurationMs = (DateTime.UtcNow - closeStartedUtc).TotalMilliseconds;

                        // Only slow closes are traced, for example 300 ms logs a Debug line while
                        // 250 ms does not.
                        if (closeDurationMs > 250d)
                        {
                            DraritixTrace.WriteLine(
                                owner
                                , executionOptions
                                , $"Closing the data reader for metadata took long: {closeDurationMs:N0} ms."
                                , "itgenase579"
                                , LoggingLevel.Debug
                                , null
                                , null
                                , closeDurationMs
                            );
                        }
                    }
                    catch (Exception f)
                    {
                        // This overwrites any code and message set by the inner catch, so a
                        // failure on the retry attempt or during cleanup replaces the first error
                        // in the log.
                        messageCode = f.GetMessageCode(owner, executionOptions, "itgenase605");

                        message = f.Message;

                        // A bare throw keeps the original stack trace for the caller.
                        throw;
                    }
                }
                finally
                {
                    // Runs on both success and failure; actionCommand can still be null here if
                    // AcquirePooledConnection or CreateCommand threw.
                    OnAfterCommand(owner, executionOptions, actionCommand);

                    // The metadata pass reads no rows, so the logged row count is zero.
                    var rows = 0;

                    // The command contents are read before the command is cancelled in the outer
                    // finally.
                    var sqlStatement = GetDbCommandContents(owner, executionOptions, actionCommand);

                    // Logs both the prepared and the translated statement together with timings,
                    // parameters, request and response sizes and any error, tagged as the metadata
                    // phase.
                    LogNativeCallAnsi(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , null
                        , "itgenase571"
                        , CallDirection.Outbound
                        , actionSql
                        , startedUtc
                        , firstRowUtc
                        , metadataDurationMs
                        , "Execute statement on database"
                        , null
                        , null
                        , translatedStatement
                        , null
                        , null
                        , null
                        , parameters
                        , sqlStatement
                        , null
                        , null
                        , metadataHandlerSet
                        , "SQL table yield (metadata)"
                        , messageCode
                        , message
                        , rows
                        , responseBytes
                        , requestBytes
                        , false
                        , null
                        , null
                        , sessionIo
                    );
                }
            }
        }
        finally
        {
            // The nested try makes sure the connection is released even if the cancel tracing
            // throws.
            try
            {
                // This cancel covers paths where the inner cleanup never ran, such as a throw from
                // BuildActionCommand after the command was created.
                if (actionCommand != null && !actionCancelled && !useMetadataBehavior && ShouldCancelCommand)
                {
                    try
                    {
                        actionCommand.Cancel();
                        actionCancelled = true;
                    }
                    catch (Exception ex)
                    {
                        DraritixTrace.WriteLine(
                            owner
                            , executionOptions
                            , $"Ignore exception during cancel: {ex}"
                            , "itgenase587"
                            , LoggingLevel.Error
                        );
                    }
                }
            }
            finally
            {
                // Releases whichever connection con holds now, which may be the one MustRetry
                // substituted.
                if (con != null)
                {
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, con);
                }
            }
        }

        // Reached only when no exception escaped above, so yieldedResultSet and its Fields are set
        // here; a single partition named "DEFAULT" gets the data source produced by
        // FetchDataYieldedAsync from the prepared statement, the parameters and the enumerated
        // fields.
        yieldedResultSet.Data =
            new PartitionData[]
            {
                new(
                    owner
                    , executionOptions
                    , DataContainerId
                    , Abbreviation
                    , "DEFAULT"
                    , this
                    , FetchDataYieldedAsync(
                        owner
                        , executionOptions
                        , sqlExecutionStep
                        , actionSql
                        , parameters
                        , yieldedResultSet.Fields
                        , null
                    )
                )
            };

        // Success here means the column metadata was gathered; the rows themselves come from the
        // partition data.
        return (ActionResultStatus.Successful, yieldedResultSet);
    }
}
