/*
 * Operator tokens for AutoTask filter expressions: And and Or join conditions, and the others
 * compare a field with a value.
 */
namespace Draritix.Data.Providers.AutoTask.Models.Filtering;

public static class AutoTaskOperators
{
    public const string And = "and";
    public const string Or = "or";
    public const string Equal = "eq";
    public const string NotEqual = "noteq";
    public const string LessThan = "lt";
    public const string LessThanOrEquals = "lte";
    public const string GreaterThan = "gt";
    public const string GreaterThanOrEquals = "gte";
    public const string In = "in";
    /// <summary>
    /// Values are sent exactly as written, and casing differs between "noteq" and "notIn".
    /// </summary>
    public const string NotIn = "notIn";
    public const string Contains = "contains";
}
