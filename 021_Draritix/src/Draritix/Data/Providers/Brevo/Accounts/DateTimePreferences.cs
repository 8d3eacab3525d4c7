/*
 * Holds an account's time zone, time format and date format as plain strings, tagged for both
 * Newtonsoft.Json and System.Text.Json so either serializer maps the same camelCase names.
 */
using Newtonsoft.Json;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.Brevo.Accounts;

/// <summary>
/// Date and time preferences.
/// </summary>
public class DateTimePreferences
{
    /// <summary>
    /// Account time zone. 
    /// </summary>
    [JsonProperty("timezone")]
    [JsonPropertyName("timezone")]
    public string TimeZone { get; set; }

    /// <summary>
    /// Kept as the raw JSON string and never parsed or checked here.
    /// </summary>
    [JsonProperty("timeFormat")]
    [JsonPropertyName("timeFormat")]
    public string TimeFormat { get; set; }

    /// <summary>
    /// Also kept unparsed.
    /// </summary>
    [JsonProperty("dateFormat")]
    [JsonPropertyName("dateFormat")]
    public string DateFormat { get; set; }
}
