using Draritix.Basics;
using Draritix.Web.Core.CentralizedMonitoring.Shared;

using Newtonsoft.Json;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// A request sent by the centralised monitoring client over its own websocket connection:
    /// its type and payload.
    /// </summary>
    [JsonDocumentation(
        "A request sent by the centralised monitoring client over its own websocket connection: its type and payload.",
        Title = "Client Web Socket Request",
        AvailableSince = "25.0"
        )]
    internal class ClientWebSocketRequest : IHasType
    {
        /// <summary>
        /// Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketRequest,
        /// which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketRequest, which tells a reader what shape the JSON has.",
            Example = "Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketRequest",
            AvailableSince = "25.0"
            )]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(ClientWebSocketRequest).FullName;

        /// <summary>
        /// Type of the request.
        /// </summary>
        [JsonDocumentation("Type of the request.", AvailableSince = "25.0")]
        [Newtonsoft.Json.JsonProperty("Type")]
        [System.Text.Json.Serialization.JsonPropertyName("Type")]
        public string Type { get; set; }
        
        /// <summary>
        /// Payload of the request.
        /// </summary>
        [JsonDocumentation("Payload of the request.", AvailableSince = "25.0")]
        [Newtonsoft.Json.JsonProperty("Payload")]
        [System.Text.Json.Serialization.JsonPropertyName("Payload")]
        public string Payload { get; set; }
    }
}
