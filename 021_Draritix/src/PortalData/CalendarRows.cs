namespace PortalData;

using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Data.Providers.Dummy;

internal static partial class CalendarRows
{
    /// <summary>
    /// List of calendar days.
    /// </summary>
    internal static IEnumerable<Dictionary<string, object>> GetRows()
    {
        // The window is based on the UTC date, so near midnight it can differ by a day from the
        // local date.
        DateTime today = DateTime.UtcNow.Date;
        DateTime windowStart = today.AddDays(-400d);
        DateTime windowEnd = today.AddDays(400d);

        // Days from FirstDay up to EarlyRangeEnd are always emitted, then the rolling window of
        // today ±400 days; the days between are skipped.
        for (DateTime day = FirstDay; day <= windowEnd; day = day.AddDays(1d))
        {
            if (day > EarlyRangeEnd && day < windowStart)
            {
                // The jump lands the day before windowStart because the loop increment then adds
                // one, so windowStart itself is emitted next.
                day = windowStart.AddDays(-1d);
                continue;
            }

            // Maps DayOfWeek (Sunday 0) to Monday 1 … Sunday 7; Sunday gives (0+6)%7+1 = 7, Monday
            // (1+6)%7+1 = 1.
            int dayInWeek = ((int)day.DayOfWeek + 6) % 7 + 1;
            // The week runs Monday to Sunday, so its first and last day may fall in another month
            // or year than the day itself.
            DateTime firstDayOfWeek = day.AddDays(1 - dayInWeek);
            DateTime lastDayOfWeek = firstDayOfWeek.AddDays(6d);
            // TotalDays is whole here because both dates are midnight values; the ID adds one so
            // Epoch itself gets ID 1.
            decimal daysSinceEpoch = (decimal)(day - Epoch).TotalDays;

            yield return DummyEstateContext.Row(
                ("KLR_ID", daysSinceEpoch + 1m),
                ("KLR_NK", day.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)),
                ("KLR_DAG_DATUM", day),
                ("KLR_DAG_IN_JAAR_NUMMER", (decimal)day.DayOfYear),
                ("KLR_DAG_IN_MAAND_NUMMER", (decimal)day.Day),
                ("KLR_DAG_IN_WEEK_NUMMER", (decimal)dayInWeek),
                ("KLR_DAG_SINDS_19000101_NUMMER", daysSinceEpoch),
                ("KLR_ISO_JAAR_NUMMER", (decimal)GetIsoYear(day)),
                ("KLR_ISO_WEEK_NUMMER", (decimal)GetIsoWeek(day)),
                ("KLR_WEEK_NUMMER", (decimal)GetIsoWeek(day)),
                ("KLR_JAAR_NUMMER", (decimal)day.Year),
                ("KLR_MAAND_NUMMER", (decimal)day.Month),
                ("KLR_JAAR_NR_DAG1_IN_WEEK", (decimal)firstDayOfWeek.Year),
                ("KLR_MAAND_NR_DAG1_IN_WEEK", (decimal)firstDayOfWeek.Month),
                ("KLR_JAAR_NR_DAG7_IN_WEEK", (decimal)lastDayOfWeek.Year),
                ("KLR_MAAND_NR_DAG7_IN_WEEK", (decimal)lastDayOfWeek.Month),
                ("KLR_PERIODE_BOEKHOUDING", day.ToString("yyyy-MM", CultureInfo.InvariantCulture)));
        }
    }
}
