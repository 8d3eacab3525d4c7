// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: a TDS message, the payload of one or more packets of a type.
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Data.Tools.TdsLib.Payloads;

namespace Microsoft.Data.Tools.TdsLib.Messages;

public class Message : Packet
{
    public Message(PacketType packetType, Payload payload, bool resetConnection)
        : base(packetType, payload)
    {
        ResetConnection = resetConnection;
    }

    /// <summary>Whether the client asked to reset the connection before this message.</summary>
    public bool ResetConnection { get; }

    /// <summary>Number of packets the message arrived in.</summary>
    public int PacketCount { get; set; }

    public override string ToString() => $"Message[#{MessageId}, {PacketType}, Packets={PacketCount}, Reset={ResetConnection}, {Payload}]";
}
