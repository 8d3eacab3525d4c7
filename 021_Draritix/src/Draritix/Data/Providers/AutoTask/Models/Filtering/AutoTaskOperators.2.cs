/*
 * Collects the operator keywords used in AutoTask filter expressions: two logical joiners,
 * comparisons, set membership and a substring test.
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
    /// This is the only mixed-case value here, and ordinary string equality is case-sensitive.
    /// </summary>
    public const string NotIn = "notIn";

    public const string Contains = "contains";
}
