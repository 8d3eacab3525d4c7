// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: COLINFO, where browse-mode columns come from (MS-TDS 2.2.7.3).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ColInfo;

[Flags]
public enum ColPropertyStatus : byte
{
    None = 0x00,
    Expression = 0x04,
    Key = 0x08,
    Hidden = 0x10,
    DifferentName = 0x20,
}

/// <summary>Column number, number of its TABNAME table, status and, with DifferentName, the base name.</summary>
public sealed class ColPropertyToken
{
    public ColPropertyToken(byte columnNumber, byte tableNumber, ColPropertyStatus status, string columnName)
    {
        ColumnNumber = columnNumber;
        TableNumber = tableNumber;
        Status = status;
        ColumnName = columnName;
    }

    public byte ColumnNumber { get; }

    public byte TableNumber { get; }

    public ColPropertyStatus Status { get; }

    public string ColumnName { get; }

    public override string ToString() => $"ColProperty[{ColumnNumber}, Table={TableNumber}, {Status}, {ColumnName}]";
}

public sealed class ColInfoToken : Token
{
    public ColInfoToken(List<ColPropertyToken> columns)
    {
        Columns = columns ?? new List<ColPropertyToken>();
    }

    public override TokenType Type => TokenType.ColInfo;

    public List<ColPropertyToken> Columns { get; }

    public override string ToString() => $"ColInfo[{string.Join(", ", Columns)}]";
}

/// <summary>Writes the byte length and then three bytes per column, plus the name when it differs.</summary>
public class ColInfoTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not ColInfoToken colInfo)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds160", $"A COLINFO token was expected, not {token?.GetType().FullName}.");
        }

        var buffers = new List<ByteBuffer>();
        foreach (var column in colInfo.Columns)
        {
            var entry = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 3);
            var offset = entry.WriteUInt8(owner, executionOptions, "itgentds161", column.ColumnNumber, 0);
            offset = entry.WriteUInt8(owner, executionOptions, "itgentds162", column.TableNumber, offset);
            entry.WriteUInt8(owner, executionOptions, "itgentds163", (byte)column.Status, offset);
            buffers.Add(entry);
            if ((column.Status & ColPropertyStatus.DifferentName) != 0)
            {
                buffers.Add(ByteBuffer.ForBVarChar(owner, executionOptions, pool, "itgentds164", column.ColumnName));
            }
        }

        var body = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, buffers);
        var length = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
        length.WriteUInt16LE(owner, executionOptions, "itgentds165", (ushort)body.Length, 0);
        return Task.FromResult(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, new List<ByteBuffer> { length, body }));
    }
}
