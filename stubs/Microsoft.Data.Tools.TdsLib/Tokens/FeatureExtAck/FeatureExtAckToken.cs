// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: FEATUREEXTACK, the features the server accepted (MS-TDS 2.2.7.11).
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.Login7;

namespace Microsoft.Data.Tools.TdsLib.Tokens.FeatureExtAck;

/// <summary>Feature ids of the LOGIN7 feature extension.</summary>
public enum FeatureId : byte
{
    SessionRecovery = 0x01,
    FedAuth = 0x02,
    ColumnEncryption = 0x04,
    GlobalTransactions = 0x05,
    AzureSqlSupport = 0x08,
    DataClassification = 0x09,
    Utf8Support = 0x0A,
    AzureSqlDnsCaching = 0x0B,
    JsonSupport = 0x0D,
    VectorSupport = 0x0E,
    EnhancedRoutingSupport = 0x0F,
    UserAgent = 0x10,
    Terminator = 0xFF,
}

public sealed class FeatureExtAckToken : Token
{
    public FeatureExtAckToken(List<FeatureExtension> features)
    {
        Features = features ?? new List<FeatureExtension>();
    }

    public override TokenType Type => TokenType.FeatureExtAck;

    public List<FeatureExtension> Features { get; }

    public override string ToString() => $"FeatureExtAck[{string.Join(", ", Features)}]";
}

/// <summary>Writes each feature as id, four-byte length and data, then the terminator.</summary>
public class FeatureExtAckTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not FeatureExtAckToken ack)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds170", $"A FEATUREEXTACK token was expected, not {token?.GetType().FullName}.");
        }

        var buffers = new List<ByteBuffer>();
        foreach (var feature in ack.Features)
        {
            var head = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 5);
            var offset = head.WriteUInt8(owner, executionOptions, "itgentds171", feature.FeatureId, 0);
            head.WriteUInt32LE(owner, executionOptions, "itgentds172", (uint)(feature.Data?.Length ?? 0), offset);
            buffers.Add(head);
            if (feature.Data != null)
            {
                buffers.Add(feature.Data);
            }
        }

        var terminator = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
        terminator.WriteUInt8(owner, executionOptions, "itgentds173", (byte)FeatureId.Terminator, 0);
        buffers.Add(terminator);
        return Task.FromResult(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, buffers));
    }
}
