using System;

namespace Draritix.UniversalSQL.Server.Statistics;

/// <summary>
/// Which tool a connection came from, as far as the driver said in its login.
///
/// The order of the checks matters: the specific tool names are tested before the
/// generic Office and ODBC ones.
/// </summary>
public static class UssClientTools
{
    public const string POWER_BI = "Power BI";
    public const string EXCEL_ODBC = "Excel / ODBC";
    public const string SSMS = "SSMS";
    public const string AZURE_DATA_STUDIO = "Azure Data Studio";
    public const string JDBC = "JDBC";
    public const string SQLCMD = "sqlcmd";
    public const string SUMATRA = "Sumatra";
    public const string PENTAHO = "Pentaho";
    public const string OTHER = "Other";

    /// <summary>
    /// The tool a connection is counted as — <paramref name="applicationName"/> is the
    /// TDS Application Name field, <paramref name="libraryName"/> the Client Interface
    /// Name.
    /// </summary>
    public static string Of(string applicationName, string libraryName)
    {
        var application = applicationName ?? string.Empty;
        var library = libraryName ?? string.Empty;

        // "Mashup" and "PowerBI" catch application names that do not spell out "Power BI".
        if (ContainsIgnoreCase(application, POWER_BI) || ContainsIgnoreCase(application, "Mashup") || ContainsIgnoreCase(application, "PowerBI"))
        {
            return POWER_BI;
        }

        if (ContainsIgnoreCase(application, "Management Studio") || ContainsIgnoreCase(application, "SSMS"))
        {
            return SSMS;
        }

        if (ContainsIgnoreCase(application, "azdata") || ContainsIgnoreCase(application, AZURE_DATA_STUDIO))
        {
            return AZURE_DATA_STUDIO;
        }

        if (ContainsIgnoreCase(application, SUMATRA))
        {
            return SUMATRA;
        }

        if (ContainsIgnoreCase(application, PENTAHO) || ContainsIgnoreCase(application, "Kettle"))
        {
            return PENTAHO;
        }

        if (ContainsIgnoreCase(application, "SQLCMD"))
        {
            return SQLCMD;
        }

        // JDBC is judged by the library name only, and only after every application-name rule has
        // missed.
        if (ContainsIgnoreCase(library, JDBC))
        {
            return JDBC;
        }

        // Any application name containing "Access" ends up here, as does any library naming ODBC.
        if (ContainsIgnoreCase(application, "Microsoft Office") || ContainsIgnoreCase(application, "Excel") || ContainsIgnoreCase(application, "Access") || ContainsIgnoreCase(library, "ODBC"))
        {
            return EXCEL_ODBC;
        }

        return OTHER;
    }

    internal static bool ContainsIgnoreCase(string value, string fragment)
        => value.Contains(fragment, StringComparison.OrdinalIgnoreCase);
}
