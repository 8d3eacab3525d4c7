/*
 * Runs a procedure call received over TDS and returns its results as a stream of TDS tokens. It
 * reads the parameters from the request's table-valued parameters and first offers the call to the
 * SQL Server preprocessor. If the preprocessor returns an iterator, its tokens are streamed back
 * unchanged; otherwise the text goes through the query rewriter and is executed on the data
 * context's connection manager. Results are sent as one column-metadata token followed by one row
 * token per row, with row positions remapped when some fields get no column info. The outer
 * finally closes the root execution step and registers I/O timings, also when the consumer
 * disposes the enumerator early.
 */
using AddressBlocking;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.UniversalSQL.Server
{
  /// <summary>
  /// Provides a (limited) SQL Server endpoint for Draritix UniversalSQL.
  /// </summary>
  public partial class TdsServer : IDisposable
  {
    /// <summary>
    /// Executes the SQL procedure on the given cloud context.
    /// </summary>
    private async IAsyncEnumerable<Token> ExecuteProcedure(
      GlobalState                                               owner
    , ExecutionOptions                                          executionOptions
    , SqlExecutionStep                                          sqlExecutionStep
    , TdsServerContext                                          tdsServerContext
    , TdsVersion                                                tdsVersion
    , [DisallowNull] string                                     fullProcedureName
    , [EnumeratorCancellation] CancellationToken                cancellationToken
    , Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest.TableValuedParameters tableValuedParameters
    )
    {
      // Keeps the procedure text as received, because fullProcedureName is passed by ref to the
      // preprocessor and later replaced by the rewriter; the session log and the I/O tracker are
      // given this original text.
      var name   = fullProcedureName;
      var config = StaticContext.Config;

      // The connection manager taken from this data context both logs the preprocessor attempt and
      // runs the native execution.
      DataContext? cloudContext = (await ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false)).DataContext;

      var serverConnectionStatistics = ServerHelper.ServerConnectionStatistics;
      // The version negotiated for this connection drives column metadata creation and whether row
      // tokens send null values.
      var tdsServerVersion           = serverConnectionStatistics.GetTdsVersion(owner, executionOptions);

      Draritix.Data.ParameterList? sqlParameterList;
      // A failure while building parameters is rethrown unchanged, with the escaped procedure text
      // and the table-valued parameter text added to the exception's Data so the failing call can
      // be identified.
      try
      {
        sqlParameterList = tableValuedParameters.GetParameterList(owner, executionOptions);
      }
      catch (Exception parameterException)
      {
        parameterException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-procedure-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, fullProcedureName));
        parameterException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters?.ToString());
        throw;
      }

      var statementStart = DateTime.UtcNow;
      // Root step for the whole request, described by the procedure text cleaned and capped at
      // 4000 characters; every path through the method ends it in the outer finally.
      var sessionUsqlSqlStatementStart = new SqlExecutionStep
                                         ( owner
                                         , executionOptions
                                         , sqlExecutionStep
                                         , "Root"
                                         , fullProcedureName.CleanString(owner, executionOptions, maximumLength: 4000)
                                         , null, null, null
                                         , statementStart
                                         , null, null, null, null, null
                                         );

      // Declared outside the try so the outer finally can reach it; it stays null when the
      // preprocessor handles the call or anything throws before native execution starts, and
      // RegisterIO is then skipped.
      SessionIoTracker? sessionIOTiming = null;

      try
      {
        // Start of the preprocessor attempt; elapsed time from here is logged for the preprocessor
        // and also reported as the rewrite duration, so that figure covers both phases.
        var               watchForPreprocessorSpecificStatingment = DateTime.UtcNow;
        long              tokenCount                              = 0;
        bool              handledBySqlServerPreProcessor          = false;
        string?           failureReason                           = null;
        string?           failureCode                             = null;
        long              outputRows                              = 0;
        long              outputGeneration                        = 0;
        ObjectDefinition? objectDefinition                        = null;
        string?           sqlQueryPlan                            = null;
        // Combines the current database and server name, e.g. database "sales" on server "srv1"
        // gives "uss@sales\srv1".
        string?           userName                                = $"uss@{tdsServerContext.CurrentDatabase}\\{tdsServerContext.ServerName}";

        IAsyncEnumerable<Token>? sqlIterator = null;
        var connectionManager = cloudContext.GetConnectionManager(owner, executionOptions);
        LoggedSessionIO? sessionLog = null;

        try
        {
          // Run may change fullProcedureName through the ref argument; a non-null iterator means
          // the preprocessor produces the whole response itself.
          sqlIterator = SqlServerPreprocessor.Run                        // First attempt to handle certain special or N'th order cases.
                        ( owner
                        , executionOptions
                        , sessionUsqlSqlStatementStart
                        , ServerHelper
                        , tdsServerContext
                        , ref fullProcedureName
                        , true
                        , tableValuedParameters
                        );

          if (sqlIterator is not null)
          {
            handledBySqlServerPreProcessor   = true;
            failureReason = null;
            failureCode   = null;
          }
          else
          {
            // The call is not an error here, but a reason and code are still set so the session
            // log states why the preprocessor passed.
            handledBySqlServerPreProcessor = false;
            failureReason = "SQL procedure was not influenced by pre-processor.";
            failureCode   = "itgentsr195";
          }
        }
        catch (Exception sqlExecution)
        {
          // Failure details are set before rethrowing so the finally below writes them into the
          // session log entry.
          handledBySqlServerPreProcessor = false;
          failureReason = sqlExecution.GetAllMessages(owner, executionOptions);
          failureCode = sqlExecution.GetMessageCode(owner, executionOptions, "itgentsr196");
          throw;
        }
        finally
        {
          // The finally logs the preprocessor attempt in every outcome, handled, passed or failed,
          // using the elapsed time for both duration values; token count and output rows are still
          // zero here, and the returned entry is kept so its RowCount can be updated while tokens
          // stream.
          var watchForPreprocessorSpecificingEnded = DateTime.UtcNow - watchForPreprocessorSpecificStatingment;
          // Provide nice and clean structural wrap-up of long running statements for DBA.
          sessionLog = DataUtility.RegisterSessionIO
          ( owner
          , executionOptions
          , sessionUsqlSqlStatementStart
          , connectionManager.SessionGalvoDor
          , null
          , connectionManager
          , "READ"
          , watchForPreprocessorSpecificStatingment
          , watchForPreprocessorSpecificingEnded.TotalMilliseconds
          , watchForPreprocessorSpecificingEnded.TotalMilliseconds
          , 0
          , 0
          , handledBySqlServerPreProcessor
          , name
          , failureReason
          , failureCode
          , null
          , outputRows
          , outputGeneration
          , 1
          , tokenCount
          , objectDefinition
          , executionOptions.GetOrAddConcurrentActions()
          , sqlQueryPlan
          , null
          , "UniversalSQLServerPreProcessor"
          , userName
          , "usspp"
          , sqlParameterList
          , null
          , false
          , false
          , false
          , null
          , null
          , config.IsSharedEnvironment
          , false
          , SessionIOProtocol.Network(SessionIOProtocolForm.Tcp, null)
          );
        }

        // Preprocessor path: its tokens are forwarded as they come and the method ends, skipping
        // rewriting and native execution.
        if (sqlIterator is not null)
        {
          if (sqlIterator is null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentsr197", "Internal consistency error between handledBySqlServerPreProcessor and iterator.");
          }

          // Pre-processor takes over, for example to deal with T-SQL scripting for backup, etc./
          var preProcessTime = DateTime.UtcNow - watchForPreprocessorSpecificStatingment;

          DraritixTrace.WriteLine
            (owner, executionOptions, $"The SQL procedure was handled by the SQL Server-specific pre-processor in {preProcessTime.TotalMilliseconds:N0} ms.",
             "itgentsr198",
             LoggingLevel.Info,
             null,
             null,
             preProcessTime.TotalMilliseconds,
             null,
             LoggingTags.UniversalSqlServerTags
             );

          // tokenCount rises only after the consumer asks for the next token, so the log's
          // RowCount shows tokens already taken by the consumer; after three tokens are read and a
          // fourth requested it is 3.
          await using var concreteIterator = sqlIterator.ConfigureAwait(false).GetAsyncEnumerator();
          while (await concreteIterator.MoveNextAsync())
          {
            yield return concreteIterator.Current;

            tokenCount++;
            sessionLog.RowCount = tokenCount;
          }

          yield break;
        }

        // The rewriter returns the number of rewrites, the new SQL and the possibly replaced
        // parameters; both replace the inputs, so execution and later error data use the rewritten
        // versions.
        var (count, modifiedSql, updatedTableValuedParameters) = QueryRewriter.QueryRewriting(owner, executionOptions, ServerHelper, tdsServerContext, fullProcedureName, true, tableValuedParameters);
        fullProcedureName = modifiedSql;
        tableValuedParameters = updatedTableValuedParameters;

        // Traced only when at least one rewrite was applied.
        if (count != 0)
        {
          var preProcessorDuration = DateTime.UtcNow - watchForPreprocessorSpecificStatingment;

          DraritixTrace.WriteLine
            (owner, executionOptions, $"The SQL procedure was rewritten {count:N0} times in {preProcessorDuration.TotalMilliseconds:N0} ms.",
             "itgentsr199",
             LoggingLevel.Info,
             null,
             null,
             preProcessorDuration.TotalMilliseconds,
             count,
             LoggingTags.UniversalSqlServerTags
            );
        }

        DraritixTrace.WriteLine
          ( owner
          , executionOptions
          , "The SQL procedure was NOT handled by the pre-processor. Execute the procedure on the open database using Draritix UniversalSQL)."
          , "itgentsr200"
          , LoggingLevel.Info
          , null
          , null
          , null
          , null
          , LoggingTags.UniversalSqlServerTags
          );

        // The settings below go to a clone, while the original executionOptions remains the one
        // used for tracing, error data and row enumeration.
        var executionOptionsForUsql = executionOptions.Clone(owner,executionOptions, "ExecuteProcedure");
        executionOptionsForUsql.Data["itgeneon006-Draritix.Basics.NeedsFqnMapping"] = true;
        // For a current database other than master, that database becomes the calling provider
        // alias; under master the cloned alias stays as it was.
        if (tdsServerContext.CurrentDatabase != "master")
        {
          executionOptionsForUsql.CallingProviderAlias = tdsServerContext.CurrentDatabase!;
        }

        // The enumeration's cancellation token is attached so the engine execution can observe it.
        executionOptionsForUsql.CancellationToken = cancellationToken;

        //
        // Prepare storage for execution metrics up to error-handling.
        //
        var nativeSqlUsqlExecutionStart = DateTime.UtcNow;
        // Child step of the root step, described by the parameter list in multi-line form with
        // values cut to 20 characters; it is ended only after all rows have streamed.
        SqlExecutionStep? sessionUsqlNativeStatement = new SqlExecutionStep
                                                       ( owner
                                                       , executionOptions
                                                       , sessionUsqlSqlStatementStart
                                                       , "Native UniversalSQL execution"
                                                       , sqlParameterList?.ToString
                                                         (owner, executionOptions,
                                                          multiLine: true,
                                                          maxValueLength: 20
                                                         )
                                                       , null
                                                       , null
                                                       , null
                                                       , nativeSqlUsqlExecutionStart
                                                       , null, null, null, null, null
                                                       );
        // The tracker records an exception when execution or metadata building fails, gets
        // RecordResult through the row iterator, is marked completed after full streaming, and is
        // registered under the root step in the outer finally.
        sessionIOTiming = new SessionIoTracker(nativeSqlUsqlExecutionStart, connectionManager, name, name, userName, sqlParameterList, config.IsSharedEnvironment);

        YieldedResultSet? queryResult;
        try
        {
          // A null result is handled below as the case where no result set was yielded.
          queryResult = connectionManager.ExecuteSqlStatementUsingSqlEngine(owner, executionOptionsForUsql, fullProcedureName, sqlParameterList, null, null);
        }
        catch (Exception sqlExecution)
        {
          sqlExecution.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-procedure-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, fullProcedureName));
          sqlExecution.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters?.ToString());
          sessionIOTiming.RecordException(sqlExecution);

          throw;
        }

        if (queryResult is not null)
        {
          // Fields for which GetColumnDataInfoFromField returns null are left out of the metadata;
          // the map links each kept field's position to its metadata position, e.g. fields 0, 1, 2
          // with field 1 skipped give {0→0, 2→1}.
          List<ColumnDataInfo> columnDatas = new (queryResult.Fields.Count);

          Dictionary<int, int>? databaseColumnToColMetadataToken = new (queryResult.Fields.Count);

          int visibleColumnPosition = 0;

          try
          {
            foreach (var field in queryResult.Fields)
            {
              var columnDataInfo = ServerHelper
                                   .GetColumnDataInfoFromField(owner, executionOptions, tdsServerVersion, field, false);

              if (columnDataInfo is not null)
              {
                databaseColumnToColMetadataToken.AddSafe(owner, executionOptions, field.Position, visibleColumnPosition);

                columnDatas.Add(columnDataInfo);
                visibleColumnPosition++;
              }
            }
          }
          catch (Exception sqlExecution)
          {
            sqlExecution.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-procedure-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, fullProcedureName));
            sqlExecution.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters?.ToString());
            sessionIOTiming.RecordException(sqlExecution);

            throw;
          }

          // Rows can be sent as they are only when every field is kept at its own position; in the
          // example above the map has 2 entries for 3 fields, so every row is remapped.
          bool allColumnsAreVisible = databaseColumnToColMetadataToken.Count == queryResult.Fields.Count &&
                                      databaseColumnToColMetadataToken.All(b => b.Key == b.Value);

          // The metadata token is sent before any row, and every row token references it.
          ColMetadataToken? colMetadataToken = new ColMetadataToken(null, columnDatas);
          yield return colMetadataToken;

          DraritixTrace.WriteLine
            (owner, executionOptions, $"Draritix UniversalSQL returned {visibleColumnPosition:N0} columns.",
             "itgentsr201",
             LoggingLevel.Info,
             null,
             null,
             null,
             visibleColumnPosition,
             LoggingTags.UniversalSqlServerTags
             );

          long rowToken = 0;

          // Passed to each row token; true only when the negotiated version is at least 7.3 B.
          bool sendNullValues  = tdsServerVersion.AtLeast(TdsVersion.V7_3_B);

          var  sparsePool      = executionOptions.GetSparseArrayObjectPool();

          // Rows are enumerated under the native execution step with the request's cancellation
          // token, and RecordResult is attached through Finally so the tracker is given the result
          // when enumeration ends.
          await using var concreteIterator = queryResult
                                             .SelectManyParallelAsync(owner, executionOptions, sessionUsqlNativeStatement, false, cancellationToken: cancellationToken, origin: "ExecuteProcedure")
                                             .Finally(owner, executionOptions, sessionIOTiming.RecordResult)
                                             .ConfigureAwait(false)
                                             .GetAsyncEnumerator();

          while (await concreteIterator.MoveNextAsync())
          {
            // Transform the row as it may have positions previously skip due to
            // not exposing draritix_action.

            var sparseRow = concreteIterator.Current;

            if (allColumnsAreVisible)
            {
              yield return new RowToken
              (owner, executionOptions
              , colMetadataToken
              , sparseRow
              , sendNullValues
              , "ExecuteProcedure"
              );
            }
            else
            {
              // The new row is sized to the number of kept columns; each used position found in
              // the map is copied to its metadata position, values of skipped fields are dropped,
              // and the source row goes back to the pool when a pool exists.
              var mappedSparseRow = SparseArray.CreateWithPooling(owner, executionOptions, 0, databaseColumnToColMetadataToken.Count, sparsePool);
              foreach (var sparsePosition in sparseRow.GetUsedPositions())
              {
                if (databaseColumnToColMetadataToken.TryGetValue(sparsePosition, out var newSparsePosition))
                {
                  var obj = sparseRow[sparsePosition];

                  ((ISparseArray)mappedSparseRow)[newSparsePosition] = obj;
                }
              }

              sparsePool?.Return
                (owner, executionOptions, sparseRow);

              yield return new RowToken
              (owner, executionOptions
              , colMetadataToken
              , mappedSparseRow
              , sendNullValues
              , "ExecuteProcedure"
              );
            }

            // Keep on processing.
            rowToken++;

            // Progress is traced every 10,000 rows, so a 25,000-row result logs at 10,000 and
            // 20,000 and then the total.
            if (rowToken % 10_000 == 0)
            {
              DraritixTrace.WriteLine
                (owner, executionOptions, $"Draritix UniversalSQL returned {rowToken:N0} rows so far.",
                 "itgentsr202",
                 LoggingLevel.Info,
                 null,
                 null,
                 null,
                 rowToken,
                 LoggingTags.UniversalSqlServerTags
                 );
            }
          }

          DraritixTrace.WriteLine
            (owner, executionOptions, $"Draritix UniversalSQL returned {rowToken:N0} rows in total.",
             "itgentsr203",
             LoggingLevel.Info,
             null,
             null,
             null,
             rowToken,
             LoggingTags.UniversalSqlServerTags
             );

          //
          // Free up memory.
          //
          databaseColumnToColMetadataToken = null;
          colMetadataToken=null;
          sparsePool    = null;
        }
        else
        {
          DraritixTrace.WriteLine
            (owner, executionOptions, "Draritix UniversalSQL returned no yielded result set.",
             "itgentsr204",
             LoggingLevel.Info,
             null,
             null,
             null,
             null,
             LoggingTags.UniversalSqlServerTags
             );
        }

        // Measured from before the native step was created to after the last row, so it includes
        // the time the consumer took, since each yield waits for the next request.
        var nativeSqlUsqlExecutionEnd = DateTime.UtcNow - nativeSqlUsqlExecutionStart;

        sessionUsqlNativeStatement.End
        (owner, executionOptions, null, null, null, null, null, null
        );

        DraritixTrace.WriteLine
          ( owner
          , executionOptions
          , $"The UniversalSQL procedure was executed in {nativeSqlUsqlExecutionEnd.TotalMilliseconds:N0} ms: {fullProcedureName}",
            "itgentsr205",
             LoggingLevel.Info,
             null,
             null,
             nativeSqlUsqlExecutionEnd.TotalMilliseconds,
             null,
             LoggingTags.UniversalSqlServerTags
          );

        // Reached only when all rows streamed without an exception; failures and early disposal
        // skip MarkCompleted.
        sessionIOTiming.MarkCompleted();

        sessionUsqlNativeStatement = null;
        queryResult = null;
        sessionLog = null;
      }
      finally
      {
        // Ends the root step and registers the tracker's I/O under it on every exit, including
        // exceptions and early disposal of the enumerator.
        sessionUsqlSqlStatementStart?.End
        (owner, executionOptions, null, null, null, null, null, null
        );
        sessionIOTiming?.RegisterIO(owner, executionOptions, sessionUsqlSqlStatementStart);
      }
    }
  }
}
