// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: what arrives in TDS packets (MS-TDS 2.2.3): its type, payload and number, and the eight-byte packet header.
using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads;

namespace Microsoft.Data.Tools.TdsLib.Packets;

/// <summary>
/// Data of a packet type, as handed to the server. The header of each packet on the wire is
/// type, status, length of the whole packet (big-endian), SPID (big-endian), packet id and window.
/// </summary>
public class Packet
{
    public const int HeaderLength = 8;

    public Packet(PacketType packetType, Payload payload)
    {
        PacketType = packetType;
        Payload = payload;
    }

    public PacketType PacketType { get; }

    public PacketType Type => PacketType;

    /// <summary>The raw payload as received, or a parsed one put in its place.</summary>
    public Payload Payload { get; set; }

    /// <summary>Sequence number within the connection, starting at 1.</summary>
    public long MessageId { get; set; }

    /// <summary>Reads the header of a packet from the first eight bytes.</summary>
    public static (PacketType Type, PacketStatus Status, int Length, ushort Spid, byte PacketId) ReadHeader(GlobalState owner, ExecutionOptions executionOptions, ByteBuffer header)
    {
        var type = (PacketType)header.ReadUInt8(owner, executionOptions, "itgentds190", 0);
        var status = (PacketStatus)header.ReadUInt8(owner, executionOptions, "itgentds191", 1);
        var length = header.ReadUInt16BE(owner, executionOptions, "itgentds192", 2);
        var spid = header.ReadUInt16BE(owner, executionOptions, "itgentds193", 4);
        var packetId = header.ReadUInt8(owner, executionOptions, "itgentds194", 6);
        if (length < HeaderLength)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds195", $"A TDS packet of {length} byte(s) is shorter than its header.");
        }

        return (type, status, length, spid, packetId);
    }

    /// <summary>One packet as sent: the header and then the data.</summary>
    public static ByteBuffer Build(GlobalState owner, ExecutionOptions executionOptions, PacketType type, PacketStatus status, ushort spid, byte packetId, ByteBuffer data)
    {
        var result = new ByteBuffer(HeaderLength + data.Length, false);
        var offset = result.WriteUInt8(owner, executionOptions, "itgentds196", (byte)type, 0);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds197", (byte)status, offset);
        offset = result.WriteUInt16BE(owner, executionOptions, "itgentds198", (ushort)result.Length, offset);
        offset = result.WriteUInt16BE(owner, executionOptions, "itgentds199", spid, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds200", packetId, offset);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds201", 0, offset);
        result.Write(owner, executionOptions, "itgentds202", data, offset);
        return result;
    }

    public override string ToString() => $"{GetType().Name}[#{MessageId}, {PacketType}, {Payload}]";
}
