/*
 * Builds a figure card that passes only its data URL to a FigureDashboardModel for the
 * DashboardFigure partial; the typed setter copies the card's Id onto that model.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class FigureDashboardItem
  : DashboardItem<FigureDashboardModel>
{
  public FigureDashboardItem(GlobalState owner, ExecutionOptions executionOptions, string? name, string? cssClass, string? url, string? dataUrl)
  {
    Name         = name;
    CssClass     = cssClass;
    Url          = url;
    PartialName  = "DashboardFigure";
    PartialModel = new FigureDashboardModel(owner, executionOptions, dataUrl);
  }

  public override string DashboardTypeCssClass => "figure";
}
