using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Usage statistics displayed on the dashboard.
/// </summary>
public class UsageStatisticsDashboardItem
    : DashboardItem<UsageStatisticsDashboardModel>
{
    /// <summary>   Constructor. </summary>
    /// <param name="owner">            Owner of memory variables. </param>
    /// <param name="executionOptions"> The execution options to be taken into account for the 'GetData' method. </param>
    /// <param name="name">             Name of the resource or folder. </param>
    /// <param name="cssClass">         CSS-class of the usage statistics dashboard item in the web page. </param>
    /// <param name="url">              URL of the resource to display. </param>
    /// <param name="dataUrl">          URL for retrieving the data. </param>
    public UsageStatisticsDashboardItem(GlobalState owner, ExecutionOptions executionOptions, string name, string cssClass, string url, string dataUrl)
    {
        // This card has the same shape as the monitoring card and also sets the "usage-details"
        // type class, so both share the same card styling.
        Name             = name;
        CssClass         = cssClass;
        Url              = url;
        // The partial name selects the view that renders this card; only the partial name and
        // model type tell it apart from the monitoring card.
        PartialName       = "DashboardUsageStatistics";
        PartialModel = new UsageStatisticsDashboardModel(owner, executionOptions, dataUrl);
    }

    /// <inheritdoc />
    public override string DashboardTypeCssClass => "usage-details";
}
