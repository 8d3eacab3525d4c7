using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Describes the apps dashboard item.
/// </summary>
public class AppsDashboardModel : DashboardCardContent
{
    /// <summary>
    /// Address of the data of the item.
    /// </summary>
    public string DataUrl { get; set; }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="dataUrl">Address of the data of the item.</param>
    public AppsDashboardModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string dataUrl) : base(owner, executionOptions)
    {
        // The address is stored as given; nothing here checks it.
        DataUrl = dataUrl;
    }
}
