namespace Draritix.Cloud.Shared.Models;

/// <summary>   List dashboard item. </summary>
public class ListDashboardItemModel
{
    /// <summary>   The name to display for the bookmark. </summary>
    /// <value> The name. </value>
    public string? Name { get; set; } 
    
    /// <summary>   A CSS class to apply on the HTML. </summary>
    /// <value> The CSS class to apply. </value>
    public string? CssClass { get; set; }
    
    /// <summary>   The URL to use for rendering the details. </summary>
    /// <value> The URL. </value>
    public string? Url { get; set; }
    
    /// <summary>   The rel attribute to apply. </summary>
    /// <value> The rel attribute to apply. </value>
    public string? UrlRel { get; set; } = "follow";
}
