// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: ENVCHANGE, a change of the session environment (MS-TDS 2.2.7.9).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;

public enum EnvChangeTokenSubType : byte
{
    Database = 1,
    Language = 2,
    Charset = 3,
    PacketSize = 4,
    UnicodeSortingLocalId = 5,
    UnicodeComparisonFlags = 6,
    SqlCollation = 7,
    BeginTransaction = 8,
    CommitTransaction = 9,
    RollbackTransaction = 10,
    EnlistDtcTransaction = 11,
    DefectTransaction = 12,
    DatabaseMirroringPartner = 13,
    PromoteTransaction = 15,
    TransactionManagerAddress = 16,
    TransactionEnded = 17,
    ResetConnection = 18,
    UserInstanceName = 19,
    Routing = 20,
}

/// <summary>
/// An environment change: a sub type, then the new value and the old value in the encoding of
/// the sub type.
/// </summary>
public abstract class EnvChangeToken : Token
{
    public override TokenType Type => TokenType.EnvChange;

    public abstract EnvChangeTokenSubType SubType { get; }

    /// <summary>The encoded new value followed by the encoded old value.</summary>
    protected internal abstract IEnumerable<ByteBuffer> BuildValues(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool);

    internal static ByteBuffer VarChar(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, string value)
        => ByteBuffer.ForBVarChar(owner, executionOptions, pool, "itgentds050", value ?? string.Empty);

    internal static ByteBuffer VarByte(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer value)
        => ByteBuffer.ForBVarByte(owner, executionOptions, pool, "itgentds051", value?.ToArray() ?? Array.Empty<byte>());
}

/// <summary>An environment change whose values are B_VARCHAR texts.</summary>
public abstract class TextEnvChangeToken : EnvChangeToken
{
    protected TextEnvChangeToken(string oldValue, string newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public string OldValue { get; }

    public string NewValue { get; }

    protected internal override IEnumerable<ByteBuffer> BuildValues(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        yield return VarChar(owner, executionOptions, pool, NewValue);
        yield return VarChar(owner, executionOptions, pool, OldValue);
    }

    public override string ToString() => $"{GetType().Name}[Old={OldValue}, New={NewValue}]";
}

/// <summary>An environment change whose values are B_VARBYTE bytes.</summary>
public abstract class BinaryEnvChangeToken : EnvChangeToken
{
    protected BinaryEnvChangeToken(ByteBuffer oldValue, ByteBuffer newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public ByteBuffer OldValue { get; }

    public ByteBuffer NewValue { get; }

    protected internal override IEnumerable<ByteBuffer> BuildValues(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        yield return VarByte(owner, executionOptions, pool, NewValue);
        yield return VarByte(owner, executionOptions, pool, OldValue);
    }

    /// <summary>An eight-byte transaction descriptor, little-endian.</summary>
    protected static ByteBuffer Descriptor(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ulong transactionDescriptor)
    {
        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 8);
        result.WriteUInt64LE(owner, executionOptions, "itgentds052", transactionDescriptor, 0);
        return result;
    }

    protected static ByteBuffer Empty => new ByteBuffer(0, false);

    public override string ToString() => $"{GetType().Name}[Old={OldValue}, New={NewValue}]";
}

public sealed class DatabaseEnvChangeToken : TextEnvChangeToken
{
    public DatabaseEnvChangeToken(string oldValue, string newValue) : base(oldValue, newValue) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.Database;
}

public sealed class LanguageEnvChangeToken : TextEnvChangeToken
{
    public LanguageEnvChangeToken(string oldValue, string newValue) : base(oldValue, newValue) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.Language;
}

public sealed class CharsetEnvChangeToken : TextEnvChangeToken
{
    public CharsetEnvChangeToken(string oldValue, string newValue) : base(oldValue, newValue) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.Charset;
}

public sealed class DatabaseMirroringPartnerEnvChangeToken : TextEnvChangeToken
{
    public DatabaseMirroringPartnerEnvChangeToken(string oldValue, string newValue) : base(oldValue, newValue) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.DatabaseMirroringPartner;
}

/// <summary>The packet size, sent as decimal text.</summary>
public sealed class PacketSizeEnvChangeToken : TextEnvChangeToken
{
    public PacketSizeEnvChangeToken(int oldValue, int newValue)
        : base(oldValue.ToString(CultureInfo.InvariantCulture), newValue.ToString(CultureInfo.InvariantCulture))
    {
        OldPacketSize = oldValue;
        NewPacketSize = newValue;
    }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.PacketSize;

    public int OldPacketSize { get; }

    public int NewPacketSize { get; }
}

public sealed class SqlCollationEnvChangeToken : EnvChangeToken
{
    public SqlCollationEnvChangeToken(Collation oldValue, Collation newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.SqlCollation;

    public Collation OldValue { get; }

    public Collation NewValue { get; }

    protected internal override IEnumerable<ByteBuffer> BuildValues(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        yield return ByteBuffer.ForBVarByte(owner, executionOptions, pool, "itgentds053", NewValue?.Data ?? Array.Empty<byte>());
        yield return ByteBuffer.ForBVarByte(owner, executionOptions, pool, "itgentds054", OldValue?.Data ?? Array.Empty<byte>());
    }

    public override string ToString() => $"SqlCollationEnvChangeToken[Old={OldValue}, New={NewValue}]";
}

/// <summary>A transaction began; the new value is its descriptor.</summary>
public sealed class BeginTransactionEnvChangeToken : BinaryEnvChangeToken
{
    public BeginTransactionEnvChangeToken(ByteBuffer oldValue, ByteBuffer newValue) : base(oldValue, newValue) { }

