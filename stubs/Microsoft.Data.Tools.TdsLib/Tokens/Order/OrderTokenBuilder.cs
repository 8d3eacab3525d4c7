// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: writes ORDER, the sort columns of a result set (MS-TDS 2.2.7.16).
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Order;

/// <summary>Writes the byte length and then each column number as two bytes.</summary>
public class OrderTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not OrderToken order)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds140", $"An ORDER token was expected, not {token?.GetType().FullName}.");
        }

        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + order.ColumnNumbers.Count * 2);
        var offset = result.WriteUInt16LE(owner, executionOptions, "itgentds141", (ushort)(order.ColumnNumbers.Count * 2), 0);
        foreach (var columnNumber in order.ColumnNumbers)
        {
            offset = result.WriteUInt16LE(owner, executionOptions, "itgentds142", columnNumber, offset);
        }

        return Task.FromResult(result);
    }
}
