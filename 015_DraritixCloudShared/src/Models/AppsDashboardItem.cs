using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Dashboard item which shows marketplace applications in the dashboard.
/// </summary>
public class AppsDashboardItem : DashboardItem<AppsDashboardModel>
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="name">Name of the item.</param>
    /// <param name="cssClass">CSS class of the item.</param>
    /// <param name="url">Address of the item.</param>
    /// <param name="dataUrl">Address of the data of the item.</param>
    public AppsDashboardItem(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        string cssClass,
        string url,
        string dataUrl)
    {
        Name = name;
        CssClass = cssClass;
        Url = url;
        // This names the partial view that renders the card; the card shows nothing unless a view
        // of this name exists.
        PartialName = "DashboardApps";
        // The data address goes to the partial model, not the item, so the view loads its data
        // from there.
        PartialModel = new AppsDashboardModel(owner, executionOptions, dataUrl);
    }

    /// <summary>
    /// This CSS class marks the card as the apps type.
    /// </summary>
    public override string DashboardTypeCssClass => "apps";
}
