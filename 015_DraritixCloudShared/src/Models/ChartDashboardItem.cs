/*
 * Builds a chart card, handing the data URL and chart config action to a ChartDashboardModel that
 * the DashboardChart partial renders.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class ChartDashboardItem
  : DashboardItem<ChartDashboardModel>
{
  public ChartDashboardItem(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? name,
    string? cssClass,
    string? url,
    string? dataUrl,
    string? chartConfigAction
  )
  {
    Name        = name;
    CssClass    = cssClass;
    Url         = url;
    PartialName = "DashboardChart";

    // Goes through the typed setter of DashboardItem<TModel>, which copies this card's Id, already
    // set by the base constructor, onto the model.
    PartialModel = new ChartDashboardModel(owner, executionOptions, dataUrl, chartConfigAction);
  }

  public override string DashboardTypeCssClass => "chart";
}
