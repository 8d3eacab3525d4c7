/*
 * Names arithmetic, negation and concatenation operators; None is zero, the default.
 */
namespace Draritix.Sql.V1;

public enum SqlOperatorKind
{
    None = 0,
    Plus ,
    Minus ,
    Times ,
    Divide ,
    Negate ,
    Concat
}
