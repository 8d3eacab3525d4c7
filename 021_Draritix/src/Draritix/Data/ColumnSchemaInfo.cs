namespace Draritix.Data;

/// <summary>
/// The layout of one column of a result as the driver reports it: database data type, precision, scale, whether it
/// allows nulls and whether it is read only.
/// </summary>
public sealed record ColumnSchemaInfo(string DataTypeName, short Precision, short Scale, bool? AllowDbNull, bool? IsReadOnly);
