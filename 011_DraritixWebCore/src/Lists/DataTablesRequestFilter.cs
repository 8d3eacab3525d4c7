namespace Draritix.Web.Core.Lists;

/// <summary>
/// Optional per-column filter a client can attach to a DataTables.js server-side request.
/// </summary>
public class DataTablesRequestFilter
{
    /// <summary>
    /// Column name, matched against the data of a column in the request.
    /// </summary>
    public string name
    {
        get;
        set;
    }

    /// <summary>
    /// Filter operator; only column filter operators are accepted.
    /// </summary>
    public string op
    {
        get;
        set;
    }

    /// <summary>
    /// Value to filter on.
    /// </summary>
    public string value
    {
        get;
        set;
    }
}
