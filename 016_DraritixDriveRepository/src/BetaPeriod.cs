using System;

namespace Draritix.Drive.Repository;

/// <summary>
/// The limited beta period of the drive connector.
///
/// Once the end date has passed, a connect fails and points to a newer release. Within the
/// warning days before the end date the beta ends soon.
///</summary>
public static class BetaPeriod
{
    /// <summary>
    /// Message code of the beta over error.
    ///</summary>
    public const string MessageCode = "itgendrv005";

    /// <summary>
    /// Number of days before the end of the beta period in which it ends soon.
    ///</summary>
    public const int WarningDays = 14;

    /// <summary>
    /// Date, as UTC, after which the beta no longer connects.
    ///</summary>
    public static readonly DateTime EndsUtc = new DateTime(2027, 2, 6, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// True when the UTC time lies on or after the end of the beta period.
    ///</summary>
    public static bool IsOver(DateTime nowUtc)
    {
        // The end instant itself already counts as over, so a call exactly at midnight UTC of the
        // end date is refused.
        return nowUtc >= EndsUtc;
    }

    /// <summary>
    /// True when the beta ends within the next warning days, as UTC.
    ///</summary>
    public static bool EndsSoon(DateTime nowUtc)
    {
        // Spans exactly 14 days before the end: at 14 days left this is true, at 14 days and one
        // tick left false, and at the end instant false because IsOver takes over.
        return !IsOver(nowUtc) && EndsUtc - nowUtc <= TimeSpan.FromDays(WarningDays);
    }

    /// <summary>
    /// Fails when the beta period is over.
    ///</summary>
    public static void EnsureNotOver(DateTime nowUtc)
    {
        // Callers must pass UTC; a local time compared against the UTC end shifts the cut-off by
        // the zone offset.
        if (IsOver(nowUtc))
        {
            throw new BetaPeriodOverException(EndsUtc);
        }
    }
}
