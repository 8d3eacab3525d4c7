/*
 * Yields one calendar row per day. The days are every date from 2010-01-01 to 2014-12-31 plus
 * those from 400 days before to 400 days after today's UTC date. The loop jumps over the dates
 * between the two ranges. Each row holds day, month and year numbers, the ISO week and ISO year,
 * the years and months of that week's Monday and Sunday, and a day offset from 1900-01-01.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class CalendarRows
{
    private static readonly DateTime IsoStartDate = new(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static readonly DateTime IsoEndDate = new(2014, 12, 31, 0, 0, 0, DateTimeKind.Utc);
    private static readonly DateTime CrmDateRef = new(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// The ISO week is the week number of the Thursday in the same Monday-based week. For
    /// 2010-01-01, a Friday, that Thursday is 2009-12-31, day 365, giving (364 / 7) + 1 = 53.
    /// </summary>
    private static int GetDayWeekIso(DateTime instance)
    {
        var dayNumber = ((int)instance.DayOfWeek + 6) % 7; // 0=ma … 6=zo
        var thursday = instance.Date.AddDays(3 - dayNumber);
        return (thursday.DayOfYear - 1) / 7 + 1;
    }

    /// <summary>
    /// The ISO year is the Thursday's year, so 2010-01-01 belongs to ISO year 2009.
    /// </summary>
    private static int GetDayYearIso(DateTime instance)
    {
        var dayNumber = ((int)instance.DayOfWeek + 6) % 7; // 0=ma … 6=zo
        var thursday = instance.Date.AddDays(3 - dayNumber);
        return thursday.Year;
    }

    [Exposed("bubs_kalender_v")]
    internal static IEnumerable<Dictionary<string, object>> GetCalendarRows(DummyEstateContext context)
    {
        var now = DateTime.UtcNow.Date;
        var endDate = now.AddDays(+400);
        var startDate = now.AddDays(-400);

        var current = IsoStartDate;
        while (current <= endDate)
        {
            // The two steps together set current to startDate, skipping every date after 2014 and
            // before the recent window.
            if (current > IsoEndDate && current < startDate)
            {
                current = startDate.AddDays(-1);
                current = current.AddDays(1);
                continue;
            }

            // Monday is 1 and Sunday is 7.
            var dagInWeekNummer = ((int)current.DayOfWeek + 6) % 7 + 1;
            var maandag = current.AddDays(1 - dagInWeekNummer);
            var zondag = maandag.AddDays(6);
            // All dates fall at midnight UTC, so this is a whole number of days. KLR_ID adds 1, so
            // 1900-01-01 would get ID 1.
            var dagSinds19000101 = (decimal)(current - CrmDateRef).TotalDays;

            yield return DummyEstateContext.Row(
                ("KLR_ID", dagSinds19000101 + 1),
                ("KLR_NK", current.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)),
                ("KLR_DAG_DATUM", current),
                ("KLR_DAG_IN_JAAR_NUMMER", (decimal)current.DayOfYear),
                ("KLR_DAG_IN_MAAND_NUMMER", (decimal)current.Day),
                ("KLR_DAG_IN_WEEK_NUMMER", (decimal)dagInWeekNummer),
                ("KLR_DAG_SINDS_19000101_NUMMER", dagSinds19000101),
                ("KLR_ISO_JAAR_NUMMER", (decimal)GetDayYearIso(current)),
                ("KLR_ISO_WEEK_NUMMER", (decimal)GetDayWeekIso(current)),
                ("KLR_WEEK_NUMMER", (decimal)GetDayWeekIso(current)),
                ("KLR_JAAR_NUMMER", (decimal)current.Year),
                ("KLR_MAAND_NUMMER", (decimal)current.Month),
                ("KLR_JAAR_NR_DAG1_IN_WEEK", (decimal)maandag.Year),
                ("KLR_MAAND_NR_DAG1_IN_WEEK", (decimal)maandag.Month),
                ("KLR_JAAR_NR_DAG7_IN_WEEK", (decimal)zondag.Year),
                ("KLR_MAAND_NR_DAG7_IN_WEEK", (decimal)zondag.Month),
                ("KLR_PERIODE_BOEKHOUDING", current.ToString("yyyy-MM", CultureInfo.InvariantCulture)));

            current = current.AddDays(1);
        }
    }
}
