/*
 * Answers a TDS sp_cursor RPC as an async stream of tokens for the caller to send back to the
 * client. First it resolves a connection manager, links the two cancellation tokens, opens a
 * tracing span and looks up the cursor by id in the server context. A found cursor either runs
 * ExecutePositionedUpdate when the option type carries the Read flag, or, for exactly
 * WriteExtended plus DeleteExtended, repositions the cursor and streams metadata and rows through
 * ReadCursorData. Each of these branches then yields a row count, a zero return status and a
 * DoneProc token. A missing cursor yields an error token instead, and the finally block ends the
 * span on every path.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using AddressBlocking;
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;

namespace Draritix.UniversalSQL.Server;

/// <summary>
/// TDS/Microsoft SQL Server protocol handler for UniversalSQL.
/// </summary>
public partial class TdsServer : IDisposable
{
  /// <summary>
  /// Handles an sp_cursor request on a server-side cursor.
  /// </summary>
  /// <param name="cursorId">Cursor to act upon.</param>
  /// <param name="owner">Context to use.</param>
  /// <param name="executionOptions">Execution options to use.</param>
  /// <param name="sqlExecutionStep">Step for tracing.</param>
  /// <param name="ownCancellationToken">Detect cancellation.</param>
  /// <param name="enumeratorCancellationToken">Detect cancellation of the enumeration.</param>
  /// <param name="messageId">Unique identifier of this request.</param>
  /// <param name="apiCallSpanStartInformation">Performance metrics.</param>
  /// <param name="tdsServerContext">Server context to adapt.</param>
  /// <param name="cursorOptionType">Requested cursor operation.</param>
  /// <param name="rowNumber">Row number within the cursor.</param>
  /// <param name="table">Table to act upon.</param>
  /// <param name="tableValuedParameters">Values for the operation.</param>
  /// <param name="noMetaData">Whether the client requested no metadata.</param>
  /// <param name="isLastRpc">Whether this is the last RPC of the batch.</param>
  private async IAsyncEnumerable<Token> StoredProcedureCursorHandler(
    int                                cursorId,
    GlobalState                        owner,
    ExecutionOptions                   executionOptions,
    SqlExecutionStep                   sqlExecutionStep,
    CancellationToken                  ownCancellationToken,
    [EnumeratorCancellation]
    CancellationToken                  enumeratorCancellationToken,
    long                               messageId,
    SpanInformation?                   apiCallSpanStartInformation,
    TdsServerContext                   tdsServerContext,
    CloudPermissions                   cursorOptionType,
    int?                               rowNumber,
    string                             table,
    TableValuedParameters              tableValuedParameters,
    bool                               noMetaData,
    bool                               isLastRpc
  )
  {
    // The statement text names the request in every label, statistic, trace line and the error
    // token below, and it carries only the cursor id: cursor 7 gives "sp_cursor 7".
    string statementText = $"sp_cursor {cursorId}";

    // The connection manager is fetched before the cursor lookup because the not-found branch
    // passes it to HandleError; the found branches do not use it.
    var providerManager = (await ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false))
                          .DataContext
                          .GetConnectionManager(owner, executionOptions);

    // Linking lets cancellation of either the handler's own token or the consumer's enumeration
    // token reach the nested streams, and the using disposes the link when enumeration ends or is
    // abandoned.
    using var linkedCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(ownCancellationToken, enumeratorCancellationToken);

    var cancellationToken = linkedCancellationSource.Token;

    // The span may be null, so every later label call is null-conditional.
    SpanInformation? activeSpan = executionOptions.StartActivityLocked(
      owner,
      "Stored Procedure Cursor",
      "universalsql",
      "db",
      null,
      "itgenusr104"
    );

    activeSpan?.SetLabel("tdsconnectionid", ConnectionId.ToString());
    activeSpan?.SetLabel("tdsmessageid", messageId);

    try
    {
      // The statement is labelled on the caller's API span, the current transaction activity and,
      // below, this handler's own span, so each level of tracing shows which cursor was acted on.
      apiCallSpanStartInformation?.SetLabel("statement", statementText);
      executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel   ("statement", statementText);

      ServerHelper.ServerConnectionStatistics.AddSql(owner, executionOptions, statementText);

      activeSpan?.SetLabel("statement", statementText);

      DraritixTrace.WriteLine(owner,
                               executionOptions,
                               "Execute sp_cursor from RPC request: " + statementText,
                               "itgenusr105",
                               LoggingLevel.Debug,
                               null,
                               null,
                               null,
                               null,
                               LoggingTags.UniversalSqlServerTags
                              );

      // The TDS version for this connection is read up front, but only the fetch branch uses it,
      // passing it to ReadCursorData.
      var tdsVersion4 = ServerHelper.ServerConnectionStatistics.GetTdsVersion(owner, executionOptions);

      // When the lookup fails, cursorEntry is not used and the else branch reports the failure as
      // a token rather than throwing.
      if (tdsServerContext.FindCursorData(owner, executionOptions, sqlExecutionStep, cursorId, out ResultCursor cursorEntry))
      {
        // HasFlag accepts any option value that includes Read, so this test runs first and takes
        // precedence over the exact-match test below. A missing row number defaults to 1 here.
        if (cursorOptionType.HasFlag(CloudPermissions.Read))
        {
          // ExecutePositionedUpdate fills RowsAffected on this result source, so the count is read
          // only after the stream has been fully drained.
          var fetchRequest = new CursorResultSource();

          await foreach (var token in ExecutePositionedUpdate(owner,
                                                                  executionOptions,
                                                                  sqlExecutionStep,
                                                                  tdsServerContext,
                                                                  cursorEntry,
                                                                  rowNumber.GetValueOrDefault(1),
                                                                  table,
                                                                  tableValuedParameters,
                                                                  fetchRequest,
                                                                  cancellationToken
                                                                 ).ConfigureAwait(false))
          {
            yield return token;
          }

          // The More and Count status bits tell the client that more tokens follow and that the
          // count field is valid; a return status of 0 follows.
          yield return new DoneInProcToken(DoneStatus.More | DoneStatus.Count, 125, (ulong) fetchRequest.RowsAffected);

          yield return new ReturnStatusToken(0);
        }
        else if (cursorOptionType == (CloudPermissions.WriteExtended | CloudPermissions.DeleteExtended))
        {
          // This branch needs an explicit row number and rejects 0; unlike the Read branch it has
          // no default.
          if (!rowNumber.HasValue)
          {
            throw new ValidationException(owner,
                                          executionOptions,
                                          "itgenusr107",
                                          Helpers.Translations.GetTranslationOfKey(owner,
                                                                                   executionOptions,
                                                                                   "fenladex_usr107_msg")
                                         );
          }

          if (rowNumber == 0)
          {
            throw new ValidationException(owner,
                                          executionOptions,
                                          "itgenusr108",
                                          StringifyFormat.FormatSafe(
                                                                     Helpers.Translations.GetTranslationOfKey(owner,
                                                                      executionOptions,
                                                                      "fenladex_usr108_msg_par1"),
                                                                     rowNumber)
                                         );
          }

          // Negative numbers pass both checks and reach MoveBack and ReadCursorData unchanged.
          int resolvedRowNumber = rowNumber.Value;

          // MoveBack is applied with the requested row before metadata and rows are written, so
          // ReadCursorData reads after the cursor has been moved; keep this order.
          cursorEntry.MoveBack(owner, executionOptions, sqlExecutionStep, resolvedRowNumber);

          // With noMetaData, an empty COLMETADATA token is sent instead of the column layout
          // stored on the cursor.
          if (noMetaData)
          {
            yield return ColMetadataToken.ForNoMetadata();
          }
          else
          {
            yield return cursorEntry.ColMetadata;
          }

          // ReadCursorData fills RowsSent while it streams rows, so the count is valid only after
          // the loop.
          var fetchRequest = new CursorResultSource();

          await foreach (var token in ReadCursorData(owner,
                                                         executionOptions,
                                                         tdsVersion4,
                                                         resolvedRowNumber,
                                                         cursorEntry,
                                                         fetchRequest
                                                        ).ConfigureAwait(false))
          {
            yield return token;
          }

          // Here the count reported is the number of rows sent, not rows affected as in the Read
          // branch.
          yield return new DoneInProcToken(DoneStatus.More | DoneStatus.Count, 193, (ulong) fetchRequest.RowsSent);

          yield return new ReturnStatusToken(0);
        }
        else
        {
          // Any other combination, including WriteExtended or DeleteExtended alone, throws. The
          // exception leaves the enumerator after the finally block has ended the span, and no
          // DoneProc token is yielded.
          throw new ValidationException(owner,
                                        executionOptions,
                                        "itgenusr106",
                                        StringifyFormat.FormatSafe(
                                                                   Helpers.Translations.GetTranslationOfKey(owner,
                                                                    executionOptions,
                                                                    "fenladex_usr106_msg_par1"),
                                                                   cursorOptionType)
                                       );
        }

        // DoneProc closes the RPC: Final when this is the last RPC of the batch, otherwise
        // RpcInBatch.
        if (isLastRpc)
        {
          yield return new DoneProcToken(DoneStatus.Final, 224, 0);
        }
        else
        {
          yield return new DoneProcToken(DoneStatus.RpcInBatch, 224, 0);
        }
      }
      else
      {
        // The error token carries severity 16, the server host name and the statement text, so the
        // client can see which cursor id was missing.
        var serverError = new ErrorToken(owner, executionOptions, 49012, 0, 16,
                                         "Cursor not found.",
                                         ServerHelper.ServerHostName,
                                         null,
                                         1,
                                         statementText,
                                         null);

        // HandleError receives the token before it is yielded, together with the connection
        // manager fetched at the start.
        HandleError(owner, executionOptions, providerManager, serverError, null);

        yield return serverError;

        // For the last RPC the DoneProc carries the Error status; inside a batch it uses the same
        // RpcInBatch status as the success path.
        if (isLastRpc)
        {
          yield return new DoneProcToken(DoneStatus.Error, 0, 0);
        }
        else
        {
          yield return new DoneProcToken(DoneStatus.RpcInBatch, 224, 0);
        }
      }
    }
    finally
    {
      // The span ends here on every path, including exceptions and early disposal of the
      // enumerator.
      executionOptions.EndActivitySpanLocked(owner, activeSpan);
    }
  }
}
