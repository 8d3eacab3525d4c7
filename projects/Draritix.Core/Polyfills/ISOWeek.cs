// net48 polyfill: System.Globalization.ISOWeek (.NET Core 3.0), the ISO 8601 week of a date that the SQL functions call.
namespace System.Globalization;

internal static class ISOWeek
{
    /// <summary>The ISO 8601 week of the date, 1 to 53: weeks start on Monday, and week 1 holds the year's first Thursday.</summary>
    public static int GetWeekOfYear(DateTime date)
    {
        int week = (date.DayOfYear - GetWeekday(date.DayOfWeek) + 10) / 7;

        if (week < 1)
        {
            return GetWeeksInYear(date.Year - 1);
        }

        if (week > GetWeeksInYear(date.Year))
        {
            return 1;
        }

        return week;
    }

    /// <summary>The number of ISO 8601 weeks of the year, 52 or 53.</summary>
    public static int GetWeeksInYear(int year)
    {
        static int P(int y) => (y + (y / 4) - (y / 100) + (y / 400)) % 7;

        return P(year) == 4 || P(year - 1) == 3 ? 53 : 52;
    }

    private static int GetWeekday(DayOfWeek dayOfWeek) => dayOfWeek == DayOfWeek.Sunday ? 7 : (int)dayOfWeek;
}
