/*
 * Response message carrying a unique id, a type string and a string payload, serialized under the
 * same names by both JSON libraries. Type and Payload have no setters, so they are fixed by the
 * only constructor. A deserializer has to supply them through that constructor's type and payload
 * parameters. Uid is generated on construction but can be replaced through its setter.
 */
using Draritix.Web.Core.CentralizedMonitoring.Shared;
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Product To Server Web Socket Response.
    /// </summary>
    [JsonDocumentation(
        "A single response sent from the centralised monitoring server to the product over the websocket connection: its identity, type and payload.",
        Title = "Product To Server Web Socket Response",
        AvailableSince = "25.0"
    )]
    public class ProductToServerWebSocketResponse : IHasType
    {

        /// <summary>
        /// Read-only type name written into each serialized response, taken from typeof at
        /// construction.
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.ProductToServerWebSocketResponse, which tells a reader what shape the JSON has.",
            Example = "Draritix.Web.Core.CentralizedMonitoring.ProductToServerWebSocketResponse",
            AvailableSince = "25.0"
        )]
        public string MetadataType { get; } = typeof(ProductToServerWebSocketResponse).FullName;

        /// <summary>
        /// Constructor for a preset response.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="payload">Payload associated with the type.</param>
        public ProductToServerWebSocketResponse(string type, string payload)
        {
            // Every response gets a new Uid here, so two responses built with the same type and
            // payload are still distinguishable.
            Uid = Uuid7Utility.CreateNew();
            Type = type;
            Payload = payload;
        }

        /// <summary>
        /// Web Socket Request ID.
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        [System.Text.Json.Serialization.JsonPropertyName("Uid")]
        [JsonDocumentation(
            "Unique ID of the response.",
            AvailableSince = "25.0"
        )]
        public System.Guid Uid { get; set; }

        /// <summary>
        /// Get-only, so the type chosen at construction cannot change later.
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        [System.Text.Json.Serialization.JsonPropertyName("Type")]
        [JsonDocumentation(
            "Type of the response, one of the values in ProductToServerResponseTypes.",
            AvailableSince = "25.0"
        )]
        public string Type { get; }

        /// <summary>
        /// Payload.
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        [System.Text.Json.Serialization.JsonPropertyName("Payload")]
        [JsonDocumentation(
            "Payload of the response.",
            AvailableSince = "25.0"
        )]
        public string Payload { get; }

    }
}
