/*
 * Global search text; value is split on spaces for in-memory filtering.
 */
namespace Draritix.Web.Core.Lists;

public class DataTablesRequestSearch
{
    public string value
    {
        get;
        set;
    }

    public bool regex
    {
        get;
        set;
    }
}
