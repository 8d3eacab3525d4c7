using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// Response to an IP-address validation request: whether the address is accepted,
/// and the GeoIP details — location, confidence, network and risk signals — behind that
/// decision.
/// </summary>
[JsonDocumentation("Response to an IP-address validation request: whether the address is accepted, and the GeoIP details — location, confidence, network and risk signals — behind that decision.", Title = "Validate Response", AvailableSince = "17.32")]
public class ValidateResponse : BaseCustomerServiceResponse
{
  /// <summary>
  /// IP address that was validated.
  /// </summary>
  [JsonDocumentation("IP address that was validated.", Format = "ipv6", AvailableSince = "23.0")]
  [JsonProperty(PropertyName = "IpAddress")]
  [JsonPropertyName("IpAddress")]
  public string IpV6Address { get; set; }

  /// <summary>
  /// Whether the IP address is acceptable for using Draritix software.
  /// </summary>
  [JsonDocumentation("Whether the IP address is acceptable for using Draritix software.", AvailableSince = "17.32")]
  [JsonProperty("IsIpAddressAccepted")]
  [JsonPropertyName("IsIpAddressAccepted")]
  public bool IsIpAddressAccepted { get; set; }

  /// <summary>
  /// Text explaining why the IP address was rejected; absent when accepted.
  /// </summary>
  [JsonDocumentation("Text explaining why the IP address was rejected; absent when accepted.", AvailableSince = "17.32")]
  [JsonProperty("RejectionReason")]
  [JsonPropertyName("RejectionReason")]
  public string RejectionReasonText { get; set; }

  /// <summary>
  /// Code identifying why the IP address was rejected; absent when accepted.
  /// </summary>
  [JsonDocumentation("Code identifying why the IP address was rejected; absent when accepted.", AvailableSince = "17.32")]
  [JsonProperty("RejectionReasonCode")]
  [JsonPropertyName("RejectionReasonCode")]
  public string RejectionReasonCode { get; set; }

  /// <summary>
  /// Name of the city the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Name of the city the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("CityName")]
  [JsonPropertyName("CityName")]
  public string CityName { get; set; }

  /// <summary>
  /// Name of the country the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Name of the country the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("CountryName")]
  [JsonPropertyName("CountryName")]
  public string CountryName { get; set; }

  /// <summary>
  /// ISO code of the country the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("ISO code of the country the IP address geolocates to.", Example = "NL", AvailableSince = "17.32")]
  [JsonProperty("CountryIsoCode")]
  [JsonPropertyName("CountryIsoCode")]
  public string CountryIsoCode { get; set; }

  /// <summary>
  /// Type of user the IP address is associated with, such as a residential or business
  /// connection.
  /// </summary>
  [JsonDocumentation("Type of user the IP address is associated with, such as a residential or business connection.", AvailableSince = "17.32")]
  [JsonProperty("UserType")]
  [JsonPropertyName("UserType")]
  public string UserType { get; set; }

  /// <summary>
  /// Type of query used to look up the IP address.
  /// </summary>
  [JsonDocumentation("Type of query used to look up the IP address.", AvailableSince = "25.0")]
  [JsonProperty("QueryType")]
  [JsonPropertyName("QueryType")]
  public string QueryType { get; set; }

  /// <summary>
  /// Confidence, from 0 to 100%, that the city name is correct.
  /// </summary>
  [JsonDocumentation("Confidence, from 0 to 100%, that the city name is correct.", AvailableSince = "17.32")]
  [JsonProperty("CityConfidence")]
  [JsonPropertyName("CityConfidence")]
  public int? CityConfidence { get; set; }

  /// <summary>
  /// Radius, in kilometres, within which the true location of the IP address is likely
  /// to fall.
  /// </summary>
  [JsonDocumentation("Radius, in kilometres, within which the true location of the IP address is likely to fall.", AvailableSince = "17.32")]
  [JsonProperty("LocationAccuracyRadius")]
  [JsonPropertyName("LocationAccuracyRadius")]
  public int? LocationAccuracyRadius { get; set; }

