/*
 * Holds the thousand and decimal separators of a list and offers EU and US presets. The separators
 * are set only in the constructor. CsvListWriter reads DecimalSeparator alone, and it switches to
 * a ';' delimiter when the decimal separator is a comma.
 */
using Draritix.Basics;
using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Lists;

[JsonDocumentation("The thousand and decimal separators used to format numbers for a server-side list (draritix-list.js).", Title = "List Format", AvailableSince = "27.0")]
public class ListFormat
{
    /// <summary>
    /// The constructor takes the thousand separator first, so EU uses "." for thousands and "," for
    /// decimals.
    /// </summary>
    public static readonly ListFormat EU = new ListFormat(".", ",");
    public static readonly ListFormat US = new ListFormat(",", ".");

    public ListFormat(string thousandSeparator, string decimalSeparator)
    {
        ThousandSeparator = thousandSeparator;
        DecimalSeparator = decimalSeparator;
    }

    [JsonDocumentation("Separator between groups of thousands.", Example = ".", AvailableSince = "27.0")]
    [JsonPropertyName("ThousandSeparator")]
    public string ThousandSeparator { get; }
    
    [JsonDocumentation("Separator between the integer and fractional part of a number.", Example = ",", AvailableSince = "27.0")]
    [JsonPropertyName("DecimalSeparator")]
    public string DecimalSeparator{ get; }
}
