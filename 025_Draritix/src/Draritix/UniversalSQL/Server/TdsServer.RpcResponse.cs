/*
 * Streams the TDS token response for one RPC request by running its SQL statement through
 * ExecuteQuery and passing each token on to the client. While streaming, it counts rows and tracks
 * whether a result set is still open without a done token. A thrown exception becomes an error
 * token that ends the stream. The response then closes with a DONEPROC token marking either the
 * last RPC or an RPC in a batch, with an error or row-count status.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.UniversalSQL.Server.Statistics;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneInProc;
using Microsoft.Data.Tools.TdsLib.Tokens.DoneProc;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;
using Microsoft.Data.Tools.TdsLib.Tokens.Order;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Net.Sockets;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;


namespace Draritix.UniversalSQL.Server;

/// <summary>
/// TSQL server implementation.
/// </summary>
public partial class TdsServer : IDisposable
{
  private async IAsyncEnumerable<Token> GetRpcResponseAsync(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      CancellationToken ownCancellationToken,
      [EnumeratorCancellation] CancellationToken enumeratorCancellationToken,
      long messageId,
      SpanInformation? apiCallSpanStartInformation,
      string sqlStatement,
      TdsServerContext tdsServerContext,
      TableValuedParameters? tableValuedParameters,
      bool isLastRpc)
  {
    var dataContext = await this.ServerHelper.GetDataContext(owner, executionOptions, sqlExecutionStep).ConfigureAwait(false);

    var providerManager = dataContext.DataContext.GetConnectionManager(owner, executionOptions);

    // Either the server's own token or the consumer's enumeration token cancels the query, and the
    // linked source is disposed when enumeration ends.
    using var activityCancellation = CancellationTokenSource.CreateLinkedTokenSource(ownCancellationToken, enumeratorCancellationToken);

    var cancellationToken = activityCancellation.Token;

    // The outer finally ends this span, so it also closes when the consumer stops enumerating
    // early.
    var activitySpan = executionOptions.StartActivityLocked(owner, "RPC Request", "universalsql", "db", null, "itgenusr023");
    activitySpan?.SetLabel("tdsconnectionid", this.ConnectionId.ToString());
    activitySpan?.SetLabel("tdsmessageid", messageId);

    try
    {
      apiCallSpanStartInformation?.SetLabel("statement", sqlStatement);
      executionOptions.GetActivityTransactionUnlocked(owner)?.SetLabel("statement", sqlStatement);

      var statistics = this.ServerHelper.ServerConnectionStatistics.
       RegisterStatement(owner, executionOptions, sqlStatement);

      // rowCount3 sums rows over every result set for the final DONEPROC, while metadataRowCount
      // restarts at each COLMETADATA for the closing DONEINPROC.
      var hasError          = false;
      ulong rowCount3       = 0;

      activitySpan?.SetLabel("statement", sqlStatement);

      DraritixTrace.WriteLine(owner, executionOptions, $"Execute SQL statement from RPC request: {sqlStatement}", "itgenusr036", LoggingLevel.Debug, null, null, null, null, LoggingTags.UniversalSqlServerTags);

      var tokens = this.ExecuteQuery(tdsServerContext, sqlStatement, true, false, false, tableValuedParameters, false, owner, executionOptions, sqlExecutionStep, cancellationToken);

      var tokenEnumerator   = tokens.GetAsyncEnumerator();
      var hasMetadata       = false;
      ulong metadataRowCount = 0;

      try
      {
        bool hasNextToken;

        do
        {
          Token? token;

          try
          {
            hasNextToken = await tokenEnumerator.MoveNextAsync().ConfigureAwait(false);

            if (hasNextToken)
            {
              token = tokenEnumerator.Current;

              switch (token)
              {
                // The error token is still yielded below, but no further tokens are read after it.
                case ErrorToken:
                  hasError     = true;
                  hasNextToken = false;
                  break;

                case RowToken:
                  rowCount3++;
                  metadataRowCount++;
                  statistics.AddItem(owner, executionOptions);
                  break;

                case DoneProcToken:
                case DoneInProcToken:
                case DoneToken:
                  // A done token has closed the current result set, so no closing DONEINPROC is
                  // added for it later.
                  hasMetadata = false;
                  break;

                case ColMetadataToken:
                  hasMetadata      = true;
                  metadataRowCount = 0;
                  break;
              }
            }
            else
            {
              // Leaving token null at the end of the stream keeps the yield below from emitting
              // anything.
              token = null;
            }
          }
          catch (Exception ex)
          {
            // Attaches the statement to the exception data so that handlers further on can see
            // which SQL failed.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-statement", sqlStatement, false);

            var errorToken = new ErrorToken(owner, executionOptions, 49012, 0, 16, ex.GetAllMessages(owner, executionOptions, false, null, true, true, true, true), this.ServerHelper.ServerHostName, null, 1, sqlStatement, ex);

            // HandleError receives the same error token that is then yielded to the client.
            this.HandleError(owner, executionOptions, providerManager, errorToken, ex);

            token        = errorToken;
            hasError     = true;
            hasNextToken = false;
          }

          // The yield sits outside the try because C# forbids yield return inside a try block that
          // has a catch clause.
          if (token != null)
          {
            yield return token;
          }
        }
        while (hasNextToken);
      }
      finally
      {
        // Disposing here also runs when an error stops the loop early or the consumer abandons
        // enumeration.
        await tokenEnumerator.DisposeAsync().ConfigureAwait(false);
      }

      // Added a closing done statement when needed.
      if (hasMetadata && !hasError)
      {
        yield return new DoneInProcToken(DoneStatus.More | DoneStatus.Count, 0xC1, metadataRowCount);
      }

      // Example: the last RPC, with no error and 5 rows in total, gets Final|Count and a count of
      // 5. After an error it gets Error instead of Count.
      yield return new DoneProcToken((isLastRpc ? DoneStatus.Final : DoneStatus.RpcInBatch)
                                     | (hasError ? DoneStatus.Error : DoneStatus.Count), 0x00, rowCount3);
    }
    finally
    {
      executionOptions.EndActivitySpanLocked(owner, activitySpan);
    }
  }
}
