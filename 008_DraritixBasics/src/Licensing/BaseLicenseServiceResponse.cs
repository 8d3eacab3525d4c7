using System;
using System.Net;
using System.Text.Json.Serialization;

using Newtonsoft.Json;


namespace Draritix.Basics.Licensing
{
    /// <summary>
    /// Reasoning:
    ///     This object holds all common members for response objects.
    /// </summary>
    [JsonDocumentation ("Base members every licence service response carries: which server node answered, the caller context, the server's own clock, and the event identifier assigned to the response.", Title = "Base License Service Response", AvailableSince = "26.0")]
    public class BaseLicenseServiceResponse
    {
        /// <summary>
        /// Name of the license service node that answered the request. This can be for example
        /// 'api01'.
        /// </summary>
        [JsonDocumentation ("Name of the licence service node that answered the request.", AvailableSince = "26.0")]
        [JsonProperty ("NodeName")]
        [JsonPropertyName ("NodeName")]
        public string NodeName { get; set; }

        /// <summary>
        /// Id of the HTTP request.
        /// </summary>
        [JsonDocumentation ("Identifier of the HTTP request.", AvailableSince = "26.0")]
        [JsonProperty ("RequestId")]
        [JsonPropertyName ("RequestId")]
        public string RequestId { get; set; }

        /// <summary>
        /// External IP address of the GUI.
        /// </summary>
        [JsonDocumentation ("External IP address of the GUI.", Format = "ipv6", AvailableSince = "26.0")]
        [JsonProperty ("GuiIpAddressExternal")]
        [JsonPropertyName ("GuiIpAddressExternal")]
        public IPAddress GuiIpV6AddressExternal { get; set; }

        /// <summary>
        /// External network port of the GUI.
        /// </summary>
        [JsonDocumentation ("External network port of the GUI.", AvailableSince = "26.0")]
        [JsonProperty ("GuiIpV6PortExternal")]
        [JsonPropertyName ("GuiIpV6PortExternal")]
        public ushort? GuiIpV6PortExternal { get; set; }

        /// <summary>
        /// HTTP user agent depending on clients.
        /// </summary>
        [JsonDocumentation ("HTTP user agent of the caller.", AvailableSince = "26.0")]
        [JsonProperty ("UserAgent")]
        [JsonPropertyName ("UserAgent")]
        public string UserAgent { get; set; }

        /// <summary>
        /// Current UTC time on the server.
        /// </summary>
        [JsonDocumentation ("Date and time (UTC) on the server at the moment of the response.", Example = "2026-01-01T00:00:00Z", AvailableSince = "26.0")]
        [JsonProperty ("UtcTime")]
        [JsonPropertyName ("UtcTime")]
        public DateTime UtcTime { get; set; }

        /// <summary>
        /// Unique identifier assigned to this response.
        /// </summary>
        [JsonDocumentation ("Unique identifier assigned by the licence service to this response.", AvailableSince = "26.0")]
        [JsonProperty ("EventUid")]
        [JsonPropertyName ("EventUid")]
        public Guid EventUid { get; set; }
    }
}
