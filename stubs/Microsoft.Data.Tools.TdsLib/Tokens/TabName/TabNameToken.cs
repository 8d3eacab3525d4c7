// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: TABNAME, the table a browse-mode result comes from (MS-TDS 2.2.7.21).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib.Tokens.TabName;

public sealed class TabNameToken : Token
{
    /// <summary>One table, named by its parts, e.g. catalog, schema and table.</summary>
    public TabNameToken(string[] tableName)
    {
        TableName = tableName ?? Array.Empty<string>();
    }

    public override TokenType Type => TokenType.TabName;

    public string[] TableName { get; }

    public override string ToString() => $"TabName[{string.Join(".", TableName)}]";
}

/// <summary>Writes the byte length and the table name.</summary>
public class TabNameTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not TabNameToken tabName)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds150", $"A TABNAME token was expected, not {token?.GetType().FullName}.");
        }

        var name = ColMetadataTokenBuilder.BuildTableName(owner, executionOptions, pool, tabName.TableName, tdsVersion);
        var length = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
        length.WriteUInt16LE(owner, executionOptions, "itgentds151", (ushort)name.Length, 0);
        return Task.FromResult(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, new List<ByteBuffer> { length, name }));
    }
}
