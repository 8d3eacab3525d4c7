namespace Draritix.Data.Providers.Swagger.File;

/// <summary>
/// The kind of the values of an indexed column (FileIndexColumnStatistics.Kind), which decides how they are written and compared.
/// Unknown while no value was seen; Other once the values are of mixed or unsupported kinds.
/// </summary>
public enum FileIndexColumnKind : byte
{
    Unknown,
    Text,
    Integer,
    Decimal,
    DateTime,
    Boolean,
    Other
}
