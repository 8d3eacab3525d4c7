// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: one row of the data type catalogue (the columns of ODBC SQLGetTypeInfo).
namespace Microsoft.Data.Tools.TdsLib;

public sealed record SqlServerDataType(
    string TypeName,
    int DataType,
    int ColumnSize,
    string LiteralPrefix,
    string LiteralSuffix,
    string CreateParams,
    bool Nullable,
    bool CaseSensitive,
    int Searchable,
    bool? UnsignedAttribute,
    bool Money,
    bool? AutoIncrement,
    string LocalTypeName,
    int? MinimumScale,
    int? MaximumScale,
    int SqlDataType,
    int? SqlDatetimeSub,
    int? NumPrecRadix,
    int? IntervalPrecision,
    int UserType);
