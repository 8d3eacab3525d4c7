using Draritix.Basics;
using Draritix.Web.Core.GeoIp;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;

namespace Draritix.Web.Core.IpValidation;

/// <summary>
/// Which checks decide whether a client IP address may use the web application.
/// </summary>
[JsonDocumentation(
    "Which checks decide whether a client IP address may use the web application: the lists of allowed and disallowed addresses and ranges, the Spamhaus lists, validation by Draritix Customer Service and the default answer.",
    Title = "IP Validation Settings",
    AvailableSince = "26.0")]
public class IpValidationConfig
{
    /// <summary>
    /// Customer Service validation and both lists are on unless configuration turns them off, so a
    /// settings file that leaves these keys out still gets every check.
    /// </summary>
    private bool useCustomerService = true;
    private bool useAllowed = true;
    private bool useDisallowed = true;
    /// <summary>
    /// This starts as null rather than an empty list. Readers of SearchEngineCrawlerUrls therefore
    /// have to treat both null and empty as asking for the built-in set of crawler files.
    /// </summary>
    private List<string> searchEngineCrawlerUrls;
    /// <summary>
    /// The crawler exemption is on by default, in line with the documented default of true.
    /// </summary>
    private bool useSearchEngineCrawlers = true;
    /// <summary>
    /// This is left at false, so a client address is rejected when no check gives an answer and
    /// configuration does not set this value.
    /// </summary>
    private bool defaultIsAccepted;

    /// <summary>
    /// Clones these settings with the list of allowed addresses switched off.
    /// </summary>
    /// <returns>A copy of the settings, without using the allowed addresses.</returns>
    public IpValidationConfig CloneWithoutAllowed()
    {
        // MemberwiseClone copies the fields one by one, so the clone shares the same list
        // instances as this object, including the allowed and disallowed addresses, the ranges,
        // the crawler URLs and both database settings. A change to a list's contents through the
        // clone also shows through the original, so replace a list rather than editing it when
        // only the clone should differ.
        var clone = (IpValidationConfig)MemberwiseClone();

        // Only this switch differs from the original. Every other answer, including
        // DefaultIsAccepted, the crawler exemption and the times earlier answers are kept, stays
        // as it was in the original.
        clone.UseAllowed = false;

        return clone;
    }

    /// <summary>
    /// Whether a client IP address which is not decided by the lists, the ranges and Spamhaus is validated by Draritix
    /// Customer Service.
    /// </summary>
    [JsonDocumentation(
        "Whether a client IP address which is not decided by the lists, the ranges and Spamhaus is validated by Draritix Customer Service.",
        Default = true,
        AvailableSince = "26.0")]
    [JsonProperty("UseCustomerService")]
    [JsonPropertyName("UseCustomerService")]
    [ConfigurationKeyName("UseCustomerService")]
    public bool UseCustomerService
    {
        // This is a plain backing field with no checks, so any value set from configuration is
        // used exactly as given.
        get => useCustomerService;
        set => useCustomerService = value;
    }

    /// <summary>
    /// Whether a client IP address on the list of allowed addresses is accepted without further checks.
    /// </summary>
    [JsonDocumentation(
        "Whether a client IP address on the list of allowed addresses is accepted without further checks.",
        Default = true,
        AvailableSince = "26.0")]
    [JsonProperty("UseAllowed")]
    [JsonPropertyName("UseAllowed")]
    [ConfigurationKeyName("UseAllowed")]
    public bool UseAllowed
    {
        get => useAllowed;
        set => useAllowed = value;
    }

    /// <summary>
    /// Whether a client IP address on the list of disallowed addresses is rejected without further checks.
    /// </summary>
    [JsonDocumentation(
        "Whether a client IP address on the list of disallowed addresses is rejected without further checks.",
        Default = true,
        AvailableSince = "26.0")]
    [JsonProperty("UseDisallowed")]
    [JsonPropertyName("UseDisallowed")]
    [ConfigurationKeyName("UseDisallowed")]
    public bool UseDisallowed
    {
        get => useDisallowed;
        set => useDisallowed = value;
    }

    /// <summary>
    /// IP addresses which are always accepted, added to the list of allowed addresses. IPv4 notation is accepted as well and an entry which is not an IP
    /// address is ignored. The list is read once per process.
    /// </summary>
    [JsonDocumentation(
        "IP addresses which are always accepted, added to the list of allowed addresses. IPv4 notation is accepted as well and an entry which is not an IP address is ignored. The list is read once per process.",
        AvailableSince = "26.0")]
    [JsonProperty("AllowedIpV6Addresses")]
    [JsonPropertyName("AllowedIpV6Addresses")]
    [ConfigurationKeyName("AllowedIpV6Addresses")]
    public List<string> AllowedIpV6Addresses { get; set; }

