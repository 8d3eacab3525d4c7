/*
 * Describes one user login record, with each property given the same JSON field name for both
 * Newtonsoft.Json and System.Text.Json, so either serializer reads and writes identical names;
 * records are gathered per customer in ExactOnlineCustomerUsers.Users.
 */
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// According to https://start.exactonline.nl/docs/MeSystemUserLogin.aspx
/// </summary>
public class ExactOnlineCustomerUser
{
  /// <summary>
  /// Each serializer reads only its own attribute, so a renamed JSON field must be changed in both.
  /// </summary>
  [JsonProperty("UserId")]
  [JsonPropertyName("UserId")]
  public Guid UserId { get; set; }

  [JsonProperty("UserName")]
  [JsonPropertyName("UserName")]
  public string UserName { get; set; }

  [JsonProperty("Created")]
  [JsonPropertyName("Created")]
  public DateTime Created { get; set; }

  [JsonProperty("Modified")]
  [JsonPropertyName("Modified")]
  public DateTime Modified { get; set; }

  [JsonProperty("StartDate")]
  [JsonPropertyName("StartDate")]
  public DateTime? StartDate { get; set; }
  [JsonProperty("EndDate")]
  [JsonPropertyName("EndDate")]
  public DateTime? EndDate { get; set; }

  [JsonProperty("LastLogin")]
  [JsonPropertyName("LastLogin")]
  public DateTime? LastLogin { get; set; }
}
