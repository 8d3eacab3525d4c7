namespace Draritix.Web.Core.GeoIp;

/// <summary>
/// MaxMind country attribution for an IP address. Not all MaxMind data is always available;
///  optional properties can be <see langword="null" /> or <see langword="false"/>.
/// </summary>
/// <remarks>As documented by MaxMind in 'The GeoIP2/GeoLite2 Databases types'; see https://dev.maxmind.com/geoip/docs/databases/city-and-country .</remarks>
/// <param name="IsoCode">The ISO code of the country associated with the IP address; sometimes missing.</param>
/// <param name="IsInEuropeanUnion"><see langword="true"/> when the country associated with the IP address is in the European Union.</param>
/// <param name="ContinentCode">The code of the continent associated with the IP address; sometimes missing.</param>
/// <param name="BuildDateUtc">The build date in UTC of the MaxMind database the attribution was determined with.</param>
public sealed record GeoIpCountry(
    string IsoCode,
    bool IsInEuropeanUnion,
    string ContinentCode,
    DateTime BuildDateUtc);
