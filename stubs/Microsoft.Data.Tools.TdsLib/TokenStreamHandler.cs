// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the tabular result stream of a connection, sent as tokens and read value by value.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.IO.Connection;
using IConnection = Microsoft.Data.Tools.TdsLib.IO.Connection.IConnection;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Data.Tools.TdsLib.Payloads;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib;

/// <summary>
/// Sends tokens as one TabularResult message, packet by packet as they fill, and reads the
/// values of received token streams across message boundaries.
/// </summary>
public class TokenStreamHandler : ITokenDataReader
{
    private ByteBuffer current;
    private int offset;

    public TokenStreamHandler(MessageHandler messageHandler)
    {
        MessageHandler = messageHandler;
    }

    public TokenStreamHandler(IConnection connection)
        : this(new MessageHandler(connection))
    {
    }

    public MessageHandler MessageHandler { get; }

    /// <summary>Version the tokens are written in; the one agreed at log-on.</summary>
    public TdsVersion TdsVersion { get; set; } = TdsVersion.V7_4;

    /// <summary>The last COLMETADATA read or sent; rows are read and written against it.</summary>
    public ColMetadataToken LastColumnMetadata { get; set; }

    #region Sending

    public async Task<long> SendTokensAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, IAsyncEnumerable<Token> tokens, Guid connectionId, CancellationToken cancellationToken)
    {
        var writer = new PacketWriter(this, owner, executionOptions, pool);
        await foreach (var token in tokens.WithCancellation(cancellationToken).ConfigureAwait(false))
        {
            await writer.Add(token, connectionId).ConfigureAwait(false);
        }

        return await writer.Finish().ConfigureAwait(false);
    }

    public async Task<long> SendTokensAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, IEnumerable<Token> tokens, Guid connectionId, CancellationToken cancellationToken)
    {
        var writer = new PacketWriter(this, owner, executionOptions, pool);
        foreach (var token in tokens)
        {
            cancellationToken.ThrowIfCancellationRequested();
            await writer.Add(token, connectionId).ConfigureAwait(false);
        }

        return await writer.Finish().ConfigureAwait(false);
    }

    public Task<long> SendTokensAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, IEnumerable<Token> tokens, CancellationToken cancellationToken)
    {
        return SendTokensAsync(owner, executionOptions, pool, tokens, Guid.Empty, cancellationToken);
    }

    public Task<long> SendTokensAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, IAsyncEnumerable<Token> tokens, CancellationToken cancellationToken)
    {
        return SendTokensAsync(owner, executionOptions, pool, tokens, Guid.Empty, cancellationToken);
    }

    /// <summary>Collects token bytes and sends every full packet at once, the last one at the end.</summary>
    private sealed class PacketWriter
    {
        private readonly TokenStreamHandler handler;
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly ByteBufferPools pool;
        private readonly byte[] packetData;
        private int filled;
        private long sent;

        public PacketWriter(TokenStreamHandler handler, GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
        {
            this.handler = handler;
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.pool = pool;
            packetData = new byte[handler.MessageHandler.Connection.Options.PacketSize - Packet.HeaderLength];
        }

        public async Task Add(Token token, Guid connectionId)
        {
            if (token is ColMetadataToken metadata)
            {
                handler.LastColumnMetadata = metadata;
            }

            if (connectionId != Guid.Empty)
            {
                await DraritixTdsTrace.WriteLine(owner, executionOptions, MessageDirection.Sending, token, "itgentds310", connectionId).ConfigureAwait(false);
            }

            var bytes = await TokenSerializer.Serialize(owner, executionOptions, pool, token, handler.TdsVersion).ConfigureAwait(false);
            var index = 0;
            while (index < bytes.Length)
            {
                // A full packet goes out only once more bytes follow, so the last packet of the
                // message is always the one sent by Finish.
                if (filled == packetData.Length)
                {
                    await Flush(false).ConfigureAwait(false);
                }

                var take = Math.Min(packetData.Length - filled, bytes.Length - index);
                System.Buffer.BlockCopy(bytes.Data, index, packetData, filled, take);
                filled += take;
                index += take;
            }
        }

        private async Task Flush(bool last)
        {
            var data = new ByteBuffer(filled, false);
            System.Buffer.BlockCopy(packetData, 0, data.Data, 0, filled);
            sent += await handler.MessageHandler.SendPacket(owner, executionOptions, pool, PacketType.TabularResult, data, last).ConfigureAwait(false);
            filled = 0;
        }

        public async Task<long> Finish()
        {
            await Flush(true).ConfigureAwait(false);
            return sent;
        }
    }

    #endregion

    #region Reading

    /// <summary>Reads from the given bytes first, for example the payload of a received message.</summary>
    public void SetIncomingData(ByteBuffer data)
    {
        current = data;
        offset = 0;
    }

    private async Task<ByteBuffer> Take(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, int count)
    {
        var result = new ByteBuffer(count, false);
        var filled = 0;
        while (filled < count)
        {
            if (current == null || offset >= current.Length)
            {
                var message = await MessageHandler.ReceiveMessage(owner, executionOptions, pool).ConfigureAwait(false);
                if (message == null)
                {
                    throw new DraritixTdsException(owner, executionOptions, originCode, "The connection closed in the middle of a token stream.");
                }

                SetIncomingData(((ITdsPayload)message.Payload).Buffer);
                continue;
            }

            var take = Math.Min(count - filled, current.Length - offset);
            System.Buffer.BlockCopy(current.Data, offset, result.Data, filled, take);
            offset += take;
            filled += take;
        }

        return result;
    }

    public async Task<byte> ReadUInt8(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 1).ConfigureAwait(false)).ReadUInt8(owner, executionOptions, originCode, 0);

    public async Task<ushort> ReadUInt16LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 2).ConfigureAwait(false)).ReadUInt16LE(owner, executionOptions, originCode, 0);

    public async Task<uint> ReadUInt32LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 4).ConfigureAwait(false)).ReadUInt32LE(owner, executionOptions, originCode, 0);

    public async Task<ulong> ReadUInt64LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 8).ConfigureAwait(false)).ReadUInt64LE(owner, executionOptions, originCode, 0);

    public async Task<sbyte> ReadInt8(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 1).ConfigureAwait(false)).ReadInt8(owner, executionOptions, originCode, 0);

    public async Task<short> ReadInt16LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 2).ConfigureAwait(false)).ReadInt16LE(owner, executionOptions, originCode, 0);

    public async Task<int> ReadInt32LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 4).ConfigureAwait(false)).ReadInt32LE(owner, executionOptions, originCode, 0);

    public async Task<long> ReadInt64LE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 8).ConfigureAwait(false)).ReadInt64LE(owner, executionOptions, originCode, 0);

    public async Task<float> ReadFloatLE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 4).ConfigureAwait(false)).ReadFloatLE(owner, executionOptions, originCode, 0);

    public async Task<double> ReadDoubleLE(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
        => (await Take(owner, executionOptions, pool, originCode, 8).ConfigureAwait(false)).ReadDoubleLE(owner, executionOptions, originCode, 0);

    public Task<ByteBuffer> ReadBuffer(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode, int length)
        => Take(owner, executionOptions, pool, originCode, length);

    public async Task<ByteBuffer> ReadBVarByte(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
    {
        var length = await ReadUInt8(owner, executionOptions, pool, originCode).ConfigureAwait(false);
        return await Take(owner, executionOptions, pool, originCode, length).ConfigureAwait(false);
    }

    public async Task<string> ReadBVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
    {
        var characters = await ReadUInt8(owner, executionOptions, pool, originCode).ConfigureAwait(false);
        var bytes = await Take(owner, executionOptions, pool, originCode, characters * 2).ConfigureAwait(false);
        return Encoding.Unicode.GetString(bytes.Data, 0, bytes.Length);
    }

    public async Task<string> ReadUsVarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string originCode)
    {
        var characters = await ReadUInt16LE(owner, executionOptions, pool, originCode).ConfigureAwait(false);
        var bytes = await Take(owner, executionOptions, pool, originCode, characters * 2).ConfigureAwait(false);
        return Encoding.Unicode.GetString(bytes.Data, 0, bytes.Length);
    }

    #endregion
}
