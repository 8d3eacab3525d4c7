/*
 * Carries the result of a help-tips request: a success flag, a source code, a message code and the
 * list of selected tips, in a class derived from BaseCustomerServiceResponse. As in the request,
 * each property has matching Newtonsoft.Json and System.Text.Json names.
 */
using System.Collections.Generic;

namespace Draritix.Basics;

[JsonDocumentation(
    "Response to an online help tips request: whether it succeeded, and the tips selected for the caller's context.",
    Title = "Online Help Tips Response",
    AvailableSince = "22.0"
)]
public sealed class OnlineHelpTipsResponse : BaseCustomerServiceResponse
{

    /// <summary>
    /// Non-nullable, so an unset or absent value reads as false.
    /// </summary>
    [JsonDocumentation(
        "Whether the request succeeded.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("Valid")]
    [System.Text.Json.Serialization.JsonPropertyName("Valid")]
    public bool   Valid { get; set; }

    [JsonDocumentation(
        "Code identifying the source of the request.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("SourceCode")]
    [System.Text.Json.Serialization.JsonPropertyName("SourceCode")]
    public string SourceCode { get; set; }

    [JsonDocumentation(
        "Code of the message accompanying the response.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("MessageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Nothing initializes this list, so it is null rather than empty until set.
    /// </summary>
    [JsonDocumentation(
        "Online help tips selected for the caller's context.",
        AvailableSince = "22.0"
        )]
    [Newtonsoft.Json.JsonProperty("OnlineHelpTips")]
    [System.Text.Json.Serialization.JsonPropertyName("OnlineHelpTips")]
    public List<OnlineHelpTip>   OnlineHelpTips { get; set; }

    /// <summary>
    /// Fixed for each instance by typeof(OnlineHelpTipsResponse).FullName with no setter, following
    /// the same pattern as the request's MetadataType.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Basics.OnlineHelpTipsResponse, which tells a reader what shape the JSON has.",
        Example        = "Draritix.Basics.OnlineHelpTipsResponse",
        AvailableSince = "24.0"
        )]
    [Newtonsoft.Json.JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(OnlineHelpTipsResponse).FullName;
}
