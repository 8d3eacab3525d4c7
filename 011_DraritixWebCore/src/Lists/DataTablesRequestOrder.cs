/*
 * Sort entry; column is an index into the column list.
 */
namespace Draritix.Web.Core.Lists;

public class DataTablesRequestOrder
{
    public int column
    {
        get;
        set;
    }

    public string dir
    {
        get;
        set;
    }
}
