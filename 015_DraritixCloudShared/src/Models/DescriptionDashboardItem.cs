/*
 * Builds a card that shows a text description, passing it to a DescriptionDashboardModel that the
 * DashboardDescription partial renders.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class DescriptionDashboardItem
  : DashboardItem<DescriptionDashboardModel>
{
  public DescriptionDashboardItem(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? name,
    string? cssClass,
    string? url,
    string? description
  )
  {
    Name        = name;
    CssClass    = cssClass;
    Url         = url;
    PartialName = "DashboardDescription";

    // Through the typed setter, so the model receives this card's Id.
    PartialModel = new DescriptionDashboardModel(owner, executionOptions, description);
  }

  public override string DashboardTypeCssClass => "description";
}
