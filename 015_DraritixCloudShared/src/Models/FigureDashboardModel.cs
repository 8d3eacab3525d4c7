/*
 * Holds the data URL that a figure card's partial reads; it is fixed at construction and read-only
 * afterwards.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class FigureDashboardModel : DashboardCardContent
{
  private readonly string? _dataUrl;

  public FigureDashboardModel(GlobalState owner, ExecutionOptions executionOptions, string? dataUrl)
    : base(owner, executionOptions)
  {
    _dataUrl = dataUrl;
  }

  public string? DataUrl => _dataUrl;
}
