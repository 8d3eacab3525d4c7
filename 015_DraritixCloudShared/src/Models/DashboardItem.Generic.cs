/*
 * Gives a dashboard card a typed partial model and copies the card's Id onto each model assigned
 * to it.
 */
namespace Draritix.Cloud.Shared.Models;

public abstract class DashboardItem<TModel> : DashboardItem where TModel : DashboardCardContent
{
  /// <summary>
  /// Hides rather than overrides the base property, so assigning through a DashboardItem reference
  /// skips the Id copy.
  /// </summary>
  public new TModel PartialModel
  {
    // The cast passes null through, but throws InvalidCastException if the stored object is not a
    // TModel.
    get => (TModel)base.PartialModel;
    set
    {
      if (value is not null)
      {
        value.Id = Id;
      }

      base.PartialModel = value;
    }
  }
}
