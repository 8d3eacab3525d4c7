// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: Always Encrypted descriptions (MS-TDS 2.2.7.4 CekTable and CryptoMetaData, 2.2.6.6 ParamCipherInfo).
using System.Collections.Generic;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

/// <summary>The column encryption key table of a COLMETADATA token.</summary>
public class CekTableInfo
{
    public CekTableInfo(IList<byte[]> encryptionKeyValues)
    {
        EncryptionKeyValues = encryptionKeyValues ?? new List<byte[]>();
    }

    public IList<byte[]> EncryptionKeyValues { get; }
}

/// <summary>How one encrypted column or return value is encrypted.</summary>
public class CryptoMetadata
{
    public CryptoMetadata(ushort ordinal, uint userType, ColumnTypeInfo baseTypeInfo, byte encryptionAlgorithm, string algorithmName, byte encryptionAlgorithmType, byte normalizationVersion)
    {
        Ordinal = ordinal;
        UserType = userType;
        BaseTypeInfo = baseTypeInfo;
        EncryptionAlgorithm = encryptionAlgorithm;
        AlgorithmName = algorithmName;
        EncryptionAlgorithmType = encryptionAlgorithmType;
        NormalizationVersion = normalizationVersion;
    }

    public ushort Ordinal { get; }

    public uint UserType { get; }

    public ColumnTypeInfo BaseTypeInfo { get; }

    /// <summary>0 means a custom algorithm named by <see cref="AlgorithmName"/>.</summary>
    public byte EncryptionAlgorithm { get; }

    public string AlgorithmName { get; }

    public byte EncryptionAlgorithmType { get; }

    public byte NormalizationVersion { get; }
}

/// <summary>The cipher description that follows an encrypted RPC parameter.</summary>
public class ParamCipherInfo
{
    public ParamCipherInfo(ColumnTypeInfo typeInfo, byte encryptionAlgorithm, string algorithmName, byte encryptionType, uint databaseId, uint cekId, uint cekVersion, ulong cekMdVersion, byte normalizationVersion)
    {
        TypeInfo = typeInfo;
        EncryptionAlgorithm = encryptionAlgorithm;
        AlgorithmName = algorithmName;
        EncryptionType = encryptionType;
        DatabaseId = databaseId;
        CekId = cekId;
        CekVersion = cekVersion;
        CekMdVersion = cekMdVersion;
        NormalizationVersion = normalizationVersion;
    }

    public ColumnTypeInfo TypeInfo { get; }

    public byte EncryptionAlgorithm { get; }

    public string AlgorithmName { get; }

    public byte EncryptionType { get; }

    public uint DatabaseId { get; }

    public uint CekId { get; }

    public uint CekVersion { get; }

    public ulong CekMdVersion { get; }

    public byte NormalizationVersion { get; }
}
