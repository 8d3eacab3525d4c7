/*
 * Codes for PagingFilter: LogicalOperator takes "and" or "or", and Operator takes "eq" or "neq".
 */
namespace Draritix.Cloud.Shared.Models
{
    public static class PagingLogicalOperators
    {
        public const string And = "and";
        public const string Or = "or";
    }

    public static class PagingFilterOperators
    {
        public const string EqualTo = "eq";
        public const string NotEqualTo = "neq";
    }
}
