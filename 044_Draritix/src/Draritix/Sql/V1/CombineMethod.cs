/*
 * Names the set operations that combine query results; None is zero, the default.
 */
namespace Draritix.Sql.V1;

public enum CombineMethod
{
    None = 0,
    UnionAll,
    UnionDistinctOn,
    Union,
    Intersect,
    Minus,
}
