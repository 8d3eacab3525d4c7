/*
 * Answers one SQL statement received over TDS, as a batch or as RPC, by producing an asynchronous
 * stream of TDS tokens. The table-valued parameter counts are checked first, then a root execution
 * step is opened and the SQL Server pre-processor is tried. If the pre-processor returns tokens
 * they are streamed as they are and counted on its own session IO record. Otherwise the statement
 * is rewritten and executed through the connection's SQL engine: column metadata is built, rows
 * are streamed and remapped if needed, and collected DBMS output follows as info tokens. The root
 * step and the native path's session IO tracker are closed in a shared finally block.
 */
using System.Runtime.CompilerServices;

using AddressBlocking;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.Web.Core;

using Microsoft.Data.Tools.TdsLib;


namespace Draritix.UniversalSQL.Server;

/// <summary>
/// Isolation of execute query in all forms, such as prepared statements and RPC.
/// </summary>
public partial
  class TdsServer
{
  #region Query helpers

  /// <summary>
  /// Produces tokens lazily, so no work happens until the caller enumerates. Because of
  /// [EnumeratorCancellation], a token passed through WithCancellation reaches cancellationToken.
  /// isRpc selects the pre-processor mode, and metadataOnly limits the output to column metadata.
  /// </summary>
  private async IAsyncEnumerable
  <
    Microsoft.Data.Tools.TdsLib.Tokens.Token
  > ExecuteQuery
   (
     TdsServerContext  tdsServerContext
   , string            statement
   , bool              isRpc
   , bool              metadataOnly
   , bool              rpcRequestTableValuedParametersDisabled
   , Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest.TableValuedParameters?
                       tableValuedParameters
   , bool              cancellationHonoredByClient
   , GlobalState       owner
   , ExecutionOptions  executionOptions
   , SqlExecutionStep  parentSqlExecutionStep
   , [EnumeratorCancellation]
     CancellationToken cancellationToken = default
   )
  {
    // Kept because statement is passed by ref to the pre-processor and later replaced by the
    // rewriter. Both session IO records log this received text, not the changed one.
    var originalStatement = statement;

    var serverConfig = StaticContext.Config;

    var dataContext =
        (await ServerHelper.GetDataContext
                                 (owner
                                , executionOptions
                                , parentSqlExecutionStep
                                 ).
                            ConfigureAwait(false)
        ).DataContext;

    // The negotiated TDS version drives how column info is built and whether row tokens carry
    // activity-ID support.
    var tdsVersion =
      ServerHelper.ServerConnectionStatistics.GetTdsVersion
                                                (owner
                                               , executionOptions
                                                );

    // Resolved once and reused for the count check, both session IO records and the native
    // execution.
    var currentTableValuedParameters =
      tableValuedParameters?.GetParameterList(owner, executionOptions);

    try
    {
      var currentTableValuedParametersCount =
        currentTableValuedParameters?.Count ?? 0;

      var tableValuedParametersNamesCount =
       tableValuedParameters?.Count ?? 0;

      // Both counts fall back to 0 when there are no table-valued parameters, so a plain batch
      // passes. Two parameter names with a resolved list of one would throw itgenssr512.
      if (tableValuedParametersNamesCount != currentTableValuedParametersCount)
      {
        throw
          new DraritixSystemException
            (owner
           , executionOptions
           , "itgenssr512"
           , $"The number {tableValuedParametersNamesCount:N0} of table valued parameters and of number {currentTableValuedParametersCount:N0} of parameters differ.");
      }
    }
    catch (Exception e)
    {
      // Any failure in the check gets the escaped statement and the raw parameters attached before
      // it is rethrown.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, statement));
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", tableValuedParameters?.ToString());

      throw;
    }

    var rootStart = DateTime.UtcNow;

    // The root step covers the whole call and is ended in the outer finally. The native execution
    // step hangs beneath it.
    var sqlExecutionStep =
      new SqlExecutionStep
            (owner
           , executionOptions
           , parentSqlExecutionStep
           , "Root"
           , statement.CleanString
                           (owner
                          , executionOptions
                          , 4000
                          , true
                          , true)
           , null
           , null
           , null
           , rootStart
           , null, null, null, null, null
            );

    // Declared outside the try so the outer finally can register it. It stays null on the
    // pre-processor path, which logs through its own record instead.
    SessionIoTracker? sessionIo = null;

    try
    {
      var processorsStart = DateTime.UtcNow;
      // Counts tokens streamed from the pre-processor. It is still 0 when the pre-processor record
      // is registered, so the record's RowCount is updated while streaming.
      long                      sioRecordCount        = 0;
      var                       preProcessorHandled = false;
      string?                   dstIoReasonAbortedText = null;
      string?                   dstIoReasonAbortedCode = null;
      // Fixed zero row and per-row values passed to the pre-processor session IO record.
      const long xSioRows      = 0;
      const long xSioNetPerRow = 0;

      ObjectDefinition?
        xTask        = null;

      string?
        xIoObject    = null;

      // The same user and host text is given to both the pre-processor record and the native
      // tracker.
      var
        userAndHost =
        $"uss@{tdsServerContext.CurrentDatabase}\\{tdsServerContext.ServerName}";

      IAsyncEnumerable<Microsoft.Data.Tools.TdsLib.Tokens.Token>? tokenListFromPreprocessor = null;

      // One connection manager serves the pre-processor IO record and the native engine execution.
      var sioConnection = dataContext.GetConnectionManager(owner, executionOptions);

      LoggedSessionIO? preProcessorSessionIo = null;

      try
      {
        // The two calls differ only in the boolean, which mirrors isRpc.
        if (isRpc)
        {
          tokenListFromPreprocessor =
            SqlServerPreprocessor.Run
                                    (owner
                                   , executionOptions
                                   , sqlExecutionStep
                                   , this.ServerHelper
                                   , tdsServerContext
                                   , ref statement
                                   , true
                                   , tableValuedParameters
                                    );
        }
        else
        {
          tokenListFromPreprocessor =
            SqlServerPreprocessor.Run
                                    (owner
                                   , executionOptions
                                   , sqlExecutionStep
                                   , this.ServerHelper
                                   , tdsServerContext
                                   , ref statement
                                   , false
                                   , tableValuedParameters
                                    );
        }

        // A non-null token stream means the pre-processor handled the statement. Null counts as a
        // fallback, is recorded in the connection statistics and gets reason code itgenssr299.
        if (tokenListFromPreprocessor is not null)
        {
          preProcessorHandled    = true;
          dstIoReasonAbortedText = null;
          dstIoReasonAbortedCode = null;
        }
        else
        {
          this.ServerHelper.ServerConnectionStatistics.RecordSqlFallbackDefault();
          preProcessorHandled    = false;
          dstIoReasonAbortedText = "SQL statement was not influenced by pre-processor.";
          dstIoReasonAbortedCode = "itgenssr299";
        }
      }
      catch (Exception e)
      {
        // A failing pre-processor is logged as not handled, with all exception messages and a code
        // from GetMessageCode, which is given itgentsr029. The exception then propagates out of
        // the iterator.
        preProcessorHandled    = false;
        dstIoReasonAbortedText = e.GetAllMessages(owner, executionOptions, false, null, true, true, true, true);
        dstIoReasonAbortedCode = e.GetMessageCode(owner, executionOptions, "itgentsr029");

        throw;
      }
      finally
      {
        // Runs on success, fallback and failure alike, so every attempt produces a pre-processor
        // session IO record. The elapsed time is passed for both duration arguments.
        var durationInMs = (DateTime.UtcNow - processorsStart).TotalMilliseconds;

        preProcessorSessionIo =
          DataUtility.RegisterSessionIO
                    (owner
                   , executionOptions
                   , sqlExecutionStep
                   , sioConnection.SessionGalvoDor
                   , null
                   , sioConnection
                   , "READ"
                   , processorsStart
                   , durationInMs
                   , durationInMs
                   , 0
                   , 0
                   , preProcessorHandled
                   , originalStatement
                   , dstIoReasonAbortedText
                   , dstIoReasonAbortedCode
                   , null
                   , xSioRows
                   , xSioNetPerRow
                   , 1
                   , sioRecordCount
                   , xTask
                   , executionOptions.GetOrAddConcurrentActions()
                   , xIoObject
                   , null
                   , "UniversalSQLServerPreProcessor"
                   , userAndHost
                   , "usspp"
                   , currentTableValuedParameters
                   , null
                   , false
                   , false
                   , false
                   , null
                   , null
                   , serverConfig.IsSharedEnvironment
                   , false
                   , SessionIOProtocol.Network
                            (SessionIOProtocolForm.Tcp
                           , null)
                    );
      }

      if (tokenListFromPreprocessor is not null)
      {
        var durationTree = (DateTime.UtcNow - processorsStart).TotalMilliseconds;

        owner.Trace
                (executionOptions
                , $"The SQL statement was handled by the SQL Server-specific pre-processor in {durationTree:N0} ms."
                , "itgentsr013"
               , loggingTags:           LoggingTags.UniversalSqlServerTags
                );

        await foreach (var token in tokenListFromPreprocessor.ConfigureAwait(false))
        {
          // In metadata-only mode only ColMetadata tokens pass. Skipped tokens are neither yielded
          // nor counted.
          if (metadataOnly && token is not Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata.ColMetadataToken)
          {
            continue;
          }

          yield return token;

          // Code after a yield runs only when the consumer asks for the next token. A consumer
          // that stops after a token leaves that token uncounted.
          sioRecordCount++;

          preProcessorSessionIo.RowCount = sioRecordCount;
        }
      }
      else
      {
        // The rewriter is given an empty parameter set instead of null. Its statement replaces the
        // one executed below.
        var (rewriteIterations, rewrittenStatement, rewrittenParameters) =
          QueryRewriter.QueryRewriting
                      (owner
                     , executionOptions
                     , this.ServerHelper
                     , tdsServerContext
                     , statement
                     , isRpc
                     , tableValuedParameters ?? new Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest.TableValuedParameters()
                      );

        statement            = rewrittenStatement;
        tableValuedParameters= rewrittenParameters;

        // Traced only when at least one rewrite took place.
        if (rewriteIterations != 0)
        {
          var durationStatements = (DateTime.UtcNow - processorsStart).TotalMilliseconds;

          owner.Trace
                  (executionOptions
                  , $"The SQL statement was rewritten {rewriteIterations:N0} times in {durationStatements:N0} ms."
                  , "itgentsr026"
                 , optionalAdditionalNumericValue1:    rewriteIterations
                 , loggingTags:           LoggingTags.UniversalSqlServerTags
                  );
        }

        // The UniversalSQL protocol start here
        {
          owner.Trace
                  (executionOptions
                  , $"The SQL statement was NOT handled by the pre-processor. Execute the statement on the open database using Draritix UniversalSQL (RPC: {isRpc})."
                  , "itgentsr014"
                 , loggingTags:           LoggingTags.UniversalSqlServerTags
                  );

          // The settings below go on the object returned by Clone. Tracing and metadata lookups
          // further down still use executionOptions.
          var executionOptionsLocal =
            executionOptions.Clone
              (owner,
               executionOptions,
               "ExecuteQuery");

          executionOptionsLocal.Data["itgeneon006-Draritix.Basics.NeedsFqnMapping"] = true;

          // Master counts as the default database. Any other current database becomes the calling
          // provider alias.
          if (tdsServerContext.CurrentDatabase != "master") // Not default.
          {
            executionOptionsLocal.CallingProviderAlias = tdsServerContext.CurrentDatabase;
          }

          // Hands the enumerator's token to the engine, so cancelling the enumeration reaches the
          // execution.
          executionOptionsLocal.CancellationToken = cancellationToken;

          // The collector is reachable through the Data key. It is drained after FlushDbmsOutput
          // so printed lines become info tokens after any rows.
          var collectPrint = new DbmsOutputCollector();

          executionOptionsLocal.Data["draritix-uss-dbms-output-collector"] = collectPrint;

          var start = DateTime.UtcNow;

          // A child of the root step. Its text is the parameter list as rendered by ToString with
          // the given limits.
          var nativeSqlExecutionStep =
            new SqlExecutionStep
                  (owner
                 , executionOptions
                 , sqlExecutionStep
                 , "Native UniversalSQL execution"
                 , currentTableValuedParameters?.ToString(owner, executionOptions, true, true, false, 20, 100)
                 , null
                 , null
                 , null
                 , start
                 , null, null, null, null, null
                  );

          // Created before execution so that an engine failure can be recorded on it. It is
          // registered in the outer finally.
          sessionIo
            = new SessionIoTracker
                  (start
                 , sioConnection
                 , originalStatement
                 , tdsServerContext.CurrentDatabase
                 , userAndHost
                 , currentTableValuedParameters
                 , serverConfig.IsSharedEnvironment);

          YieldedResultSet? internalDataReader;
          try
          {
            // A failure gets the RPC flag, the escaped statement and the parameters attached. It
            // is recorded on the tracker and then rethrown.
            internalDataReader =
              sioConnection.
                ExecuteSqlStatementUsingSqlEngine
                            (owner
                           , executionOptionsLocal
                           , statement
                           , currentTableValuedParameters
                           , null
                           , null);
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-is-rpc", isRpc);
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, statement));
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", currentTableValuedParameters?.ToString(owner, executionOptions, true, true, true));

            sessionIo.RecordException(e);

            throw;
          }

          {
            // A null result set yields no metadata or rows, only a trace. DBMS output is still
            // flushed and sent afterwards.
            if (internalDataReader is not null)
            {
              // Item4 lists field names whose source is available. Each field is matched against
              // it case-insensitively.
              var fieldsAndAvailableFlag =
                await this.ResolveDatabaseObjectKeys
                            (owner
                           , executionOptions
                           , parentSqlExecutionStep
                           , tdsServerContext
                           , statement
                            ).
                      ConfigureAwait(false);

              var fieldsAvailable = fieldsAndAvailableFlag.Item4;

              var columnCountCurrent = internalDataReader.Fields.Count;

              // columnMapping maps a field's source Position to its output index. Fields whose
              // column info is null are dropped. For fields at positions 0, 1 and 2 with null info
              // for 1, the mapping is {0→0, 2→1} and there are two output columns.
              var columnInfoList = new List<Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata.ColumnDataInfo>(columnCountCurrent);
              var columnMapping  = new Dictionary<int, int>(columnCountCurrent);

              // Despite its name, skippedColumn is the next output index and grows only when a
              // column is kept.
              var skippedColumn = 0;
              try
              {
                foreach (var field in internalDataReader.Fields)
                {
                  var sourceAvailable =
                    fieldsAvailable.
                      Any
                        (b =>
                           string.Equals(b,
                               field.Name,
                               StringComparison.OrdinalIgnoreCase)
                        );

                  var columnDataInfo
                    = this.ServerHelper.GetColumnDataInfoFromField
                                          (owner
                                         , executionOptions
                                         , tdsVersion
                                         , field
                                         , sourceAvailable);

                  if (columnDataInfo is not null)
                  {
                    columnMapping.
                      AddSafe
                        (owner
                       , executionOptions
                       , field.Position,
                         skippedColumn);

                    columnInfoList.Add(columnDataInfo);

                    skippedColumn++;
                  }
                }
              }
              catch (Exception e)
              {
                // The same context as an execution failure is attached and recorded before the
                // exception is rethrown.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-is-rpc", isRpc);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-escaped", StringifyFormat.GetCSharpEscaped(owner, executionOptions, statement));
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-sql-statement-parameters", currentTableValuedParameters?.ToString(owner, executionOptions, true, true, true));

                sessionIo.RecordException(e);

                throw;
              }

              // True only when every field is kept and each source position equals its output
              // index. In that case rows pass through unchanged. In the example above, 2 mappings
              // against 3 fields gives false.
              var noMapupColumns =
                columnMapping.Count == internalDataReader.Fields.Count
                && columnMapping.All
                    (b => b.Key == b.Value);

              // Sent even in metadata-only mode, where it is the only token before any DBMS
              // output.
              var colMetadataToken
                = new Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata.ColMetadataToken(null, columnInfoList);

              yield return colMetadataToken;

              owner.Trace
                      (executionOptions
                      , $"Draritix UniversalSQL returned {columnInfoList.Count:N0} columns."
                      , "itgentsr016"
                      , optionalAdditionalNumericValue1: columnInfoList.Count
                      , loggingTags:        LoggingTags.UniversalSqlServerTags
                       );

              if (metadataOnly)
              {
                owner.Trace
                        (executionOptions
                        , "Draritix UniversalSQL does not return data as only the metadata is requested."
                        , "itgentsr206"
                        , loggingTags:        LoggingTags.UniversalSqlServerTags
                         );
              }
              else
              {
                var recordCount = 0L;

                // Row tokens get activity-ID support only from TDS 7.3B upwards.
                var supportsActivityId
                  = tdsVersion.AtLeast(TdsVersion.TDS73B);

                var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

                // Rows come from SelectManyParallelAsync against the native step, wrapped with
                // Finally, which is given sessionIo.RecordResult.
                var rawRowEnumerable =
                  internalDataReader.
                    SelectManyParallelAsync
                        (owner
                       , executionOptions
                       , nativeSqlExecutionStep
                       , false
                       , cancellationToken
                       , origin: "ExecuteQuery"
                        ).
                    Finally(owner
                          , executionOptions
                          , sessionIo.RecordResult
                           );

                await foreach (var row in rawRowEnumerable.ConfigureAwait(false))
                {
                  if (noMapupColumns)
                  {
                    yield return new Microsoft.Data.Tools.TdsLib.Tokens.Row.RowToken
                                        (owner
                                       , executionOptions
                                       , colMetadataToken
                                       , row
                                       , supportsActivityId
                                       , callingProvider:
                                          nameof(ExecuteQuery)
                                        );
                  }
                  else
                  {
                    // A pooled sparse array sized to the kept columns. Only used source positions
                    // that have a mapping are copied, so position 2 lands at index 1 in the
                    // example. The source row goes back to the pool when one exists.
                    ISparseArray mappedRow =
                      SparseArray.CreateWithPooling
                                    (owner
                                   , executionOptions
                                   , 0
                                   , columnMapping.Count
                                   , sparseArrayPool);

                    foreach (var sourcePosition in row.GetUsedPositions())
                    {
                      if (columnMapping.TryGetValue(sourcePosition, out var targetPosition))
                      {
                        mappedRow[targetPosition] = row[sourcePosition];
                      }
                    }

                    sparseArrayPool?.Return(owner, executionOptions, row);

                    yield return new Microsoft.Data.Tools.TdsLib.Tokens.Row.RowToken
                                        (owner
                                       , executionOptions
                                       , colMetadataToken
                                       , mappedRow
                                       , supportsActivityId
                                       , callingProvider:
                                          nameof(ExecuteQuery)
                                        );
                  }

                  recordCount++;

                  // A progress trace at 10,000 rows, 20,000 rows and so on.
                  if (recordCount % 10000 == 0)
                  {
                    owner.Trace
                            (executionOptions
                            , $"Draritix UniversalSQL returned {recordCount:N0} rows so far."
                            , "itgentsr018"
                           , optionalAdditionalNumericValue1: recordCount
                           , loggingTags: LoggingTags.UniversalSqlServerTags
                            );
                  }
                }

                owner.Trace
                        (executionOptions
                        , $"Draritix UniversalSQL returned {recordCount:N0} rows in total."
                        , "itgentsr017"
                       , optionalAdditionalNumericValue1: recordCount
                       , loggingTags: LoggingTags.UniversalSqlServerTags
                        );
              }
            }
            else
            {
              owner.Trace
                      (executionOptions
                      , "Draritix UniversalSQL returned no yielded result set."
                      , "itgentsr015"
                      , loggingTags: LoggingTags.UniversalSqlServerTags
                       );
            }
          }

          // Flushing first makes sure pending engine output reaches the collector before its lines
          // are taken.
          sioConnection.FlushDbmsOutput(owner, executionOptionsLocal);

          foreach (var line in collectPrint.TakeLines())
          {
            // Each collected line becomes an info token with number 0, class 0, state 1 and line
            // number 1, naming this server's host.
            yield return new Microsoft.Data.Tools.TdsLib.Tokens.Info.InfoToken
                                (number:    0,
                                 state:     1,
                                 @class:    0,
                                 message:   line,
                                 serverName:        ServerHelper.ServerHostName,
                                 procedureName:     null,
                                 lineNumber:        1
                                );
          }

          // Measured from the start of native execution. Since yields suspend this method, the
          // time the client spends consuming rows is included.
          var durationExecution = (DateTime.UtcNow - start).TotalMilliseconds;

          nativeSqlExecutionStep.End
                (owner
               , executionOptions
               , null
               , null
               , null
               , null
               , null
               , null
                );

          owner.Trace
                  (executionOptions
                  , $"The UniversalSQL statement (RPC: {isRpc}) was executed in {durationExecution:N0} ms: {statement}"
                  , "itgentsr027"
                 , loggingTags:           LoggingTags.UniversalSqlServerTags
                  );

          // Reached only when enumeration finishes normally. An exception or early disposal skips
          // it, but the outer finally still runs.
          sessionIo.MarkCompleted();
        }
      }
    }
    finally
    {
      // Also runs when the consumer disposes the enumerator early, so the root step is ended on
      // every exit path.
      if (sqlExecutionStep is not null)
      {
        sqlExecutionStep.End
                           (owner
                          , executionOptions
                          , null
                          , null
                          , null
                          , null
                          , null
                          , null
                           );
      }

      // Null on the pre-processor path, which already registered its own record in its finally
      // block.
      sessionIo?.RegisterIO(owner, executionOptions, sqlExecutionStep);
    }
  }

  #endregion
}
