/*
 * Carries one row of IP validation data between a database row and JSON. Every property except
 * MetadataType names its column through ObtaRelbaseColumnName, and each gives the same key to both
 * Newtonsoft.Json and System.Text.Json, so either serializer writes identical names. The class
 * holds state only, with no methods or checks, and callers set and read the auto-properties
 * directly. The id, uid, dates and day count are nullable, while the six flags are plain bool and
 * stay false when not set. MetadataType is get-only and set from typeof at construction, so it is
 * fixed to the class's full name.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;


namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A row of the administration screen IP Validations.
/// </summary>
[JsonDocumentation(
   "A row of the administration screen IP Validations.",
   Title = "IP Validations",
   AvailableSince = "27.1"
   )]
public class IpValidationModel
{
    /// <summary>
    /// Identifier of the row..
    /// </summary>
    [JsonDocumentation("Identifier of the row..", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("id")]
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long?
        Id
    {
        // Nullable, so an unset id stays null and serializes as a JSON null rather than as 0.
        get;
        set;
    }

    /// <summary>
    /// Unique ID.
    /// </summary>
    [JsonDocumentation("Unique ID.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("uid")]
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid?
        Uid
    {
        // Guid? keeps an unset value as null instead of Guid.Empty, so the two cases can be told
        // apart.
        get;
        set;
    }

    /// <summary>
    /// IP Address.
    /// </summary>
    [JsonDocumentation("IP Address.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("ip_address")]
    [JsonProperty("IpAddress")]
    [JsonPropertyName("IpAddress")]
    public string
        IpAddress
    {
        // Stored as plain text with no parsing or format check here, so any string, including null
        // or empty, is accepted.
        get;
        set;
    }

    /// <summary>
    /// Accepted.
    /// </summary>
    [JsonDocumentation("Accepted.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("accepted_flag")]
    [JsonProperty("Accepted")]
    [JsonPropertyName("Accepted")]
    public bool
        Accepted
    {
        // The property name differs from its column accepted_flag. The mapping rests only on the
        // attribute string, so renaming the property leaves the column untouched, while editing
        // the attribute changes which column is read. As a non-nullable bool, a JSON body without
        // this key leaves it false.
        get;
        set;
    }

    /// <summary>
    /// Reason.
    /// </summary>
    [JsonDocumentation("Reason.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("reason")]
    [JsonProperty("Reason")]
    [JsonPropertyName("Reason")]
    public string
        Reason
    {
        // Free text; nothing here ties it to ReasonCode, so the two can disagree or either can be
        // null.
        get;
        set;
    }

    /// <summary>
    /// Reason Code.
    /// </summary>
    [JsonDocumentation("Reason Code.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("reason_code")]
    [JsonProperty("ReasonCode")]
    [JsonPropertyName("ReasonCode")]
    public string
        ReasonCode
    {
        // Kept as a string rather than an enum, so codes unknown to this class still round-trip
        // unchanged.
        get;
        set;
    }

    /// <summary>
    /// City.
    /// </summary>
    [JsonDocumentation("City.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("city_name")]
    [JsonProperty("CityName")]
    [JsonPropertyName("CityName")]
    public string
        CityName
    {
        get;
        set;
    }

    /// <summary>
    /// Country.
    /// </summary>
    [JsonDocumentation("Country.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("country_iso_code")]
    [JsonProperty("CountryIsoCode")]
    [JsonPropertyName("CountryIsoCode")]
    public string
        CountryIsoCode
    {
        // No length or case check; the value passes through exactly as read.
        get;
        set;
    }

    /// <summary>
    /// Continent.
    /// </summary>
    [JsonDocumentation("Continent.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("continent_code")]
    [JsonProperty("ContinentCode")]
    [JsonPropertyName("ContinentCode")]
    public string
        ContinentCode
    {
        // Like the other location and network text fields, it is passed through unchanged, with no
        // lookup or validation.
        get;
        set;
    }

    /// <summary>
    /// Network Organisation.
    /// </summary>
    [JsonDocumentation("Network Organisation.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("autonomous_system_organization")]
    [JsonProperty("AutonomousSystemOrganization")]
    [JsonPropertyName("AutonomousSystemOrganization")]
    public string
        AutonomousSystemOrganization
    {
        // The doc text says Network Organisation, but the JSON key and column carry the longer
        // name, so clients see AutonomousSystemOrganization.
        get;
        set;
    }

    /// <summary>
    /// Domain.
    /// </summary>
    [JsonDocumentation("Domain.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("domain")]
    [JsonProperty("Domain")]
    [JsonPropertyName("Domain")]
    public string
        Domain
    {
        get;
        set;
    }

    /// <summary>
    /// Internet Provider.
    /// </summary>
    [JsonDocumentation("Internet Provider.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("isp")]
    [JsonProperty("Isp")]
    [JsonPropertyName("Isp")]
    public string
        Isp
    {
        get;
        set;
    }

    /// <summary>
    /// User Type.
    /// </summary>
    [JsonDocumentation("User Type.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("user_type")]
    [JsonProperty("UserType")]
    [JsonPropertyName("UserType")]
    public string
        UserType
    {
        get;
        set;
    }

    /// <summary>
    /// Anonymous.
    /// </summary>
    [JsonDocumentation("Anonymous.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("is_anonymous")]
    [JsonProperty("IsAnonymous")]
    [JsonPropertyName("IsAnonymous")]
    public bool
        IsAnonymous
    {
        // This flag and the four after it are independent bools. Nothing here derives IsAnonymous
        // from the others or keeps them consistent.
        get;
        set;
    }

    /// <summary>
    /// Anonymous VPN.
    /// </summary>
    [JsonDocumentation("Anonymous VPN.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("is_anonymous_vpn")]
    [JsonProperty("IsAnonymousVpn")]
    [JsonPropertyName("IsAnonymousVpn")]
    public bool
        IsAnonymousVpn
    {
        get;
        set;
    }

    /// <summary>
    /// Hosting Provider.
    /// </summary>
    [JsonDocumentation("Hosting Provider.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("is_hosting_provider")]
    [JsonProperty("IsHostingProvider")]
    [JsonPropertyName("IsHostingProvider")]
    public bool
        IsHostingProvider
    {
        get;
        set;
    }

    /// <summary>
    /// Public Proxy.
    /// </summary>
    [JsonDocumentation("Public Proxy.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("is_public_proxy")]
    [JsonProperty("IsPublicProxy")]
    [JsonPropertyName("IsPublicProxy")]
    public bool
        IsPublicProxy
    {
        get;
        set;
    }

    /// <summary>
    /// TOR Exit Node.
    /// </summary>
    [JsonDocumentation("TOR Exit Node.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("is_tor_exit_node")]
    [JsonProperty("IsTorExitNode")]
    [JsonPropertyName("IsTorExitNode")]
    public bool
        IsTorExitNode
    {
        get;
        set;
    }

    /// <summary>
    /// Time Zone.
    /// </summary>
    [JsonDocumentation("Time Zone.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("location_time_zone")]
    [JsonProperty("LocationTimeZone")]
    [JsonPropertyName("LocationTimeZone")]
    public string
        LocationTimeZone
    {
        // Held as text. It is not parsed into a TimeZoneInfo here and is not applied to the UTC
        // dates below.
        get;
        set;
    }

    /// <summary>
    /// Application.
    /// </summary>
    [JsonDocumentation("Application.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("application_name")]
    [JsonProperty("ApplicationName")]
    [JsonPropertyName("ApplicationName")]
    public string
        ApplicationName
    {
        get;
        set;
    }

    /// <summary>
    /// Validated (UTC).
    /// </summary>
    [JsonDocumentation("Validated (UTC).", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("date_query")]
    [JsonProperty("DateQueryUtc")]
    [JsonPropertyName("DateQueryUtc")]
    public DateTime?
        DateQueryUtc
    {
        // The Utc suffix appears only in the property and JSON key, not in the column date_query.
        // DateTime does not enforce UTC, so the Kind of a stored value depends on whoever sets it.
        get;
        set;
    }

    /// <summary>
    /// Last Seen (UTC).
    /// </summary>
    [JsonDocumentation("Last Seen (UTC).", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("date_last_seen")]
    [JsonProperty("DateLastSeenUtc")]
    [JsonPropertyName("DateLastSeenUtc")]
    public DateTime?
        DateLastSeenUtc
    {
        // Nothing here keeps it at or after DateQueryUtc or links it to DaysSeenCount.
        get;
        set;
    }

    /// <summary>
    /// Days Seen.
    /// </summary>
    [JsonDocumentation("Days Seen.", AvailableSince = "27.1")]
    [ObtaRelbaseColumnName("days_seen_count")]
    [JsonProperty("DaysSeenCount")]
    [JsonPropertyName("DaysSeenCount")]
    public long?
        DaysSeenCount
    {
        // long? so a missing count is null, distinct from a count of 0.
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object.", Example = "Draritix.Cloud.Shared.Models.IpValidationModel", AvailableSince = "27.1")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string
        MetadataType { get; } =
        typeof(IpValidationModel).FullName;

}
