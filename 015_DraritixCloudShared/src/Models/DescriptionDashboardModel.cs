/*
 * Holds the description text that a description card's partial shows; it is fixed at construction
 * and read-only afterwards.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class DescriptionDashboardModel : DashboardCardContent
{
  private readonly string? _description;

  public DescriptionDashboardModel(GlobalState owner, ExecutionOptions executionOptions, string? description)
    : base(owner, executionOptions)
  {
    _description = description;
  }

  public string? Description => _description;
}
