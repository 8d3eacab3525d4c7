using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Usage details dashboard. </summary>
public class UsageStatisticsDashboardModel
    : DashboardCardContent
{
    /// <summary>   URL for retrieving the data. </summary>
    /// <value> The dataa URL. </value>
    public string? DataUrl { get; set; }

    /// <summary>   Constructor. </summary>
    /// <param name="owner">            Owner of memory variables. </param>
    /// <param name="dataUrl">          URL for retrieving the data. </param>
    /// <param name="executionOptions"> The execution options to be taken into account for the 'GetData' method. </param>
    public UsageStatisticsDashboardModel(GlobalState owner, ExecutionOptions executionOptions, string dataUrl)
        : base(owner, executionOptions)
    {
        // Stored without a check; the property is nullable and settable, so the URL may still be
        // replaced or cleared after construction.
        DataUrl = dataUrl;
    }
}
