using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// An overview card holding an icon and a single description.
/// </summary>
public class IconAndDescriptionDashboardItem
  : DescriptionDashboardItem
{
  public IconAndDescriptionDashboardItem(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? name,
    string? cssClass,
    string? url,
    string? description
  )
    : base(owner, executionOptions, name, cssClass, url, description)
  {
    // This runs after the base constructor and replaces the "DashboardDescription" partial it set.
    PartialName = "DashboardIconAndDescription";
  }

  /// <summary>
  /// Overriding this again keeps the icon card distinct from a plain description card in CSS.
  /// </summary>
  public override string DashboardTypeCssClass => "icon-and-description";
}
