namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// The data type of an attribute of a data model, as ProcessModelColumnsAsync maps it to a SQL
/// Server type.
/// </summary>
public enum AttributeTypeEnum
{
    Boolean,
    String,
    Memo,
    MemoBinary,
    FixedMemo,
    XmlMemo,
    LongMemo,
    ReferenceHtmlMemo,
    Binary,
    FixedBinary,
    LongBinary,
    OleObject,
    OleObjectOnly,
    Byte,
    Integer,
    LongInteger,
    LargeInteger,
    Single,
    Double,
    Currency,
    Date,
    ReferenceDate,
}
