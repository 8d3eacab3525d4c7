using System.Globalization;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Opmaak van getoonde datums en tijden.
/// </summary>
public static class ShownDate
{
    /// <summary>
    /// Opmaak van een dag.
    /// </summary>
    public const string DAY_FORMAT = "dd-MM-yyyy";

    /// <summary>
    /// Opmaak van een moment tot op de minuut.
    /// </summary>
    public const string MINUTE_FORMAT = "dd-MM-yyyy HH:mm";

    /// <summary>
    /// Opmaak van een moment tot op de seconde.
    /// </summary>
    public const string SECOND_FORMAT = "dd-MM-yyyy HH:mm:ss";

    /// <summary>
    /// SQL-opmaak van een dag.
    /// </summary>
    public const string SQL_DAY_FORMAT = "DD-MM-YYYY";

    /// <summary>
    /// SQL-opmaak van een moment tot op de minuut.
    /// </summary>
    public const string SQL_MINUTE_FORMAT = "DD-MM-YYYY HH24:MI";

    /// <summary>
    /// SQL-opmaak van een moment tot op de seconde.
    /// </summary>
    public const string SQL_SECOND_FORMAT = "DD-MM-YYYY HH24:MI:SS";

    /// <summary>
    /// Toont een dag.
    /// </summary>
    /// <param name="day">
    /// De te tonen dag.
    /// </param>
    /// <returns>
    /// De dag in de opmaak "dd-MM-yyyy".
    /// </returns>
    public static string Day(DateTime day)
    {
        // Invariant culture keeps the '-' separators and Western digits whatever the server
        // culture is.
        return day.ToString(DAY_FORMAT, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Toont een dag in de opmaak "yyyy-MM-dd" als "dd-MM-yyyy".
    /// </summary>
    /// <param name="value">
    /// De te tonen tekst.
    /// </param>
    /// <returns>
    /// De dag in de opmaak "dd-MM-yyyy", of de tekst ongewijzigd als deze geen geldige dag is.
    /// </returns>
    public static string Day(string value)
    {
        // Only the exact form "yyyy-MM-dd" is converted; anything else, such as a string with a
        // time part, is returned unchanged.
        return DateTime.TryParseExact(
            value,
            "yyyy-MM-dd",
            CultureInfo.InvariantCulture,
            DateTimeStyles.None,
            out DateTime day)
            ? Day(day)
            : value;
    }

    /// <summary>
    /// Toont een moment in UTC tot op de minuut, met de aanduiding "UTC".
    /// </summary>
    /// <param name="utc">
    /// Het moment in UTC.
    /// </param>
    /// <returns>
    /// Het moment in de opmaak "dd-MM-yyyy HH:mm" gevolgd door " UTC".
    /// </returns>
    public static string Utc(DateTime utc)
    {
        // The kind of the value is not checked; a local time gets the "UTC" suffix without any
        // conversion.
        return utc.ToString(MINUTE_FORMAT, CultureInfo.InvariantCulture) + " UTC";
    }
}
