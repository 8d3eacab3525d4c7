/*
 * Holds the two values a chart card's partial reads, its data URL and chart config action; both
 * are set once in the constructor and are read-only afterwards.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class ChartDashboardModel : DashboardCardContent
{
  private readonly string? _dataUrl;
  private readonly string? _chartConfigAction;

  public ChartDashboardModel(GlobalState owner, ExecutionOptions executionOptions, string? dataUrl, string? chartConfigAction)
    : base(owner, executionOptions)
  {
    _dataUrl           = dataUrl;
    _chartConfigAction = chartConfigAction;
  }

  public string? DataUrl => _dataUrl;

  public string? ChartConfigAction => _chartConfigAction;
}
