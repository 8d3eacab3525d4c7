/*
 * Maps an access-token JSON body onto properties that both Json.NET and System.Text.Json can read.
 * Each property repeats its wire name under both attribute sets, so a rename must change both or
 * the two serializers will diverge.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Text.Json.Serialization;


using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using DateTime = System.DateTime;

namespace Draritix.Data.Providers.HubSpot.AccessTokens
{
  public class Root
  {
    [JsonProperty("token")]
    [JsonPropertyName("token")]
    public string Token { get; set; }

    [JsonProperty("user")]
    [JsonPropertyName("user")]
    public string User { get; set; }

    [JsonProperty("hub_domain")]
    [JsonPropertyName("hub_domain")]
    public string HubDomain { get; set; }

    [JsonProperty("scopes")]
    [JsonPropertyName("scopes")]
    public List<string> Scopes { get; set; }

    [JsonProperty("scope_to_scope_group_pks")]
    [JsonPropertyName("scope_to_scope_group_pks")]
    public List<int?> ScopeToScopeGroupPks { get; set; }

    /// <summary>
    /// Items are untyped: System.Text.Json fills them with JsonElement values, while Json.NET
    /// yields its own token or primitive types.
    /// </summary>
    [JsonProperty("trial_scopes")]
    [JsonPropertyName("trial_scopes")]
    public List<object> TrialScopes { get; set; }

    [JsonProperty("trial_scope_to_scope_group_pks")]
    [JsonPropertyName("trial_scope_to_scope_group_pks")]
    public List<object> TrialScopeToScopeGroupPks { get; set; }

    /// <summary>
    /// Nullable, so a missing or null value stays null rather than becoming 0. A number beyond the
    /// Int32 range makes either serializer throw.
    /// </summary>
    [JsonProperty("hub_id")]
    [JsonPropertyName("hub_id")]
    public int? HubId { get; set; }

    [JsonProperty("app_id")]
    [JsonPropertyName("app_id")]
    public int? AppId { get; set; }

    [JsonProperty("expires_in")]
    [JsonPropertyName("expires_in")]
    public int? ExpiresIn { get; set; }

    [JsonProperty("user_id")]
    [JsonPropertyName("user_id")]
    public int? UserId { get; set; }

    [JsonProperty("token_type")]
    [JsonPropertyName("token_type")]
    public string TokenType { get; set; }
  }
}
