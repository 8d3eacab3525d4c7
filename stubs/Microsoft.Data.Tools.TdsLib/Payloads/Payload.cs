// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the payload of a message, as bytes and parsed.
using System.Collections.Generic;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Payloads;

public interface ITdsPayload
{
    /// <summary>The bytes of the payload.</summary>
    ByteBuffer Buffer { get; }
}

public abstract class Payload
{
    /// <summary>The parts of the payload in wire order.</summary>
    protected abstract IEnumerable<ByteBuffer> BuildBufferInternal(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion);

    public ByteBuffer BuildBuffer(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        return ByteBuffer.CreateWithPooling(owner, executionOptions, pool, BuildBufferInternal(owner, executionOptions, pool, tdsVersion));
    }
}

/// <summary>A payload kept as received, for a parser to read later.</summary>
public class RawPayload : Payload, ITdsPayload
{
    public RawPayload(ByteBuffer buffer)
    {
        Buffer = buffer;
    }

    public ByteBuffer Buffer { get; }

    public System.ReadOnlyMemory<byte>? Memory => Buffer?.AsMemory();

    protected override IEnumerable<ByteBuffer> BuildBufferInternal(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        yield return Buffer;
    }

    public override string ToString() => $"RawPayload[{Buffer?.Length ?? 0} byte(s)]";
}
