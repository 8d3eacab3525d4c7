/*
 * Streams the rows of one SQL query to the caller as pooled sparse arrays, one per row, while a
 * session I/O scope records timing, progress and errors. Control flows from opening the scope, to
 * taking a pooled connection, to building the command and executing the reader, with one retry
 * after a successful reconnect. The reader's columns are then checked against a remembered column
 * mapping before the read loop calls ReadDataReaderRow and yields each row. As an async iterator,
 * nothing runs until the caller starts enumerating, and the nested finally blocks run even when
 * the caller stops early. In order, they cancel the command if rows were left unread, dispose the
 * reader, log the call through LogNativeCallAnsi, dispose the command and scope, and release the
 * connection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO.Compression;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.Extensions.ObjectPool;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using System.Dynamic;

// ReSharper disable once CheckNamespace
#nullable enable
namespace Draritix.Data
{
    /// <summary>
    /// Abstract class for ANSI SQL providers.
    /// </summary>
    public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
    {

        /// <summary>
        /// Yields one ISparseArray per data row, built from the reader's current row with the field
        /// count fixed once per result set. If the caller abandons the enumeration early, disposing
        /// the enumerator resumes the method at the yield and runs every finally block with
        /// readerCompleted still false. That path cancels the command when ShouldCancelCommand
        /// allows.
        /// </summary>
        private async IAsyncEnumerable<ISparseArray> FetchDataYieldedAsync(
            GlobalState owner
          , ExecutionOptions executionOptions
          , SqlExecutionStep? sqlExecutionStep
          , string actionSql
          , ParameterList parameters
          , DatabaseColumnDefinitionCollection fields
            // When the caller hands over a remembered (ColumnMappingCacheKey, ColumnMappingCacheEntry) pair, the column set
            // of the fresh data reader is checked against the entry after the reader opens; a mismatch forgets the entry and raises itgenase653.
          , ColumnMappingCacheKey? rememberedKey = null
          , ColumnMappingCacheEntry? rememberedColumns = null
        )
        {
            // Declared outside every inner try so the outermost finally can release it even if the
            // scope or command setup fails. MustRetry can replace it by ref, so the finally
            // releases whichever connection is current at the end.
            Connection? pooledConnection = null;

            try
            {
                SessionIOScope? sessionScope = null;

                // The scope is opened before the connection is taken, so its StartedUtc is the
                // base of the duration logged later. It is disposed in the finally just before the
                // connection is released.
                sessionScope = this.BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", actionSql, null, null, "SQL table yield", parameters, null, null);

                try
                {
                    // Acquire the connection under the session-IO scope so pool-acquire time is attributed
                    // to the session I/O.
                    DateTime startedUtc = sessionScope.StartedUtc;
                    // Stays null until the execute step, including any retry, has finished or
                    // failed. The finally after that step fills it once, and the value is passed
                    // to LogNativeCallAnsi.
                    DateTime? connectionReleasedUtc = null;
                    // The context carries the user log-on code, the SQL text and this method's
                    // name for the pool.
                    pooledConnection = this.AcquirePooledConnection(owner, executionOptions, sqlExecutionStep, new ConnectionContext(GetUserLogOnCode(owner, executionOptions), actionSql, nameof(FetchDataYieldedAsync), 7478));

                    // Marks the end of pool acquisition, so the time spent waiting for a
                    // connection can be told apart from execution time.
                    sessionScope.MarkConnectionAcquired();

                    // The three locals are shared by the finally blocks below. commandCancelled
                    // stops a second Cancel call once one has succeeded, and readerCompleted is
                    // set only when the read loop ends normally.
                    DbCommand? command = null;
                    bool commandCancelled = false;
                    bool readerCompleted = false;

                    try
                    {
                        try
                        {
                            // The command timeout comes from executionOptions.TimeoutSec, not from
                            // the connection.
                            command = CreateCommand(owner, executionOptions, sqlExecutionStep, pooledConnection, executionOptions.TimeoutSec);

                            // actionSql is passed by ref, so from here on the possibly rewritten
                            // text is what gets measured, traced, logged and attached to
                            // exceptions.
                            BuildActionCommand(
                                owner
                              , executionOptions
                              , ref actionSql
                              , parameters
                              , command
                            );
                        }
                        catch (Exception exceptionToAddProviderPropertiesTo)
                        {
                            // Build failures are enriched with provider details, the SQL and the
                            // parameters, then rethrown with `throw;` to keep the original stack.
                            // This happens outside the logging try, so no native call is logged
                            // for them.
                            AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionToAddProviderPropertiesTo);

                            exceptionToAddProviderPropertiesTo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-sql", actionSql);
                            exceptionToAddProviderPropertiesTo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-parameters", parameters?.ToString());

                            throw;
                        }

                        // errorCode and errorMessage stay null on success, and the final log
                        // decides success only from errorMessage. Every catch that should count as
                        // a failure therefore fills them in before rethrowing.
                        string? errorMessage = null;
                        string? errorCode = null;
                        long rowsRead = 0;
                        long estimatedBytes = 0;
                        // Byte length of the final SQL as UTF-8 without BOM. For example, "SELECT
                        // 1" counts as 8 bytes. It is reported with every progress update and in
                        // the final log.
                        long sqlByteCount = EncodingUtility.Utf8NoBom.GetByteCount(actionSql);

                        // One token governs the execute, every ReadAsync, and the per-row
                        // cancellation check.
                        CancellationToken cancellationToken2 = executionOptions.CancellationToken;
                        try
                        {
                            DbDataReader? reader = null;

                            try
                            {
                                try
                                {
                                    // Counted before each execute attempt, so a retried statement
                                    // counts as two API calls.
                                    sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                    reader = await command.ExecuteReaderAsync(cancellationToken2).ConfigureAwait(continueOnCapturedContext: false);

                                    // Marks the first row as soon as the reader exists, before any
                                    // row has been read.
                                    sessionScope.MarkFirstRow();

                                    // Surfaces an error the provider reports on the command even
                                    // though the reader was returned. The throw lands in the catch
                                    // below, so it can also lead to the retry path.
                                    ThrowOnReportedError(owner, executionOptions, command);

                                    // A null reader is turned into a ValidationException, which
                                    // the catch below handles like any other execute failure.
                                    if (reader == null)
                                    {
                                        throw new ValidationException(owner, executionOptions, "itgenase300", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase300_user_message"));
                                    }
                                }
                                catch (Exception exceptionOnExecute)
                                {
                                    // itgenase654 is the fallback code when the exception carries
                                    // no message code of its own.
                                    errorCode = exceptionOnExecute.GetMessageCode(owner, executionOptions, "itgenase654");
                                    errorMessage = exceptionOnExecute.Message;

                                    exceptionOnExecute.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-sql", actionSql);
                                    exceptionOnExecute.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-parameters", parameters?.ToString());

                                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionOnExecute);

                                    // MustRetry decides whether the failure was a lost connection.
                                    // It may swap pooledConnection by ref and hands back the
                                    // exception to rethrow if recovery fails.
                                    if (MustRetry(owner, executionOptions, sqlExecutionStep, ref pooledConnection, exceptionOnExecute, "itgenape023", out Exception? lastException))
                                    {
                                        // When MustRetry supplies no exception, the original
                                        // execute failure is the one rethrown later.
                                        lastException ??= exceptionOnExecute;

                                        DraritixTrace.WriteLine(owner, executionOptions, "Database connection lost during execution of: " + actionSql.ReplaceLineEndings2(" "), "itgenase232", LoggingLevel.Warning);

                                        // Only one retry is made, and only if the log-on can be
                                        // recovered on the current pooled connection.
                                        if (RecoverLogOn(owner, executionOptions, sqlExecutionStep, pooledConnection))
                                        {
                                            try
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, "Retry execute statement on database: " + actionSql.ReplaceLineEndings2(" "), "itgenase233", LoggingLevel.Debug);

                                                // The same command object is reused, but it must be
                                                // bound to the native connection behind the possibly
                                                // replaced pooled connection before executing again.
                                                command.Connection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, (IConnection)pooledConnection);

                                                sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

                                                // Unlike the first attempt, the reader returned by
                                                // the retry is not null-checked here. The check
                                                // after the finally catches that case.
                                                reader = await command.ExecuteReaderAsync(cancellationToken2).ConfigureAwait(continueOnCapturedContext: false);

                                                sessionScope.MarkFirstRow();

                                                ThrowOnReportedError(owner, executionOptions, command);

                                                // Clearing both values makes the final log record
                                                // success when the retry worked, even though the
                                                // first attempt failed.
                                                errorCode = null;
                                                errorMessage = null;
                                            }
                                            catch (Exception exceptionOnRetry)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions, "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + exceptionOnRetry.GetAllMessages(owner, executionOptions, false, null, true, true, true, true), "itgenase468", LoggingLevel.Warning);

                                                // The retry's own exception is only traced. The
                                                // earlier failure is rethrown with its original
                                                // stack trace through ExceptionDispatchInfo.
                                                ExceptionDispatchInfo.Capture(lastException).Throw();

                                                // Throw never returns, so this line is never
                                                // reached. It only keeps the catch block ending in a
                                                // throw.
                                                throw new NeverOccurringException(owner, executionOptions, "itgenase501", "An error that should never occur was raised.");
                                            }
                                        }
                                        else
                                        {
                                            // Recovery of the log-on failed, so the retryable
                                            // failure is rethrown unchanged after tracing.
                                            DraritixTrace.WriteLine(owner, executionOptions, "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + lastException.GetAllMessages(owner, executionOptions, false, null, true, true, true, true), "itgenase234", LoggingLevel.Warning);

                                            ExceptionDispatchInfo.Capture(lastException).Throw();

                                            throw new NeverOccurringException(owner, executionOptions, "itgenase502", "An error that should never occur was raised.");
                                        }
                                    }
                                    else
                                    {
                                        // MustRetry judged the failure not retryable, so it is
                                        // traced at warning level and rethrown.
                                        DraritixTrace.WriteLine(owner, executionOptions, "Exception occurred during database execution of: " + actionSql.ReplaceLineEndings2(" ") + ". Error: " + lastException.GetAllMessages(owner, executionOptions, false, null, true, true, true, true), "itgenase235", LoggingLevel.Warning);

                                        ExceptionDispatchInfo.Capture(lastException).Throw();

                                        throw new NeverOccurringException(owner, executionOptions, "itgenase503", "An error that should never occur was raised.");
                                    }
                                }
                            }
                            finally
                            {
                                // Runs once, after the first attempt and any retry, whether or not
                                // they succeeded. The ??= keeps the first value set.
                                connectionReleasedUtc ??= DateTime.UtcNow;
                            }

                            if (reader == null)
                            {
                                // Reached only when the retry path produced no reader, because the
                                // first attempt already turns a null reader into an exception.
                                throw new DraritixSystemException(owner, executionOptions, "itgenase298", "Data reader could not be constructed.");
                            }

                            // Assigned in the finally just before the reader is disposed, so the
                            // duration measured afterwards covers disposal and any cancel after
                            // it.
                            DateTime readerClosedUtc;

                            try
                            {
                                try
                                {
                                    // Failures here are enriched and rethrown like build failures.
                                    // They do not set errorMessage.
                                    SetDataReaderProperties(owner, executionOptions, reader);
                                }
                                catch (Exception exceptionToAddProviderPropertiesTo)
                                {
                                    AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionToAddProviderPropertiesTo);

                                    exceptionToAddProviderPropertiesTo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-sql", actionSql);
                                    exceptionToAddProviderPropertiesTo.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-parameters", parameters?.ToString());

                                    throw;
                                }

                                // The field count is read once and passed to every
                                // ReadDataReaderRow call and to exception data.
                                int fieldCount = reader.FieldCount;

                                // Now that the reader's column set is known, check it against the remembered snapshot.
                                // A mismatch means the cache entry was stale. Forget it and throw itgenase653.
                                // Skipped when the caller did not cache (rememberedKey == null).
                                if (rememberedKey != null && rememberedColumns != null && !rememberedColumns.Describes(reader))
                                {
                                    ColumnMappingCache.Forget(rememberedKey.Value, rememberedColumns);

                                    // The error fields are set before throwing so the final log
                                    // records this as a failed call with code itgenase653.
                                    errorCode = "itgenase653";
                                    errorMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ase653_user_message");

                                    throw new ValidationException(owner, executionOptions, "itgenase653", errorMessage);
                                }

                                // One set is shared across every ReadDataReaderRow call for this
                                // result set, so it lives as long as the loop.
                                HashSet<string> columnNames = new HashSet<string>();
                                // Time-based fallback for the row-count trace. A trace is forced
                                // if 15 seconds pass without one.
                                DateTime nextProgressUtc = DateTime.UtcNow.AddSeconds(15);

                                // Reports zero rows and zero bytes so progress is visible before
                                // the first, possibly slow, read.
                                sessionScope.ReportProgress(owner, executionOptions, 0, sqlByteCount, 0);

                                // Environment.TickCount is in milliseconds. Subtracting two int
                                // values stays correct across its wrap-around because C#
                                // arithmetic is unchecked by default.
                                int lastProgressTick = Environment.TickCount;

                                long fetchStartTimestamp;
                                bool readable;
                                try
                                {
                                    // The timestamp taken before each ReadAsync lets AddFetchWait
                                    // add only the time spent waiting on the driver, not the time
                                    // the consumer holds a row.
                                    fetchStartTimestamp = Stopwatch.GetTimestamp();

                                    readable = await reader.ReadAsync(cancellationToken2).ConfigureAwait(continueOnCapturedContext: false);

                                    sessionScope.AddFetchWait(fetchStartTimestamp);
                                }
                                catch (Exception exceptionToSetMessageAndTrace)
                                {
                                    // The first read failure uses itgenase461 as its fallback
                                    // code, and later reads use itgenase462, so the log shows
                                    // whether any row was read.
                                    errorCode = exceptionToSetMessageAndTrace.GetMessageCode(owner, executionOptions, "itgenase461");
                                    errorMessage = exceptionToSetMessageAndTrace.Message;

                                    throw;
                                }

                                // Rows are taken from the sparse-array pool that executionOptions
                                // provides.
                                SparseArrayPool rowPool = executionOptions.GetSparseArrayObjectPool();

                                while (readable)
                                {
                                    SparseArray arr;
                                    try
                                    {
                                        // Cancellation is checked once per row, before the row is
                                        // built. Cancelling between rows therefore stops the loop
                                        // through the catch below with a failure code.
                                        cancellationToken2.ThrowIfCancellationRequested();

                                        arr = ReadDataReaderRow(
                                            owner
                                          , executionOptions
                                          , sqlExecutionStep
                                          , rowPool
                                          , reader
                                          , fields
                                          , fieldCount
                                          , columnNames);
                                    }
                                    catch (Exception exceptionToSetMessageAndTrace)
                                    {
                                        // At this point rowsRead counts only rows already yielded,
                                        // not the row that failed.
                                        errorCode = exceptionToSetMessageAndTrace.GetMessageCode(owner, executionOptions, "itgenase606");
                                        errorMessage = exceptionToSetMessageAndTrace.Message;

                                        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, exceptionToSetMessageAndTrace);

                                        exceptionToSetMessageAndTrace.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-rows-read", rowsRead);
                                        exceptionToSetMessageAndTrace.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-field-cnt", fieldCount);
                                        exceptionToSetMessageAndTrace.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-sql", actionSql);
                                        exceptionToSetMessageAndTrace.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-parameters", parameters?.ToString());

                                        throw;
                                    }

                                    rowsRead++;

                                    // Adds the estimated byte size of each row to the running
                                    // total used in progress reports and the final log.
                                    estimatedBytes += arr.GetEstimateSizeBytes(owner, executionOptions);

                                    // If driver does not log logical size, do it at this point.

                                    IncreaseLogicalSessionIORows(
                                        owner
                                      , executionOptions
                                      , sqlExecutionStep
                                      , null
                                      , 1);

                                    // Progress is reported at most once every 250 ms. For example,
                                    // 10,000 fast rows read in one second produce about four
                                    // reports, not 10,000.
                                    if (Environment.TickCount - lastProgressTick >= 250)
                                    {
                                        sessionScope.ReportProgress(owner, executionOptions, rowsRead, sqlByteCount, estimatedBytes);
                                        lastProgressTick = Environment.TickCount;
                                    }

                                    // Control returns to the consumer here. Execution resumes only
                                    // when the next row is requested, and if the consumer stops
                                    // instead, the finally blocks run from this point.
                                    yield return arr;

                                    try
                                    {
                                        // Trace thresholds: every 50 rows up to 500, every 500 up
                                        // to 5,000, every 2,500 up to 25,000, every 10,000 up to
                                        // 250,000, then every 50,000. For example, rowsRead 3,000
                                        // matches the 500 step, while 260,000 matches none,
                                        // because 260,000 % 50,000 is 10,000, and is traced only
                                        // by the 15-second timer.
                                        if (rowsRead <= 500 && rowsRead % 50 == 0
                                            || rowsRead <= 5000 && rowsRead % 500 == 0
                                            || rowsRead <= 25000 && rowsRead % 2500 == 0
                                            || rowsRead <= 250000 && rowsRead % 10000 == 0
                                            || rowsRead % 50000 == 0
                                            || DateTime.UtcNow > nextProgressUtc)
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved {rowsRead:N0} rows so far.", "itgenase236", LoggingLevel.Debug, null, null, null, rowsRead);

                                            nextProgressUtc = DateTime.UtcNow.AddSeconds(15);
                                        }

                                        fetchStartTimestamp = Stopwatch.GetTimestamp();

                                        // Reading ahead happens only after the consumer asks for
                                        // the next row. While a row is held, the reader stays on
                                        // that row.
                                        readable = await reader.ReadAsync(cancellationToken2).ConfigureAwait(continueOnCapturedContext: false);

                                        sessionScope.AddFetchWait(fetchStartTimestamp);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Failures while advancing are enriched with the rows read
                                        // so far and the field count before rethrowing.
                                        errorCode = ex.GetMessageCode(owner, executionOptions, "itgenase462");
                                        errorMessage = ex.Message;

                                        AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-rows-read", rowsRead);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-field-cnt", fieldCount);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-sql", actionSql);
                                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ansi-fetch-yield-parameters", parameters?.ToString());

                                        throw;
                                    }
                                }

                                // Set only when ReadAsync returned false. Any exception or early
                                // stop leaves it false, which is what makes the finally blocks
                                // cancel the command.
                                readerCompleted = true;
                            }
                            finally
                            {
                                // CloseCommandBeforeDataReaderOnYield decides whether the cancel
                                // comes before or after disposing the reader. The two blocks test
                                // opposite values of it, so at most one of them runs.
                                if (CloseCommandBeforeDataReaderOnYield && command != null && !commandCancelled && !readerCompleted && this.ShouldCancelCommand)
                                {
                                    try
                                    {
                                        command.Cancel();
                                        commandCancelled = true;
                                    }
                                    catch (Exception exceptionToIgnore)
                                    {
                                        // A failed cancel is traced and swallowed so the reader is
                                        // still disposed.
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {exceptionToIgnore}", "itgenase337", LoggingLevel.Warning);
                                    }
                                }

                                // Close the reader, but do not rely on 'using'. If a query did not retrieve all rows, the reader must
                                // be closed before the transaction can be comitted. In detail: Disposal of this very yield-method is not disposal
                                // of the reader if not all data was retrieved.

                                readerClosedUtc = DateTime.UtcNow;

                                if (reader != null)
                                {
                                    try
                                    {
                                        // Only these three exception types are swallowed during
                                        // disposal. Any other exception propagates out of the
                                        // finally.
                                        reader.Dispose();
                                    }
                                    catch (ObjectDisposedException objectDisposedException)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Dispose of data reader raised ignored exception: {objectDisposedException}", "itgenase237", LoggingLevel.Debug);
                                    }
                                    catch (InvalidOperationException invalidOperationException)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Dispose of data reader raised ignored exception: {invalidOperationException}", "itgenase238", LoggingLevel.Debug);
                                    }
                                    catch (TimeoutException timeoutException)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Dispose of data reader raised ignored exception: {timeoutException}", "itgenase239", LoggingLevel.Debug);
                                    }
                                }

                                // This is the cancel-after-dispose variant, used when the flag is
                                // false.
                                if (!CloseCommandBeforeDataReaderOnYield && command != null && !commandCancelled && !readerCompleted && this.ShouldCancelCommand)
                                {
                                    try
                                    {
                                        command.Cancel();
                                        commandCancelled = true;
                                    }
                                    catch (Exception exceptionToIgnore)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {exceptionToIgnore}", "itgenase336", LoggingLevel.Warning);
                                    }
                                }
                            }

                            // A warning is traced when closing takes over 250 ms. When the flag is
                            // false this time includes the cancel, since the cancel runs after the
                            // timestamp.
                            var readerCloseDuration = (DateTime.UtcNow - readerClosedUtc).TotalMilliseconds;

                            if (readerCloseDuration > 250)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Closing the data reader for values took long: {readerCloseDuration:N0} ms.", "itgenase240", LoggingLevel.Warning, null, null, readerCloseDuration);
                            }
                        }
                        finally
                        {
                            // Runs on completion, on failure, and when the consumer abandons
                            // enumeration. An early stop without an exception is logged as a
                            // success with the rows yielded so far.
                            long rowCount = rowsRead;
                            // Measured from the scope start, so the duration includes connection
                            // acquisition and all the time the consumer spent between rows.
                            double duration = (DateTime.UtcNow - startedUtc).TotalMilliseconds;

                            // OnAfterCommand runs before the command's contents are captured for
                            // the log.
                            OnAfterCommand(owner, executionOptions, command);

                            // Success depends only on errorMessage. For example, a caller that
                            // stops after 10 rows logs success with rowCount 10.
                            var success = string.IsNullOrEmpty(errorMessage);
                            string? nativeDbBuffer = GetDbCommandContents(owner, executionOptions, command);

                            // The log gets both the scope start and the end of execution
                            // (connectionReleasedUtc), the row and byte totals, and the session
                            // scope.
                            LogNativeCallAnsi(
                                owner
                              , executionOptions
                              , sqlExecutionStep
                              , null
                              , "itgenase231"
                              , CallDirection.Outbound
                              , actionSql
                              , startedUtc
                              , connectionReleasedUtc
                              , duration
                              , "Execute statement on database"
                              , null
                              , null
                              , actionSql
                              , null
                              , null
                              , null
                              , parameters
                              , nativeDbBuffer
                              , null
                              , null
                              , success
                              , "SQL table yield"
                              , errorCode
                              , errorMessage
                              , rowCount
                              , estimatedBytes
                              , sqlByteCount
                              , false
                              , null
                              , null
                              , sessionScope);
                        }
                    }
                    finally
                    {
                        // This is the last chance to cancel. It covers failures that happened
                        // before the reader's finally block ran, and it is skipped once either
                        // earlier block has cancelled the command.
                        if (command != null)
                        {
                            try
                            {
                                if (!commandCancelled && !readerCompleted && this.ShouldCancelCommand)
                                {
                                    try
                                    {
                                        command.Cancel();
                                        commandCancelled = true;
                                    }
                                    catch (Exception exceptionToIgnore)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception during cancel: {exceptionToIgnore}", "itgenase335", LoggingLevel.Warning);
                                    }
                                }
                            }
                            catch (Exception exceptionOnCancel)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore error on cancelling command: {exceptionOnCancel}", "itgenase241", LoggingLevel.Warning);
                            }

                            // The command is disposed only after the log has read its contents and
                            // after any cancel.
                            command.Dispose();
                        }
                    }
                }
                finally
                {
                    // The scope is disposed after the command, so the scope's time span covers
                    // command cleanup.
                    sessionScope?.Dispose();
                }
            }
            finally
            {
                // The connection is released last, after the reader, command and scope are closed.
                // If MustRetry replaced it, the replacement is the one released.
                if (pooledConnection is not null)
                    ReleasePooledConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
            }
        }
    }
}
