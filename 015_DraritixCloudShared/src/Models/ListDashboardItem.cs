using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>   Structure describing a list entry on the dashboard. </summary>
/// <remarks>   Use via JSON API, not .NET binding.
///             Also used for the personal bookmarks, and its items may have complex types. </remarks>
public class ListDashboardItem
    : DashboardItem<ListDashboardModel>
{
    /// <summary>   Constructor. </summary>
    /// <param name="owner">            Owner of memory variables. </param>
    /// <param name="executionOptions"> The execution options to be taken into account for the 'GetData' method. </param>
    /// <param name="name">             Name of the resource or folder. </param>
    /// <param name="cssClass">         CSS-class of the list dashboard item in the web page. </param>
    /// <param name="url">              URL of the resource to display or the folder metadata. </param>
    /// <param name="items">            Items in the list below this completion path. </param>
    public ListDashboardItem(GlobalState owner, ExecutionOptions executionOptions, string name, string cssClass, string url, List<ListDashboardItemModel> items)
    {
        // Name, CssClass, Url, PartialName and PartialModel are set here directly rather than
        // passed to a base constructor, so each card type must assign all five itself.
        Name             = name;
        CssClass         = cssClass;
        Url              = url;
        // The partial name selects the view that renders this card; renaming it without renaming
        // the view leaves the card without a template.
        PartialName       = "DashboardList";
        // The items list is handed over as is, so later changes the caller makes to the same list
        // show up in the rendered card.
        PartialModel = new ListDashboardModel(owner, executionOptions, items);
    }
    
    /// <inheritdoc />
    public override string DashboardTypeCssClass => "list";
}
