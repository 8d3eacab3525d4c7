/*
 * Sort direction strings, the same values compared against an order's dir.
 */
namespace Draritix.Web.Core.Lists;

public static class DataTablesSort
{
    public const string Ascending = "asc";
    public const string Descending = "desc";
}
