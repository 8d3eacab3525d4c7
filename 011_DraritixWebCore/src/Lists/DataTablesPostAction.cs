/*
 * Plain settable holder for a URL, label, tooltip, CSS class and a field map; Fields starts as an
 * empty dictionary rather than null.
 */
namespace Draritix.Web.Core.Lists;

public class DataTablesPostAction
{
    public string Url
    {
        get;
        set;
    }

    public string Label
    {
        get;
        set;
    }

    public string ToolTip
    {
        get;
        set;
    }

    public string CssClass
    {
        get;
        set;
    }

    public Dictionary<string, string> Fields
    {
        get;
        set;
    } = new Dictionary<string, string>();
}
