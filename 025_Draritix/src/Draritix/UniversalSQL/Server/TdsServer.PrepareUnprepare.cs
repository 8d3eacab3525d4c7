/*
 * Serves the TDS RPC calls sp_prepare and sp_unprepare as async iterators that yield response
 * tokens. Prepare sends the statement to ExecuteQuery and passes on only its column metadata and
 * error tokens. On success it stores the statement in the TdsServerContext and returns the new int
 * handle as a return value. Unprepare removes a handle from the same context and reports an error
 * if the handle is unknown. Both methods label an activity span, register the statement in the
 * connection statistics, and end with a DoneProc token whose status depends on whether the RPC is
 * the last one in the batch.
 */
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using Draritix.Data;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Order;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server;

public partial class TdsServer
{
   /// <summary>
   /// Streams the sp_prepare reply: any column metadata, then DoneInProc, ReturnStatus 0, a
   /// ReturnValue carrying the handle, and DoneProc. If an error occurs, the reply is the error
   /// token followed by DoneProc only. The caller must consume the sequence to the end or dispose
   /// it, so that the span is ended.
   /// </summary>
   private async IAsyncEnumerable<Token> YieldProcessRpcRequestSpPrepare(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep

    , TdsServerContext tdsServerContext

    , long messageId
    , string sqlStatement
    , Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest.TableValuedParameters tableValuedParameters

    , bool isLastRpc

    , SpanInformation? apiCallSpanStartInformation
    , CancellationToken ownCancellationToken

    , [EnumeratorCancellation]
      CancellationToken enumeratorCancellationToken
      )
   {
      // The data context is resolved only to obtain the connection manager, which HandleError
      // needs when reporting failures.
      var dataContext =
         (await ServerHelper.GetDataContext(
            owner
          , executionOptions
          , sqlExecutionStep
            ).
            ConfigureAwait(false)
         ).
         DataContext;

      IProviderManager connectionManager =
         dataContext.
            GetConnectionManager(
               owner
             , executionOptions
               );

      // Linking means that cancelling either the server's own token or the token passed to the
      // enumerator stops the query run by ExecuteQuery.
      using var linkedCancellationTokenSource =
         CancellationTokenSource.CreateLinkedTokenSource(
            ownCancellationToken
          , enumeratorCancellationToken
            );

      var linkedCancellationToken =
         linkedCancellationTokenSource.Token;

      // The span may be null, so every use below is null-conditional; it is ended in the outer
      // finally.
      var activitySpan =
         executionOptions.
            StartActivityLocked(
               owner
             , $"Stored Procedure Prepare"
             , "universalsql"
             , "db"
             , null
             , "itgenusr080"
               );

      activitySpan?.
         SetLabel(
            "tdsconnectionid"
          , ConnectionId
          . ToString()
            );

      activitySpan?.
         SetLabel(
            "tdsmessageid"
          , messageId
            );

      try
      {
         // The same statement label goes on the calling API span, the transaction activity and
         // this method's span, so each trace shows what was prepared.
         apiCallSpanStartInformation?.
            SetLabel(
               "statement"
             , sqlStatement
               );

         executionOptions.
            GetActivityTransactionUnlocked(owner)?.
            SetLabel(
               "statement"
             , sqlStatement
               );

         ServerHelper.ServerConnectionStatistics.
            RegisterStatement(
               owner
             , executionOptions
             , sqlStatement
               );

         // Execute.
         var isError = false;
         // Nothing in this method increments the count, so the DoneInProc token below always
         // reports zero affected rows.
         var affectedRowCount = 0UL;

         activitySpan?.
            SetLabel(
               "statement"
             , sqlStatement
               );

         DraritixTrace.WriteLine(
            owner
          , executionOptions
          , $"Execute sp_prepare from RPC request: {sqlStatement}"
          , "itgenusr081"
          , LoggingLevel.Debug
          , null
          , null
          , null
          , null
          , LoggingTags.UniversalSqlServerTags
            );

         // The statement runs through the normal query path; for a prepare, only its metadata and
         // errors may come back, as the switch below enforces.
         var stream =
            ExecuteQuery(
               tdsServerContext
             , sqlStatement
             , true
             , true
             , false
             , tableValuedParameters
             , false
             , owner
             , executionOptions
             , sqlExecutionStep
             , linkedCancellationToken
               );

         // The enumerator gets no token of its own, because cancellation already reaches the
         // stream through the linked token passed to ExecuteQuery.
         var streamEnumerator =
            stream.
               GetAsyncEnumerator(default);

         try
         {
            // The loop reads tokens until the stream ends (break) or an error token has been
            // produced; an error token is still yielded before the loop exits.
            do
            {
               Token? returnToken;

               try
               {
                  if (!await streamEnumerator.
                     MoveNextAsync(
                     ).
                     ConfigureAwait(false))
                  {
                     break;
                  }

                  var item = streamEnumerator.Current;

                  switch (item)
                  {
                     // Column metadata is passed through unchanged so the client learns the result
                     // shape of the prepared statement.
                     case ColMetadataToken:

                        returnToken = item;

                        break;

                     // An error from the query itself also stops the loop once the token has been
                     // yielded.
                     case ErrorToken:

                        isError = true;
                        returnToken = item;

                        break;

                     // A row token means the stream returned data during a prepare; the exception
                     // is caught by the catch below and turned into an error token like any other
                     // failure.
                     case RowToken:

                        throw new
                           DraritixSystemException(
                              owner
                            , executionOptions
                            , "itgentsr207"
                            , "Internal error. Do not return data."
                              );

                     // Any other token, such as the query's own done tokens, is dropped, because
                     // this method writes its own done and return status tokens.
                     default:

                        returnToken = null;

                        break;
                  }
               }
               catch (Exception e)
               {
                  // The statement text is attached to the exception data so later logging of this
                  // exception can show which statement failed.
                  e.Data.AddOrKeepUntyped(
                     owner
                   , executionOptions
                   , "draritix-exception-sql-statement"
                   , sqlStatement
                   , logFindingAsError:
                     false
                     );

                  // Failures from MoveNextAsync or the switch become one ErrorToken with fixed
                  // code 49012, the combined exception messages, the host name and the statement;
                  // the exception itself is passed along.
                  returnToken =
                     new ErrorToken(
                         owner
                       , executionOptions
                       , 49012
                       , (byte)0
                       , (byte)16
                       , e.GetAllMessages(
                            owner
                          , executionOptions
                            )
                       , ServerHelper.ServerHostName
                       , null
                       , 1
                       , sqlStatement
                       , e
                         );

                  // HandleError receives the same token and exception, so the failure is handled
                  // on the server side as well as sent to the client.
                  HandleError(
                     owner
                   , executionOptions
                   , connectionManager
                   , returnToken as ErrorToken
                   , e
                     );

                  isError = true;
               }

               // The yield sits outside the try/catch because C# does not allow yield return
               // inside a try block that has a catch clause; the token is therefore held in
               // returnToken until here.
               if (returnToken is not null)
               {
                  yield return returnToken;
               }
            } while (!isError);
         }
         finally
         {
            // Close enumerator.
            await streamEnumerator.
               DisposeAsync(
               ).
               ConfigureAwait(false);

            (stream as IDisposable)?.Dispose();
         }

         // The success tokens and the handle are produced only when no error token was seen, so a
         // failed prepare never registers a handle.
         if (!isError)
         {
            // Count|More tells the client the procedure's inner statement completed and more
            // tokens follow.
            yield return
               new DoneInProcToken(
                  DoneStatus.Count
                | DoneStatus.More
                , 0xC1
                , affectedRowCount
                  );

            // A return status of 0 reports that the procedure succeeded.
            yield return
               new ReturnStatusToken(
                  0 // Succeeded.
                  );

            {
               // The context stores the statement and table-valued parameters and returns the int
               // handle that the client passes back later; sp_unprepare removes it again.
               var handle =
                  tdsServerContext.
                     StartPreparedStatementInformation(
                        owner
                      , executionOptions
                      , sqlExecutionStep
                      , sqlStatement
                      , tableValuedParameters
                        );

               // A nullable Int4 column description supplies the type metadata for the handle
               // return value.
               var returnValueColumn1 =
                  TdsDataModel.NewInt4Column( // Follow-up call has @handle value.
                     owner
                   , executionOptions
                   , TdsVersion
                   , ""
                   , true
                     );

               // The handle goes back as a ReturnValueToken whose type fields are copied from the
               // Int4 column built above.
               var returnValue1Token =
                  new ReturnValueToken(
                     13
                   , string.Empty
                   , 1 // Procedure parameter.
                   , returnValueColumn1.UserType
                   , returnValueColumn1.Nullable
                   , returnValueColumn1.CaseSensitive
                   , returnValueColumn1.Updateable
                   , returnValueColumn1.Identity
                   , returnValueColumn1.Computed
                   , returnValueColumn1.FixedLenCLRType
                   , returnValueColumn1.Encrypted
                   , returnValueColumn1.TypeInfo
                   , returnValueColumn1.CryptoMetadata
                   , handle
                     );

               yield return returnValue1Token;
            }

            // When this is the last RPC in the request, Final closes the batch; otherwise
            // RpcInBatch tells the client that further RPC results follow.
            if (isLastRpc)
            {
               yield return
                  new DoneProcToken(
                     DoneStatus.Final // Final in batch.
                   , 0xE0
                   , 0
                     );
            }
            else
            {
               yield return
                  new DoneProcToken(
                     DoneStatus.RpcInBatch // Batch not completed.
                   , 0xE0
                   , 0
                     );
            }
         }
         else
         {
            // On the error path, only the last RPC sets the Error flag; a non-final RPC uses
            // RpcInBatch without it, and the error is conveyed by the preceding error token.
            if (isLastRpc)
            {
               yield return
                  new DoneProcToken(
                     DoneStatus.Error // Final in batch.
                   , 0xE0
                   , 0
                     );
            }
            else
            {
               yield return
                  new DoneProcToken(
                     DoneStatus.RpcInBatch // Batch not completed.
                   , 0xE0
                   , 0
                     );
            }
         }

         yield break;
      }
      finally
      {
         // The span is ended in the outer finally, so it also closes when enumeration is
         // cancelled, abandoned or fails.
         executionOptions.
            EndActivitySpanLocked(
               owner
             , activitySpan
               );
      }
   }

