using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Monitoring details dashboard. </summary>
public class MonitoringStatisticsDashboardModel
    : DashboardCardContent
{
    /// <summary>   URL for retrieving the data. </summary>
    /// <value> The dataa URL. </value>
    public string DataUrl { get; }

    /// <summary>   Constructor. </summary>
    /// <param name="owner">            Owner of memory variables. </param>
    /// <param name="dataUrl">          URL for retrieving the data. </param>
    /// <param name="executionOptions"> The execution options to be taken into account for the 'GetData' method. </param>
    public MonitoringStatisticsDashboardModel(GlobalState owner, ExecutionOptions executionOptions, string dataUrl)
        : base(owner, executionOptions)
    {
        // DataUrl is get-only and set only here, unlike the usage model, where it stays settable
        // after construction.
        DataUrl = dataUrl;
    }
}
