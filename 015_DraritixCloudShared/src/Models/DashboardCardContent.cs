/*
 * Base for the model behind a card's partial view; DashboardItem<TModel> sets its Id to the owning
 * card's Id.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public abstract class DashboardCardContent
{
  private string? _id;

  public DashboardCardContent(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
  }

  public string? Id
  {
    get => _id;
    set => _id = value;
  }
}
