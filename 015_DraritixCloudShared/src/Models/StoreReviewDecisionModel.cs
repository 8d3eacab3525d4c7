namespace Draritix.Cloud.Shared.Models;

#pragma warning disable IDE1006 // Properties with Pascal-casing.

using Draritix.Basics;


using JsonPropertyAttribute = Newtonsoft.Json.JsonPropertyAttribute;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

/// <summary>
/// The decision of a reviewer of Draritix on a <b>PUBLIC</b> application of the app store.
/// </summary>
[JsonDocumentation(
		"The decision of a reviewer of Draritix on a PUBLIC application of the app store (D-42).",
		Title = "Store review decision", AvailableSince = "27.1")]
public class StoreReviewDecisionModel
{
	/// <summary>
	/// The metadata type.
	/// </summary>
	[JsonDocumentation(
		"Full name of the .NET type of this object, " +
		"Draritix.Cloud.Shared.Models.StoreReviewDecisionModel, which tells a reader what shape the JSON has.",
		AvailableSince = "27.1")]
	[JsonProperty("MetadataType")]
	[JsonPropertyName("MetadataType")]
	public string MetadataType { get; } = typeof(StoreReviewDecisionModel).FullName;

	/// <summary>
	/// Whether the reviewer approves the application for listing (true) or rejects it (false).
	/// </summary>
	[JsonDocumentation(
		"True approves the application for listing; false rejects it.",
		AvailableSince = "27.1")]
	[JsonProperty("Approved")]
	[JsonPropertyName("Approved")]
	public bool Approved { get; set; }

	/// <summary>
	/// Remarks of the reviewer to the publisher; expected with a rejection.
	/// </summary>
	[JsonDocumentation(
		"Remarks of the reviewer to the publisher; expected with a rejection.",
		AvailableSince = "27.1")]
	[JsonProperty("Remarks")]
	[JsonPropertyName("Remarks")]
	public string? Remarks { get; set; }
}
