using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Web.Core.Lists;

/// <summary>
/// The thousand and decimal separators used to format numbers for a DataTables.js server-side table.
/// </summary>
[JsonDocumentation("The thousand and decimal separators used to format numbers for a DataTables.js server-side table.", Title = "Data Tables Format", AvailableSince = "27.0")]
public class DataTablesFormat
{
    public static readonly DataTablesFormat EU = new DataTablesFormat(".", ",");
    public static readonly DataTablesFormat US = new DataTablesFormat(",", ".");

    public DataTablesFormat(string thousandSeparator, string decimalSeparator)
    {
        ThousandSeparator = thousandSeparator;
        DecimalSeparator = decimalSeparator;
    }

    /// <summary>
    /// Separator between groups of thousands.
    /// </summary>
    [JsonDocumentation("Separator between groups of thousands.", Example = ".", AvailableSince = "27.0")]
    [JsonPropertyName("ThousandSeparator")]
    public string ThousandSeparator
    {
        get;
    }

    /// <summary>
    /// Separator between the integer and fractional part of a number.
    /// </summary>
    [JsonDocumentation("Separator between the integer and fractional part of a number.", Example = ",", AvailableSince = "27.0")]
    [JsonPropertyName("DecimalSeparator")]
    public string DecimalSeparator
    {
        get;
    }
}
