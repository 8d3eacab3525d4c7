// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: turns tokens into their bytes on the wire.
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColInfo;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.FeatureExtAck;
using Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;
using Microsoft.Data.Tools.TdsLib.Tokens.NbcRow;
using Microsoft.Data.Tools.TdsLib.Tokens.Order;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnStatus;
using Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;
using Microsoft.Data.Tools.TdsLib.Tokens.TabName;

namespace Microsoft.Data.Tools.TdsLib.Tokens;

public static class TokenSerializer
{
    private static readonly Dictionary<TokenType, TokenBuilder> Builders = new()
    {
        { TokenType.ColMetadata, new ColMetadataTokenBuilder() },
        { TokenType.Row, new RowTokenBuilder() },
        { TokenType.NbcRow, new RowTokenBuilder() },
        { TokenType.Done, new DoneTokenBuilder() },
        { TokenType.DoneProc, new DoneTokenBuilder() },
        { TokenType.DoneInProc, new DoneTokenBuilder() },
        { TokenType.Error, new ErrorTokenBuilder() },
        { TokenType.Info, new ErrorTokenBuilder() },
        { TokenType.LoginAck, new LoginAckTokenBuilder() },
        { TokenType.EnvChange, new EnvChangeTokenBuilder() },
        { TokenType.ReturnStatus, new ReturnStatusTokenBuilder() },
        { TokenType.ReturnValue, new ReturnValueTokenBuilder() },
        { TokenType.Order, new OrderTokenBuilder() },
        { TokenType.TabName, new TabNameTokenBuilder() },
        { TokenType.ColInfo, new ColInfoTokenBuilder() },
        { TokenType.FeatureExtAck, new FeatureExtAckTokenBuilder() },
    };

    /// <summary>The token type byte followed by the body that the builder of the type writes.</summary>
    public static async Task<ByteBuffer> Serialize(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        // The NBCROW token of the project carries a sparse array; it goes out as a row token.
        if (token is NbcRowToken nbcRow)
        {
            token = new RowToken(owner, executionOptions, nbcRow.Metadata, nbcRow.Data, true, "NbcRowToken");
        }

        if (!Builders.TryGetValue(token.Type, out var builder))
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds180", $"Tokens of type {token.Type} cannot be sent.");
        }

        var body = await builder.Build(owner, executionOptions, pool, token, tdsVersion).ConfigureAwait(false);
        var result = new ByteBuffer(1 + body.Length, false);
        var offset = result.WriteUInt8(owner, executionOptions, "itgentds181", (byte)token.Type, 0);
        result.Write(owner, executionOptions, "itgentds182", body, offset);
        return result;
    }
}
