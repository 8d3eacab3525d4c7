// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: cuts messages into packets and joins packets into messages (MS-TDS 2.2.3).
using System;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO.Connection;
using IConnection = Microsoft.Data.Tools.TdsLib.IO.Connection.IConnection;
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Data.Tools.TdsLib.Payloads;

namespace Microsoft.Data.Tools.TdsLib.Messages;

/// <summary>
/// Reads and writes whole messages over a connection. One task may receive while another
/// sends; two receivers or two senders at once are not allowed.
/// </summary>
public sealed class MessageHandler
{
    private ByteBuffer pending;
    private int pendingOffset;
    private long lastMessageId;
    private byte nextPacketId = 1;

    public MessageHandler(IConnection connection)
    {
        Connection = connection;
    }

    public IConnection Connection { get; }

    /// <summary>Server process id sent in the header of each packet.</summary>
    public ushort Spid { get; set; }

    /// <summary>Whether bytes were received past the last message read.</summary>
    public bool HasPendingData => pending != null && pendingOffset < pending.Length;

    /// <summary>
    /// Reads packets until the one marked end of message. Returns null when the client closed
    /// the connection between messages.
    /// </summary>
    public async Task<Message> ReceiveMessage(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, CancellationToken cancellationToken = default)
    {
        var parts = new System.Collections.Generic.List<ByteBuffer>();
        PacketType? type = null;
        var reset = false;
        var packets = 0;

        while (true)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var header = await ReadExactly(owner, executionOptions, pool, Packet.HeaderLength, packets == 0).ConfigureAwait(false);
            if (header == null)
            {
                return null;
            }

            var (packetType, status, length, _, _) = Packet.ReadHeader(owner, executionOptions, header);
            if (type == null)
            {
                type = packetType;
                reset = (status & (PacketStatus.ResetConnection | PacketStatus.ResetConnectionSkipTran)) != 0;
            }
            else if (type != packetType)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgentds300", $"A packet of type {packetType} arrived in the middle of a message of type {type}.");
            }

            var data = await ReadExactly(owner, executionOptions, pool, length - Packet.HeaderLength, false).ConfigureAwait(false);
            parts.Add(data);
            packets++;

            if ((status & PacketStatus.EndOfMessage) != 0)
            {
                // A message with the ignore bit set is dropped by the receiver.
                if ((status & PacketStatus.IgnoreEvent) != 0)
                {
                    parts.Clear();
                    type = null;
                    packets = 0;
                    continue;
                }

                break;
            }
        }

        var payload = parts.Count == 1 ? parts[0] : ByteBuffer.CreateWithPooling(owner, executionOptions, null, parts);
        return new Message(type.Value, new RawPayload(payload), reset)
        {
            MessageId = Interlocked.Increment(ref lastMessageId),
            PacketCount = packets,
        };
    }

    /// <summary>Reads count bytes; null when the connection ends before the first byte and that is allowed.</summary>
    private async Task<ByteBuffer> ReadExactly(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, int count, bool endAllowed)
    {
        var result = new ByteBuffer(count, false);
        var filled = 0;
        while (filled < count)
        {
            if (!HasPendingData)
            {
                pending = await Connection.ReceiveData(owner, executionOptions, pool).ConfigureAwait(false);
                pendingOffset = 0;
                if (pending == null || pending.Length == 0)
                {
                    pending = null;
                    if (filled == 0 && endAllowed)
                    {
                        return null;
                    }

                    throw new DraritixTdsException(owner, executionOptions, "itgentds301", "The connection closed in the middle of a TDS packet.");
                }
            }

            var take = Math.Min(count - filled, pending.Length - pendingOffset);
            System.Buffer.BlockCopy(pending.Data, pendingOffset, result.Data, filled, take);
            pendingOffset += take;
            filled += take;
        }

        return result;
    }

    /// <summary>Drops bytes received but not yet read, e.g. after an attention.</summary>
    public void ClearIncomingData()
    {
        pending = null;
        pendingOffset = 0;
        Connection.ClearIncomingData();
    }

    /// <summary>Sends the payload as one message, cut into packets of the negotiated size.</summary>
    public async Task<long> SendMessage(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, PacketType packetType, ByteBuffer payload)
    {
        var maxData = Connection.Options.PacketSize - Packet.HeaderLength;
        var sent = 0L;
        var offset = 0;
        do
        {
            var take = Math.Min(maxData, payload.Length - offset);
            var last = offset + take >= payload.Length;
            sent += await SendPacket(owner, executionOptions, pool, packetType, payload.SliceToByteBuffer(owner, executionOptions, null, "itgentds302", offset, take), last).ConfigureAwait(false);
            offset += take;
        }
        while (offset < payload.Length);

        return sent;
    }

    /// <summary>Sends one packet; the packet id counts up and wraps at 256.</summary>
    public async Task<long> SendPacket(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, PacketType packetType, ByteBuffer data, bool endOfMessage)
    {
        var bytes = Packet.Build(owner, executionOptions, packetType, endOfMessage ? PacketStatus.EndOfMessage : PacketStatus.Normal, Spid, nextPacketId, data);
        nextPacketId = unchecked((byte)(nextPacketId + 1));
        await Connection.SendData(owner, executionOptions, pool, bytes).ConfigureAwait(false);
        return bytes.Length;
    }

    /// <summary>Sends a payload object as one message.</summary>
    public Task<long> SendMessage(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, PacketType packetType, Payload payload, TdsVersion tdsVersion)
    {
        return SendMessage(owner, executionOptions, pool, packetType, payload.BuildBuffer(owner, executionOptions, pool, tdsVersion));
    }
}
