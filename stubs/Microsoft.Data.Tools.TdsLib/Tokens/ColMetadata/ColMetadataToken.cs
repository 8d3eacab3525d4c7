// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: COLMETADATA, the description of a result set (MS-TDS 2.2.7.4).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

public sealed class ColMetadataToken : Token
{
    public ColMetadataToken(CekTableInfo cekTable, List<ColumnDataInfo> dataColumns)
    {
        CekTable = cekTable;
        ColumnMetaData = dataColumns ?? new List<ColumnDataInfo>();
    }

    private ColMetadataToken()
    {
        ColumnMetaData = new List<ColumnDataInfo>();
        NoMetadata = true;
    }

    /// <summary>The token with count 0xFFFF, sent when the client asked for no metadata.</summary>
    public static ColMetadataToken ForNoMetadata() => new ColMetadataToken();

    public override TokenType Type => TokenType.ColMetadata;

    public CekTableInfo CekTable { get; }

    public List<ColumnDataInfo> ColumnMetaData { get; }

    public bool NoMetadata { get; }

    public override string ToString()
    {
        return NoMetadata ? "ColMetadata[NoMetadata]" : $"ColMetadata[{string.Join(", ", ColumnMetaData)}]";
    }
}

/// <summary>
/// Writes the column count, then per column the user type, flags, TYPE_INFO, the table name of
/// text, ntext and image columns, and the column name.
/// </summary>
public class ColMetadataTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not ColMetadataToken metadata)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds070", $"A COLMETADATA token was expected, not {token?.GetType().FullName}.");
        }

        var buffers = new List<ByteBuffer>();
        var count = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
        buffers.Add(count);
        if (metadata.NoMetadata)
        {
            count.WriteUInt16LE(owner, executionOptions, "itgentds071", 0xFFFF, 0);
            return Task.FromResult(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, buffers));
        }

        if (metadata.CekTable != null)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds072", "Column encryption is not supported, so a COLMETADATA token cannot carry a CEK table.");
        }

        count.WriteUInt16LE(owner, executionOptions, "itgentds073", (ushort)metadata.ColumnMetaData.Count, 0);
        var wideUserType = tdsVersion.AtLeast(TdsVersion.V7_2);

        foreach (var column in metadata.ColumnMetaData)
        {
            var typeInfo = column.TypeInfo;
            if (typeInfo.ColumnDataType == ColumnDataType.SYS_NAME)
            {
                // sysname goes out as nvarchar(128).
                typeInfo = new ColumnTypeInfo(ColumnDataType.NVARCHAR, typeInfo.LengthBytes ?? TdsDataModel.SysNameLength * 2, typeInfo.Collation ?? Collation.Default, null, null, null, null);
            }

            var head = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, (wideUserType ? 4 : 2) + 2);
            var offset = wideUserType
                ? head.WriteUInt32LE(owner, executionOptions, "itgentds074", column.UserType, 0)
                : head.WriteUInt16LE(owner, executionOptions, "itgentds075", (ushort)column.UserType, 0);
            head.WriteUInt16LE(owner, executionOptions, "itgentds076", column.Flags, offset);
            buffers.Add(head);

            buffers.Add(ColumnTypeInfoWriter.BuildColumnTypeInfo(owner, executionOptions, pool, typeInfo, column.ColumnName, column.TableName, tdsVersion));

            if (typeInfo.ColumnDataType is ColumnDataType.TEXT or ColumnDataType.NTEXT or ColumnDataType.IMAGE)
            {
                buffers.Add(BuildTableName(owner, executionOptions, pool, column.TableName ?? Array.Empty<string>(), tdsVersion));
            }

            if (column.CryptoMetadata != null)
            {
                throw new DraritixTdsException(owner, executionOptions, "itgentds077", $"Column encryption is not supported, so column '{column.ColumnName}' cannot carry crypto metadata.");
            }

            buffers.Add(ByteBuffer.ForBVarChar(owner, executionOptions, pool, "itgentds078", column.ColumnName ?? string.Empty));
        }

        return Task.FromResult(ByteBuffer.CreateWithPooling(owner, executionOptions, pool, buffers));
    }

    /// <summary>
    /// From TDS 7.2 a part count and then each part as US_VARCHAR; before that one US_VARCHAR.
    /// </summary>
    internal static ByteBuffer BuildTableName(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string[] parts, TdsVersion tdsVersion)
    {
        var buffers = new List<ByteBuffer>();
        if (tdsVersion.AtLeast(TdsVersion.V7_2))
        {
            var numParts = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 1);
            numParts.WriteUInt8(owner, executionOptions, "itgentds079", (byte)parts.Length, 0);
            buffers.Add(numParts);
            foreach (var part in parts)
            {
                buffers.Add(ByteBuffer.ForUsVarChar(owner, executionOptions, pool, "itgentds080", part));
            }
        }
        else
        {
            buffers.Add(ByteBuffer.ForUsVarChar(owner, executionOptions, pool, "itgentds081", string.Join(".", parts)));
        }

        return ByteBuffer.CreateWithPooling(owner, executionOptions, pool, buffers);
    }
}