    /// <summary>
    /// IP addresses which are always rejected, added to the list of disallowed addresses. IPv4 notation is accepted as well and an entry which is not an IP
    /// address is ignored. The list is read once per process.
    /// </summary>
    [JsonDocumentation(
        "IP addresses which are always rejected, added to the list of disallowed addresses. IPv4 notation is accepted as well and an entry which is not an IP address is ignored. The list is read once per process.",
        AvailableSince = "26.0")]
    [JsonProperty("DisallowedIpV6Addresses")]
    [JsonPropertyName("DisallowedIpV6Addresses")]
    [ConfigurationKeyName("DisallowedIpV6Addresses")]
    public List<string> DisallowedIpV6Addresses { get; set; }

    /// <summary>
    /// Address ranges which are always accepted, each written as the leading bits of the network in binary, at most 32, such as 110000000000000000000010
    /// for 192.0.2.0/24. An IPv4 address is compared on its IPv4 bits, an IPv6 address on its first 32 bits; the disallowed ranges are checked first.
    /// </summary>
    [JsonDocumentation(
        "Address ranges which are always accepted, each written as the leading bits of the network in binary, at most 32, such as 110000000000000000000010 for 192.0.2.0/24. An IPv4 address is compared on its IPv4 bits, an IPv6 address on its first 32 bits; the disallowed ranges are checked first.",
        Example = "110000000000000000000010",
        AvailableSince = "26.0")]
    [JsonProperty("AllowedIpV6Ranges")]
    [JsonPropertyName("AllowedIpV6Ranges")]
    [ConfigurationKeyName("AllowedIpV6Ranges")]
    public List<string> AllowedIpV6Ranges { get; set; }

    /// <summary>
    /// Address ranges which are always rejected, each written as the leading bits of the network in binary, at most 32, such as 110000000000000000000010
    /// for 192.0.2.0/24. An IPv4 address is compared on its IPv4 bits, an IPv6 address on its first 32 bits; checked before the allowed ranges.
    /// </summary>
    [JsonDocumentation(
        "Address ranges which are always rejected, each written as the leading bits of the network in binary, at most 32, such as 110000000000000000000010 for 192.0.2.0/24. An IPv4 address is compared on its IPv4 bits, an IPv6 address on its first 32 bits; checked before the allowed ranges.",
        Example = "110000000000000000000010",
        AvailableSince = "26.0")]
    [JsonProperty("DisallowedIpV6Ranges")]
    [JsonPropertyName("DisallowedIpV6Ranges")]
    [ConfigurationKeyName("DisallowedIpV6Ranges")]
    public List<string> DisallowedIpV6Ranges { get; set; }

    /// <summary>
    /// Whether a client IP address which lies in an address range published by a search engine for its crawler is accepted on public content, before the checks
    /// on TOR, VPN and privacy networks and whatever its country. When false, no crawler is exempt.
    /// </summary>
    [JsonDocumentation(
        "Whether a client IP address which lies in an address range published by a search engine for its crawler is accepted on public content, before the checks on TOR, VPN and privacy networks and whatever its country. When false, no crawler is exempt.",
        Default = true,
        AvailableSince = "27.1")]
    [JsonProperty("UseSearchEngineCrawlers")]
    [JsonPropertyName("UseSearchEngineCrawlers")]
    [ConfigurationKeyName("UseSearchEngineCrawlers")]
    public bool UseSearchEngineCrawlers
    {
        // The value is stored as given. Setting it to false takes away the crawler exemption even
        // when SearchEngineCrawlerUrls lists files.
        get => useSearchEngineCrawlers;
        set => useSearchEngineCrawlers = value;
    }

    /// <summary>
    /// URLs of the JSON files in which a search engine publishes the address ranges of its crawler, each holding a list prefixes of entries with ipv4Prefix
    /// or ipv6Prefix. When empty, the files of Google, Bing, Apple, DuckDuckGo, OpenAI,
    /// Anthropic, Perplexity, Mistral and Common Crawl are used. The files are downloaded once a day.
    /// </summary>
    [JsonDocumentation(
        "URLs of the JSON files in which a search engine publishes the address ranges of its crawler, each holding a list prefixes of entries with ipv4Prefix or ipv6Prefix. When empty, the files of Google, Bing, Apple, DuckDuckGo, OpenAI, Anthropic, Perplexity, Mistral and Common Crawl are used. The files are downloaded once a day.",
        Example = "https://www.bing.com/toolbox/bingbot.json",
        AvailableSince = "27.1")]
    [JsonProperty("SearchEngineCrawlerUrls")]
    [JsonPropertyName("SearchEngineCrawlerUrls")]
    [ConfigurationKeyName("SearchEngineCrawlerUrls")]
    public List<string> SearchEngineCrawlerUrls
    {
        // The list is returned as it is, without a copy, so a caller that edits it changes the
        // settings themselves.
        get => searchEngineCrawlerUrls;
        set => searchEngineCrawlerUrls = value;
    }