    public BeginTransactionEnvChangeToken(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ulong transactionDescriptor)
        : base(Empty, Descriptor(owner, executionOptions, pool, transactionDescriptor)) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.BeginTransaction;
}

/// <summary>A transaction was committed; the old value is its descriptor.</summary>
public sealed class CommitTransactionEnvChangeToken : BinaryEnvChangeToken
{
    public CommitTransactionEnvChangeToken(ByteBuffer oldValue, ByteBuffer newValue) : base(oldValue, newValue) { }

    public CommitTransactionEnvChangeToken(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ulong transactionDescriptor)
        : base(Descriptor(owner, executionOptions, pool, transactionDescriptor), Empty) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.CommitTransaction;
}

/// <summary>A transaction was rolled back; the old value is its descriptor.</summary>
public sealed class RollbackTransactionEnvChangeToken : BinaryEnvChangeToken
{
    public RollbackTransactionEnvChangeToken(ByteBuffer oldValue, ByteBuffer newValue) : base(oldValue, newValue) { }

    public RollbackTransactionEnvChangeToken(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ulong transactionDescriptor)
        : base(Descriptor(owner, executionOptions, pool, transactionDescriptor), Empty) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.RollbackTransaction;
}

/// <summary>Acknowledges a reset of the connection; both values are empty.</summary>
public sealed class ResetConnectionEnvChangeToken : BinaryEnvChangeToken
{
    public ResetConnectionEnvChangeToken(ByteBuffer oldValue, ByteBuffer newValue) : base(oldValue, newValue) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.ResetConnection;
}

/// <summary>Address of the distributed transaction coordinator; the old value is empty.</summary>
public sealed class TransactionManagerAddressEnvChangeToken : BinaryEnvChangeToken
{
    public TransactionManagerAddressEnvChangeToken(ByteBuffer newValue) : base(Empty, newValue) { }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.TransactionManagerAddress;
}

/// <summary>Where the client is to connect to instead: protocol, port and server.</summary>
public sealed class RoutingInfo
{
    public RoutingInfo(byte protocol, ushort port, string server)
    {
        Protocol = protocol;
        Port = port;
        Server = server;
    }

    /// <summary>0 is TCP.</summary>
    public byte Protocol { get; }

    public ushort Port { get; }

    public string Server { get; }

    public override string ToString() => $"RoutingInfo[Protocol={Protocol}, Port={Port}, Server={Server}]";
}

/// <summary>Routing to another server; the values have a two-byte length.</summary>
public sealed class RoutingEnvChangeToken : EnvChangeToken
{
    public RoutingEnvChangeToken(RoutingInfo oldValue, RoutingInfo newValue)
    {
        OldValue = oldValue;
        NewValue = newValue;
    }

    public override EnvChangeTokenSubType SubType => EnvChangeTokenSubType.Routing;

    public RoutingInfo OldValue { get; }

    public RoutingInfo NewValue { get; }

    protected internal override IEnumerable<ByteBuffer> BuildValues(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool)
    {
        yield return Routing(owner, executionOptions, pool, NewValue);
        yield return Routing(owner, executionOptions, pool, OldValue);
    }

    private static ByteBuffer Routing(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, RoutingInfo info)
    {
        if (info == null)
        {
            var none = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2);
            none.WriteUInt16LE(owner, executionOptions, "itgentds055", 0, 0);
            return none;
        }

        var server = info.Server ?? string.Empty;
        var valueLength = 1 + 2 + 2 + server.Length * 2;
        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 2 + valueLength);
        var offset = result.WriteUInt16LE(owner, executionOptions, "itgentds056", (ushort)valueLength, 0);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds057", info.Protocol, offset);
        offset = result.WriteUInt16LE(owner, executionOptions, "itgentds058", info.Port, offset);
        offset = result.WriteUInt16LE(owner, executionOptions, "itgentds059", (ushort)server.Length, offset);
        result.WriteUnicode(owner, executionOptions, "itgentds060", server, offset);
        return result;
    }

    public override string ToString() => $"RoutingEnvChangeToken[Old={OldValue}, New={NewValue}]";
}

/// <summary>Writes the length, the sub type and the values of any environment change.</summary>
public class EnvChangeTokenBuilder : TokenBuilder
{
    public override Task<ByteBuffer> Build(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, Token token, TdsVersion tdsVersion)
    {
        if (token is not EnvChangeToken envChange)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds061", $"An ENVCHANGE token was expected, not {token?.GetType().FullName}.");
        }

        var values = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, envChange.BuildValues(owner, executionOptions, pool));
        var result = ByteBuffer.CreateWithPooling(owner, executionOptions, pool, 3 + values.Length);
        var offset = result.WriteUInt16LE(owner, executionOptions, "itgentds062", (ushort)(1 + values.Length), 0);
        offset = result.WriteUInt8(owner, executionOptions, "itgentds063", (byte)envChange.SubType, offset);
        result.Write(owner, executionOptions, "itgentds064", values, offset);
        return Task.FromResult(result);
    }
}
