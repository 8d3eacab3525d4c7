using Draritix.Basics;

using System;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// A request to switch the current user's active party to a different party they have a delegation into.
    /// </summary>
    [JsonDocumentation(Title = "Change Delegation", AvailableSince = "22.0")]
    public class ChangeDelegationModel
    {
        /// <summary>
        /// Unique identifier of the party to switch to.
        /// </summary>
        [JsonDocumentation(Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince = "22.0")]
        [JsonPropertyName("PartyUid")]
        [JsonProperty("PartyUid")]
        public Guid PartyUid { get; set; }

        /// <summary>
        /// This is fixed by the type and has no setter, so it is only written out and any value in
        /// the request is dropped on reading. It uses typeof, so a subclass would still report
        /// ChangeDelegationModel. Renaming or moving the class changes the value that clients see.
        /// </summary>
        [Draritix.Basics.JsonDocumentation(Example = "Draritix.Cloud.Shared.Models.ChangeDelegationModel", Description = "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ChangeDelegationModel, which tells a reader what shape the JSON has.", AvailableSince = "24.0")]
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(ChangeDelegationModel).FullName;

    }
}
