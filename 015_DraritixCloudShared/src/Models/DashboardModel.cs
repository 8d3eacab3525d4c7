/*
 * Page model for a dashboard: a CSS class name and one list of cards of any type, which callers
 * fill in place.
 */
using System.Collections.Generic;

namespace Draritix.Cloud.Shared.Models;

public class DashboardModel
{
  private readonly List<DashboardItem> _dashboardItems =
    new();

  public string? CssClassName
  {
    get;
    set;
  }

  public List<DashboardItem> DashboardItems => _dashboardItems;
}
