namespace ArgumentAccess;

/// <summary>
/// The values 0 to 4 are explicit. Value0 is the default of an unset field.
/// </summary>
internal enum SyncMode
{
    Value0 = 0,
    Value1 = 1,
    Value2 = 2,
    Value3 = 3,
    Value4 = 4,

    // The names that Waypoint's tables use for their paging (which value each had is in no file).
    Full = Value1,
    Lookup = Value2,
    Replication = Value3,
    Delta = Value4,
}
