using System;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// What Draritix Data Guard sends to Draritix Connect to redeem, once, the tokens of an external sign-in
    /// such as Exact Online: the single-use code of the claim handoff_code and the subject of the account the
    /// code was issued for.
    /// </summary>
    [JsonDocumentation("What Draritix Data Guard sends to Draritix Connect to redeem, once, the tokens of an external sign-in such as Exact Online: the single-use code of the claim handoff_code and the subject of the account the code was issued for.", Title = "External Token Hand-over Request", AvailableSince = "27.1")]
    public class ExternalTokenHandoffRequest
    {
        /// <summary>
        /// Returns the type of this object.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ExternalTokenHandoffRequest, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ExternalTokenHandoffRequest", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("metadataType")]
        [JsonPropertyName("metadataType")]
        public string MetadataType { get; } = typeof(ExternalTokenHandoffRequest).FullName;

        /// <summary>
        /// Single-use code of the claim handoff_code of the identity token.
        /// </summary>
        [JsonDocumentation("Single-use code of the claim handoff_code of the identity token.", Example = "Qm9vbGVhbi1yYW5kb20tMjU2LWJpdHM", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("handoffCode")]
        [JsonPropertyName("handoffCode")]
        public string HandoffCode { get; set; }

        /// <summary>
        /// Subject of the account the hand-over was issued for; a hand-over is redeemed only for that account.
        /// </summary>
        [JsonDocumentation("Subject of the account the hand-over was issued for; a hand-over is redeemed only for that account.", Example = "0f8fad5b-d9cb-469f-a165-70867728950e", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("subject")]
        [JsonPropertyName("subject")]
        public string Subject { get; set; }
    }
}
