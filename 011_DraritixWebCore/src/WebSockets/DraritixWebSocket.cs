using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading;
using Draritix.Basics;
using Draritix.Web.Core.CentralizedMonitoring.Shared;
using Task = System.Threading.Tasks.Task;

namespace Draritix.Web.Core.WebSockets
{
    /// <summary>
    /// Draritix WebSockets handler.
    /// </summary>
    /// <typeparam name="TSend">Specifies what is sent.</typeparam>
    /// <typeparam name="TReceive">Specifies what is to be received.</typeparam>
    public class DraritixWebSocket<TSend, TReceive> : IDisposable
        where TSend : IHasType
        where TReceive : IHasType
    {
        private static readonly JsonSerializerOptions JsonSerializerOptions;
        private readonly WebSocket _webSocket;
        private readonly DateTime _created;
        private readonly Guid _uid;

        private ConcurrentDictionary<string, long> _statisticsReceiveBinary = new ConcurrentDictionary<string, long>();
        private ConcurrentDictionary<string, long> _statisticsReceive = new ConcurrentDictionary<string, long>();
        private ConcurrentDictionary<string, long> _statisticsSend = new ConcurrentDictionary<string, long>();

        static DraritixWebSocket()
        {
            var ownerStatic = GlobalState.ForAuto();
            var executionOptionsStatic = AspNetCoreHelper.GetDefaultExecutionOptions(ownerStatic);
            JsonSerializerOptions = AspNetCoreHelper.GetDefaultJsonSerializerOptions(ownerStatic, executionOptionsStatic);
        }

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="owner">Owner for debugging.</param>
        /// <param name="executionOptions">Specifies what to execute an how.</param>
        /// <param name="webSocket">The low-level construct.</param>
        public DraritixWebSocket(GlobalState owner, ExecutionOptions executionOptions, WebSocket webSocket)
        {
            _created   = DateTime.UtcNow;
            _uid       = Guid.NewGuid();
            _webSocket = webSocket;
        }

        /// <summary>
        /// A unique identifier.
        /// </summary>
        public Guid Uid => _uid;

        /// <summary>
        /// The web socket being implemented.
        /// </summary>
        protected WebSocket WebSocket => _webSocket;

        /// <summary>
        /// The socket's state.
        /// </summary>
        public WebSocketState State => _webSocket.State;
        
        /// <summary>
        /// Receive a single message with a web socket.
        /// </summary>
        /// <param name="owner">Owner for debugging.</param>
        /// <param name="executionOptions">Specifies what to execute an how.</param>
        /// <param name="cancellationToken">Possibly a token to cancel the receive.</param>
        /// <returns>A single message sent over the socket.</returns>
        public async System.Threading.Tasks.Task<TReceive> ReceiveSingleAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            CancellationToken cancellationToken)
        {
            var buffer = new byte[1024 * 4];
            var result = default(TReceive);

            using var ms = new MemoryStream();

            bool endOfMessage;
            WebSocketReceiveResult receiveResult;
            
            do
            {
                receiveResult = await _webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellationToken);
                await ms.WriteAsync(buffer, 0, receiveResult.Count, cancellationToken);

                endOfMessage = receiveResult.CloseStatus.HasValue;

            } while (!endOfMessage && !receiveResult.EndOfMessage);

            if (endOfMessage)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenwst004", "Web Socket closed.");
            }

            ms.Seek(0, SeekOrigin.Begin);

            switch (receiveResult.MessageType)
            {
                case WebSocketMessageType.Text:
                    result =
                        await JsonSerializer.DeserializeAsync<TReceive>(ms, JsonSerializerOptions);

                    if (result == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgenwst003", "Unexpected empty message.");
                    }

                    UpdateStatistics(owner, executionOptions, _statisticsReceive, result, "receive-single");

                    break;

                case WebSocketMessageType.Binary:
                    throw new DraritixSystemException(owner, executionOptions, "itgenwst001", $"Unexpected message type '{receiveResult.MessageType}'.");

                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgenwst002", $"Unexpected message type '{receiveResult.MessageType}'.");
            }

            return result;
        }

        /// <summary>
        /// Receive messages with a web socket.
        /// </summary>
        /// <param name="owner">Owner for debugging.</param>
        /// <param name="executionOptions">Specifies what to execute an how.</param>
        /// <param name="cancellationToken">Possibly a token to cancel the receive.</param>
        /// <returns>An enumeration of messages sent along the socket.</returns>
        public async IAsyncEnumerable<TReceive> ReceiveAsync(
            GlobalState owner,
            ExecutionOptions executionOptions,
            [EnumeratorCancellation]CancellationToken cancellationToken )
        {
            while (true)
            {
                var single = await ReceiveSingleAsync(owner, executionOptions, cancellationToken);

                if (single != null)
                {
                    yield return single;
                }
            }
        }

        private long UpdateStatistics(GlobalState owner,ExecutionOptions executionOptions, ConcurrentDictionary<string, long> statistics, IHasType message, string what)
        {
            if (string.IsNullOrEmpty(message.Type))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenwst007", $"Missing type on update statistics.");
            }
            
            var result = statistics.AddOrUpdate(message.Type,
                (_)  => 1,
                (_, count)  =>
                {
                    Interlocked.Increment(ref count);
                    return count;
                });

            if (result % 1000 == 0)
            {
                var statisticsDescription = StringifyFormat.JoinNull(", ", statistics.OrderBy(p => p.Key).Select(q => $"{q.Key} = {q.Value}"));
                var totalCount            = statistics.Select(r => r.Value).Sum();
                var duration              = DateTime.UtcNow - _created;

                DraritixTrace.WriteLine(owner, executionOptions, $"Statistics for {what} since {_created}: {statisticsDescription}", "itgenwst008", LoggingLevel.Debug, null, null, duration.TotalMilliseconds, totalCount);
            }

            return result;
        }

        /// <summary>
        /// Send a single message with a web socket.
        /// </summary>
        /// <param name="owner">Owner for debugging.</param>
        /// <param name="executionOptions">Specifies what to execute an how.</param>
        /// <param name="payload">The message to be send.</param>
        /// <param name="cancellationToken">Possibly a token to cancel the send.</param>
        public async System.Threading.Tasks.Task SendAsync(GlobalState owner, ExecutionOptions executionOptions, TSend payload,
            CancellationToken cancellationToken)
        {
            UpdateStatistics(owner, executionOptions, _statisticsSend, payload, "send");

            var serializeToUtf8Bytes = JsonSerializer.SerializeToUtf8Bytes(payload, JsonSerializerOptions);

            await _webSocket.SendAsync(new ArraySegment<byte>(serializeToUtf8Bytes), WebSocketMessageType.Text, true, cancellationToken);
        }

        public System.Threading.Tasks.Task CloseAsync(
            WebSocketCloseStatus closeStatus,
            string? statusDescription,
            CancellationToken cancellationToken)
        {
            return _webSocket.CloseAsync(closeStatus, statusDescription, cancellationToken);
        }
        
        public void Dispose()
        {
            _webSocket.Dispose();
        }
    }
}
