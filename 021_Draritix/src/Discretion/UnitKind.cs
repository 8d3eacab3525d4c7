/*
 * Members Value0 to Value4 hold 0 to 4; Value0 is the default.
 */
namespace Discretion;

internal enum UnitKind
{
    Value0 = 0,
    Value1 = 1,
    Value2 = 2,
    Value3 = 3,
    Value4 = 4,
}
