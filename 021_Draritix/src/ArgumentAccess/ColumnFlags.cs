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
}