  /// <summary>
  /// Confidence, from 0 to 100%, that the country name is correct.
  /// </summary>
  [JsonDocumentation("Confidence, from 0 to 100%, that the country name is correct.", AvailableSince = "17.32")]
  [JsonProperty("CountryConfidence")]
  [JsonPropertyName("CountryConfidence")]
  public int? CountryConfidence { get; set; }

  /// <summary>
  /// Longitude of the location the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Longitude of the location the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("Longitude")]
  [JsonPropertyName("Longitude")]
  public double? Longitude { get; set; }

  /// <summary>
  /// Latitude of the location the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Latitude of the location the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("Latitude")]
  [JsonPropertyName("Latitude")]
  public double? Latitude { get; set; }

  /// <summary>
  /// Average income (USD) in the region the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Average income (USD) in the region the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("AverageIncome")]
  [JsonPropertyName("AverageIncome")]
  public int? AverageIncome { get; set; }

  /// <summary>
  /// Population density of the region the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Population density of the region the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("PopulationDensity")]
  [JsonPropertyName("PopulationDensity")]
  public int? PopulationDensity { get; set; }

  /// <summary>
  /// Time zone of the location the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Time zone of the location the IP address geolocates to.", Example = "Europe/Amsterdam", AvailableSince = "17.32")]
  [JsonProperty("TimeZone")]
  [JsonPropertyName("TimeZone")]
  public string TimeZone { get; set; }

  /// <summary>
  /// Postal code of the location the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Postal code of the location the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("PostalCode")]
  [JsonPropertyName("PostalCode")]
  public string PostalCode { get; set; }

  /// <summary>
  /// Confidence, from 0 to 100%, that the postal code is correct.
  /// </summary>
  [JsonDocumentation("Confidence, from 0 to 100%, that the postal code is correct.", AvailableSince = "17.32")]
  [JsonProperty("PostalConfidence")]
  [JsonPropertyName("PostalConfidence")]
  public int? PostalConfidence { get; set; }

  /// <summary>
  /// Domain associated with the IP address.
  /// </summary>
  [JsonDocumentation("Domain associated with the IP address.", AvailableSince = "17.32")]
  [JsonProperty("Domain")]
  [JsonPropertyName("Domain")]
  public string Domain { get; set; }

  /// <summary>
  /// Whether the IP address reflects anonymous access.
  /// </summary>
  [JsonDocumentation("Whether the IP address reflects anonymous access.", AvailableSince = "17.32")]
  [JsonProperty("IsAnonymous")]
  [JsonPropertyName("IsAnonymous")]
  public bool? IsAnonymous { get; set; }

  /// <summary>
  /// Whether the IP address reflects an anonymous VPN access.
  /// </summary>
  [JsonDocumentation("Whether the IP address reflects an anonymous VPN access.", AvailableSince = "17.32")]
  [JsonProperty("IsAnonymousVpn")]
  [JsonPropertyName("IsAnonymousVpn")]
  public bool? IsAnonymousVpn { get; set; }

  /// <summary>
  /// Whether the IP address reflects a hosting provider.
  /// </summary>
  [JsonDocumentation("Whether the IP address reflects a hosting provider.", AvailableSince = "17.32")]
  [JsonProperty("IsHostingProvider")]
  [JsonPropertyName("IsHostingProvider")]
  public bool? IsHostingProvider { get; set; }

  /// <summary>
  /// Whether the IP address reflects a public proxy.
  /// </summary>
  [JsonDocumentation("Whether the IP address reflects a public proxy.", AvailableSince = "17.32")]
  [JsonProperty("IsPublicProxy")]
  [JsonPropertyName("IsPublicProxy")]
  public bool? IsPublicProxy { get; set; }

