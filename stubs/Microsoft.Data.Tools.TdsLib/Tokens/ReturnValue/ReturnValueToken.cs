// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: RETURNVALUE, an output parameter of a procedure (MS-TDS 2.2.7.20).
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ReturnValue;

public sealed class ReturnValueToken : Token
{
    public ReturnValueToken(
        ushort paramOrdinal,
        string paramName,
        byte status,
        uint userType,
        bool nullable,
        bool caseSensitive,
        ColumnUpdateable updateable,
        bool identity,
        bool computed,
        bool fixedLenCLRType,
        bool encrypted,
        ColumnTypeInfo typeInfo,
        CryptoMetadata cryptoMetadata,
        object value)
    {
        ParamOrdinal = paramOrdinal;
        ParamName = paramName ?? string.Empty;
        Status = status;
        UserType = userType;
        Nullable = nullable;
        CaseSensitive = caseSensitive;
        Updateable = updateable;
        Identity = identity;
        Computed = computed;
        FixedLenCLRType = fixedLenCLRType;
        Encrypted = encrypted;
        TypeInfo = typeInfo;
        CryptoMetadata = cryptoMetadata;
        Value = value;
    }

    public override TokenType Type => TokenType.ReturnValue;

    public ushort ParamOrdinal { get; }

    public string ParamName { get; }

    /// <summary>1 for an output parameter, 2 for the return value of a user-defined function.</summary>
    public byte Status { get; }

    public uint UserType { get; }

    public bool Nullable { get; }

    public bool CaseSensitive { get; }

    public ColumnUpdateable Updateable { get; }

    public bool Identity { get; }

    public bool Computed { get; }

    public bool FixedLenCLRType { get; }

    public bool Encrypted { get; }

    public ColumnTypeInfo TypeInfo { get; }

    public CryptoMetadata CryptoMetadata { get; }

    public object Value { get; }

    public override string ToString() => $"ReturnValue[Ordinal={ParamOrdinal}, Name={ParamName}, Status={Status}, Value={Value}]";
}
