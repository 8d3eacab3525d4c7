using NodaTime;
using NodaTime.TimeZones;

namespace Draritix.Basics;

/// <summary>
/// Timezone handling.
/// </summary>
public static class Timezones
{
    /// <summary>
    /// Gets the date/time at the current time of the moment of the request for the indicated timezone.
    /// </summary>
    public static DateTime? GetCurrentDateTimeAtIanaTimezone(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           zoneId)
    {
        // Null or empty yields null instead of an exception, so callers can pass an optional zone
        // through unchanged.
        if (string.IsNullOrEmpty(zoneId))
            return null;

        // Tzdb lookup is case-sensitive on the zone id; an unknown id gives null here, not an
        // exception.
        var zone = DateTimeZoneProviders.Tzdb.GetZoneOrNull(zoneId);

        if (zone == null)
            throw new DraritixSystemException(owner, executionOptions, "itgentze001", "Unknown IANA timezone '" + zoneId + "'.");

        // The offset is taken at the current instant, so daylight saving is applied for today
        // rather than any fixed standard offset.
        var now = SystemClock.Instance.GetCurrentInstant();

        var offset = zone.GetUtcOffset(now);

        var zoned = now.WithOffset(offset);

        // The result has DateTimeKind.Unspecified because it is a wall-clock time in the zone;
        // treating it as UTC or local would shift it again.
        return zoned.LocalDateTime.ToDateTimeUnspecified();
    }

    /// <summary>
    /// Determines the IANA timezone of the country with the indicated ISO code.
    /// </summary>
    public static string GetIanaTimezoneOfCountry(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           countryIsoCode)
    {
        // Only the first zone listed for the country is returned, so countries with several zones
        // get a single, list-ordered answer; an unknown code yields null.
        if (string.IsNullOrEmpty(countryIsoCode))
            return null;

        return TzdbDateTimeZoneSource.Default
            .ZoneLocations?
            .FirstOrDefault(l => string.Equals(l.CountryCode, countryIsoCode, StringComparison.OrdinalIgnoreCase))
            ?.ZoneId;
    }
}
