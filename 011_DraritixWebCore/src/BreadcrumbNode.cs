namespace Draritix.Web.Core;

/// <summary>
/// A class that contains breadcrumb's data.
/// </summary>
public class BreadcrumbNode
{
    /// <summary>
    /// The title of the breadcrumb.
    /// </summary>
    private string _title;

    /// <summary>
    /// The action URL of the breadcrumb.
    /// </summary>
    private string _actionUrl;

    /// <summary>
    /// The parent breadcrumb.
    /// </summary>
    private BreadcrumbNode _parent;

    /// <summary>
    /// Creates an instance of BreadcrumbNode.
    /// </summary>
    /// <param name="title">The title of the breadcrumb</param>
    /// <param name="actionUrl">The action URL of the breadcrumb</param>
    public BreadcrumbNode(string title, string actionUrl)
    {
        // Assigns through the properties, so any logic later added to the setters also runs on
        // construction.
        Title = title;
        ActionUrl = actionUrl;
    }

    /// <summary>
    /// Title of the breadcrumb.
    /// </summary>
    public string Title
    {
        // Plain backing-field access with no null check; a null title or URL is stored as is.
        get => _title;
        set => _title = value;
    }

    /// <summary>
    /// Action URL of the breadcrumb.
    /// </summary>
    public string ActionUrl
    {
        get => _actionUrl;
        set => _actionUrl = value;
    }

    /// <summary>
    /// Gets or sets the parent breadcrumb.
    /// </summary>
    public BreadcrumbNode Parent
    {
        // Parent links form the trail upward; nothing here prevents a cycle, so walking parents
        // assumes the tree was built acyclic.
        get => _parent;
        set => _parent = value;
    }
}
