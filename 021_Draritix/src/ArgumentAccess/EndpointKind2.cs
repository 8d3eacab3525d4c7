namespace ArgumentAccess;

/// <summary>
/// The values 0 to 2 are explicit. Value0 is the default when unset.
/// </summary>
internal enum EndpointKind2
{
    Value0 = 0,
    Value1 = 1,
    Value2 = 2,

    // The names that Waypoint's tables use for their owner (which value each had is in no file; a standard table is the default).
    Standard = Value0,
    Keyed = Value1,
    Global = Value2,
}
