/*
 * Holds a post action's URL, label, tooltip, CSS class and form fields, with Fields starting out
 * empty.
 */
namespace Draritix.Web.Core.Lists;

public class ListPostAction
{
    public string Url { get; set; }
    
    public string Label { get; set; }
    
    public string ToolTip { get; set; }
    
    public string CssClass { get; set; }
    
    public Dictionary<string, string> Fields { get; set; } = new Dictionary<string, string>();
}