  /// <summary>
  /// Whether the IP address reflects a TOR exit node.
  /// </summary>
  [JsonDocumentation("Whether the IP address reflects a TOR exit node.", AvailableSince = "17.32")]
  [JsonProperty("IsTorExitNode")]
  [JsonPropertyName("IsTorExitNode")]
  public bool? IsTorExitNode { get; set; }

  /// <summary>
  /// Internet service provider the IP address belongs to.
  /// </summary>
  [JsonDocumentation("Internet service provider the IP address belongs to.", AvailableSince = "17.32")]
  [JsonProperty("Isp")]
  [JsonPropertyName("Isp")]
  public string Isp { get; set; }

  /// <summary>
  /// Name of the organization the IP address belongs to.
  /// </summary>
  [JsonDocumentation("Name of the organization the IP address belongs to.", AvailableSince = "17.32")]
  [JsonProperty("Organization")]
  [JsonPropertyName("Organization")]
  public string Organization { get; set; }

  /// <summary>
  /// Code identifying the origin of the request being validated.
  /// </summary>
  [JsonDocumentation("Code identifying the origin of the request being validated.", AvailableSince = "26.0")]
  [JsonProperty("OriginCode")]
  [JsonPropertyName("OriginCode")]
  public string OriginCode { get; set; }

  /// <summary>
  /// Number of users that shared the IP address during the last 24 hours.
  /// </summary>
  [JsonDocumentation("Number of users that shared the IP address during the last 24 hours.", AvailableSince = "17.32")]
  [JsonProperty("UserCount")]
  [JsonPropertyName("UserCount")]
  public int? UserCount { get; set; }

  /// <summary>
  /// Score indicating how likely the IP address is to be static.
  /// </summary>
  [JsonDocumentation("Score indicating how likely the IP address is to be static.", AvailableSince = "17.32")]
  [JsonProperty("StaticIpScore")]
  [JsonPropertyName("StaticIpScore")]
  public short? StaticIpScore { get; set; }

  /// <summary>
  /// Confidence, from 0 to 100%, that the first-level subdivision is correct.
  /// </summary>
  [JsonDocumentation("Confidence, from 0 to 100%, that the first-level subdivision is correct.", AvailableSince = "17.32")]
  [JsonProperty("Subdivision1Confidence")]
  [JsonPropertyName("Subdivision1Confidence")]
  public int? Subdivision1Confidence { get; set; }

  /// <summary>
  /// ISO code of the first-level subdivision the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("ISO code of the first-level subdivision the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("Subdivision1IsoCode")]
  [JsonPropertyName("Subdivision1IsoCode")]
  public string Subdivision1IsoCode { get; set; }

  /// <summary>
  /// Confidence, from 0 to 100%, that the second-level subdivision is correct.
  /// </summary>
  [JsonDocumentation("Confidence, from 0 to 100%, that the second-level subdivision is correct.", AvailableSince = "17.32")]
  [JsonProperty("Subdivision2Confidence")]
  [JsonPropertyName("Subdivision2Confidence")]
  public int? Subdivision2Confidence { get; set; }

  /// <summary>
  /// ISO code of the second-level subdivision the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("ISO code of the second-level subdivision the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("Subdivision2IsoCode")]
  [JsonPropertyName("Subdivision2IsoCode")]
  public string Subdivision2IsoCode { get; set; }

  /// <summary>
  /// Confidence, from 0 to 100%, that the third-level subdivision is correct.
  /// </summary>
  [JsonDocumentation("Confidence, from 0 to 100%, that the third-level subdivision is correct.", AvailableSince = "17.32")]
  [JsonProperty("Subdivision3Confidence")]
  [JsonPropertyName("Subdivision3Confidence")]
  public int? Subdivision3Confidence { get; set; }

  /// <summary>
  /// ISO code of the third-level subdivision the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("ISO code of the third-level subdivision the IP address geolocates to.", AvailableSince = "17.32")]
  [JsonProperty("Subdivision3IsoCode")]
  [JsonPropertyName("Subdivision3IsoCode")]
  public string Subdivision3IsoCode { get; set; }

