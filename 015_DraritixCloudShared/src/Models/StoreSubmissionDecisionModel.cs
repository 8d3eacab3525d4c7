using Draritix.Basics;

using Newtonsoft.Json;

using JsonDoc = Draritix.Basics.JsonDocumentationAttribute;
using JsonExample = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The decision of a reviewer of Draritix on a PUBLIC application of the app store (D-42).
/// </summary>
[JsonDoc(title: "Store submission decision", availableSince: "27.1")]
public class StoreSubmissionDecisionModel
{
    /// <summary>
    /// True approves the application for listing; false rejects it.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("Approved")]
    [JsonExample("Approved")]
    public bool Approved
    {
        // This defaults to false, so a body without Approved reads as a rejection.
        get;
        set;
    }

    /// <summary>
    /// Remarks of the reviewer to the publisher; expected with a rejection.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("Remarks")]
    [JsonExample("Remarks")]
    public string? Remarks
    {
        // Nothing in this class requires Remarks when Approved is false. The expectation is not
        // enforced here.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object, <see cref="StoreSubmissionDecisionModel"/>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDoc(availableSince: "27.1")]
    [JsonProperty("MetadataType")]
    [JsonExample("MetadataType")]
    public string MetadataType { get; } = typeof(StoreSubmissionDecisionModel).FullName!;
}
