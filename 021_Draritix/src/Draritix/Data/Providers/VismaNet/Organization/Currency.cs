/*
 * Describes a currency object carried by the organization data, mapped by camelCase names for both
 * JSON libraries.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaNet.Organization;

public class Currency
{
    [JsonProperty("id")]
    [JsonPropertyName("id")]
    public string Id
    {
        get; set;
    }

    [JsonProperty("description")]
    [JsonPropertyName("description")]
    public string Description
    {
        get; set;
    }

    [JsonProperty("symbol")]
    [JsonPropertyName("symbol")]
    public string Symbol
    {
        get; set;
    }

    /// <summary>
    /// Both flags default to false when absent, so a missing field cannot be told apart from an
    /// explicit false.
    /// </summary>
    [JsonProperty("isBaseCurrency")]
    [JsonPropertyName("isBaseCurrency")]
    public bool IsBaseCurrency
    {
        get; set;
    }

    [JsonProperty("isUsedForAccounting")]
    [JsonPropertyName("isUsedForAccounting")]
    public bool IsUsedForAccounting
    {
        get; set;
    }

    /// <summary>
    /// Unlike the other value fields this one is nullable, so an absent or null decimalPrecision
    /// stays null rather than becoming 0.
    /// </summary>
    [JsonProperty("decimalPrecision")]
    [JsonPropertyName("decimalPrecision")]
    public int? DecimalPrecision
    {
        get; set;
    }

}
