/*
 * Registration message that a node sends to the monitoring side. It carries the node name, the
 * engine name and version, and the host name, all as settable strings serialized under the same
 * names by both JSON libraries, together with the read-only type name. ToString builds a short
 * label from the name and the engine version.
 */
using Draritix.Web.Core.CentralizedMonitoring.Shared;
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Register Node Request.
    /// </summary>
    [JsonDocumentation(
        "A node's request to register itself with the centralised monitoring: its name, host and engine version.",
        Title = "Register Node Request",
        AvailableSince = "26.0"
    )]
    public class RegisterNodeRequest
    {
        /// <summary>
        /// Read-only type name written into each serialized registration, taken from typeof at
        /// construction.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.RegisterNodeRequest, which tells a reader what shape the JSON has.",
            Example = "Draritix.Web.Core.CentralizedMonitoring.RegisterNodeRequest",
            AvailableSince = "26.0"
        )]
        public string MetadataType { get; } = typeof(RegisterNodeRequest).FullName;

        /// <summary>
        /// Node Name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("NodeName")]
        [JsonDocumentation(
            "Name of the node registering itself.",
            AvailableSince = "26.0"
        )]
        public string NodeName { get; set; }

        /// <summary>
        /// Node Engine Name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("NodeEngineName")]
        [JsonDocumentation("Name of the engine running on the node.", AvailableSince="26.0")]
        public string NodeEngineName { get; set; }

        /// <summary>
        /// Node Engine Version.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("NodeEngineVersion")]
        [JsonDocumentation("Version of the engine running on the node.", AvailableSince = "26.0")]
        public string NodeEngineVersion { get; set; }

        /// <summary>
        /// Node HostName.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("HostName")]
        [JsonDocumentation(
            "Host name of the node.",
            AvailableSince = "26.0"
        )]
        public string HostName { get; set; }

        public override string ToString()
        {
            // Both parts are needed for the long form: name N with version V gives "N (V)", a
            // missing version gives "N", and a missing name returns NodeName as it is, null or
            // empty, even when a version is set.
            return !string.IsNullOrEmpty(NodeName) && !string.IsNullOrEmpty(NodeEngineVersion) ? (NodeName + " (" + NodeEngineVersion + ")") : NodeName;
        }

    }
}
