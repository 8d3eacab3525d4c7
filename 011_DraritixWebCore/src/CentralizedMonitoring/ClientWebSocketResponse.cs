using Draritix.Basics;
using Draritix.Web.Core.CentralizedMonitoring.Shared;
using Draritix.Web.Core.WebSockets;

using Microsoft.AspNetCore.Http;

using Newtonsoft.Json;

using System.Net.WebSockets;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// A response sent by the centralised monitoring client over its own websocket connection:
    /// its type and payload.
    /// </summary>
    [JsonDocumentation(
        "A response sent by the centralised monitoring client over its own websocket connection: its type and payload.",
        Title = "Client Web Socket Response",
        AvailableSince = "25.0"
        )]
    internal class ClientWebSocketResponse : IHasType
    {
        /// <summary>
        /// Both values are fixed at construction, because the properties are get-only and so are
        /// only written when serialized.
        /// </summary>
        public ClientWebSocketResponse(string type, string payload)
        {
            Type = type;
            Payload = payload;
        }
        
        /// <summary>
        /// Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketResponse,
        /// which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketResponse, which tells a reader what shape the JSON has.",
            Example = "Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketResponse",
            AvailableSince = "25.0"
            )]
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        public string MetadataType { get; } = typeof(ClientWebSocketResponse).FullName;

        /// <summary>
        /// Type of the response.
        /// </summary>
        [JsonDocumentation("Type of the response.", AvailableSince = "25.0")]
        [Newtonsoft.Json.JsonProperty("Type")]
        [System.Text.Json.Serialization.JsonPropertyName("Type")]
        public string Type { get; }
        
        /// <summary>
        /// Payload of the response.
        /// </summary>
        [JsonDocumentation("Payload of the response.", AvailableSince = "25.0")]
        [Newtonsoft.Json.JsonProperty("Payload")]
        [System.Text.Json.Serialization.JsonPropertyName("Payload")]
        public string Payload { get; }
    }
}
