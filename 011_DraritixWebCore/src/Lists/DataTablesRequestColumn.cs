/*
 * Per-column entry of a request; EnrichWithFilters matches filter names and ToPaging reads sort
 * keys from data.
 */
namespace Draritix.Web.Core.Lists;

public class DataTablesRequestColumn
{
    public string data
    {
        get;
        set;
    }

    public string name
    {
        get;
        set;
    }

    public bool searchable
    {
        get;
        set;
    }

    public bool orderable
    {
        get;
        set;
    }

    public DataTablesRequestSearch search
    {
        get;
        set;
    }
}
