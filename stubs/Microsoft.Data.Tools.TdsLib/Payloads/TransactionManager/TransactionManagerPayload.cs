// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the transaction manager request (MS-TDS 2.2.6.9).
using System.Collections.Generic;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Payloads.MessageStreams;

namespace Microsoft.Data.Tools.TdsLib.Payloads.TransactionManager;

/// <summary>
/// Parses a received transaction manager request: ALL_HEADERS, then a little-endian request type,
/// then fields that depend on that type, all read in wire order through one shared offset. Begin
/// reads an isolation level byte and a B_VARCHAR name. Commit and rollback read a name and a flags
/// byte, and bit 0x01 of that byte adds a new isolation level and name. Save reads a name, and get
/// DTC address reads nothing more. Propagate, promote and any other type throw. Each subclass keeps
/// the whole received buffer, which building returns unchanged, and the returned task is already
/// complete.
/// </summary>
public enum TransactionManagerRequestType : ushort
{
    GetDtcAddress = 0,
    PropagateTransaction = 1,
    BeginTransaction = 5,
    PromoteTransaction = 6,
    CommitTransaction = 7,
    RollbackTransaction = 8,
    SaveTransaction = 9,
}

/// <summary>ALL_HEADERS, the request type and the data of the request.</summary>
public abstract class TransactionManagerPayload : Payload
{
    protected TransactionManagerPayload(AllHeaders headers, ByteBuffer buffer)
    {
        Headers = headers;
        Buffer = buffer;
    }

    public AllHeaders Headers { get; }

    public ByteBuffer Buffer { get; }

    public abstract TransactionManagerRequestType RequestType { get; }

    public static Task<TransactionManagerPayload> FromBufferData(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer, TdsVersion tdsVersion)
    {
        var offset = 0;
        var headers = AllHeaders.ReadAllHeaders(owner, executionOptions, pool, buffer, tdsVersion, ref offset);
        var requestType = (TransactionManagerRequestType)buffer.ReadUInt16LE(owner, executionOptions, "itgentds280", offset);
        offset += 2;

        TransactionManagerPayload result;
        switch (requestType)
        {
            case TransactionManagerRequestType.GetDtcAddress:
                result = new GetDtcAddressTransactionManagerPayload(headers, buffer);
                break;

            case TransactionManagerRequestType.BeginTransaction:
                {
                    var isolationLevel = buffer.ReadUInt8(owner, executionOptions, "itgentds281", offset);
                    offset++;
                    var name = buffer.ReadBVarChar(owner, executionOptions, pool, "itgentds282", ref offset);
                    result = new BeginTransactionManagerPayload(headers, buffer, isolationLevel, name);
                    break;
                }

            case TransactionManagerRequestType.CommitTransaction:
            case TransactionManagerRequestType.RollbackTransaction:
                {
                    var name = buffer.ReadBVarChar(owner, executionOptions, pool, "itgentds283", ref offset);
                    var flags = buffer.ReadUInt8(owner, executionOptions, "itgentds284", offset);
                    offset++;

                    // fBeginXact: a new transaction starts at once, with its isolation level and name.
                    var startNew = (flags & 0x01) != 0;
                    byte newIsolationLevel = 0;
                    string newName = null;
                    if (startNew)
                    {
                        newIsolationLevel = buffer.ReadUInt8(owner, executionOptions, "itgentds285", offset);
                        offset++;
                        newName = buffer.ReadBVarChar(owner, executionOptions, pool, "itgentds286", ref offset);
                    }

                    result = requestType == TransactionManagerRequestType.CommitTransaction
                        ? new CommitTransactionManagerPayload(headers, buffer, name, startNew, newIsolationLevel, newName)
                        : new RollbackTransactionManagerPayload(headers, buffer, name, startNew, newIsolationLevel, newName);
                    break;
                }

            case TransactionManagerRequestType.SaveTransaction:
                {
                    var name = buffer.ReadBVarChar(owner, executionOptions, pool, "itgentds287", ref offset);
                    result = new SaveTransactionManagerPayload(headers, buffer, name);
                    break;
                }

            default:
                throw new DraritixTdsException(owner, executionOptions, "itgentds288", $"Transaction manager request {requestType} is not supported.");
        }

        return Task.FromResult(result);
    }

    protected override IEnumerable<ByteBuffer> BuildBufferInternal(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TdsVersion tdsVersion)
    {
        yield return Buffer;
    }

    public override string ToString() => $"TransactionManager[{RequestType}]";
}

public sealed class GetDtcAddressTransactionManagerPayload : TransactionManagerPayload
{
    public GetDtcAddressTransactionManagerPayload(AllHeaders headers, ByteBuffer buffer) : base(headers, buffer) { }

    public override TransactionManagerRequestType RequestType => TransactionManagerRequestType.GetDtcAddress;
}

public sealed class BeginTransactionManagerPayload : TransactionManagerPayload
{
    public BeginTransactionManagerPayload(AllHeaders headers, ByteBuffer buffer, byte isolationLevel, string name)
        : base(headers, buffer)
    {
        IsolationLevel = isolationLevel;
        Name = name;
    }

    public override TransactionManagerRequestType RequestType => TransactionManagerRequestType.BeginTransaction;

    /// <summary>0 no change, 1 read uncommitted, 2 read committed, 3 repeatable read, 4 serializable, 5 snapshot.</summary>
    public byte IsolationLevel { get; }

    public string Name { get; }
}

/// <summary>Ends a transaction; with StartNewTransaction a new one begins at once.</summary>
public abstract class EndTransactionManagerPayload : TransactionManagerPayload
{
    protected EndTransactionManagerPayload(AllHeaders headers, ByteBuffer buffer, string name, bool startNewTransaction, byte newIsolationLevel, string newName)
        : base(headers, buffer)
    {
        Name = name;
        StartNewTransaction = startNewTransaction;
        NewIsolationLevel = newIsolationLevel;
        NewName = newName;
    }

    public string Name { get; }

    public bool StartNewTransaction { get; }

    public byte NewIsolationLevel { get; }

    public string NewName { get; }
}

public sealed class CommitTransactionManagerPayload : EndTransactionManagerPayload
{
    public CommitTransactionManagerPayload(AllHeaders headers, ByteBuffer buffer, string name, bool startNewTransaction, byte newIsolationLevel, string newName)
        : base(headers, buffer, name, startNewTransaction, newIsolationLevel, newName) { }

    public override TransactionManagerRequestType RequestType => TransactionManagerRequestType.CommitTransaction;
}

public sealed class RollbackTransactionManagerPayload : EndTransactionManagerPayload
{
    public RollbackTransactionManagerPayload(AllHeaders headers, ByteBuffer buffer, string name, bool startNewTransaction, byte newIsolationLevel, string newName)
        : base(headers, buffer, name, startNewTransaction, newIsolationLevel, newName) { }

    public override TransactionManagerRequestType RequestType => TransactionManagerRequestType.RollbackTransaction;
}

public sealed class SaveTransactionManagerPayload : TransactionManagerPayload
{
    public SaveTransactionManagerPayload(AllHeaders headers, ByteBuffer buffer, string name) : base(headers, buffer)
    {
        Name = name;
    }

    public override TransactionManagerRequestType RequestType => TransactionManagerRequestType.SaveTransaction;

    public string Name { get; }
}
