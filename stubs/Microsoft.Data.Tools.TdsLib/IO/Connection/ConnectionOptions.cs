// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: settings of a TDS connection.
using System;

using Draritix.Basics;

namespace Microsoft.Data.Tools.TdsLib.IO.Connection;

public class ConnectionOptions
{
    /// <summary>Smallest packet size that LOGIN7 may ask for (MS-TDS 2.2.6.4).</summary>
    public const int MinimumPacketSize = 512;

    /// <summary>Largest packet size that LOGIN7 may ask for.</summary>
    public const int MaximumPacketSize = 32767;

    /// <summary>Negotiated size of a TDS packet, header included.</summary>
    public int PacketSize { get; private set; } = TdsConstants.DefaultPacketSize;

    public void SetPacketSize(GlobalState owner, ExecutionOptions executionOptions, int packetSize)
    {
        if (packetSize < MinimumPacketSize || packetSize > MaximumPacketSize)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds001", $"A TDS packet size must lie between {MinimumPacketSize} and {MaximumPacketSize} bytes, not {packetSize}.");
        }

        PacketSize = packetSize;
    }
}
