namespace Discretion;

/// <summary>
/// The values 0 to 2 are explicit. Default is the default when unset.
/// </summary>
internal enum ParameterLocation
{
    Default = 0,
    Enumerated = 1,
    JsonList = 2,
}
