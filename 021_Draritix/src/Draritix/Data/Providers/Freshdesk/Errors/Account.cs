/*
 * Maps a Freshdesk account JSON object to properties through Newtonsoft.Json attributes, with the
 * agent counts, address and contact person each held as a nested object that is deserialized along
 * with it.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk.Errors;

/// <summary>
/// Account of Freshdesk tenant itself.
/// </summary>
[JsonObject("Account")]
public class Account
{
  [JsonProperty("organisation_id")]
  public long OrganisationId { get; set; }

  [JsonProperty("organisation_name")]
  public string OrganisationName { get; set; }

  [JsonProperty("account_id")]
  public int AccountId { get; set; }

  [JsonProperty("account_name")]
  public string AccountName { get; set; }

  [JsonProperty("account_domain")]
  public string AccountDomain { get; set; }

  /// <summary>
  /// Nullable, so a missing or null bundle_id deserializes to null.
  /// </summary>
  [JsonProperty("bundle_id")]
  public long? BundleId { get; set; }
     
  [JsonProperty("hipaa_compliant")]
  public bool HipaaCompliant { get; set; }

  [JsonProperty("timezone")]
  public string Timezone { get; set; }

  [JsonProperty("data_center")]
  public string DataCenter { get; set; }

  [JsonProperty("tier_type")]
  public string TierType { get; set; }

  /// <summary>
  /// The total_agents key binds to AgentStatistics; renaming the property does not change which key
  /// is read.
  /// </summary>
  [JsonProperty("total_agents")]
  public TotalAgents AgentStatistics { get; set; }

  [JsonProperty("address")]
  public Address Address { get; set; }

  [JsonProperty("contact_person")]
  public ContactPerson ContactPerson { get; set; }
}
