using System;
using System.Text.Json.Serialization;
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// The tokens of an external sign-in such as Exact Online, handed over once by Draritix Connect to
    /// Draritix Data Guard, with the registration they belong to.
    /// </summary>
    [JsonDocumentation("The tokens of an external sign-in such as Exact Online, handed over once by Draritix Connect to Draritix Data Guard, with the registration they belong to.", Title = "External Token Hand-over", AvailableSince = "27.1")]
    public class ExternalTokenHandoffModel
    {
        /// <summary>
        /// Returns the type of this object.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ExternalTokenHandoffModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.ExternalTokenHandoffModel", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("metadataType")]
        [JsonPropertyName("metadataType")]
        public string MetadataType { get; } = typeof(ExternalTokenHandoffModel).FullName;

        /// <summary>
        /// Subject of the account which signed in.
        /// </summary>
        [JsonDocumentation("Subject of the account which signed in.", Example = "0f8fad5b-d9cb-469f-a165-70867728950e", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("subject")]
        [JsonPropertyName("subject")]
        public string Subject { get; set; }

        /// <summary>
        /// Code of the external party.
        /// </summary>
        [JsonDocumentation("Code of the external party.", Example = "exactonline", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("provider")]
        [JsonPropertyName("provider")]
        public string Provider { get; set; }

        /// <summary>
        /// Country of the installation of the external party, in lower case.
        /// </summary>
        [JsonDocumentation("Country of the installation of the external party, in lower case.", Example = "nl", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("country")]
        [JsonPropertyName("country")]
        public string Country { get; set; }

        /// <summary>
        /// Client ID of the app registration of the external party the tokens belong to, which is needed to refresh
        /// them; one of the registrations Draritix Cloud uses for its data containers.
        /// </summary>
        [JsonDocumentation("Client ID of the app registration of the external party the tokens belong to, which is needed to refresh them; one of the registrations Draritix Cloud uses for its data containers.", Example = "a1b2c3d4-0000-0000-0000-000000000000", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("clientId")]
        [JsonPropertyName("clientId")]
        public string ClientId { get; set; }

        /// <summary>
        /// Access token of the external party.
        /// </summary>
        [JsonDocumentation("Access token of the external party.", Example = "gAAAAEx...", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("accessToken")]
        [JsonPropertyName("accessToken")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Refresh token of the external party; the receiver becomes its only holder.
        /// </summary>
        [JsonDocumentation("Refresh token of the external party; the receiver becomes its only holder.", Example = "Gcp7!IAAA...", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("refreshToken")]
        [JsonPropertyName("refreshToken")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// Moment the access token expires (UTC).
        /// </summary>
        [JsonDocumentation("Moment the access token expires (UTC).", Example = "2026-11-16T10:15:00Z", Format = "date-time", AvailableSince = "27.1")]
        [Newtonsoft.Json.JsonProperty("tokenExpirationUtc")]
        [JsonPropertyName("tokenExpirationUtc")]
        public DateTime? TokenExpirationUtc { get; set; }
    }
}
