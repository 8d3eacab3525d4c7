/*
 * Sort-direction codes for a column's Sort property.
 */
namespace Draritix.Cloud.Shared.Models
{
    public static class DataTablesSort
    {
        public const string Ascending = "asc";
        public const string Descending = "desc";
    }
}
