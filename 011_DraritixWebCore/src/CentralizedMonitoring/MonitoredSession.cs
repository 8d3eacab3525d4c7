using System;
using System.Net;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// A session.
    /// </summary>
    [JsonDocumentation($"A monitored web session: its identity and lifetime, the signed-on user, "
                  + "and the request that originated it.", Title = "Monitored Session", AvailableSince = "22.0")]
    public class MonitoredSession
    {
		/// <summary>
		/// Session ID.
		/// </summary>
		[JsonDocumentation($"Session ID.", AvailableSince = "22.0")]
		[JsonProperty("SessionId")]
		[JsonPropertyName("SessionId")]
		public string SessionId { get; init; }

		/// <summary>
		/// Session unique ID.
		/// </summary>
		[JsonDocumentation($"Session unique ID.", AvailableSince = "25.0")]
		[JsonProperty("SessionUid")]
		[JsonPropertyName("SessionUid")]
		public Guid? SessionUid { get; init; }

		/// <summary>
		/// Number of elements in the session variables.
		/// </summary>
		[JsonDocumentation($"Number of elements in the session variables.", AvailableSince = "22.0")]
		[JsonProperty("KeyCount")]
		[JsonPropertyName("KeyCount")]
		public int KeyCount { get; init; }

		/// <summary>
		/// Node ID.
		/// </summary>
		[JsonDocumentation($"Node.", AvailableSince = "25.0")]
		[JsonProperty("Node")]
		[JsonPropertyName("Node")]
		public string Node { get; init; }

		/// <summary>
		/// Node engine version.
		/// </summary>
		[JsonDocumentation($"Node engine version.", AvailableSince = "25.0")]
		[JsonProperty("NodeEngineVersion")]
		[JsonPropertyName("NodeEngineVersion")]
		public string NodeEngineVersion { get; init; }

		/// <summary>
		/// Origin request ID.
		/// </summary>
		[JsonDocumentation($"Request ID.", AvailableSince = "25.0")]
		[JsonProperty("OriginRequestId")]
		[JsonPropertyName("OriginRequestId")]
		public string OriginRequestId { get; init; }

		/// <summary>
		/// W3C trace id of the request which started the session.
		/// </summary>
		[JsonDocumentation("W3C trace id of the request which started the session.", Example = "0af7651916cd43dd8448eb211c80319c", AvailableSince = "28.0")]
		[JsonProperty("OriginTraceId")]
		[JsonPropertyName("OriginTraceId")]
		public string OriginTraceId { get; init; }

		/// <summary>
		/// Origin host name.
		/// </summary>
		[JsonDocumentation($"Host name.", AvailableSince = "25.0")]
		[JsonProperty("OriginHostName")]
		[JsonPropertyName("OriginHostName")]
		public string OriginHostName { get; init; }

		/// <summary>
		/// Origin HTTP method.
		/// </summary>
		[JsonDocumentation($"Method.", AvailableSince = "25.0")]
		[JsonProperty("OriginMethod")]
		[JsonPropertyName("OriginMethod")]
		public string OriginMethod { get; init; }

        /// <summary>
        /// Origin remote IPv6 port.
        /// </summary>
        [JsonDocumentation($"Remote IPv6 port.", AvailableSince = "25.0")]
        [JsonProperty("OriginRemoteIpV6Port")]
        [JsonPropertyName("OriginRemoteIpV6Port")]
        public ushort? OriginRemoteIpV6Port { get; init; }

		/// <summary>
		/// Origin remote IPv6 address.
		/// </summary>
		[JsonDocumentation($"Remote IP address in IPv6-format.", Format = "ipv6", AvailableSince = "25.0")]
		[JsonProperty("OriginRemoteIpV6Address")]
		[JsonPropertyName("OriginRemoteIpV6Address")]
		public IPAddress OriginRemoteIpV6Address { get; init; }

		/// <summary>
		/// Origin protocol version.
		/// </summary>
		[JsonDocumentation($"Protocol.", AvailableSince = "25.0")]
		[JsonProperty("OriginProtocol")]
		[JsonPropertyName("OriginProtocol")]
		public string OriginProtocolVersion { get; init; }

		/// <summary>
		/// Origin user agent.
		/// </summary>
		[JsonDocumentation($"User agent.", AvailableSince = "25.0")]
		[JsonProperty("OriginUserAgent")]
		[JsonPropertyName("OriginUserAgent")]
		public string OriginUserAgent { get; init; }

		/// <summary>
		/// Origin referer.
		/// </summary>
		[JsonDocumentation($"Referer.", AvailableSince = "25.0")]
		[JsonProperty("OriginReferer")]
		[JsonPropertyName("OriginReferer")]
		public string OriginReferer { get; init; }

		/// <summary>
		/// Origin relative path.
		/// </summary>
		[JsonDocumentation($"Request path relative to root.", AvailableSince = "25.0")]
		[JsonProperty("OriginRelativePath")]
		[JsonPropertyName("OriginRelativePath")]
		public string OriginRelativePath { get; init; }

		/// <summary>
		/// User.
		/// </summary>
		[JsonDocumentation($"Pool identity.", AvailableSince = "25.0")]
		[JsonProperty("User")]
		[JsonPropertyName("User")]
		public string User { get; set; }
		
		/// <summary>
		/// User email address.
		/// </summary>
		[JsonDocumentation($"User email address.", AvailableSince = "25.0")]
		[JsonProperty("UserEmailAddress")]
		[JsonPropertyName("UserEmailAddress")]
		public string UserEmailAddress { get; set; }
		
		/// <summary>
		/// Start date.
		/// </summary>
		[JsonDocumentation($"Start date in UTC.", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
		[JsonProperty("StartDateUtc")]
		[JsonPropertyName("StartDateUtc")]
		public DateTime StartDateUtc { get; init; }

        /// <summary>
        /// Expiration date.
        /// </summary>
        [JsonDocumentation($"Time the session expires (UTC).", Example = "2022-11-21T15:32:47Z", AvailableSince = "22.0")]
        [JsonProperty("ExpirationDateUtc")]
        [JsonPropertyName("ExpirationDateUtc")]
        public DateTime? ExpirationDateUtc { get; set; }
        
		/// <summary>
		/// End date.
		/// </summary>
		[JsonDocumentation($"End date in UTC, or null if not completed yet.", Example = "2022-11-21T15:32:47Z", AvailableSince = "25.0")]
		[JsonProperty("EndDateUtc")]
		[JsonPropertyName("EndDateUtc")]
		public DateTime? EndDateUtc { get; set; }

		/// <summary>
		/// Full name of the .NET type of this object, which tells a reader what shape the JSON has.
		/// </summary>
		[JsonDocumentation($"Full name of the .NET type of this object, "
			+ $"Draritix.Web.Core.CentralizedMonitoring.MonitoredSession, which tells a reader what shape the JSON has.", Example = "Draritix.Web.Core.CentralizedMonitoring.MonitoredSession", AvailableSince = "24.0")]
		[JsonProperty("MetadataType")]
		[JsonPropertyName("MetadataType")]
		public string MetadataType { get; } = typeof(MonitoredSession).FullName;
    }
}
