/*
 * Holds the result of checking one IP address: an accept flag with a rejection code and text, plus
 * GeoIP location, confidence, network and anonymity fields, each bound to the same JSON name for
 * both Newtonsoft.Json and System.Text.Json. The constructor fixes the address, query type and
 * origin code and refuses a null address; the remaining fields are assigned afterwards by whoever
 * fills the result. Validate only writes trace lines when IsAccepted and the rejection fields
 * disagree, while Clone rebuilds an equal instance through the same constructor.
 * RejectionReasonLabel, GuessedLanguageCode, DescribeNetwork and ToString derive text from the
 * stored fields on every call, and DecorateException copies a subset of those values into an
 * exception's Data.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

namespace Draritix.Web.Core.IpValidation;

/// <summary>
/// Outcome of validating an IP address.
/// </summary>
[JsonDocumentation(
    "The outcome of validating an IP address: whether it is accepted, and its GeoIP location, confidence and risk-signal fields.",
    Title = "Ip Validation Outcome",
    AvailableSince = "25.0")]
public class IpValidationOutcome
{
    /// <summary>
    /// Type of current object.
    /// </summary>
    readonly string metadataType = typeof(IpValidationOutcome).FullName;

    /// <summary>
    /// Type of current object.
    /// </summary>
    [JsonDocumentation(
        "Full name of the .NET type of this object, Draritix.Web.Core.IpValidation.IpValidationOutcome, which tells a reader what shape the JSON has.",
        Example = "Draritix.Web.Core.IpValidation.IpValidationOutcome",
        AvailableSince = "25.0")]
    [JsonProperty("MetadataType")]
    [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
    public string MetadataType => metadataType;

    /// <summary>
    /// IP-address in IPv6 format.
    /// </summary>
    [JsonDocumentation(
        "IP-address in IPv6 format.",
        Format = "ipv6",
        AvailableSince = "25.0")]
    [JsonProperty("ipAddress")]
    [System.Text.Json.Serialization.JsonPropertyName("ipAddress")]
    public IPAddress IpV6Address { get; private set; }

    /// <summary>
    /// Whether the IP address is accepted.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP address is accepted.",
        AvailableSince = "25.0")]
    [JsonProperty("isAccepted")]
    [System.Text.Json.Serialization.JsonPropertyName("isAccepted")]
    public bool IsAccepted { get; set; }

    /// <summary>
    /// Reason to reject.
    /// </summary>
    [JsonDocumentation(
        "Code of rejection reason.",
        AvailableSince = "25.0")]
    [JsonProperty("rejectionReasonCode")]
    [System.Text.Json.Serialization.JsonPropertyName("rejectionReasonCode")]
    public string RejectionReasonCode { get; set; }

    /// <summary>
    /// Reason to reject.
    /// </summary>
    [JsonDocumentation(
        "Text of rejection reason.",
        AvailableSince = "25.0")]
    [JsonProperty("rejectionReasonText")]
    [System.Text.Json.Serialization.JsonPropertyName("rejectionReasonText")]
    public string RejectionReasonText { get; set; }

    /// <summary>
    /// Representative rejection reason.
    /// </summary>
    [JsonDocumentation(
        "Label of rejection reason.",
        AvailableSince = "25.0")]
    [JsonIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string RejectionReasonLabel
    {
        // Built fresh on every read from the two rejection fields, so it always matches their
        // current values. JsonIgnore on both serializers keeps it out of JSON output, but
        // DecorateException still records it and reads it through this getter.
        get
        {
            // No code means no label, even when RejectionReasonText holds a value, so callers get
            // null instead of a string that starts with the separator.
            if (string.IsNullOrEmpty(RejectionReasonCode))
            {
                // Null, not an empty string, so callers can test for a missing label with a null
                // check.
                return null;
            }

            // 128 is only the starting capacity; the builder grows when code and text together are
            // longer.
            StringBuilder sb = new StringBuilder(128);
            sb.Append(RejectionReasonCode);
            sb.Append(" - ");
            // A null text appends nothing, so code "R12" with null text yields "R12 - ", and with
            // text "Proxy" yields "R12 - Proxy".
            sb.Append(RejectionReasonText);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Name of city.
    /// </summary>
    [JsonDocumentation(
        "Name of city.",
        AvailableSince = "25.0")]
    [JsonProperty("cityName")]
    [System.Text.Json.Serialization.JsonPropertyName("cityName")]
    public string            CityName { get; set; }

    /// <summary>
    /// Average CPI score of country.
    /// </summary>
    [JsonDocumentation(
        "Average CPI score of country.",
        AvailableSince = "25.0")]
    [JsonProperty("countryCpiScoreAverage")]
    [System.Text.Json.Serialization.JsonPropertyName("countryCpiScoreAverage")]
    public decimal?          CountryCpiScoreAverage { get; set; }

    /// <summary>
    /// Standard deviation CPI score of country.
    /// </summary>
    [JsonDocumentation(
        "Standard deviation CPI score of country.",
        AvailableSince = "25.0")]
    [JsonProperty("countryCpiStandardDeviation")]
    [System.Text.Json.Serialization.JsonPropertyName("countryCpiStandardDeviation")]
    public decimal?          CountryCpiStandardDeviation { get; set; }

    /// <summary>
    /// ISO code of country.
    /// </summary>
    [JsonDocumentation(
        "ISO code of country.",
        AvailableSince = "25.0")]
    [JsonProperty("countryIsoCode")]
    [System.Text.Json.Serialization.JsonPropertyName("countryIsoCode")]
    public string            CountryIsoCode { get; set; }

    /// <summary>
    /// Name of country.
    /// </summary>
    [JsonDocumentation(
        "Name of country.",
        AvailableSince = "25.0")]
    [JsonProperty("countryName")]
    [System.Text.Json.Serialization.JsonPropertyName("countryName")]
    public string            CountryName { get; set; }

    /// <summary>
    /// Continent code.
    /// </summary>
    [JsonDocumentation(
        "Code of continent: AF (Africa), AN (Antarctica), AS (Asia), EU (Europe), NA (North America), OC (Oceania), SA (South America).",
        AvailableSince = "25.0")]
    [JsonProperty("continentCode")]
    [System.Text.Json.Serialization.JsonPropertyName("continentCode")]
    public string ContinentCode { get; set; }

    /// <summary>
    /// Autonomous System Number.
    /// </summary>
    [JsonDocumentation(
        "Autonomous System Number.",
        AvailableSince = "25.0")]
    [JsonProperty("autonomousSystemNumber")]
    [System.Text.Json.Serialization.JsonPropertyName("autonomousSystemNumber")]
    public int?              AutonomousSystemNumber { get; set; }

    /// <summary>
    /// Autonomous System Organization.
    /// </summary>
    [JsonDocumentation(
        "Autonomous System Organization.",
        AvailableSince = "25.0")]
    [JsonProperty("autonomousSystemOrganization")]
    [System.Text.Json.Serialization.JsonPropertyName("autonomousSystemOrganization")]
    public string AutonomousSystemOrganization { get; set; }

    /// <summary>
    /// Network.
    /// </summary>
    [JsonDocumentation(
        "Network (IP/prefix).",
        AvailableSince = "25.0")]
    [JsonProperty("network")]
    [System.Text.Json.Serialization.JsonPropertyName("network")]
    public string Network { get; set; }

    /// <summary>
    /// Network mask.
    /// </summary>
    [JsonDocumentation(
        "Network mask.",
        AvailableSince = "25.0")]
    [JsonProperty("networkMask")]
    [System.Text.Json.Serialization.JsonPropertyName("networkMask")]
    public string NetworkMask { get; set; }

    /// <summary>
    /// Date of query.
    /// </summary>
    [JsonDocumentation(
        "Date of query.",
        Example = "2022-11-21T15:32:47Z",
        AvailableSince = "25.0")]
    [JsonProperty("queryDate")]
    [System.Text.Json.Serialization.JsonPropertyName("queryDate")]
    public DateTime? QueryDate { get; set; }

    /// <summary>
    /// Date last seen.
    /// </summary>
    [JsonDocumentation(
        "Date last seen (rounded to date).",
        Example = "2022-11-21",
        AvailableSince = "25.0")]
    [JsonProperty("lastSeenDate")]
    [System.Text.Json.Serialization.JsonPropertyName("lastSeenDate")]
    public DateTime? LastSeenDate { get; set; }

    /// <summary>
    /// Number of different days seen.
    /// </summary>
    [JsonDocumentation(
        "Number of different days seen.",
        AvailableSince = "25.0")]
    [JsonProperty("daysSeenCount")]
    [System.Text.Json.Serialization.JsonPropertyName("daysSeenCount")]
    public decimal?          DaysSeenCount { get; set; }

    /// <summary>
    /// Type of user.
    /// </summary>
    [JsonDocumentation(
        "Type of user.",
        AvailableSince = "25.0")]
    [JsonProperty("userType")]
    [System.Text.Json.Serialization.JsonPropertyName("userType")]
    public string UserType { get; set; }

    /// <summary>
    /// Type of query.
    /// </summary>
    [JsonDocumentation(
        "Type of query.",
        AvailableSince = "26.0")]
    [JsonProperty("queryType")]
    [System.Text.Json.Serialization.JsonPropertyName("queryType")]
    public string QueryType { get; set; }

    /// <summary>
    /// Confidence on accuracy of city.
    /// </summary>
    [JsonDocumentation(
        "Confidence on accuracy of city (0-100%).",
        AvailableSince = "25.0")]
    [JsonProperty("cityConfidence")]
    [System.Text.Json.Serialization.JsonPropertyName("cityConfidence")]
    public int? CityConfidence { get; set; }

    /// <summary>
    /// Confidence on accuracy of country.
    /// </summary>
    [JsonDocumentation(
        "Confidence on accuracy of country (0-100%).",
        AvailableSince = "25.0")]
    [JsonProperty("countryConfidence")]
    [System.Text.Json.Serialization.JsonPropertyName("countryConfidence")]
    public int? CountryConfidence { get; set; }

    /// <summary>
    /// Radius to get good accuracy.
    /// </summary>
    [JsonDocumentation(
        "Radius to get sufficient accuracy of location.",
        AvailableSince = "25.0")]
    [JsonProperty("locationAccuracyRadius")]
    [System.Text.Json.Serialization.JsonPropertyName("locationAccuracyRadius")]
    public int? LocationAccuracyRadius { get; set; }

    /// <summary>
    /// Latitude.
    /// </summary>
    [JsonDocumentation(
        "Latitude.",
        AvailableSince = "25.0")]
    [JsonProperty("latitude")]
    [System.Text.Json.Serialization.JsonPropertyName("latitude")]
    public double? Latitude { get; set; }

    /// <summary>
    /// Longitude.
    /// </summary>
    [JsonDocumentation(
        "Longitude.",
        AvailableSince = "25.0")]
    [JsonProperty("longitude")]
    [System.Text.Json.Serialization.JsonPropertyName("longitude")]
    public double? Longitude { get; set; }

    /// <summary>
    /// Average income in the region.
    /// </summary>
    [JsonDocumentation(
        "Average income in the region (USD).",
        AvailableSince = "25.0")]
    [JsonProperty("averageIncome")]
    [System.Text.Json.Serialization.JsonPropertyName("averageIncome")]
    public int? AverageIncome { get; set; }

    /// <summary>
    /// Population density.
    /// </summary>
    [JsonDocumentation(
        "Population density.",
        AvailableSince = "25.0")]
    [JsonProperty("populationDensity")]
    [System.Text.Json.Serialization.JsonPropertyName("populationDensity")]
    public int? PopulationDensity { get; set; }

    /// <summary>
    /// Time zone.
    /// </summary>
    [JsonDocumentation(
        "Time zone.",
        AvailableSince = "25.0")]
    [JsonProperty("timeZone")]
    [System.Text.Json.Serialization.JsonPropertyName("timeZone")]
    public string TimeZone { get; set; }

    /// <summary>
    /// Postal code.
    /// </summary>
    [JsonDocumentation(
        "Postal code.",
        AvailableSince = "25.0")]
    [JsonProperty("postalCode")]
    [System.Text.Json.Serialization.JsonPropertyName("postalCode")]
    public string PostalCode { get; set; }

    /// <summary>
    /// Confidence of correctness of the postal code.
    /// </summary>
    [JsonDocumentation(
        "Confidence of correctness of the postal code.",
        AvailableSince = "25.0")]
    [JsonProperty("postalConfidence")]
    [System.Text.Json.Serialization.JsonPropertyName("postalConfidence")]
    public int? PostalConfidence { get; set; }

    /// <summary>
    /// Domain.
    /// </summary>
    [JsonDocumentation(
        "Domain.",
        AvailableSince = "25.0")]
    [JsonProperty("domain")]
    [System.Text.Json.Serialization.JsonPropertyName("domain")]
    public string Domain { get; set; }

    /// <summary>
    /// Anonymous.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP address reflects an anonymous access.",
        AvailableSince = "25.0")]
    [JsonProperty("isAnonymous")]
    [System.Text.Json.Serialization.JsonPropertyName("isAnonymous")]
    public bool? IsAnonymous { get; set; }

    /// <summary>
    /// IP is anonymous VPN address.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP address reflects an anonymous VPN access.",
        AvailableSince = "25.0")]
    [JsonProperty("isAnonymousVpn")]
    [System.Text.Json.Serialization.JsonPropertyName("isAnonymousVpn")]
    public bool? IsAnonymousVpn { get; set; }

    /// <summary>
    /// Hosting provider.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP address reflects a hosting provider.",
        AvailableSince = "25.0")]
    [JsonProperty("isHostingProvider")]
    [System.Text.Json.Serialization.JsonPropertyName("isHostingProvider")]
    public bool? IsHostingProvider { get; set; }

    /// <summary>
    /// Public proxy.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP address reflects a public proxy.",
        AvailableSince = "25.0")]
    [JsonProperty("isPublicProxy")]
    [System.Text.Json.Serialization.JsonPropertyName("isPublicProxy")]
    public bool? IsPublicProxy { get; set; }

    /// <summary>
    /// TOR exit node.
    /// </summary>
    [JsonDocumentation(
        "Whether the IP address reflects a TOR exit node.",
        AvailableSince = "25.0")]
    [JsonProperty("isTorExitNode")]
    [System.Text.Json.Serialization.JsonPropertyName("isTorExitNode")]
    public bool? IsTorExitNode { get; set; }

    /// <summary>
    /// ISO code of the country of registration of the IP address.
    /// </summary>
    [JsonDocumentation(
        "ISO code of the country in which the holder registered the address block, which differs from the country where the address is used for many hosting, VPN and cloud networks.",
        Example = "US",
        AvailableSince = "27.1")]
    [JsonProperty("registeredCountryIsoCode")]
    [System.Text.Json.Serialization.JsonPropertyName("registeredCountryIsoCode")]
    public string RegisteredCountryIsoCode { get; set; }

    /// <summary>
    /// Creates a one-line summary of the network of the IP address, including anonymity, hosting provider, proxy and TOR exit node usage.
    /// </summary>
    /// <returns>Summary of network report.</returns>
    public string DescribeNetwork()
    {
        // Builds one line from the network and anonymity fields. Null nullable values interpolate
        // as empty text and bools as True or False, so an unknown ASN reads "ASN  ''" and an
        // unknown flag leaves a blank after its label. Record age is the time from LastSeenDate to
        // the current UTC clock, shown in whole days by N0 with the current culture's group
        // separator and rounding, so 10.6 days shows "11 days". A missing LastSeenDate prints
        // "unknown". Because the age depends on the clock, two calls on the same object can return
        // different text.
        return $"ASN {AutonomousSystemNumber} '{AutonomousSystemOrganization}', ISP '{Isp}', organisation '{Organization}', user type '{UserType}', anonymous {IsAnonymous}, anonymous VPN {IsAnonymousVpn}, hosting {IsHostingProvider}, public proxy {IsPublicProxy}, TOR {IsTorExitNode}, registered in '{RegisteredCountryIsoCode}', record age {(LastSeenDate.HasValue ? $"{(DateTime.UtcNow - LastSeenDate.Value).TotalDays:N0} days" : "unknown")}";
    }
    
    /// <summary>
    /// Country in European Union.
    /// </summary>
    [JsonDocumentation(
        "Whether the country is in the European union.",
        AvailableSince = "25.0")]
    [JsonProperty("isCountryInEuropeanUnion")]
    [System.Text.Json.Serialization.JsonPropertyName("isCountryInEuropeanUnion")]
    public bool? IsCountryInEuropeanUnion { get; set; }

    /// <summary>
    /// ISP responsible for IP block with IP address.
    /// </summary>
    [JsonDocumentation(
        "ISP.",
        AvailableSince = "25.0")]
    [JsonProperty("isp")]
    [System.Text.Json.Serialization.JsonPropertyName("isp")]
    public string Isp { get; set; }

    /// <summary>
    /// Type of connection.
    /// </summary>
    [JsonDocumentation(
        "Connection type.",
        AvailableSince = "25.0")]
    [JsonProperty("connection_type")]
    [System.Text.Json.Serialization.JsonPropertyName("connection_type")]
    public string ConnectionType { get; set; }

    /// <summary>
    /// Organisaton with which IP block with IP address.
    /// </summary>
    [JsonDocumentation(
        "Organization name.",
        AvailableSince = "25.0")]
    [JsonProperty("organization")]
    [System.Text.Json.Serialization.JsonPropertyName("organization")]
    public string Organization { get; set; }

    /// <summary>
    /// Origin code.
    /// </summary>
    [JsonDocumentation(
        "Origin code.",
        AvailableSince = "26.0")]
    [JsonProperty("originCode")]
    [System.Text.Json.Serialization.JsonPropertyName("originCode")]
    public string OriginCode { get; set; }

    /// <summary>
    /// Number of users from this IP.
    /// </summary>
    [JsonDocumentation(
        "Number of users sharing the IP during the last 24 hours.",
        AvailableSince = "25.0")]
    [JsonProperty("userCount")]
    [System.Text.Json.Serialization.JsonPropertyName("userCount")]
    public int? UserCount { get; set; }

    /// <summary>
    /// Static IP score.
    /// </summary>
    [JsonDocumentation(
        "Likeliness of IP address being static.",
        AvailableSince = "25.0")]
    [JsonProperty("staticIpScore")]
    [System.Text.Json.Serialization.JsonPropertyName("staticIpScore")]
    public short? StaticIpScore { get; set; }

    /// <summary>
    /// Confidence on the accuracy of the first subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "Confidence on accuracy of first subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision1Confidence")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision1Confidence")]
    public int? Subdivision1Confidence { get; set; }

    /// <summary>
    /// ISO code of the first subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "ISO code of first subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision1IsoCode")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision1IsoCode")]
    public string Subdivision1IsoCode { get; set; }

    /// <summary>
    /// Name of the first subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "English name of first subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision1Name")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision1Name")]
    public string Subdivision1Name { get; set; }

    /// <summary>
    /// Confidence on the accuracy of the second subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "Confidence on accuracy of second subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision2Confidence")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision2Confidence")]
    public int? Subdivision2Confidence { get; set; }

    /// <summary>
    /// ISO code of the second subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "ISO code of second subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision2IsoCode")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision2IsoCode")]
    public string Subdivision2IsoCode { get; set; }

    /// <summary>
    /// Name of the second subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "English name of second subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision2Name")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision2Name")]
    public string Subdivision2Name { get; set; }

    /// <summary>
    /// Confidence on the accuracy of the third subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "Confidence on accuracy of third subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision3Confidence")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision3Confidence")]
    public int? Subdivision3Confidence { get; set; }

    /// <summary>
    /// ISO code of the third subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "ISO code of third subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision3IsoCode")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision3IsoCode")]
    public string Subdivision3IsoCode { get; set; }

    /// <summary>
    /// Name of the third subdivision (e.g. province or state).
    /// </summary>
    [JsonDocumentation(
        "English name of third subdivision.",
        AvailableSince = "25.0")]
    [JsonProperty("subdivision3Name")]
    [System.Text.Json.Serialization.JsonPropertyName("subdivision3Name")]
    public string Subdivision3Name { get; set; }

    /// <summary>
    /// Whether retrieved from the backing database.
    /// </summary>
    [JsonDocumentation(
        "Whether the data originated from the backing database cache.",
        AvailableSince = "26.0")]
    [JsonProperty("databaseCacheOriginated")]
    [System.Text.Json.Serialization.JsonPropertyName("databaseCacheOriginated")]
    public bool? DatabaseCacheOriginated { get; set; }

    /// <summary>
    /// Clones the current object.
    /// </summary>
    /// <param name="owner">Owner of the diagnostics.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Clone fo current object.</returns>
    public IpValidationOutcome Clone(
        GlobalState      owner,
        ExecutionOptions executionOptions)
    {
        // Address, query type and origin code go through the constructor; the initializer then
        // copies every other settable property, assigning IpV6Address a second time, which the
        // private setter allows inside this class. Reference values such as the IPAddress and the
        // strings are assigned, so the clone and the source refer to the same instances. The owner
        // and options reach only the constructor's null check, which cannot fire here because
        // IpV6Address is never null. A property added to this class must also be added here, or
        // clones leave it at its default.
        return new IpValidationOutcome(owner, executionOptions, IpV6Address, QueryType, OriginCode)
        {
            AutonomousSystemNumber      = AutonomousSystemNumber,
            AutonomousSystemOrganization = AutonomousSystemOrganization,
            AverageIncome               = AverageIncome,
            CityConfidence              = CityConfidence,
            CityName                    = CityName,
            ContinentCode               = ContinentCode,
            CountryConfidence           = CountryConfidence,
            CountryCpiScoreAverage      = CountryCpiScoreAverage,
            CountryCpiStandardDeviation = CountryCpiStandardDeviation,
            CountryIsoCode              = CountryIsoCode,
            CountryName                 = CountryName,
            DatabaseCacheOriginated     = DatabaseCacheOriginated,
            Domain                      = Domain,
            IpV6Address                 = IpV6Address,
            IsAccepted                  = IsAccepted,
            IsAnonymous                 = IsAnonymous,
            IsAnonymousVpn              = IsAnonymousVpn,
            IsCountryInEuropeanUnion    = IsCountryInEuropeanUnion,
            IsHostingProvider           = IsHostingProvider,
            Isp                         = Isp,
            IsPublicProxy               = IsPublicProxy,
            IsTorExitNode               = IsTorExitNode,
            Latitude                    = Latitude,
            LocationAccuracyRadius      = LocationAccuracyRadius,
            Longitude                   = Longitude,
            Organization                = Organization,
            PopulationDensity           = PopulationDensity,
            PostalCode                  = PostalCode,
            PostalConfidence            = PostalConfidence,
            RejectionReasonCode         = RejectionReasonCode,
            RejectionReasonText         = RejectionReasonText,
            StaticIpScore               = StaticIpScore,
            Subdivision1Confidence      = Subdivision1Confidence,
            Subdivision1IsoCode         = Subdivision1IsoCode,
            Subdivision1Name            = Subdivision1Name,
            Subdivision2Confidence      = Subdivision2Confidence,
            Subdivision2IsoCode         = Subdivision2IsoCode,
            Subdivision2Name            = Subdivision2Name,
            Subdivision3Confidence      = Subdivision3Confidence,
            Subdivision3IsoCode         = Subdivision3IsoCode,
            Subdivision3Name            = Subdivision3Name,
            TimeZone                    = TimeZone,
            UserCount                   = UserCount,
            UserType                    = UserType,
            LastSeenDate                = LastSeenDate,
            QueryDate                   = QueryDate,
            DaysSeenCount               = DaysSeenCount,
            Network                     = Network,
            NetworkMask                 = NetworkMask,
            ConnectionType              = ConnectionType,
            RegisteredCountryIsoCode    = RegisteredCountryIsoCode,
        };
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owner of the diagnostics.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="ipV6Address">IP address to validate.</param>
    /// <param name="queryType">Type of query.</param>
    /// <param name="originCode">Origin code of the validation.</param>
    public IpValidationOutcome(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        IPAddress          ipV6Address,
        string             queryType,
        string             originCode)
    {
        // The address is the one value that must be present: ToString calls GetDatabaseString on
        // it without checking for null, and Validate and Clone read it freely.
        if (ipV6Address == null)
        {
            // Construction fails with trace code itgenive001, so no outcome object ever exists
            // without an address.
            throw new DraritixSystemException(owner, executionOptions, "itgenive001", "Missing IPv6 address.");
        }

        // The private setter means that from here on only this class, here and in Clone, can
        // replace the address.
        IpV6Address = ipV6Address;
        // QueryType and OriginCode keep public setters and may be changed later; null is accepted
        // for both.
        QueryType   = queryType;
        OriginCode  = originCode;
    }

    /// <summary>
    /// Validates the query result.
    /// </summary>
    /// <param name="owner">Owner of the diagnostics.</param>
    /// <param name="executionOptions">Execution options.</param>
    public void Validate(
        GlobalState      owner,
        ExecutionOptions executionOptions)
    {
        // Only checks whether IsAccepted agrees with the two rejection fields. It writes one trace
        // line per mismatch, has no throw of its own and changes no state, so an inconsistent
        // outcome still continues on its way. IsAccepted defaults to false, so an outcome on which
        // nothing has been set yet logs both itgenive003 and itgenive004.
        if (!IsAccepted)
        {
            // Code and text are checked separately, so a rejection with a code but empty text
            // produces exactly one message, itgenive004.
            if (string.IsNullOrEmpty(RejectionReasonCode))
            {
                // Each of the trace codes itgenive003 to itgenive006 marks one kind of mismatch,
                // and the address is included so the line can be matched to a request.
                DraritixTrace.WriteLine(owner, executionOptions, $"Rejection reason code is missing when not accepted for IP address '{IpV6Address}'.", "itgenive003");
            }

            if (string.IsNullOrEmpty(RejectionReasonText))
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Rejection reason text is missing when not accepted for IP address '{IpV6Address}'.", "itgenive004");
            }
        }

        // Mirrors the rejected case: when accepted, any non-empty code or text is reported, each
        // under its own trace code, so an accepted outcome carrying both logs two lines.
        if (!string.IsNullOrEmpty(RejectionReasonCode) && IsAccepted)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Rejection reason code is specified when accepted for IP address '{IpV6Address}'.", "itgenive005");
        }

        if (!string.IsNullOrEmpty(RejectionReasonText) && IsAccepted)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Rejection reason text is specified when accepted for IP address '{IpV6Address}'.", "itgenive006");
        }
    }

    /// <summary>
    /// Decorates the exception.
    /// </summary>
    /// <param name="owner">Owner of the diagnostics.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="ex">Exception.</param>
    public void DecorateException(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        Exception        ex)
    {
        // The keys share the "draritix-ip-validate-address-" prefix so the values can be found
        // together in the exception data. Anyone reading these keys elsewhere depends on their
        // exact spelling. The first value comes from executionOptions.GuiExternalIpV6Address
        // rather than from IpV6Address, so it reflects the options passed in. Nullable values are
        // passed untyped and may be null.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-ip", executionOptions.GuiExternalIpV6Address);
        // Each call reads the property's value at that moment, so decorating before the geo fields
        // are filled passes nulls under these keys.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-city-confidence", CityConfidence);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-city-name", CityName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-country-confidence", CountryConfidence);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-country-iso-code", CountryIsoCode);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-country-name", CountryName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-latitude", Latitude);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-location-radius", LocationAccuracyRadius);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-longitude", Longitude);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-rejection-reason-code", RejectionReasonCode);
        // RejectionReasonLabel is computed from the code and text recorded under the neighbouring
        // keys, and is null whenever the code is null or empty.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-rejection-reason-label", RejectionReasonLabel);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-rejection-reason-text", RejectionReasonText);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ip-validate-address-user-type", UserType);
    }

    /// <summary>
    /// Guessed languate.
    /// </summary>
    [JsonDocumentation(
        "Guessed language code from the IP-address.",
        Example = "nl",
        AvailableSince = "25.0")]
    [JsonProperty("guessedLanguageCode")]
    [System.Text.Json.Serialization.JsonPropertyName("guessedLanguageCode")]
    public string GuessedLanguageCode
    {
        // Computed on every read and, unlike the label, serialized under guessedLanguageCode, so
        // the lookup below runs each time the object is written to JSON. It has no setter, so
        // Clone has nothing to copy for it.
        get
        {
            // Upper-cased copy used for the CountryInfo lookup and for
            // IsLanguageGuessedBySubdivision; ToUpper follows the current culture, and a null code
            // stays null.
            string countryIsoCodeUpper = CountryIsoCode?.ToUpper();
            
            // Takes the first CountryInfo.All entry whose ISO code matches and which has a single
            // language code, but only when ValidateResponse.IsLanguageGuessedBySubdivision does
            // not flag the country. If the lookup finds nothing or the country is flagged, control
            // falls through to the subdivision tables.
            if (CountryInfo.All.FirstOrDefault(n => n.IsoCode == countryIsoCodeUpper && !string.IsNullOrEmpty(n.SingleLanguageCode)) is { } languageInfo &&
                !string.IsNullOrEmpty(languageInfo.SingleLanguageCode) &&
                !ValidateResponse.IsLanguageGuessedBySubdivision(countryIsoCodeUpper))
            {
                // SingleLanguageCode is returned exactly as CountryInfo stores it, with no case
                // change.
                return languageInfo.SingleLanguageCode
                    ;
            }
            
            // This comparison and the two after it use CountryIsoCode as stored, not the
            // upper-cased copy used above.
            if (CountryIsoCode == CountryInfo.Belgium.IsoCode)
            {
                // Subdivision1IsoCode picks the language: "VLG" gives "nl" and "WAL" gives "fr",
                // while "BRU", any other code and null all give "en", because null matches no
                // constant arm and lands on the discard.
                return Subdivision1IsoCode switch
                {
                    "VLG" => "nl",
                    "WAL" => "fr",
                    "BRU" => "en",
                    _     => "en"
                };
            }
                        
            // Same fall-through rule as the Belgian branch: it is reached only when neither the
            // single-language lookup nor Belgium applied.
            if (CountryIsoCode == CountryInfo.Canada.IsoCode)
            {
                // Only "QC" changes the result, to "fr"; each listed province or territory, and
                // any unlisted or null code, gives "en".
                return Subdivision1IsoCode switch
                {
                    "QC" => "fr",
                    "AB" => "en",
                    "BC" => "en",
                    "MB" => "en",
                    "NB" => "en",
                    "NL" => "en",
                    "NS" => "en",
                    "NT" => "en",
                    "NU" => "en",
                    "ON" => "en",
                    "PE" => "en",
                    "SK" => "en",
                    "YT" => "en",
                    _    => "en"
                };
            }

            // Cantons GE, JU, NE and VD map to "fr", TI maps to "it", and every other listed code
            // maps to "de"; an unlisted or null subdivision gives "en" rather than a Swiss
            // language.
            if (CountryIsoCode == CountryInfo.Switzerland.IsoCode)
            {
                // https://en.wikipedia.org/wiki/List_of_the_ISO_3166-2_codes_for_Switzerland

                return Subdivision1IsoCode switch
                {
                    "AG" => "de",
                    "AI" => "de",
                    "AR" => "de",
                    "BE" => "de",
                    "BL" => "de",
                    "BS" => "de",
                    "FR" => "de",
                    "GE" => "fr",
                    "GL" => "de",
                    "GR" => "de",
                    "JU" => "fr",
                    "LU" => "de",
                    "NE" => "fr",
                    "NW" => "de",
                    "OW" => "de",
                    "SG" => "de",
                    "SH" => "de",
                    "SZ" => "de",
                    "SO" => "de",
                    "TI" => "it",
                    "TG" => "de",
                    "UR" => "de",
                    "VD" => "fr",
                    "VS" => "de",
                    "ZG" => "de",
                    "ZH" => "de",
                    _    => "en"
                };
            }

            // Fallback for every other country, for a code the lookup did not match, and for a
            // flagged country outside the three tables above.
            return "en";
        }
    }

    /// <summary>
    /// String representation.
    /// </summary>
    /// <returns>String representation.</returns>
    public override string ToString()
    {
        // Short form for logs: the address, a colon, the accept flag, and for rejections a dash
        // with the code, for example "<address>: False-R12" or "<address>: True".
        StringBuilder sb = new StringBuilder(128);

        // The constructor guarantees a non-null address, so this call needs no guard.
        sb.Append(IpV6Address.GetDatabaseString());
        sb.Append(": ");
        // A bool appends as "True" or "False".
        sb.Append(IsAccepted);

        // Accepted outcomes omit the dash and the code even when a code is set, a state that
        // Validate reports as itgenive005.
        if (!IsAccepted)
        {
            sb.Append('-');
            // A null or empty code appends nothing, leaving the string ending in a bare dash.
            sb.Append(RejectionReasonCode);
        }

        return sb.ToString();
    }
}
