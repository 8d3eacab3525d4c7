using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Monitoring statistics displayed on the dashboard.
/// </summary>
public class MonitoringStatisticsDashboardItem
    : DashboardItem<MonitoringStatisticsDashboardModel>
{
    /// <summary>   Constructor. </summary>
    /// <param name="owner">            Owner of memory variables. </param>
    /// <param name="executionOptions"> The execution options to be taken into account for the 'GetData' method. </param>
    /// <param name="name">             Name of the resource or folder. </param>
    /// <param name="cssClass">         CSS-class of the monitoring statistics dashboard item in the web page. </param>
    /// <param name="url">              URL of the resource to display. </param>
    /// <param name="dataUrl">          URL for retrieving the data. </param>
    public MonitoringStatisticsDashboardItem(GlobalState owner, ExecutionOptions executionOptions, string name, string cssClass, string url, string dataUrl)
    {
        // Unlike the list card, this card carries no data itself; the partial fetches it later
        // from the data URL.
        Name             = name;
        CssClass         = cssClass;
        Url              = url;
        PartialName       = "DashboardMonitoringStatistics";
        // The data URL goes to the partial model, while Url stays on the item as the link for the
        // card itself.
        PartialModel = new MonitoringStatisticsDashboardModel(owner, executionOptions, dataUrl);
    }

    /// <inheritdoc />
    public override string DashboardTypeCssClass => "usage-details";
}
