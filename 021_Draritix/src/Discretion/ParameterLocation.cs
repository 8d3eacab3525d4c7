namespace Discretion;

/// <summary>
/// The values 0 to 2 are explicit. Value0 is the default when unset.
/// </summary>
internal enum ParameterLocation
{
    Value0 = 0,
    Value1 = 1,
    Value2 = 2,
}
