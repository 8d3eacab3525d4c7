using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Log-on history for one IP address, its last successful and failed attempt at the user, organisation and trusted-IP level.
    /// </summary>
    [JsonDocumentation("Log-on history for one IP address, its last successful and failed attempt at the user, organisation and trusted-IP level.", Title = "IP Address Usage", AvailableSince = "22.0")]
    public class IpAddressUsageModel
    {
        /// <summary>
        /// Identifier of the pool identity this usage was recorded for.
        /// </summary>
        [JsonDocumentation("Identifier of the pool identity this usage was recorded for.", Example = "6789", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "piy_id" })]
        [JsonProperty("Id")]
        [JsonPropertyName("Id")]
        public long? Id { get; set; }

        /// <summary>
        /// E-mail address of the pool identity this usage was recorded for.
        /// </summary>
        [JsonDocumentation("E-mail address of the pool identity this usage was recorded for.", Example = "user@example.com", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "piy_email_address" })]
        [JsonProperty("EmailAddress")]
        [JsonPropertyName("EmailAddress")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// IP address this usage was recorded for.
        /// </summary>
        [JsonDocumentation("IP address this usage was recorded for.", Format = "ipv6", Example = "2001:db8::1", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "ias_ip_address" })]
        [JsonProperty("IpAddress")]
        [JsonPropertyName("IpAddress")]
        public string IpAddress { get; set; }

        /// <summary>
        /// Date and time in UTC of the current user's last successful log-on attempt from this IP address.
        /// </summary>
        [JsonDocumentation("Date and time in UTC of the current user's last successful log-on attempt from this IP address.", Example = "2026-09-26T10:00:00Z", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "pat_piy_suc_date_occurred" })]
        [JsonProperty("DateUserLastSuccessfulAttempt")]
        [JsonPropertyName("DateUserLastSuccessfulAttempt")]
        public DateTime? DateUserLastSuccessfulAttempt { get; set; }

        /// <summary>
        /// Date and time in UTC of the current user's last failed log-on attempt from this IP address.
        /// </summary>
        [JsonDocumentation("Date and time in UTC of the current user's last failed log-on attempt from this IP address.", Example = "2026-09-25T09:00:00Z", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "pat_piy_fld_date_occurred" })]
        [JsonProperty("DateUserLastFailedAttempt")]
        [JsonPropertyName("DateUserLastFailedAttempt")]
        public DateTime? DateUserLastFailedAttempt { get; set; }

        /// <summary>
        /// Date and time in UTC of the last successful log-on attempt from this IP address by anyone in the current user's organisation.
        /// </summary>
        [JsonDocumentation("Date and time in UTC of the last successful log-on attempt from this IP address by anyone in the current user's organisation.", Example = "2026-09-26T08:00:00Z", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "pat_pty_suc_date_occurred" })]
        [JsonProperty("DateOrganisationLastSuccessfulAttempt")]
        [JsonPropertyName("DateOrganisationLastSuccessfulAttempt")]
        public DateTime? DateOrganisationLastSuccessfulAttempt { get; set; }

        /// <summary>
        /// Date and time in UTC of the last failed log-on attempt from this IP address by anyone in the current user's organisation.
        /// </summary>
        [JsonDocumentation("Date and time in UTC of the last failed log-on attempt from this IP address by anyone in the current user's organisation.", Example = "2026-09-25T07:00:00Z", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "pat_pty_fld_date_occurred" })]
        [JsonProperty("DateOrganisationLastFailedAttempt")]
        [JsonPropertyName("DateOrganisationLastFailedAttempt")]
        public DateTime? DateOrganisationLastFailedAttempt { get; set; }

        /// <summary>
        /// Date and time in UTC of the last successful log-on attempt from this IP address while it was marked trusted.
        /// </summary>
        [JsonDocumentation("Date and time in UTC of the last successful log-on attempt from this IP address while it was marked trusted.", Example = "2026-09-26T06:00:00Z", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "pat_tas_suc_date_occurred" })]
        [JsonProperty("DateTrustedIpLastSuccessfulAttempt")]
        [JsonPropertyName("DateTrustedIpLastSuccessfulAttempt")]
        public DateTime? DateTrustedIpLastSuccessfulAttempt { get; set; }

        /// <summary>
        /// Date and time in UTC of the last failed log-on attempt from this IP address while it was marked trusted.
        /// </summary>
        [JsonDocumentation("Date and time in UTC of the last failed log-on attempt from this IP address while it was marked trusted.", Example = "2026-09-25T05:00:00Z", AvailableSince = "22.0")]
        [ObtaRelbaseColumnName(new[] { "pat_tas_fld_date_occurred" })]
        [JsonProperty("DateTrustedIpLastFailedAttempt")]
        [JsonPropertyName("DateTrustedIpLastFailedAttempt")]
        public DateTime? DateTrustedIpLastFailedAttempt { get; set; }

        /// <summary>
        /// Full name of the .NET type of this object, <c>Draritix.Cloud.Shared.Models.IpAddressUsageModel</c>, which tells a reader what shape the JSON has.
        /// </summary>
        [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.IpAddressUsageModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.IpAddressUsageModel", AvailableSince = "24.0")]
        [JsonProperty(nameof(MetadataType))]
        [JsonPropertyName(nameof(MetadataType))]
        public string MetadataType { get; } = typeof(IpAddressUsageModel).FullName;
    }
}
