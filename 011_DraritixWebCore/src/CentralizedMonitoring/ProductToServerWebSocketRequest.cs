/*
 * Message that the product sends to the monitoring server over the websocket. It carries a
 * sequence number, a unique id, a type string and a string payload, serialized under the same
 * names by both JSON libraries. The parameterless constructor leaves every field at its default so
 * that a deserializer can fill it. The preset constructor numbers the request from a shared static
 * counter, gives it a new Uid, and stores the type and payload as given.
 */
using Draritix.Web.Core.CentralizedMonitoring.Shared;
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Threading;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Product To Server Web Socket Request.
    /// </summary>
    [JsonDocumentation(
        "A single request sent from the product to the centralised monitoring server over the websocket connection: its sequence, identity, type and payload.",
        Title = "Product To Server Web Socket Request",
        AvailableSince = "25.0"
    )]
    public class ProductToServerWebSocketRequest : IHasType
    {

        /// <summary>
        /// Counter shared by every instance in the process; only the preset constructor advances
        /// it, and it starts again from zero when the process restarts.
        /// </summary>
        private static long seqCounter = 0l;

        /// <summary>
        /// Read-only type name written into each serialized request, taken from typeof at
        /// construction.
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.ProductToServerWebSocketRequest, which tells a reader what shape the JSON has.",
            Example = "Draritix.Web.Core.CentralizedMonitoring.ProductToServerWebSocketRequest",
            AvailableSince = "25.0"
        )]
        public string MetadataType { get; } = typeof(ProductToServerWebSocketRequest).FullName;

        /// <summary>
        /// Constructor for an empty request.
        /// </summary>
        public ProductToServerWebSocketRequest()
        {
        }

        /// <summary>
        /// Constructor for a preset request.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="type">Type.</param>
        /// <param name="payload">Payload associated with the type.</param>
        public ProductToServerWebSocketRequest(GlobalState owner, ExecutionOptions executionOptions, string type, string payload)
        {
            // Interlocked.Increment gives threads that construct requests at the same time
            // distinct values: the first preset request gets 1, the next 2, and so on.
            Seq = Interlocked.Increment(ref seqCounter);
            // The Uid comes from Uuid7Utility; a request built with the parameterless constructor
            // keeps Guid.Empty until it is assigned.
            Uid = Uuid7Utility.CreateNew();

            // Type and payload are stored without checks, so null values pass through to the
            // serialized message.
            Type = type;
            Payload = payload;
        }
             
        /// <summary>
        /// Sequence.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Seq")]
        [JsonDocumentation("Sequence.", AvailableSince="25.0")]
        public long Seq { get; set; }

        /// <summary>
        /// Web Socket Request ID.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Uid")]
        [JsonDocumentation("Unique ID.", AvailableSince = "25.0")]
        public System.Guid Uid { get; set; }

        /// <summary>
        /// Type from ProductToServerRequestTypes.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Type")]
        [JsonDocumentation("Type from ProductToServerRequestTypes.", AvailableSince = "25.0")]
        public string Type { get; set; }

        /// <summary>
        /// Payload.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Payload")]
        [JsonDocumentation("Payload.", AvailableSince = "25.0")]
        public string Payload { get; set; }

    }
}
