using Draritix.Basics;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// Settings of the local copy of the MaxMind GeoIP2 Country
/// database, by which a web application decides the country
/// of a client IP address itself, without asking another server.
///
/// Draritix Customer Service downloads the database from MaxMind
/// and serves it to the other web applications.
/// </summary>
[JsonDocumentation(
    "Settings of the local copy of the MaxMind GeoIP2 Country " +
    "database, by which a web application decides the country of a " +
    "client IP address itself, without asking another server. " +
    "Draritix Customer Service downloads the database from MaxMind " +
    "and serves it to the other web applications.",
    Title = "GeoIP2 Country Database Settings",
    AvailableSince = "27.1")]
public sealed class GeoIpDatabaseConfig
{
    /// <summary>
    /// Where the database comes from: <c>CustomerService</c> for a
    /// web application, which takes it from Draritix Customer
    /// Service, or <c>MaxMind</c> for Draritix Customer Service
    /// itself, which downloads it with the account and licence key
    /// of its MaxMind settings. Empty switches the local database off.
    /// </summary>
    [JsonDocumentation(
        "Where the database comes from: 'CustomerService' for a " +
        "web application, which takes it from Draritix Customer " +
        "Service, or 'MaxMind' for Draritix Customer Service " +
        "itself, which downloads it with the account and " +
        "licence key of its MaxMind settings. Empty switches the " +
        "local database off.",
        Example = "CustomerService",
        AvailableSince = "27.1")]
    [JsonProperty("Source")]
    [JsonPropertyName("Source")]
    [ConfigurationKeyName("Source")]
    public string? Source { get; set; }

    /// <summary>
    /// Secret which a web application passes as bearer value to the
    /// distribution endpoints of Draritix Customer Service, and
    /// which Draritix Customer Service requires there; the same on
    /// both sides. A request must also come from an own address of
    /// Draritix.
    /// </summary>
    [JsonDocumentation(
        "Secret which a web application passes as bearer value to " +
        "the distribution endpoints of Draritix Customer Service, " +
        "and which Draritix Customer Service requires there; the " +
        "same on both sides. A request must also come from an own " +
        "address of Draritix.",
        Format = "password",
        AvailableSince = "27.1")]
    [JsonProperty("SharedSecret")]
    [JsonPropertyName("SharedSecret")]
    [ConfigurationKeyName("SharedSecret")]
    public string? SharedSecret { get; set; }

    /// <summary>
    /// Number of seconds between two checks for a newer build of the
    /// database, at MaxMind or at Draritix Customer Service. A check
    /// that finds no newer build costs no download.
    /// </summary>
    [JsonDocumentation(
        "Number of seconds between two checks for a newer build of " +
        "the database, at MaxMind or at Draritix Customer Service. " +
        "A check that finds no newer build costs no download.",
        Default = 3600,
        AvailableSince = "27.1")]
    [JsonProperty("RefreshIntervalSec")]
    [JsonPropertyName("RefreshIntervalSec")]
    [ConfigurationKeyName("RefreshIntervalSec")]
    public int RefreshIntervalSec { get; set; } = 3600;

    /// <summary>
    /// Number of days after its build date from which a
    /// build of the database is no longer used; the country of a
    /// client IP address is then not decided locally and a warning is
    /// traced.
    /// </summary>
    [JsonDocumentation(
        "Number of days after its build date from which a " +
        "build of the database is no longer used; the country of a " +
        "client IP address is then not decided locally and a " +
        "warning is traced.",
        Default = 30,
        AvailableSince = "27.1")]
    [JsonProperty("MaxAgeDays")]
    [JsonPropertyName("MaxAgeDays")]
    [ConfigurationKeyName("MaxAgeDays")]
    public int MaxAgeDays { get; set; } = 30;

    /// <summary>
    /// Edition id of the MaxMind database which Draritix
    /// Customer Service downloads. Empty takes the edition the
    /// settings belong to: <c>GeoIP2-Country</c> for the country
    /// database, <c>GeoLite2-ASN</c> for the ASN database of the bot
    /// score.
    /// </summary>
    [JsonDocumentation(
        "Edition ID of the MaxMind database which Draritix " +
        "Customer Service downloads. Empty takes the edition the " +
        "settings belong to: GeoIP2-Country for the country " +
        "database, GeoLite2-ASN for the ASN database of " +
        "the bot score.",
        Example = "GeoIP2-Country",
        AvailableSince = "27.1")]
    [JsonProperty("EditionId")]
    [JsonPropertyName("EditionId")]
    [ConfigurationKeyName("EditionId")]
    public string? EditionId { get; set; }

    /// <summary>
    /// Number of full builds Draritix Customer Service keeps, also
    /// when older than the maximum age, so that an older build stays
    /// at hand in a calamity. A web application keeps its current and
    /// its previous build.
    /// </summary>
    [JsonDocumentation(
        "Number of full builds Draritix Customer Service keeps, " +
        "also when older than the maximum age, so that an older " +
        "build stays at hand in a calamity. A web application keeps " +
        "its current and its previous build.",
        Default = 5,
        AvailableSince = "27.1")]
    [JsonProperty("KeepFullBuilds")]
    [JsonPropertyName("KeepFullBuilds")]
    [ConfigurationKeyName("KeepFullBuilds")]
    public int KeepFullBuilds { get; set; } = 5;

    /// <summary>
    /// Lowest size of a downloaded build as a fraction of the newest
    /// full build; a smaller download is rejected and not used.
    /// </summary>
    [JsonDocumentation(
        "Lowest size of a downloaded build as a fraction of the " +
        "newest full build; a smaller download is rejected and not " +
        "used.",
        Default = 0.8,
        AvailableSince = "27.1")]
    [JsonProperty("MinimumSizeRatio")]
    [JsonPropertyName("MinimumSizeRatio")]
    [ConfigurationKeyName("MinimumSizeRatio")]
    public double MinimumSizeRatio { get; set; } = 0.8;

    /// <summary>
    /// Highest size of a downloaded build as a fraction of the newest
    /// full build; a larger download is rejected and not used.
    /// </summary>
    [JsonDocumentation(
        "Highest size of a downloaded build as a fraction of the " +
        "newest full build; a larger download is rejected and not " +
        "used.",
        Default = 1.2,
        AvailableSince = "27.1")]
    [JsonProperty("MaximumSizeRatio")]
    [JsonPropertyName("MaximumSizeRatio")]
    [ConfigurationKeyName("MaximumSizeRatio")]
    public double MaximumSizeRatio { get; set; } = 1.2;

    /// <summary>
    /// Client IP addresses in IPv6 notation which may call the
    /// distribution endpoints of Draritix Customer Service besides
    /// the own devices of Draritix, for a server that is added later
    /// or temporarily.
    /// </summary>
    [JsonDocumentation(
        "Client IP addresses in IPv6 notation which may call the " +
        "distribution endpoints of Draritix Customer Service besides " +
        "the own devices of Draritix, for a server that is added " +
        "later or temporarily.",
        AvailableSince = "27.1")]
    [JsonProperty("AllowedIpV6Addresses")]
    [JsonPropertyName("AllowedIpV6Addresses")]
    [ConfigurationKeyName("AllowedIpV6Addresses")]
    public string[]? AllowedIpV6Addresses { get; set; }
}
