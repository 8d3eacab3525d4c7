// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the SQLBatch request, ALL_HEADERS and UTF-16 text (MS-TDS 2.2.6.7).
using System.Buffers;
using System.Collections.Generic;
using System.Text;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.MessageStreams;

namespace Microsoft.Data.Tools.TdsLib.Payloads.SqlBatch;

public class SqlBatchPayload : Payload, ITdsPayload
{
    public SqlBatchPayload(GlobalState owner, ExecutionOptions executionOptions, string sqlText, AllHeaders headers = null)
    {
        SqlText = sqlText ?? string.Empty;
        Headers = headers ?? new AllHeaders(null);
    }

    /// <summary>Parses a received SQLBatch payload.</summary>
    public SqlBatchPayload(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer, TdsVersion tdsVersion)
    {
        var offset = 0;
        Headers = AllHeaders.ReadAllHeaders(owner, executionOptions, pool, buffer, tdsVersion, ref offset);
        SqlText = Encoding.Unicode.GetString(buffer.Data, offset, (buffer.Length - offset) & ~1);
        Buffer = buffer;
    }

    /// <summary>Parses a received SQLBatch payload; the array pool is not needed.</summary>
    public SqlBatchPayload(GlobalState owner, ExecutionOptions executionOptions, ArrayPool<byte> pool, ByteBuffer buffer, TdsVersion tdsVersion)
        : this(owner, executionOptions, (ByteBufferPools)null, buffer, tdsVersion)
    {
    }

    public AllHeaders Headers { get; }

    public string SqlText { get; }

    /// <summary>The bytes the payload was parsed from, if it was received.</summary>
    public ByteBuffer Buffer { get; }

    protected override IEnumerable<ByteBuffer> BuildBufferInternal(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        yield return Headers.BuildBuffer(owner, executionOptions, pool, tdsVersion);
        yield return ByteBuffer.CreateWithPooling(owner, executionOptions, pool, Encoding.Unicode.GetBytes(SqlText));
    }

    public override string ToString() => $"SqlBatch[{Headers}, {SqlText}]";
}
