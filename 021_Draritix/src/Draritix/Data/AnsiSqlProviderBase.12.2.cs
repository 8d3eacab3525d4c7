/*
 * Streams the rows of one SQL query lazily as ISparseArray values, running the command on a pooled
 * connection. It builds the command, opens a data reader and retries once if the connection was
 * lost, then yields one row per reader record while tracing progress. Because the method is an
 * iterator, nothing runs until enumeration starts. The nested finally blocks run when enumeration
 * ends, fails or the enumerator is disposed early: they close the reader, cancel and dispose the
 * command, log the native call and return the connection to the pool.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Data provider to ANSI SQL databases.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider
{
  /// <summary>
  /// Callers must enumerate to the end or dispose the enumerator, otherwise the reader, command and
  /// pooled connection stay open. The structure is passed unchanged to ReadDataReaderRow for each
  /// row.
  /// </summary>
  public IEnumerable<ISparseArray> FetchDataYielded(
    GlobalState                gs,
    ExecutionOptions?          options,
    SqlExecutionStep?          createdByStep,
    string                     sql,
    ParameterList?             parameters,
    DatabaseColumnDefinitionCollection structure)
  {
    // Declared outside the try so the final block can release it. It stays null if acquisition
    // throws, and then nothing is released.
    Connection? connection = null;

    try
    {
      // Taken before the connection is acquired, so the logged duration includes any wait for a
      // pooled connection.
      var started = DateTime.UtcNow;

      connection = AcquirePooledConnection(
        gs,
        options,
        createdByStep,
        new
          ConnectionContext(
            GetUserLogOnCode(
              gs,
              options),
            sql,
            "FetchDataYielded",
            4454));

      // commandCanceled lets the three cancel sites below share one flag, so a command already
      // cancelled is not cancelled again.
      IDbCommand? command         = null;
      bool        commandCanceled = false;

      try
      {
        command = CreateCommand(
          gs,
          options,
          createdByStep,
          connection,
          options?.TimeoutSec);

        // sql is passed by ref and may be rewritten here; the UTF-8 size, traces and log below all
        // use the resulting text.
        BuildActionCommand(
          gs,
          options,
          ref sql,
          parameters,
          command);

        // These accumulate while rows are read and are consumed by the log in the finally block; a
        // null or empty exceptionMessage marks the call as successful.
        string? exceptionMessage       = null;
        string? exceptionCode          = null;
        long    totalRowsYielded       = 0;
        long    totalEstimatedByteSize = 0;
        long    nativeDataSizeB        = Encoding.UTF8.GetByteCount(sql);

        // With no options or no token, default is a token that never signals, so the per-row check
        // below never throws.
        var cancelToken =
          options?.CancellationToken ?? default;

        try
        {
          IDataReader? dataReader = null;
          DateTime     closeDataReaderStarted;

          try
          {
            dataReader = command.ExecuteReader();

            // Thrown inside the try so that a null reader goes through the same exception handling
            // as a failed execution.
            if (dataReader is null)
            {
              throw new
                ValidationException(
                  gs,
                  options,
                  "itgenase300",
                  ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    gs,
                    options,
                    "fenladex_sql_ase300_user_message"));
            }
          }
          catch (Exception ex)
          {
            AddProviderPropertiesToException(
              gs,
              options,
              createdByStep,
              null,
              ex);

            // MustRetry may replace connection through the ref argument and supplies the exception
            // to rethrow in retry; a false result rethrows at once.
            if (MustRetry(
                  gs,
                  options,
                  createdByStep,
                  ref connection,
                  ex,
                  "itgenape023",
                  out var retry))
            {
              // Falls back to the original exception when MustRetry gave none, so the rethrows
              // below never capture null.
              retry ??= ex;

              DraritixTrace.WriteLine(
                gs,
                options,
                $"Database connection lost during execution of: {sql.ReplaceLineEndings()}",
                "itgenase232");

              if (ShouldRetry(
                    gs,
                    options,
                    createdByStep,
                    connection))
              {
                try
                {
                  DraritixTrace.WriteLine(
                    gs,
                    options,
                    $"Retry execute statement on database: {sql.ReplaceLineEndings()}",
                    "itgenase233");

                  // The command is pointed at the native connection of the possibly replaced
                  // connection and executed one more time; there is no further retry.
                  command.Connection = GetNativeDatabaseConnection(
                    gs,
                    options,
                    createdByStep,
                    connection);
                  dataReader         = command.ExecuteReader();
                }
                catch (Exception retryException)
                {
                  DraritixTrace.WriteLine(
                    gs,
                    options,
                    $"Exception occurred during database execution of: {sql.ReplaceLineEndings()}. Error: {retryException.GetAllMessages(gs, options)}",
                    "itgenase468");

                  // The retry's own error is only traced; the earlier exception is rethrown with
                  // its original stack trace.
                  ExceptionDispatchInfo.Capture(retry).Throw();
                }
              }
              else
              {
                DraritixTrace.WriteLine(
                  gs,
                  options,
                  $"Exception occurred during database execution of: {sql.ReplaceLineEndings()}. Error: {retry.GetAllMessages(gs, options)}",
                  "itgenase234");

                ExceptionDispatchInfo.Capture(retry).Throw();
              }
            }
            else
            {
              DraritixTrace.WriteLine(
                gs,
                options,
                $"Exception occurred during database execution of: {sql.ReplaceLineEndings()}. Error: {retry.GetAllMessages(gs, options)}",
                "itgenase235");

              ExceptionDispatchInfo.Capture(retry).Throw();
            }
          }

          // The retry path does not repeat the null check above, so a null reader from the second
          // ExecuteReader is caught here.
          if (dataReader is null)
          {
            throw new
              DraritixSystemException(
                gs,
                options,
                "itgenase298",
                $"Data reader could not be constructed.");
          }

          try
          {
            SetDataReaderProperties(
              gs,
              options,
              dataReader);

            // Read once and reused for every row and for exception diagnostics.
            var fieldCnt = dataReader.FieldCount;

            // One set is shared by every ReadDataReaderRow call of this enumeration rather than
            // created per row.
            var values = new HashSet<string>();

            var nextLongCloseWarning = DateTime.UtcNow.AddSeconds(15);

            bool needRowGet;

            try
            {
              // The first Read is separate from the loop so a failure before any row is still
              // recorded with code itgenase461 for the log.
              needRowGet = dataReader.Read();
            }
            catch (Exception e)
            {
              exceptionCode    = e.GetMessageCode(
               gs,
               options,
               "itgenase461");
              exceptionMessage = e.Message;

              throw;
            }

            while (needRowGet)
            {
              ISparseArray row;

              try
              {
                // Cancellation is checked once per row, before reading it; the resulting exception
                // is recorded like any other failure.
                cancelToken.ThrowIfCancellationRequested();

                row = ReadDataReaderRow(
                  gs,
                  options,
                  dataReader,
                  structure,
                  fieldCnt,
                  values);
              }
              catch (Exception e)
              {
                exceptionCode    = e.GetMessageCode(
                 gs,
                 options,
                 "itgenase461");
                exceptionMessage = e.Message;

                // Attaches the rows yielded so far and the field count to the exception data for
                // diagnosis.
                e.Data.AddOrKeepUntyped(
                  gs,
                  options,
                  "draritix-ansi-fetch-yield-rows-read",
                  totalRowsYielded);
                e.Data.AddOrKeepUntyped(
                  gs,
                  options,
                  "draritix-ansi-fetch-yield-field-cnt",
                  fieldCnt);

                throw;
              }

              // Execution pauses here until the consumer asks for the next row. If the consumer
              // stops, only the finally blocks run, and the counter below is not incremented for
              // this row.
              yield return row;

              try
              {
                totalRowsYielded++;
                totalEstimatedByteSize +=
                  row.GetEstimateSizeBytes(
                    gs,
                    options);

                // Progress is traced every 50 rows up to 500, every 500 up to 5,000, every 2,500
                // up to 25,000, every 10,000 up to 250,000, then every 50,000. For example, row
                // 1,000 is traced but 750 is not, and 300,000 is traced but 260,000 is not. Any
                // row is also traced once 15 seconds pass without a trace.
                if ((totalRowsYielded <= 500 &&
                     (totalRowsYielded % 50) == 0) ||
                    (totalRowsYielded <= 5000 &&
                     (totalRowsYielded % 500) == 0) ||
                    (totalRowsYielded <= 25000 &&
                     (totalRowsYielded % 2500) == 0) ||
                    (totalRowsYielded <= 250000 &&
                     (totalRowsYielded % 10000) == 0) ||
                    ((totalRowsYielded % 50000) == 0) ||
                    (DateTime.UtcNow > nextLongCloseWarning))
                {
                  DraritixTrace.WriteLine(
                    gs,
                    options,
                    $"Retrieved {totalRowsYielded:N0} rows so far.",
                    "itgenase236",
                    rowCount: totalRowsYielded);

                  // Reset after every trace, so count-based traces also push back the time-based
                  // one.
                  nextLongCloseWarning = DateTime.UtcNow.
                    AddSeconds(15);
                }

                // Advancing the reader sits in this try, so read failures get code itgenase462,
                // distinct from failures while building a row.
                needRowGet = dataReader.Read();
              }
              catch (Exception ex)
              {
                exceptionCode    = ex.GetMessageCode(
                  gs,
                  options,
                  "itgenase462");
                exceptionMessage = ex.Message;

                ex.Data.AddOrKeepUntyped(
                  gs,
                  options,
                  "draritix-ansi-fetch-yield-rows-read",
                  totalRowsYielded);
                ex.Data.AddOrKeepUntyped(
                  gs,
                  options,
                  "draritix-ansi-fetch-yield-field-cnt",
                  fieldCnt);

                throw;
              }
            }
          }
          finally
          {
            // The flag only decides whether the command is cancelled before or after the reader is
            // disposed; both branches are otherwise the same.
            if (CloseCommandBeforeDataReaderOnYield)
            {
              if (command != null && !commandCanceled)
              {
                if (ShouldCancelCommand)
                {
                  try
                  {
                    command.Cancel();

                    commandCanceled = true;
                  }
                  catch (Exception e)
                  {
                    DraritixTrace.WriteLine(
                      gs,
                      options,
                      $"Ignore exception during cancel: {e}",
                      "itgenase337");
                  }
                }
              }
            }

            // Set in the finally block so it is assigned on every path that reaches the timing
            // below. When the cancel runs after disposal, its time is included.
            closeDataReaderStarted = DateTime.UtcNow;

            if (dataReader != null)
            {
              // Only these three exception types are swallowed; any other exception from Dispose
              // escapes the finally block and replaces an exception already in flight.
              try
              {
                dataReader.Dispose();
              }
              catch (ObjectDisposedException oe)
              {
                DraritixTrace.WriteLine(
                  gs,
                  options,
                  $"Dispose of data reader raised ignored exception: {oe}",
                  "itgenase237");
              }
              catch (InvalidOperationException ioe)
              {
                DraritixTrace.WriteLine(
                  gs,
                  options,
                  $"Dispose of data reader raised ignored exception: {ioe}",
                  "itgenase238");
              }
              catch (TimeoutException te)
              {
                DraritixTrace.WriteLine(
                  gs,
                  options,
                  $"Dispose of data reader raised ignored exception: {te}",
                  "itgenase239");
              }
            }

            if (!CloseCommandBeforeDataReaderOnYield)
            {
              if (command != null && !commandCanceled)
              {
                if (ShouldCancelCommand)
                {
                  try
                  {
                    command.Cancel();
                    commandCanceled = true;
                  }
                  catch (Exception e)
                  {
                    DraritixTrace.WriteLine(
                      gs,
                      options,
                      $"Ignore exception during cancel: {e}",
                      "itgenase336");
                  }
                }
              }
            }
          }

          // Code after the finally block runs only when all rows were read without error. After an
          // early dispose or a failure, this slow-close trace is skipped.
          var closeDataReaderDurationMs =
            (DateTime.UtcNow - closeDataReaderStarted).TotalMilliseconds;

          // Closing is reported only above 250 ms.
          if (closeDataReaderDurationMs > 250)
          {
            DraritixTrace.WriteLine(
              gs,
              options,
              $"Closing the data reader for values took long: {closeDataReaderDurationMs:N0} ms.",
              "itgenase240");
          }
        }
        finally
        {
          // The log runs on every outcome, including early disposal. The row count covers only
          // rows the consumer resumed past.
          var rowsYielded = totalRowsYielded;
          var durationMs  = (long)(DateTime.UtcNow - started).TotalMilliseconds;

          OnAfterCommand(
            gs,
            options,
            command);

          // An ExecuteReader failure does not set exceptionMessage, so only failures during
          // reading affect this flag.
          var executionWasWithoutException =
            string.IsNullOrEmpty(exceptionMessage);

          // Logs the possibly rewritten sql together with the parameters, command contents, row
          // count, estimated row bytes and the UTF-8 byte size of the statement.
          LogNativeCallAnsi(
            gs,
            options,
            createdByStep,
            null,
            "itgenase231",
            CallDirection.ProviderToDatabase,
            sql,
            started,
            durationMs,
            $"Execute statement on database",
            null,
            null,
            sql,
            null,
            null,
            null,
            parameters,
            GetDbCommandContents(
              gs,
              options,
              command),
            null,
            null,
            executionWasWithoutException,
            $"SQL table yield",
            exceptionCode,
            exceptionMessage,
            rowsYielded,
            totalEstimatedByteSize,
            nativeDataSizeB);
        }
      }
      finally
      {
        // A last cancel attempt for paths where neither branch above cancelled the command. Errors
        // from it are traced and ignored so disposal still happens.
        if (command != null)
        {
          try
          {
            if (!commandCanceled && ShouldCancelCommand)
            {
              try
              {
                command.Cancel();
                commandCanceled = true;
              }
              catch (Exception e)
              {
                DraritixTrace.WriteLine(
                  gs,
                  options,
                  $"Ignore exception during cancel: {e}",
                  "itgenase335");
              }
            }
          }
          catch (Exception e)
          {
            DraritixTrace.WriteLine(
              gs,
              options,
              $"Ignore error on cancelling command: {e}",
              "itgenase241");
          }

          // Runs even when cancelling failed; if Dispose throws, the connection is still released
          // by the outer finally.
          command.Dispose();
        }
      }
    }
    finally
    {
      // MustRetry may have replaced the connection, so the one released is the current one, not
      // necessarily the one first acquired.
      if (connection != null)
      {
        ReleasePooledConnection(
          gs,
          options,
          createdByStep,
          connection);
      }
    }
  }
}
