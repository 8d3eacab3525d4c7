/*
 * Defines two-letter codes for kinds of monitoring update, and the update message that carries one
 * of those codes with the request, phase or session it concerns. GetTypeDescription turns a code
 * into readable text for display. The update's fields are all settable and serialized under the
 * same names by both JSON libraries, apart from WebSocketRequestUid and RequestPhase, which are
 * written as WebSocketRequestId and Phase. ToString builds a short label and chooses the session
 * first, then the phase, then the request.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.CentralizedMonitoring
{

    /// <summary>
    /// These constants are the values expected in MonitoredRequestUpdate.Type.
    /// </summary>
    public static class MonitoredRequestUpdateTypes
    {

        public const string RequestNew = "RN";
        public const string RequestUpdate = "RU";
        public const string SessionNew = "SN";
        public const string SessionUpdate = "SU";
        public const string Phase = "PH";

        /// <summary>
        /// Get a readable description of an update type.
        /// </summary>
        /// <param name="type">
        /// Type.
        /// </param>
        /// <returns>
        /// The description of the type.
        /// </returns>
        public static string GetTypeDescription(string type)
        {
            switch (type)
            {
                // Null and empty both read as "None", so an update whose Type was never set is not
                // reported as unknown.
                case null:
                case "":
                    return "None";
                case RequestNew:
                    return "Request New";
                case RequestUpdate:
                    return "Request Update";
                case SessionNew:
                    return "Session New";
                case SessionUpdate:
                    return "Session Update";
                case Phase:
                    return "Phase";
                default:
                    // String switch matching is ordinal and case-sensitive, so "rn" falls through
                    // here and gives "Unknown type 'rn'".
                    return $"Unknown type '{type}'";
            }
        }

    }

    /// <summary>
    /// Monitored request update.
    /// </summary>
    [JsonDocumentation(
        "A single update sent to the centralised monitoring over the websocket connection: a new or changed request, phase or session, tagged by its update type.",
        Title = "Monitored Request Update",
        AvailableSince = "25.0"
    )]
    public class MonitoredRequestUpdate
    {

        /// <summary>
        /// Same read-only type-name field as on the other monitoring messages, written on
        /// serialization and set from typeof.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        [JsonDocumentation(
            "Full name of the .NET type of this object, Draritix.Web.Core.CentralizedMonitoring.MonitoredRequestUpdate, which tells a reader what shape the JSON has.",
            Example = "Draritix.Web.Core.CentralizedMonitoring.MonitoredRequestUpdate",
            AvailableSince = "25.0"
        )]
        public string MetadataType { get; } = typeof(MonitoredRequestUpdate).FullName;


        /// <summary>
        /// Type.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Type")]
        [JsonDocumentation("Kind of update this is, such as a new request, a new phase or a new session.", AvailableSince="25.0")]
        public string Type { get; set; }

        /// <summary>
        /// Request.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Request")]
        [JsonDocumentation("The monitored request, present when this update concerns a request.", AvailableSince = "25.0")]
        public MonitoredRequest Request { get; set; }

        /// <summary>
        /// Request Id.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("RequestId")]
        [JsonDocumentation("Identifier of the request this update concerns.", AvailableSince = "25.0")]
        public string RequestId { get; set; }

        /// <summary>
        /// Web Socket Request ID.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("WebSocketRequestId")]
        [System.Text.Json.Serialization.JsonPropertyName("WebSocketRequestId")]
        [JsonDocumentation("Identifier of the websocket request that carried this update.", AvailableSince = "25.0")]
        public Guid? WebSocketRequestUid { get; set; }

        /// <summary>
        /// Phase.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Phase")]
        [System.Text.Json.Serialization.JsonPropertyName("Phase")]
        [JsonDocumentation("The phase of the request, present when this update concerns a phase.", AvailableSince = "25.0")]
        public MonitoredRequestPhase RequestPhase { get; set; }

        /// <summary>
        /// Session.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        [System.Text.Json.Serialization.JsonPropertyName("Session")]
        [JsonDocumentation("The session, present when this update concerns a session.", AvailableSince = "25.0")]
        public MonitoredSession Session { get; set; }

        /// <summary>
        /// Short textual representation of the update.
        /// </summary>
        /// <returns>
        /// The type followed by the session, request or request and phase sequence.
        /// </returns>
        public override string ToString()
        {
            // Session wins over phase and request, so an update carrying both a session and a
            // phase gives "SN: <session uid>"; a missing SessionUid gives "(unknown session)".
            if (Session != null)
            {
                return $"{Type}: {Session.SessionUid?.ToString() ?? "(unknown session)"}";
            }
            else
                if (RequestPhase != null)
            {
                // The update's own RequestId is preferred over Request.RequestId, and when both
                // are null a placeholder is used.
                string rid = RequestId ?? Request?.RequestId ?? "(unknown request)";

                // N0 inserts the current culture's group separator, so Type PH, RequestId r1 and
                // Seq 1234 under en-US give "PH: r1/1,234".
                string seq = RequestPhase?.Seq.ToString("N0") ?? "-";

                return $"{Type}: {rid}/{seq}";
            }
            else
            {
                // With neither a session nor a phase, the label is just the code and the request
                // id, for example "RN: r1".
                string rid = RequestId ?? Request?.RequestId ?? "(unknown request)";
                return $"{Type}: {rid}";
            }
        }

    }
}
