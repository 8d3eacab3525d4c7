using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Dashboard description model. </summary>
public class ListDashboardModel
    : DashboardCardContent
{
    /// <summary>   Constructor. </summary>
    /// <param name="owner">            Owner of memory variables. </param>
    /// <param name="executionOptions"> The execution options to be taken into account for the 'GetData' method. </param>
    /// <param name="items">            Items in the list. </param>
    public ListDashboardModel(GlobalState owner, ExecutionOptions executionOptions, List<ListDashboardItemModel> items)
        : base(owner, executionOptions)
    {
        // A null argument replaces the empty default list, so views reading Items must cope with
        // null when a caller passes none.
        Items = items;
    }

    /// <summary>   The items to display. </summary>
    /// <value> The items. </value>
    public List<ListDashboardItemModel> Items { get; set; } = [];
}
