/*
 * Holds one phase of a monitored request as a serializable record. It stores the owning request
 * id, a sequence number, the phase name, a message code and a resource code, a description, a UTC
 * start time and an optional end time. It also carries eight feature values and ten resource
 * parameter values, all typed as object. Each property has attributes for both Newtonsoft.Json and
 * System.Text.Json with the same JSON name, so either serializer writes the same field names, plus
 * a JsonDocumentation entry. Most properties are init-only and fixed once the object is created.
 * Seq and EndUtc keep setters, so a phase can be renumbered, or its end filled in, after creation.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Monitored request phase.
    /// </summary>
    [JsonDocumentation(
        "A single named phase of a monitored request's lifecycle: its timing, message and up to ten free feature/resource parameter values.",
        Title = "Monitored Request Phase",
        AvailableSince = "22.0"
    )]
    public class MonitoredRequestPhase
    {
        /// <summary>
        /// Sequence.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Seq")]
        [JsonDocumentation("Sequence.", AvailableSince = "22.0")]
        public int Seq { get; set; }

        /// <summary>
        /// Request ID.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
        [JsonDocumentation("Request ID.", AvailableSince = "22.0")]
        public string RequestId { get; init; }

        /// <summary>
        /// Phase.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Phase")]
        [JsonDocumentation("Phase.", AvailableSince="22.0")]
        public string Phase { get; init; }

        /// <summary>
        /// Message code.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("MessageCode")]
        [JsonDocumentation("Message code.", AvailableSince = "22.0")]
        public string MessageCode { get; init; }

        /// <summary>
        /// Resource code of the message.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceCode")]
        [JsonDocumentation("Resource code of the message.", AvailableSince = "26.0")]
        public string ResourceCode { get; init; }

        /// <summary>
        /// Description.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Description")]
        [JsonDocumentation("Description.", AvailableSince = "22.0")]
        public string Description { get; init; }

        /// <summary>
        /// Start date of the request phase in UTC.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("StartUtc")]
        [JsonDocumentation("Start date of the request phase in UTC.", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
        public DateTime StartUtc { get; init; }

        /// <summary>
        /// End date of the request phase in UTC.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("EndUtc")]
        [JsonDocumentation("End date of the request phase in UTC.", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
        public DateTime? EndUtc { get; set; }

        /// <summary>
        /// Free parameter 1 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue1")]
        [JsonDocumentation("Free parameter 1 feature value.", AvailableSince = "26.0")]
        public object FeatureValue1 { get; init; }

        /// <summary>
        /// Free parameter 2 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue2")]
        [JsonDocumentation("Free parameter 2 feature value.", AvailableSince = "26.0")]
        public object FeatureValue2 { get; init; }

        /// <summary>
        /// Free parameter 3 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue3")]
        [JsonDocumentation("Free parameter 3 feature value.", AvailableSince = "26.0")]
        public object FeatureValue3 { get; init; }

        /// <summary>
        /// Free parameter 4 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue4")]
        [JsonDocumentation("Free parameter 4 feature value.", AvailableSince = "26.0")]
        public object FeatureValue4 { get; init; }

        /// <summary>
        /// Free parameter 5 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue5")]
        [JsonDocumentation("Free parameter 5 feature value.", AvailableSince = "26.0")]
        public object FeatureValue5 { get; init; }

        /// <summary>
        /// Free parameter 6 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue6")]
        [JsonDocumentation("Free parameter 6 feature value.", AvailableSince = "26.0")]
        public object FeatureValue6 { get; init; }

        /// <summary>
        /// Free parameter 7 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue7")]
        [JsonDocumentation("Free parameter 7 feature value.", AvailableSince = "26.0")]
        public object FeatureValue7 { get; init; }

        /// <summary>
        /// Free parameter 8 feature value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("FeatureValue8")]
        [JsonDocumentation("Free parameter 8 feature value.", AvailableSince = "26.0")]
        public object FeatureValue8 { get; init; }

        /// <summary>
        /// Free parameter 1 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter1")]
        [JsonDocumentation("Free parameter 1 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter1 { get; init; }

        /// <summary>
        /// Free parameter 2 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter2")]
        [JsonDocumentation("Free parameter 2 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter2 { get; init; }

        /// <summary>
        /// Free parameter 3 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter3")]
        [JsonDocumentation("Free parameter 3 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter3 { get; init; }

        /// <summary>
        /// Free parameter 4 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter4")]
        [JsonDocumentation("Free parameter 4 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter4 { get; init; }

        /// <summary>
        /// Free parameter 5 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter5")]
        [JsonDocumentation("Free parameter 5 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter5 { get; init; }

        /// <summary>
        /// Free parameter 6 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter6")]
        [JsonDocumentation("Free parameter 6 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter6 { get; init; }

        /// <summary>
        /// Free parameter 7 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter7")]
        [JsonDocumentation("Free parameter 7 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter7 { get; init; }

        /// <summary>
        /// Free parameter 8 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter8")]
        [JsonDocumentation("Free parameter 8 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter8 { get; init; }

        /// <summary>
        /// Free parameter 9 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter9")]
        [JsonDocumentation("Free parameter 9 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter9 { get; init; }

        /// <summary>
        /// Free parameter 10 for the resource.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("ResourceParameter10")]
        [JsonDocumentation("Free parameter 10 for the resource.", AvailableSince = "26.0")]
        public object ResourceParameter10 { get; init; }

        /// <summary>
        /// The property has a getter and no setter, so it is written on serialization, and its
        /// value comes from typeof at construction rather than from input. Because it uses typeof
        /// and not GetType, a derived class would still report the MonitoredRequestPhase name.
        /// </summary>
        [Newtonsoft.Json.JsonProperty()]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.MonitoredRequestPhase, which tells a reader what shape the JSON has.",
            Example ="Draritix.Web.Core.CentralizedMonitoring.MonitoredRequestPhase",
            AvailableSince = "24.0"
        )]
        public string MetadataType { get; } = typeof(MonitoredRequestPhase).FullName;

    }
}