    /// <summary>
    /// Whether the IP addresses built into the software are part of the list of allowed addresses. When false, only the addresses of AllowedIpV6Addresses are.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP addresses built into the software are part of the list of allowed addresses. When false, only the addresses of AllowedIpV6Addresses are.",
        Default = true,
        AvailableSince = "26.0")]
    [JsonProperty("IncludeDefaultAllowed")]
    [JsonPropertyName("IncludeDefaultAllowed")]
    [ConfigurationKeyName("IncludeDefaultAllowed")]
    public bool? IncludeDefaultAllowed { get; set; } = true;

    /// <summary>
    /// Whether the IP addresses built into the software are part of the list of disallowed addresses. When false, only the addresses of DisallowedIpV6Addresses are.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP addresses built into the software are part of the list of disallowed addresses. When false, only the addresses of DisallowedIpV6Addresses are.",
        Default = true,
        AvailableSince = "26.0")]
    [JsonProperty("IncludeDefaultDisallowed")]
    [JsonPropertyName("IncludeDefaultDisallowed")]
    [ConfigurationKeyName("IncludeDefaultDisallowed")]
    public bool? IncludeDefaultDisallowed { get; set; } = true;

    /// <summary>
    /// Whether a client IP address is accepted when no check gives an answer, such as when validation by Draritix Customer Service is off or returns no
    /// decision.
    /// </summary>
    [JsonDocumentation(
        "Whether a client IP address is accepted when no check gives an answer, such as when validation by Draritix Customer Service is off or returns no decision.",
        AvailableSince = "26.0")]
    [JsonProperty("DefaultIsAccepted")]
    [JsonPropertyName("DefaultIsAccepted")]
    [ConfigurationKeyName("DefaultIsAccepted")]
    public bool DefaultIsAccepted
    {
        // This answer is used only when every check before it left the address undecided.
        get => defaultIsAccepted;
        set => defaultIsAccepted = value;
    }

    /// <summary>
    /// Settings of the local copy of the GeoIP2 Country database, by which the country of a client IP address is decided without
    /// asking another server. When absent, the country is decided by Draritix Customer Service only, as before.
    /// </summary>
    [JsonDocumentation(
        "Settings of the local copy of the GeoIP2 Country database, by which the country of a client IP address is decided without asking another server. When absent, the country is decided by Draritix Customer Service only, as before.",
        AvailableSince = "27.1")]
    [JsonProperty("GeoIpDatabase")]
    [JsonPropertyName("GeoIpDatabase")]
    [ConfigurationKeyName("GeoIpDatabase")]
    public GeoIpDatabaseConfig GeoIpDatabase { get; set; }

    /// <summary>
    /// Settings of the GeoLite2 ASN database in Draritix Customer Service, which downloads it from MaxMind (Source MaxMind) and
    /// serves it on /api/system/geoip/asn/v1 to the bot score of the other web applications; same shape as GeoIpDatabase, with
    /// EditionId GeoLite2-ASN when empty.
    /// </summary>
    [JsonDocumentation(
        "Settings of the GeoLite2 ASN database in Draritix Customer Service, which downloads it from MaxMind (Source MaxMind) and serves it on /api/system/geoip/asn/v1 to the bot score of the other web applications; same shape as GeoIpDatabase, with EditionId GeoLite2-ASN when empty.",
        AvailableSince = "27.0")]
    [JsonPropertyName("AsnDatabase")]
    [ConfigurationKeyName("AsnDatabase")]
    public GeoIpDatabaseConfig AsnDatabase { get; set; }

    /// <summary>
    /// Number of hours an earlier acceptance of a client IP address is used without validating it again. Zero or less keeps no acceptance.
    /// </summary>
    [JsonDocumentation(
        "Number of hours an earlier acceptance of a client IP address is used without validating it again. Zero or less keeps no acceptance.",
        Default = 24,
        AvailableSince = "27.0")]
    [JsonProperty("EarlierAcceptanceHours")]
    [JsonPropertyName("EarlierAcceptanceHours")]
    [ConfigurationKeyName("EarlierAcceptanceHours")]
    public int EarlierAcceptanceHours { get; set; } = 24;

    /// <summary>
    /// Number of minutes an earlier refusal of a client IP address is used without validating it again. A refusal for a technical
    /// reason, such as a validation that failed, is never kept. Zero or less keeps no refusal.
    /// </summary>
    [JsonDocumentation(
        "Number of minutes an earlier refusal of a client IP address is used without validating it again. A refusal for a technical reason, such as a validation that failed, is never kept. Zero or less keeps no refusal.",
        Default = 60,
        AvailableSince = "27.0")]
    [JsonProperty("EarlierRefusalMinutes")]
    [JsonPropertyName("EarlierRefusalMinutes")]
    [ConfigurationKeyName("EarlierRefusalMinutes")]
    public int EarlierRefusalMinutes { get; set; } = 60;
}
