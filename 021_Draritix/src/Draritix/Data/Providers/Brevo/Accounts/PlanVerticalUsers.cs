using Newtonsoft.Json;
using JsonPropertyNameAttribute = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Data.Providers.Brevo.Accounts;

/// <summary>
/// User administration. 
/// </summary>
public class PlanVerticalUsers
{
    /// <summary>
    /// Purchased seats. 
    /// </summary>
    [JsonProperty("purchasedSeats")]
    [JsonPropertyName("purchasedSeats")]
    public string PurchasedSeats { get; set; }

    /// <summary>
    /// Used seats.
    /// </summary>
    [JsonProperty("usedSeats")]
    [JsonPropertyName("usedSeats")]
    public string UsedSeats { get; set; }
}