   /// <summary>
   /// Streams the sp_unprepare reply: ReturnStatus 0 and DoneProc if the handle existed; otherwise
   /// an error token and DoneProc. No query is run, so only the context lookup can decide the
   /// outcome.
   /// </summary>
   private async IAsyncEnumerable<Token> YieldProcessRpcRequestSpUnprepare(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep

    , TdsServerContext tdsServerContext

    , long messageId

    , int handle
    , bool isLastRpc

    , SpanInformation? apiCallSpanStartInformation
    , CancellationToken ownCancellationToken

    , [EnumeratorCancellation]
      CancellationToken enumeratorCancellationToken
      )
   {
      var dataContext =
         (await ServerHelper.GetDataContext(
            owner
          , executionOptions
          , sqlExecutionStep
            ).
            ConfigureAwait(false)
         ).
         DataContext;

      IProviderManager connectionManager =
         dataContext.
            GetConnectionManager(
               owner
             , executionOptions
               );

      using var linkedCancellationTokenSource =
         CancellationTokenSource.CreateLinkedTokenSource(
            ownCancellationToken
          , enumeratorCancellationToken
            );

      var linkedCancellationToken =
         linkedCancellationTokenSource.Token;

      // The request carries only the handle, so a statement text is built from it for span labels,
      // statistics and the error token.
      var sqlStatement =
         $"sp_unprepare {handle}";

      var activitySpan =
         executionOptions.
            StartActivityLocked(
               owner
             , $"Stored Procedure Unprepare"
             , "universalsql"
             , "db"
             , null
             , "itgenusr085"
               );

      activitySpan?.
         SetLabel(
            "tdsconnectionid"
          , ConnectionId
          . ToString()
            );

      activitySpan?.
         SetLabel(
            "tdsmessageid"
          , messageId
            );

      try
      {
         apiCallSpanStartInformation?.
            SetLabel(
               "statement"
             , sqlStatement
               );

         executionOptions.
            GetActivityTransactionUnlocked(owner)?.
            SetLabel(
               "statement"
             , sqlStatement
               );

         ServerHelper.ServerConnectionStatistics.
            RegisterStatement(
               owner
             , executionOptions
             , sqlStatement
               );

         activitySpan?.
            SetLabel(
               "statement"
             , sqlStatement
               );

         DraritixTrace.WriteLine(
            owner
          , executionOptions
          , $"Execute sp_unprepare from RPC request: {sqlStatement}"
          , "itgenusr086"
          , LoggingLevel.Debug
          , null
          , null
          , null
          , null
          , LoggingTags.UniversalSqlServerTags
            );

         // The call returns whether the handle was found and removed; for example, unpreparing
         // handle 5 twice succeeds the first time and takes the else branch the second time.
         if (tdsServerContext.
            EndPreparedStatementInformation(
               owner
             , executionOptions
             , sqlExecutionStep
             , handle
               ))
         {
            // A successful unprepare returns no value, only status 0.
            yield return
               new ReturnStatusToken(
                  0 // Succeeded.
                  );

            if (isLastRpc)
            {
               yield return
                  new DoneProcToken(
                     DoneStatus.Final // Final in batch.
                   , 0xE0
                   , 0
                     );
            }
            else
            {
               // RpcInBatch tells the client that further RPC results in the same request follow
               // this one.
               yield return
                  new DoneProcToken(
                     DoneStatus.RpcInBatch
                   , 0xE0
                   , 0
                     );
            }
         }
         else
         {
            // An unknown handle yields an ErrorToken with the same fixed code 49012 as prepare
            // failures; no exception is involved, so null is passed where prepare passes the
            // exception.
            var errorDataToken =
               new ErrorToken(
                     owner
                   , executionOptions
                   , 49012
                   , (byte)0
                   , (byte)16
                   , "Handle not found."
                   , ServerHelper.ServerHostName
                   , null
                   , 1
                   , sqlStatement
                   , null
                     );

            // HandleError is called without an exception, because the error comes from the failed
            // handle lookup.
            HandleError(
               owner
             , executionOptions
             , connectionManager
             , errorDataToken
             , null
               );

            // The error token is sent before the done token, as on the prepare error path.
            yield return errorDataToken;

            // As with prepare, the Error flag is set only when this RPC ends the batch.
            if (isLastRpc)
            {
               yield return
                  new DoneProcToken(
                     DoneStatus.Error // Final in batch.
                   , 0
                   , 0
                     );
            }
            else
            {
               yield return
                  new DoneProcToken(
                     DoneStatus.RpcInBatch
                   , 0xE0
                   , 0
                     );
            }
         }
      }
      finally
      {
         // The span is ended here whether the handle was found or not, and also if enumeration is
         // abandoned.
         executionOptions.
            EndActivitySpanLocked(
               owner
             , activitySpan
               );
      }
   }
}
