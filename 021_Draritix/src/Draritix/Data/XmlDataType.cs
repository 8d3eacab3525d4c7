/*
 * XML Schema built-in datatype names as string constants. Each value keeps the casing the schema
 * uses, so "anyURI", "QName" and "NCName" only match when compared exactly. One extra marker value
 * stands for complex types.
 */
namespace Draritix.Data;

public static class XmlDataType
{
    /// <summary>
    /// In XML Schema, "integer" has no bounds while "int" is limited to 32 bits.
    /// </summary>
    public const string Integer = "integer";
    public const string Int = "int";
    public const string Short = "short";
    public const string Decimal = "decimal";

    /// <see href="https://www.w3.org/TR/xmlschema-2/#duration"/>
    public const string Duration = "duration";

    public const string Boolean = "boolean";


    public const string Date = "date";

    /// <see href="https://www.w3.org/TR/xmlschema-2/#dateTime"/>
    public const string DateTime = "dateTime";

    /// <see href="https://www.w3.org/TR/xmlschema-2/#time"/>
    public const string Time = "time";

    public const string Float = "float";

    public const string Double = "double";

    public const string Byte = "byte";
    public const string UnsignedByte = "unsignedByte";
    public const string Long = "long";
    public const string UnsignedLong = "unsignedLong";
    public const string UnsignedShort = "unsignedShort";
    public const string UnsignedInt = "unsignedInt";

    /// <summary>
    /// A value of 0 is valid for nonPositiveInteger and nonNegativeInteger, but not for
    /// negativeInteger or positiveInteger.
    /// </summary>
    public const string NonPositiveInteger = "nonPositiveInteger";

    /// <see href="https://www.w3.org/TR/xmlschema-2/#positiveInteger"/>
    public const string PositiveInteger = "positiveInteger";
    public const string NonNegativeInteger = "nonNegativeInteger";
    public const string NegativeInteger = "negativeInteger";

    public const string String = "string";
    public const string Token = "token";

    /// <see href="https://www.w3.org/TR/xmlschema-2/#normalizedString"/>
    public const string NormalizedString = "normalizedString";
    public const string AnyUri = "anyURI";
    /// <summary>
    /// The value is "QName" with a capital N, although the member is named Qname.
    /// </summary>
    public const string Qname = "QName";
    public const string Name = "Name";
    public const string NcName = "NCName";
    public const string Id = "ID";
    public const string IdRef = "IDREF";
    public const string IdRefs = "IDREFS";
    public const string Entity = "ENTITY";
    public const string Entities = "ENTITIES";

    /// <see href="https://www.w3.org/TR/xmlschema-2/#language"/>
    public const string Language = "language";
    public const string Base64Binary = "base64Binary";
    public const string HexBinary = "hexBinary";

    /// <summary>
    /// This value starts with a hyphen, which no schema NCName may do, so it cannot clash with a
    /// real type name.
    /// </summary>
    public const string ComplexType = "--ComplexType--";
}
