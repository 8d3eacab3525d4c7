/*
 * Describes one phase in a monitored request's history as a plain data class, bound to database
 * columns through ObtaRelbaseColumnName and to JSON through both Newtonsoft and System.Text.Json.
 * Each property carries the same name for both serializers, so the two libraries produce and read
 * matching JSON. MetadataType reports the class's full type name, fixed when the object is
 * created. Label and ToString both build the text key "RequestId|Seq" from the stored values, and
 * Label is left out of the JSON.
 */
using System;
using System.Collections.Immutable;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation(
        "A single named phase of a monitored request's lifecycle, with its start time and the identity and party that triggered it.",
        Title = "Monitoring History Phase",
        AvailableSince = "25.0"
    )]
    public class MonitoringHistoryPhaseModel
    {
        /// <summary>
        /// Set once per instance from typeof, so a subclass would still report this base type's
        /// name. The property over it has only a getter, so by default neither serializer writes an
        /// incoming MetadataType value back into the object.
        /// </summary>
        private readonly string _metadatatype = typeof(MonitoringHistoryPhaseModel).FullName;

        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.MonitoringHistoryPhaseModel, which tells a reader what "
            + "shape the JSON has.",
            Example = "Draritix.Cloud.Shared.Models.MonitoringHistoryPhaseModel",
            AvailableSince = "25.0"
        )]
        [JsonProperty("MetadataType")]
        [JsonPropertyName("MetadataType")]
        public string MetadataType
        {
            get
            {
                return _metadatatype;
            }
        }

        /// <summary>
        /// Each ObtaRelbaseColumnName ties the property to a database column. Renaming the
        /// column string affects the data mapping, while the JSON names stay the same.
        /// </summary>
        [ObtaRelbaseColumnName("id")]
        [JsonDocumentation(
            "Identifier of this phase.",
            Example = "12345",
            AvailableSince = "25.0"
        )]
        [JsonProperty("Id")]
        [JsonPropertyName("Id")]
        public long? Id
        {
            // Nullable, unlike Seq and StartUtc, so a missing value stays null instead of becoming
            // 0.
            get; set;
        }

        [ObtaRelbaseColumnName("uid")]
        [JsonDocumentation(
            "Unique identifier of this phase.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "25.0"
        )]
        [JsonProperty("Uid")]
        [JsonPropertyName("Uid")]
        public Guid? Uid { get; set; }

        /// <summary>
        /// RqtId is a numeric key, while RequestId below is a string. Label and ToString use only
        /// RequestId and ignore RqtId.
        /// </summary>
        [ObtaRelbaseColumnName("rqt_id")]
        [JsonDocumentation(
            "Identifier of the monitored request this phase belongs to.",
            Example = "98765",
            AvailableSince = "25.0"
        )]
        [JsonProperty("RqtId")]
        [JsonPropertyName("RqtId")]
        public long? RqtId
        {
            get; set;
        }

        [ObtaRelbaseColumnName("request_id")]
        [JsonDocumentation(
            "Identifier of the request this phase belongs to, as used in logging.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "25.0"
        )]
        [JsonProperty("RequestId")]
        [JsonPropertyName("RequestId")]
        public String RequestId
        {
            get; set;
        }

        /// <summary>
        /// Not nullable, so an object built without a sequence number reads 0, and its Label then
        /// ends in "|0".
        /// </summary>
        [ObtaRelbaseColumnName("seq")]
        [JsonDocumentation(
            "Sequence number of this phase within the request's lifecycle.",
            Example = "3",
            AvailableSince = "25.0"
        )]
        [JsonProperty("Seq")]
        [JsonPropertyName("Seq")]
        public int Seq
        {
            get; set;
        }

        [ObtaRelbaseColumnName("phase")]
        [JsonDocumentation(
            "Name of this phase of the request's lifecycle.",
            Example = "Authentication",
            AvailableSince = "25.0"
        )]
        [JsonProperty("Phase")]
        [JsonPropertyName("Phase")]
        public String Phase
        {
            get; set;
        }

        [ObtaRelbaseColumnName("message_code")]
        [JsonDocumentation(
            "Message code associated with this phase.",
            Example = "itgencld100",
            AvailableSince = "25.0"
        )]
        [JsonProperty("MessageCode")]
        [JsonPropertyName("MessageCode")]
        public String MessageCode
        {
            get; set;
        }

        [ObtaRelbaseColumnName("date_start")]
        [JsonDocumentation(
            "Date and time in UTC at which this phase started.",
            Example = "2026-09-26T10:00:00Z",
            AvailableSince = "25.0"
        )]
        [JsonProperty("StartUtc")]
        [JsonPropertyName("StartUtc")]
        public DateTime StartUtc
        {
            // The setter accepts a DateTime of any Kind and does no conversion. Callers must
            // supply UTC values to match the documented contract. An unset value is
            // DateTime.MinValue.
            get; set;
        }

        [ObtaRelbaseColumnName("description")]
        [JsonDocumentation(
            "Free-text description of this phase.",
            AvailableSince = "25.0"
        )]
        [JsonProperty("Description")]
        [JsonPropertyName("Description")]
        public String Description
        {
            get; set;
        }

        /// <summary>
        /// PoolIdentityId, PoolIdentityUid and PoolIdentityName are separate copies of the same
        /// identity's data. Nothing here keeps them consistent with one another, so whoever fills
        /// one should fill all three.
        /// </summary>
        [ObtaRelbaseColumnName("piy_id")]
        [JsonDocumentation(
            "Identifier of the pool identity that triggered this phase.",
            Example = "6789",
            AvailableSince = "25.0"
        )]
        [JsonProperty("PoolIdentityId")]
        [JsonPropertyName("PoolIdentityId")]
        public long? PoolIdentityId
        {
            get; set;
        }

        [ObtaRelbaseColumnName("piy_uid")]
        [JsonDocumentation(
            "Unique identifier of the pool identity that triggered this phase.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "25.0"
        )]
        [JsonProperty("PoolIdentityUid")]
        [JsonPropertyName("PoolIdentityUid")]
        public Guid? PoolIdentityUid
        {
            get; set;
        }

        [ObtaRelbaseColumnName("piy_name")]
        [JsonDocumentation(
            "Full name of the pool identity that triggered this phase.",
            Example = "Jane Doe",
            AvailableSince = "25.0"
        )]
        [JsonProperty("PoolIdentityName")]
        [JsonPropertyName("PoolIdentityName")]
        public String PoolIdentityName
        {
            get; set;
        }

        /// <summary>
        /// The three party fields follow the same pattern as the pool identity fields: each is set
        /// on its own, with no cross-check.
        /// </summary>
        [ObtaRelbaseColumnName("pty_id")]
        [JsonDocumentation(
            "Identifier of the party this phase was executed for.",
            Example = "12345",
            AvailableSince = "25.0"
        )]
        [JsonProperty("PartyId")]
        [JsonPropertyName("PartyId")]
        public long? PartyId
        {
            get; set;
        }

        [ObtaRelbaseColumnName("pty_uid")]
        [JsonDocumentation(
            "Unique identifier of the party this phase was executed for.",
            Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
            AvailableSince = "25.0"
        )]
        [JsonProperty("PartyUid")]
        [JsonPropertyName("PartyUid")]
        public Guid? PartyUid
        {
            get; set;
        }

        [ObtaRelbaseColumnName("pty_name")]
        [JsonDocumentation(
            "Name of the party this phase was executed for.",
            Example = "Draritix B.V.",
            AvailableSince = "25.0"
        )]
        [JsonProperty("PartyName")]
        [JsonPropertyName("PartyName")]
        public String PartyName
        {
            get; set;
        }

        /// <summary>
        /// Both ignore attributes are needed because each library honours only its own. The names
        /// are fully qualified because both namespaces are imported and each defines a JsonIgnore,
        /// so the short name would be ambiguous.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [JsonDocumentation(
            "Not part of the JSON contract; kept for the application's own use.",
            AvailableSince = "25.0"
        )]
        public String Label
        {
            get
            {
                // The key is rebuilt on every read. For example, RequestId "abc" and Seq 3 give
                // "abc|3". A null RequestId interpolates as empty, giving "|3".
                return $"{RequestId}|{Seq}";
            }
        }

        /// <summary>
        /// ToString repeats Label's format rather than calling it, so a change to one key format
        /// must be made in both places or they will disagree.
        /// </summary>
        public override string ToString()
        {
            return $"{RequestId}|{Seq}";
        }
    }
}
