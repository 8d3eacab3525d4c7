// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: one column description of COLMETADATA (MS-TDS 2.2.7.4).
namespace Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

public class ColumnDataInfo
{
    public ColumnDataInfo(
        string columnName,
        uint userType,
        ColumnTypeInfo typeInfo,
        string[] tableName,
        CryptoMetadata cryptoMetadata,
        bool nullable,
        bool caseSensitive,
        ColumnUpdateable updateable,
        bool identity,
        bool computed,
        bool fixedLenCLRType,
        bool sparseColumnSet,
        bool encrypted,
        bool hidden,
        bool key,
        bool nullableUnknown)
    {
        ColumnName = columnName;
        UserType = userType;
        TypeInfo = typeInfo;
        TableName = tableName;
        CryptoMetadata = cryptoMetadata;
        Nullable = nullable;
        CaseSensitive = caseSensitive;
        Updateable = updateable;
        Identity = identity;
        Computed = computed;
        FixedLenCLRType = fixedLenCLRType;
        SparseColumnSet = sparseColumnSet;
        Encrypted = encrypted;
        Hidden = hidden;
        Key = key;
        NullableUnknown = nullableUnknown;
    }

    public string ColumnName { get; set; }

    public uint UserType { get; }

    public ColumnTypeInfo TypeInfo { get; }

    /// <summary>Parts of the table name, sent for text, ntext and image columns only.</summary>
    public string[] TableName { get; }

    public CryptoMetadata CryptoMetadata { get; }

    public bool Nullable { get; }

    public bool CaseSensitive { get; }

    public ColumnUpdateable Updateable { get; }

    public bool Identity { get; }

    public bool Computed { get; }

    public bool FixedLenCLRType { get; }

    public bool SparseColumnSet { get; }

    public bool Encrypted { get; }

    public bool Hidden { get; }

    public bool Key { get; }

    public bool NullableUnknown { get; }

    /// <summary>The Flags field of the column as sent in COLMETADATA.</summary>
    public ushort Flags
    {
        get
        {
            ushort flags = 0;
            if (Nullable) flags |= 0x0001;
            if (CaseSensitive) flags |= 0x0002;
            if (Updateable == ColumnUpdateable.ReadWrite || Updateable == ColumnUpdateable.ReadWriteUnknown) flags |= 0x0004;
            if (Updateable == ColumnUpdateable.Unknown) flags |= 0x0008;
            if (Identity) flags |= 0x0010;
            if (Computed) flags |= 0x0020;
            if (FixedLenCLRType) flags |= 0x0100;
            if (SparseColumnSet) flags |= 0x0400;
            if (Encrypted) flags |= 0x0800;
            if (Hidden) flags |= 0x2000;
            if (Key) flags |= 0x4000;
            if (NullableUnknown) flags |= 0x8000;
            return flags;
        }
    }

    public override string ToString()
    {
        return $"Column[{ColumnName}, {TypeInfo}, Nullable={Nullable}]";
    }
}
