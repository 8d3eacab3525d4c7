namespace ArgumentAccess;

/// <summary>
/// The values 0 to 2 are explicit. Value0 is the default when unset.
/// </summary>
internal enum EndpointKind2
{
    Value0 = 0,
    Value1 = 1,
    Value2 = 2,
}
