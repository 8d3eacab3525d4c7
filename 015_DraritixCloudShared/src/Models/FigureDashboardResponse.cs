using Draritix.Basics;

using JsonDoc = Draritix.Basics.JsonDocumentationAttribute;
using JsonExample = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Dashboard card showing a single figure with its description.
/// </summary>
[JsonDoc(title: "Figure Dashboard Response", availableSince: "20.0")]
public class FigureDashboardResponse : DashboardResponseBase
{
	public FigureDashboardResponse()
	{
	}

	/// <summary>
	/// MessageCode stays null here, which marks a figure with no condition to report.
	/// </summary>
	public FigureDashboardResponse(string? figure, string? description) => (Figure, Description) = (figure, description);

  public FigureDashboardResponse(string? figure, string? description, string? messageCode) => (Figure, Description, MessageCode) = (figure, description, messageCode);

  /// <summary>
  /// Figure.
  /// </summary>
  [JsonDoc(availableSince: "20.0")]
  [JsonExample("Figure")]
	public string? Figure
	{
		get;

		set;
	}

  /// <summary>
  /// Description.
  /// </summary>
  [JsonDoc(availableSince: "20.0")]
  [JsonExample("Description")]
	public string? Description
	{
		get;

		set;
	}

  /// <summary>
  /// Message code of the condition the figure reports, shown on the card so the user can quote it; empty when the figure reports no condition.
  /// </summary>
  [JsonDoc(example: "itgenlcr825", availableSince: "27.0")]
  [JsonExample("MessageCode")]
  public new string? MessageCode
  {
    // The new modifier hides the inherited member. A value set through this type is not seen
    // through a DashboardResponseBase reference, and the reverse holds too.
    get;

    set;
  }
}
