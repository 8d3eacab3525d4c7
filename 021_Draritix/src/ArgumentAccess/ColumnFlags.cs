namespace ArgumentAccess;

/// <summary>
/// There is no [Flags] attribute. The members are plain consecutive values from 0 to 4.
/// </summary>
internal enum ColumnFlags
{
    Value0 = 0,
    Value1 = 1,
    Value2 = 2,
    Value3 = 3,
    Value4 = 4,

    // The names that Waypoint's columns use (which value each had is in no file; a plain column is the default).
    None2 = Value0,
    Json2 = Value1,
    List2 = Value2,
    Lookup = Value3,
    Computed = Value4,
}
