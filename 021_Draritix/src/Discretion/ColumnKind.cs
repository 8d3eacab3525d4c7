namespace Discretion;

/// <summary>
/// The values 0 to 3 are explicit. Plain is the default when unset.
/// </summary>
internal enum ColumnKind
{
    Plain = 0,
    Json = 1,
    Timestamp = 2,
    WriteOnly = 3,
}