  /// <summary>
  /// Autonomous System Number the IP address belongs to.
  /// </summary>
  [JsonDocumentation("Autonomous System Number the IP address belongs to.", AvailableSince = "22.0")]
  [JsonProperty("AutonomousSystemNumber")]
  [JsonPropertyName("AutonomousSystemNumber")]
  public int? AutonomousSystemNumber { get; set; }

  /// <summary>
  /// Name of the organization that holds the Autonomous System the IP address belongs to.
  /// </summary>
  [JsonDocumentation("Name of the organization that holds the Autonomous System the IP address belongs to.", AvailableSince = "22.0")]
  [JsonProperty("AutonomousSystemOrganization")]
  [JsonPropertyName("AutonomousSystemOrganization")]
  public string AutonomousSystemOrganization { get; set; }

  /// <summary>
  /// Network the IP address belongs to, in CIDR notation.
  /// </summary>
  [JsonDocumentation("Network the IP address belongs to, in CIDR notation.", Example = "203.0.113.0/24", AvailableSince = "27.0")]
  [JsonProperty("Network")]
  [JsonPropertyName("Network")]
  public string Network { get; set; }

  /// <summary>
  /// Code of the continent the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Code of the continent the IP address geolocates to.", Example = "EU", AvailableSince = "27.0")]
  [JsonProperty("ContinentCode")]
  [JsonPropertyName("ContinentCode")]
  public string ContinentCode { get; set; }

  /// <summary>
  /// Name of the first-level subdivision the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Name of the first-level subdivision the IP address geolocates to.", AvailableSince = "27.0")]
  [JsonProperty("Subdivision1Name")]
  [JsonPropertyName("Subdivision1Name")]
  public string Subdivision1Name { get; set; }

  /// <summary>
  /// Name of the second-level subdivision the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Name of the second-level subdivision the IP address geolocates to.", AvailableSince = "27.0")]
  [JsonProperty("Subdivision2Name")]
  [JsonPropertyName("Subdivision2Name")]
  public string Subdivision2Name { get; set; }

  /// <summary>
  /// Name of the third-level subdivision the IP address geolocates to.
  /// </summary>
  [JsonDocumentation("Name of the third-level subdivision the IP address geolocates to.", AvailableSince = "27.0")]
  [JsonProperty("Subdivision3Name")]
  [JsonPropertyName("Subdivision3Name")]
  public string Subdivision3Name { get; set; }

  /// <summary>
  /// Brand of the product that requested the validation.
  /// </summary>
  [JsonDocumentation("Brand of the product that requested the validation.", AvailableSince = "26.0")]
  [JsonProperty("ProductBrandName")]
  [JsonPropertyName("ProductBrandName")]
  public string ProductBrandName { get; set; }

  /// <summary>
  /// Name of the caller's application, without its version.
  /// </summary>
  [JsonDocumentation("Name of the caller's application, without its version.", AvailableSince = "26.0")]
  [JsonProperty("ApplicationNameWithoutVersion")]
  [JsonPropertyName("ApplicationNameWithoutVersion")]
  public string ApplicationNameWithoutVersion { get; set; }

  /// <summary>
  /// Version of the caller's application.
  /// </summary>
  [JsonDocumentation("Version of the caller's application.", AvailableSince = "26.0")]
  [JsonProperty("ApplicationVersion")]
  [JsonPropertyName("ApplicationVersion")]
  public string ApplicationVersion { get; set; }

