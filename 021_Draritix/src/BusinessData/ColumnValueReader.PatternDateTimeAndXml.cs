using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;

using ArgumentAccess;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace BusinessData;

internal partial class ColumnValueReader : ValueReaderBase
{
    /// <summary>
    /// Reads a nullable date: a length byte, 0 for NULL or 3, then the day count since 0001-01-01
    /// in 3 little-endian bytes.
    /// </summary>
    private static async Task<object> ReadAsDateTimeWithPatternAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo)
    {
        byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn540").DisabledConfigureAwait(false);

        switch (length)
        {
            case 0:
                return null;

            case 3:
                uint days0 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn541").DisabledConfigureAwait(false);
                uint days1 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn542").DisabledConfigureAwait(false);
                uint days2 = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn543").DisabledConfigureAwait(false);

                return TdsConstants.Sql0001DateTimeValue.AddDays(days0 | days1 << 8 | days2 << 16);

            default:
                throw new DraritixTdsException(owner, executionOptions, "itgenrtr016", StringifyFormat.FormatSafe("Length {1} is not valid for a value of type {0}.", typeInfo.ColumnDataType, length));
        }
    }

    /// <summary>
    /// Reads an XML value: UTF-16 text in chunks (PLP), joined before decoding, since a chunk may end
    /// within a character.
    /// </summary>
    private static async Task<object> ReadXmlColumnAsValue(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader tokenStreamHandler, ColumnTypeInfo typeInfo, TdsVersion tdsVersion)
    {
        using var bytes = new MemoryStream();
        // A NULL value comes without any chunk.
        bool isNull = true;
        await foreach (var chunk in ReadPlpBuffersAsync(tokenStreamHandler, owner, executionOptions, pool).ConfigureAwait(false))
        {
            isNull = false;
            bytes.Write(chunk.Data, 0, chunk.Length);
            pool?.Return(owner, executionOptions, chunk);
        }

        if (isNull)
        {
            return null;
        }

        // The text may start with a byte order mark, which is not part of the value.
        byte[] data = bytes.ToArray();
        int start = data.Length >= 2 && data[0] == 0xFF && data[1] == 0xFE ? 2 : 0;

        return Encoding.Unicode.GetString(data, start, data.Length - start);
    }
}
