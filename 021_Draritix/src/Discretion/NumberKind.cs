/*
 * Members Value0 to Value10 hold 0 to 10; Value0 is the default.
 */
namespace Discretion;

internal enum NumberKind
{
    Value0 = 0,
    Value1 = 1,
    Value2 = 2,
    Value3 = 3,
    Value4 = 4,
    Value5 = 5,
    Value6 = 6,
    Value7 = 7,
    Value8 = 8,
    Value9 = 9,
    Value10 = 10,
}
