// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: ALL_HEADERS in front of SQLBatch, RPC and transaction manager requests (MS-TDS 2.2.5.3).
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Payloads.MessageStreams;

/// <summary>
/// Builds and parses the ALL_HEADERS block that comes before SQL batch and transaction manager
/// payloads from TDS 7.2 on. The block is a four-byte total length, then for each header a
/// four-byte length, a two-byte type and its data, all little-endian. Parsing checks each claimed
/// length against the buffer and throws where one is too small or overruns. Transaction descriptor
/// data of at least 12 bytes and trace activity data of at least 20 bytes become typed headers, and
/// other types stay raw. Below 7.2, building gives an empty buffer and reading gives no headers
/// without moving the offset.
/// </summary>
public enum MessageStreamHeaderType : ushort
{
    QueryNotifications = 0x0001,
    TransactionDescriptor = 0x0002,
    TraceActivity = 0x0003,
}

/// <summary>One header: its type and its data.</summary>
public class MessageStreamHeader
{
    public MessageStreamHeader(ushort headerType, ByteBuffer data)
    {
        HeaderType = headerType;
        Data = data;
    }

    public ushort HeaderType { get; }

    public ByteBuffer Data { get; }

    public override string ToString() => $"Header[Type={HeaderType}, {Data?.Length ?? 0} byte(s)]";
}

/// <summary>The transaction the request runs in, and the number of requests outstanding in it.</summary>
public sealed class TransactionDescriptorHeader : MessageStreamHeader
{
    public TransactionDescriptorHeader(GlobalState owner, ExecutionOptions executionOptions, ulong transactionDescriptor, uint outstandingRequestCount)
        : base((ushort)MessageStreamHeaderType.TransactionDescriptor, Build(owner, executionOptions, transactionDescriptor, outstandingRequestCount))
    {
        TransactionDescriptor = transactionDescriptor;
        OutstandingRequestCount = outstandingRequestCount;
    }

    private static ByteBuffer Build(GlobalState owner, ExecutionOptions executionOptions, ulong transactionDescriptor, uint outstandingRequestCount)
    {
        var data = new ByteBuffer(12, false);
        var offset = data.WriteUInt64LE(owner, executionOptions, "itgentds210", transactionDescriptor, 0);
        data.WriteUInt32LE(owner, executionOptions, "itgentds211", outstandingRequestCount, offset);
        return data;
    }

    public ulong TransactionDescriptor { get; }

    public uint OutstandingRequestCount { get; }

    public override string ToString() => $"TransactionDescriptor[0x{TransactionDescriptor:X16}, Outstanding={OutstandingRequestCount}]";
}

/// <summary>The activity id and sequence number that the client traces the request under.</summary>
public sealed class TraceActivityHeader : MessageStreamHeader
{
    public TraceActivityHeader(ByteBuffer data, Guid activityId, uint sequence)
        : base((ushort)MessageStreamHeaderType.TraceActivity, data)
    {
        ActivityId = activityId;
        Sequence = sequence;
    }

    public Guid ActivityId { get; }

    public uint Sequence { get; }

    public override string ToString() => $"TraceActivity[{ActivityId}, {Sequence}]";
}

public class AllHeaders
{
    public AllHeaders(IEnumerable<MessageStreamHeader> headers)
    {
        Headers = headers?.ToList() ?? new List<MessageStreamHeader>();
    }

    public List<MessageStreamHeader> Headers { get; }

    public TransactionDescriptorHeader TransactionDescriptor => Headers.OfType<TransactionDescriptorHeader>().FirstOrDefault();

    public TraceActivityHeader TraceActivity => Headers.OfType<TraceActivityHeader>().FirstOrDefault();

    /// <summary>
    /// The total length (four bytes, itself included), then per header its length (itself
    /// included), type and data. Before TDS 7.2 there are no headers and nothing is written.
    /// </summary>
    public ByteBuffer BuildBuffer(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        if (!tdsVersion.AtLeast(TdsVersion.V7_2))
        {
            return new ByteBuffer(0, false);
        }

        var total = 4 + Headers.Sum(h => 6 + (h.Data?.Length ?? 0));
        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, total);
        var offset = result.WriteUInt32LE(owner, executionOptions, "itgentds212", (uint)total, 0);
        foreach (var header in Headers)
        {
            offset = result.WriteUInt32LE(owner, executionOptions, "itgentds213", (uint)(6 + (header.Data?.Length ?? 0)), offset);
            offset = result.WriteUInt16LE(owner, executionOptions, "itgentds214", header.HeaderType, offset);
            if (header.Data != null)
            {
                offset = result.Write(owner, executionOptions, "itgentds215", header.Data, offset);
            }
        }

        return result;
    }

    /// <summary>Reads ALL_HEADERS at offset and moves offset past them; before TDS 7.2 reads nothing.</summary>
    public static AllHeaders ReadAllHeaders(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer, TdsVersion tdsVersion, ref int offset)
    {
        var headers = new List<MessageStreamHeader>();
        if (!tdsVersion.AtLeast(TdsVersion.V7_2))
        {
            return new AllHeaders(headers);
        }

        var start = offset;
        var total = buffer.ReadUInt32LE(owner, executionOptions, "itgentds216", offset);
        if (total < 4 || start + total > buffer.Length)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds217", $"ALL_HEADERS claims {total} byte(s) where {buffer.Length - start} remain.");
        }

        offset += 4;
        var end = start + (int)total;
        while (offset < end)
        {
            var length = (int)buffer.ReadUInt32LE(owner, executionOptions, "itgentds218", offset);
            if (length < 6 || offset + length > end)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgentds219", $"A header of ALL_HEADERS claims {length} byte(s).");
            }

            var type = buffer.ReadUInt16LE(owner, executionOptions, "itgentds220", offset + 4);
            var data = buffer.SliceToByteBuffer(owner, executionOptions, pool, "itgentds221", offset + 6, length - 6);
            switch ((MessageStreamHeaderType)type)
            {
                case MessageStreamHeaderType.TransactionDescriptor when data.Length >= 12:
                    headers.Add(new TransactionDescriptorHeader(owner, executionOptions, data.ReadUInt64LE(owner, executionOptions, "itgentds222", 0), data.ReadUInt32LE(owner, executionOptions, "itgentds223", 8)));
                    break;
                case MessageStreamHeaderType.TraceActivity when data.Length >= 20:
                    headers.Add(new TraceActivityHeader(data, new Guid(data.SliceToArray(owner, executionOptions, pool, "itgentds224", 0, 16)), data.ReadUInt32LE(owner, executionOptions, "itgentds225", 16)));
                    break;
                default:
                    headers.Add(new MessageStreamHeader(type, data));
                    break;
            }

            offset += length;
        }

        return new AllHeaders(headers);
    }

    public override string ToString() => $"AllHeaders[{string.Join(", ", Headers)}]";
}
