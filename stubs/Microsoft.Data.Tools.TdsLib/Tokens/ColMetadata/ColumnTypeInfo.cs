// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: the TYPE_INFO of a column or parameter (MS-TDS 2.2.5.6).
using System.Text;

namespace Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

public class ColumnTypeInfo
{
    public ColumnTypeInfo(
        ColumnDataType columnDataType,
        long? lengthBytes,
        Collation collation,
        byte? precision,
        byte? scale,
        ColumnTypeXmlInfo columnXmlInfo,
        ColumnTypeUdtInfo columnUdtInfo)
    {
        ColumnDataType = columnDataType;
        LengthBytes = lengthBytes;
        Collation = collation;
        Precision = precision;
        Scale = scale;
        ColumnXmlInfo = columnXmlInfo;
        ColumnUdtInfo = columnUdtInfo;
    }

    public ColumnDataType ColumnDataType { get; }

    /// <summary>Maximum length in bytes; 0xFFFF marks a MAX type.</summary>
    public long? LengthBytes { get; }

    /// <summary>
    /// Maximum length in characters of a character type: half the bytes for Unicode types,
    /// 65535 for a MAX type; null for other types.
    /// </summary>
    public long? LengthCharacters
    {
        get
        {
            switch (ColumnDataType)
            {
                case ColumnDataType.NVARCHAR:
                case ColumnDataType.NCHAR:
                case ColumnDataType.NTEXT:
                case ColumnDataType.SYS_NAME:
                    return LengthBytes == 0xFFFF ? 0xFFFF : LengthBytes / 2;
                case ColumnDataType.BIGVARCHAR:
                case ColumnDataType.BIGCHAR:
                case ColumnDataType.TEXT:
                case ColumnDataType.VARCHAR:
                case ColumnDataType.CHAR:
                    return LengthBytes;
                default:
                    return null;
            }
        }
    }

    public Collation Collation { get; }

    public byte? Precision { get; }

    public byte? Scale { get; }

    public ColumnTypeXmlInfo ColumnXmlInfo { get; }

    public ColumnTypeUdtInfo ColumnUdtInfo { get; }

    public override string ToString()
    {
        var sb = new StringBuilder("ColumnTypeInfo[");
        sb.Append(ColumnDataType);
        if (LengthBytes.HasValue) sb.Append(", Length=").Append(LengthBytes.Value);
        if (Precision.HasValue) sb.Append(", Precision=").Append(Precision.Value);
        if (Scale.HasValue) sb.Append(", Scale=").Append(Scale.Value);
        if (Collation != null) sb.Append(", ").Append(Collation);
        return sb.Append(']').ToString();
    }
}

/// <summary>XML_INFO: the schema collection of a typed xml column.</summary>
public class ColumnTypeXmlInfo
{
    public ColumnTypeXmlInfo(string databaseName, string owningSchema, string xmlSchemaCollection)
    {
        DatabaseName = databaseName;
        OwningSchema = owningSchema;
        XmlSchemaCollection = xmlSchemaCollection;
    }

    public string DatabaseName { get; }

    public string OwningSchema { get; }

    public string XmlSchemaCollection { get; }
}

/// <summary>UDT_INFO of a CLR user-defined type column.</summary>
public class ColumnTypeUdtInfo
{
    public ColumnTypeUdtInfo(ushort maxByteSize, string databaseName, string schemaName, string typeName, string assemblyQualifiedName)
    {
        MaxByteSize = maxByteSize;
        DatabaseName = databaseName;
        SchemaName = schemaName;
        TypeName = typeName;
        AssemblyQualifiedName = assemblyQualifiedName;
    }

    public ushort MaxByteSize { get; }

    public string DatabaseName { get; }

    public string SchemaName { get; }

    public string TypeName { get; }

    public string AssemblyQualifiedName { get; }
}

/// <summary>The two flag bits of a column that say whether it can be updated.</summary>
public enum ColumnUpdateable : byte
{
    ReadOnly = 0,
    ReadWrite = 1,
    Unknown = 2,
    ReadWriteUnknown = 3,
}
