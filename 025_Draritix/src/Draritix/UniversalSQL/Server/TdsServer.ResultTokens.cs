/*
 * Handles one received TDS request: it traces the incoming message, builds the response tokens
 * from the query, then sends them and returns the byte count. A shared connection statistics mode
 * is set to "Calculating", "Sending" and "Done" as each phase starts or ends. HandleQuery runs to
 * completion before sending starts.
 */
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Packets;

namespace Draritix.UniversalSQL.Server;

public partial class TdsServer : IDisposable
{
    /// <summary>
    /// Processes a request and sends the result tokens; returns the number of bytes sent.
    /// </summary>
    private async Task<long> GetResultTokensAsync(
      GlobalState owner
    , Draritix.Basics.ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , Microsoft.Data.Tools.TdsLib.Buffer.ByteBufferPools pool
    , TdsServerContext tdsServerContext
    , PacketType packetType
    , Microsoft.Data.Tools.TdsLib.Payloads.RawPayload payload
    , IDraritixCentralizedMonitoring monitoring
    , TdsServerRequest tdsServerRequest
    , CancellationToken cancellationToken
    )
    {
      // Wraps the raw packet type and payload as a message so it can be traced, and passes the
      // same object to HandleQuery.
      Message tdsMessageTrace=new Message(packetType, payload, false);

      // The trace is awaited before any query work, so the received request is logged first.
      await
        DraritixTdsTrace.
           WriteLine(owner, executionOptions, MessageDirection.Recv, tdsMessageTrace, "itgenusr016", ConnectionId, null).
           ConfigureAwait(false);

      ServerHelper.
                ServerConnectionStatistics.
                   Mode="Calculating";

      // HandleQuery is not awaited; its token result feeds the send step below.
      var tokens=
        HandleQuery(
            owner
          , executionOptions
          , monitoring
          , tdsServerRequest
          , sqlExecutionStep
          , packetType
          , payload
          , tdsMessageTrace
          , pool
          , tdsServerContext
          , cancellationToken
          );

      ServerHelper.
                ServerConnectionStatistics.
                   Mode="Sending";

      // The byte count from the token stream handler is returned to the caller unchanged.
      long bytesSent=
        await
          tokenStreamHandler.
            SendTokensAsync(owner, executionOptions, pool, tokens, ConnectionId, cancellationToken).
            ConfigureAwait(false);

      ServerHelper.
                ServerConnectionStatistics.
                   Mode="Done";

      return bytesSent;
    }
}