  /// <summary>
  /// Details of the validation, composed for display.
  /// </summary>
  [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "17.32")]
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  public string Details
  {
    get
    {
      // Capacity for about four segments of roughly 60 characters each. This only avoids regrowth
      // for typical output, and the builder still grows for longer names.
      StringBuilder sb = new StringBuilder(4 * 60);

      // Each segment is written only when its source value is present, so an empty response yields
      // an empty string. Segments always appear in the order city, country, radius, user type.
      if (!String.IsNullOrEmpty(CityName))
      {
        sb.AppendSeparated("city ", ", ");
        sb.Append(CityName);
        sb.Append(" (");
        // The "N0" format prints a whole number with the current culture's group separators and no
        // decimals. For example, a city "Utrecht" with confidence 80 gives "city Utrecht (80%)". A
        // null confidence formats as empty text, so the segment becomes "city Utrecht (%)".
        sb.AppendFormat("{0:N0}", CityConfidence);
        sb.Append("%)");
      }

      if (!String.IsNullOrEmpty(CountryName))
      {
        sb.AppendSeparated("country ", ", ");
        sb.Append(CountryName);
        sb.Append(" (");
        // The country segment has the same shape as the city one. For example, "Netherlands" with
        // confidence 99 gives "country Netherlands (99%)".
        sb.AppendFormat("{0:N0}", CountryConfidence);
        sb.Append("%)");
      }

      // The radius segment depends on the value itself rather than on a name, so a radius of 0 is
      // still shown as "radius 0 km". A radius of 1500 shows as "radius 1,500 km" in an English
      // culture.
      if (LocationAccuracyRadius != null)
      {
        sb.AppendSeparated("radius ", ", ");
        sb.AppendFormat("{0:N0}", LocationAccuracyRadius);
        sb.Append(" km");
      }

      if (!String.IsNullOrEmpty(UserType))
      {
        sb.AppendSeparated("user type ", ", ");
        sb.Append(UserType);
      }

      // The result is computed again on every read and is never serialized, because both JSON
      // libraries are told to ignore this property.
      return sb.ToString();
    }
  }

  /// <summary>
  /// Returns true for the countries whose language cannot be taken from the country alone. For
  /// these, GuessedLanguageCode looks at Subdivision1IsoCode instead. The comparison ignores case,
  /// so "be" and "BE" both match. A null code matches none of them and gives false.
  /// </summary>
  public static bool IsLanguageGuessedBySubdivision(string countryIsoCode)
  {
    return
      String.Equals(countryIsoCode, CountryInfo.Belgium.IsoCode, StringComparison.OrdinalIgnoreCase) ||
      String.Equals(countryIsoCode, CountryInfo.Canada.IsoCode, StringComparison.OrdinalIgnoreCase) ||
      String.Equals(countryIsoCode, CountryInfo.Switzerland.IsoCode, StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Guesses a two-letter language code from the geolocation. The result is never null, and "en" is
  /// the fallback whenever no rule applies.
  /// </summary>
  public string GuessedLanguageCode
  {
    get
    {
      string language;

      if (this is not null)
      {
        // Upper-cases the code so it can match the IsoCode values in CountryInfo.All. A null code
        // stays null and matches no entry that has an IsoCode.
        var countryIsoCodeUpper = this.CountryIsoCode?.ToUpper();

        // Only countries with a single language code are candidates, so multilingual entries are
        // skipped here. When nothing matches, FirstOrDefault returns the default of the element
        // type.
        var countryInfo =
          CountryInfo.All.
            FirstOrDefault(
              x => x.IsoCode == countryIsoCodeUpper && !String.IsNullOrEmpty(x.SingleLanguageCode)
            );

        // This order matters. A single-language match is used only if the country is not one of
        // the subdivision-based countries. Without the second condition, Belgium, Canada or
        // Switzerland would skip their regional rules whenever CountryInfo gave them a single
        // language.
        if (!String.IsNullOrEmpty(countryInfo.SingleLanguageCode)
            && !IsLanguageGuessedBySubdivision(countryIsoCodeUpper)
           )
        { 
          language = countryInfo.SingleLanguageCode;
        }
        else if (this.CountryIsoCode == CountryInfo.Belgium.IsoCode)
        {
          // For Belgium, the language follows the first-level subdivision. Brussels and any
          // unknown or missing subdivision both fall back to "en".
          if (this.Subdivision1IsoCode == "VLG")
          {
            language = "nl";
          }
          else if (this.Subdivision1IsoCode == "WAL")
          {
            language = "fr";
          }
          else if (this.Subdivision1IsoCode == "BRU")
          {
            // Brussels is given "en" rather than either regional language.
            language = "en";
          }
          else
          {
            language = "en";
          }
        }

        else if (this.CountryIsoCode == CountryInfo.Canada.IsoCode)
        {
          // For Canada, only Quebec maps to French. Every other province, or a missing
          // subdivision, gives "en".
          switch (this.Subdivision1IsoCode)
          {
            case "QC":
              language = "fr";
              break;
            default:
              language = "en";
              break;
          }
        }

        else if (this.CountryIsoCode == CountryInfo.Switzerland.IsoCode)
        {
          // For Switzerland, the language is chosen per canton code. Cantons listed under no case,
          // or a null subdivision, fall through to "en".
          switch (this.Subdivision1IsoCode)
          {
            case "GE":
            case "JU":
            case "NE":
            case "VD":
              // These cantons are mapped to French.
              language = "fr";
              break;
            case "TI":
              // This canton is mapped to Italian.
              language = "it";
              break;
            case "GR":
            case "GL":
            case "NW":
            case "VS":
            case "TG":
            case "LU":
            case "ZG":
            case "ZH":
            case "BL":
            case "BE":
            case "BS":
            case "UR":
            case "FR":
            case "OW":
            case "SH":
            case "SZ":
            case "SO":
            case "SG":
            case "AG":
            case "AI":
            case "AR":
              // These cantons are mapped to German, including a few bilingual ones that are placed
              // on the German side here.
              language = "de";
              break;
            default:
              language = "en";
              break;
          }
        }
        else
        {
          // A country with no single language code and no subdivision rule gets "en". This also
          // covers an unknown or null country code.
          language = "en";
        }
      }
      else
      {
        language = "en";
      }

      return language;
    }
  }

  /// <summary>
  /// Maps RejectionReasonCode to a public message code and an HTTP status, and builds the
  /// user-facing message from the validated IP address. The technical message is always null. The
  /// status is never null here, even though the tuple type allows it.
  /// </summary>
  public (string code, HttpStatusCode? statuscode, string responseMessage, string responseMessageTechnical) GetMessageCodes(
    GlobalState owner, 
    ExecutionOptions executionOptions
    )
  {
    (string, HttpStatusCode) ReturnGenericErrorCode()
    {
      // Unknown codes, including a null or empty RejectionReasonCode, are logged at error level
      // before the generic answer is returned. This way, new rejection codes that have no mapping
      // show up in the trace.
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Return generic error code itgenwed002 for rejection reason '" + this.RejectionReasonCode + "'.",
        "itgenwed074",
        LoggingLevel.Error,
        null,
        this.RejectionReasonCode
        );

      // Every unmapped reason becomes the generic code with status 400.
      return ("itgenwed002", HttpStatusCode.BadRequest);
    }

    // Several rejection codes share one message code, for example the locally separated network
    // codes. Some rejections use status 200 OK, so callers must check the message code and not
    // only the status. A code listed twice would keep only its first arm, because a switch
    // expression stops at the first match.
    var rejectionReason = RejectionReasonCode switch
    {
      "itgenscr245" => ("itgenwed015", HttpStatusCode.BadGateway), // Something went wrong validating your IP address. Please try again.
      "itgenivn001" => ("itgenwed006", HttpStatusCode.OK), // Anonymous Proxy. Using proxies is not permitted for reasons of security and eligibility to use Draritix software.
      "itgenivn002" => ("itgenwed007", HttpStatusCode.UnavailableForLegalReasons), // Satellite Provider. Using satellite providers is not permitted for reasons of security and eligibility to use Draritix software.
      "itgenivn003" => ("itgenwed008", HttpStatusCode.UnavailableForLegalReasons), // Country is embargoed. Embargoed countries are not allowed to obtain Draritix software.
      "itgenivn004" => ("itgenwed009", HttpStatusCode.UnavailableForLegalReasons), // Continent is blocked. Blocked continents are not allowed to obtain Draritix software.
      "itgenivn005" => ("itgenwed010", HttpStatusCode.UnavailableForLegalReasons), // Country is blocked. Blocked countries are not allowed to obtain Draritix software.
      "itgenivn006" => ("itgenwed011", HttpStatusCode.UnavailableForLegalReasons), // Subdivision is blocked. Blocked subdivisions are not allowed to obtain Draritix software.
      "itgenivn007" => ("itgenwed012", HttpStatusCode.BadRequest), // Invalid IPv4 or IPv6 address.
      "itgenivn023" => ("itgenwed033", HttpStatusCode.BadRequest), // IP address should not be empty.
      "itgenivn024" => ("itgenwed034", HttpStatusCode.BadRequest), // Private (local) IP addresses provided.
      "itgenivn008" => ("itgenwed013", HttpStatusCode.OK), // Locally separated networks are not allowed to obtain Draritix software.
      "itgenivn202" => ("itgenwed013", HttpStatusCode.OK), // Locally separated networks are not allowed to obtain Draritix software.
      "itgenivn203" => ("itgenwed013", HttpStatusCode.OK), // Locally separated networks are not allowed to obtain Draritix software.
      "itgenivn171" => ("itgenwed073", HttpStatusCode.OK), // Locally separated networks are not allowed to obtain Draritix software.
      "itgenivn212" => ("itgenwed073", HttpStatusCode.OK), // Locally separated networks are not allowed to obtain Draritix software.
      "itgenivn009" => ("itgenwed014", HttpStatusCode.UnavailableForLegalReasons), // Satellite providers are not allowed to obtain Draritix software.
      "itgenivn204" => ("itgenwed014", HttpStatusCode.UnavailableForLegalReasons), // Satellite providers are not allowed to obtain Draritix software.
      "itgenivn010" => ("itgenwed017", HttpStatusCode.OK), // For non-business countries, only business addresses and VPNs are allowed to obtain Draritix software.
      "itgenivn029" => ("itgenwed042", HttpStatusCode.OK), // Traffic from the USA should be via business connections to connect to Draritix services.
      "itgenivn030" => ("itgenwed050", HttpStatusCode.UnavailableForLegalReasons), // CIDR blocked are not allowed to obtain Draritix software.
      "itgenivn031" => ("itgenwed056", HttpStatusCode.UnavailableForLegalReasons), // Entire connection type(s) blocked are not allowed to obtain Draritix software.
      "itgenivn011" => ("itgenwed018", HttpStatusCode.OK), // Network domain is blocked.
      "itgenivn012" => ("itgenwed019", HttpStatusCode.OK), // User type is Hosting.
      "itgenivn013" => ("itgenwed020", HttpStatusCode.OK), // User type is Public.
      "itgenivn014" => ("itgenwed021", HttpStatusCode.OK), // ISP + org combination is blocked.
      "itgenivn015" => ("itgenwed022", HttpStatusCode.UnavailableForLegalReasons), // This network should not obtain Draritix software.
      "itgenivn016" => ("itgenwed023", HttpStatusCode.UnavailableForLegalReasons), // This organization should not obtain Draritix software.
      "itgenivn020" => ("itgenwed027", HttpStatusCode.OK), // Only specific combinations of countries are eligible to purchase Draritix software.
      "itgenivn021" => ("itgenwed028", HttpStatusCode.OK), // Network should have no primary subdivision (labeled `TT`).
      "itgenivn026" => ("itgenwed041", HttpStatusCode.UnavailableForLegalReasons), // USA region should not obtain Draritix software.
      "itgenivn027" => ("itgenwed039", HttpStatusCode.UnavailableForLegalReasons), // Subdivision combination should not obtain Draritix software.
      "itgenivn028" => ("itgenwed040", HttpStatusCode.UnavailableForLegalReasons), // User type should not obtain Draritix software.
      "itgenivn065" => ("itgenwed059", HttpStatusCode.UnavailableForLegalReasons), // Landlocked countries do not support remote desktops because they allow connections over the internet that seem to not be under control of the operator.
      "itgenivn206" => ("itgenwed059", HttpStatusCode.UnavailableForLegalReasons), // Landlocked countries do not support remote desktops because they allow connections over the internet that seem to not be under control of the operator.
      "itgenivn167" => ("itgenwed075", HttpStatusCode.BadRequest),
      "itgenivn210" => ("itgenwed075", HttpStatusCode.BadRequest),
      "itgenivn170" => ("itgenwed071", HttpStatusCode.UnavailableForLegalReasons), // GSA professionals that access using a VPN are not permitted to use RDC due to limitations in the integration with GSA services. Please use the online user interface instead.
      "itgenivn211" => ("itgenwed071", HttpStatusCode.UnavailableForLegalReasons), // GSA professionals that access using a VPN are not permitted to use RDC due to limitations in the integration with GSA services. Please use the online user interface instead.
      "itgenivn062" => ("itgenwed114", HttpStatusCode.ServiceUnavailable), // An attempt has been detected to use RDC in SIMULATION or PRODUCTION mode (not containing 'ACCEPTANCE') on a license that has been made exclusively available for the ACCEPTANCE mode. Please contact support if you are in the ACCEPTANCE or DEVELOP mode.
      "itgenivn205" => ("itgenwed115", HttpStatusCode.ServiceUnavailable), // An attempt has been detected to use RDC in DEVELOP or ACCEPTANCE mode on a license that has been made exclusively available for the PRODUCTION or SIMULATION mode. Please contact support if you are in the PRODUCTION or SIMULATION mode.
      "itgenivn141" => ("itgenwed116", HttpStatusCode.BadRequest), // Wirepas Mesh Network Routers should provide an expressed IPv4 or IPv6 <CODE>X-Forwarded-For</CODE> HTTP header value.
      "itgenivn169" => ("itgenwed117", HttpStatusCode.ServiceUnavailable), // Unexpected server error. Please try again.
      "itgenivn199" => ("itgenwed118", HttpStatusCode.UnavailableForLegalReasons), // Using the public IP addresses from some countries is blocked when no proper HTTP proxy headers are provided.
      "itgenivn207" => ("itgenwed119", HttpStatusCode.BadGateway),
      "itgenivn209" => ("itgenwed120", HttpStatusCode.BadGateway), // Signicat sandbox is not eligible to obtain Draritix software.
      "itgenscr246" => ("itgenwed016", HttpStatusCode.BadGateway), // Something went wrong validating your one-time validation token. Please try again.
      _ => ReturnGenericErrorCode()
    };

    // The message is the same for every rejection reason; only the code and status vary.
    // FormatSafe inserts IpV6Address into the translated template as its first placeholder.
    string responseMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_webcore_services_are_not_provided_par1").
      FormatSafe(this.IpV6Address) // This service is not provided for '{0}'.
      ;

    // No technical detail is ever returned, so callers get null in this position.
    string responseMessageTechnical =
      null;

    // Item1 is the message code and Item2 is the HTTP status from the matched switch arm.
    return (rejectionReason.Item1, rejectionReason.Item2, responseMessage, responseMessageTechnical);
  }

  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.ValidateResponse, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.ValidateResponse", AvailableSince = "24.0")]
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType { 
    // This is a get-only property whose value is fixed when the object is created, so deserialized
    // input cannot change it. It always holds "Draritix.Basics.ValidateResponse" unless the type
    // is renamed or moved, which would change the JSON output.
    get; 
  } = typeof(ValidateResponse).FullName;
}
