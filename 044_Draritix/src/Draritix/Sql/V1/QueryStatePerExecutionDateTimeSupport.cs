using System;

namespace Draritix.Sql.V1;

/// <summary>
/// The moment "now" of the statements: a time set in place of the clock, and the local time of a
/// moment in UTC.
/// </summary>
internal static class DateTimeSupport
{
    /// <summary>
    /// Moment in UTC which the statements take as now instead of the clock; null to use the clock.
    /// </summary>
    public static DateTime? OverriddenUtcNow { get; set; }

    /// <summary>
    /// Local time of the machine at the moment <paramref name="utc"/>.
    /// </summary>
    public static DateTime ToLocalDateTime(DateTime utc)
    {
        return DateTime.SpecifyKind(utc, DateTimeKind.Utc).ToLocalTime();
    }
}
