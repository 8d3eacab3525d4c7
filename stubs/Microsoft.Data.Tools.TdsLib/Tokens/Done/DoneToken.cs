// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: DONE, the end of a SQL statement (MS-TDS 2.2.7.6).
using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Done;

[Flags]
public enum DoneStatus : ushort
{
    Final = 0x0000,
    DoneFinal = Final,
    More = 0x0001,
    DoneMore = More,
    Error = 0x0002,
    DoneError = Error,
    InXact = 0x0004,
    DoneInXact = InXact,
    Count = 0x0010,
    DoneCount = Count,
    AttentionACK = 0x0020,
    Attention = AttentionACK,
    DoneAttn = AttentionACK,
    RpcInBatch = 0x0080,
    DoneRpcInBatch = RpcInBatch,
    ServerError = 0x0100,
    DoneSrvError = ServerError,
}

/// <summary>The CurCmd value of a DONE token: the kind of statement that ended.</summary>
public enum StatementToken : ushort
{
    Select = 0xC1,
    StoredProcedure = 0xE0,
}

/// <summary>Common part of DONE, DONEPROC and DONEINPROC.</summary>
public abstract class DoneTokenBase : Token
{
    protected DoneTokenBase(DoneStatus status, ushort currentCommand, ulong rowCount)
    {
        Status = status;
        CurrentCommand = currentCommand;
        RowCount = rowCount;
    }

    public DoneStatus Status { get; }

    /// <summary>Token of the current SQL statement, e.g. 0xC1 for SELECT, 0xE0 for EXECUTE.</summary>
    public ushort CurrentCommand { get; }

    public ushort CurCmd => CurrentCommand;

    public ulong RowCount { get; }

    public override string ToString()
    {
        return $"{Type}[Status={Status}, CurCmd=0x{CurrentCommand:X2}, RowCount={RowCount}]";
    }
}

public sealed class DoneToken : DoneTokenBase
{
    public DoneToken(DoneStatus status, ushort currentCommand, ulong rowCount)
        : base(status, currentCommand, rowCount)
    {
    }

    public override TokenType Type => TokenType.Done;
}

/// <summary>Writes Status, CurCmd and the row count (eight bytes from TDS 7.2, four before).</summary>
public class DoneTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not DoneTokenBase done)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds010", $"A DONE token was expected, not {token?.GetType().FullName}.");
        }

        var wide = tdsVersion.AtLeast(TdsVersion.V7_2);
        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, wide ? 12 : 8);
        var offset = result.WriteUInt16LE(owner, executionOptions, "itgentds011", (ushort)done.Status, 0);
        offset = result.WriteUInt16LE(owner, executionOptions, "itgentds012", done.CurrentCommand, offset);
        if (wide)
        {
            result.WriteUInt64LE(owner, executionOptions, "itgentds013", done.RowCount, offset);
        }
        else
        {
            result.WriteUInt32LE(owner, executionOptions, "itgentds014", unchecked((uint)done.RowCount), offset);
        }

        return Task.FromResult(result);
    }
}
