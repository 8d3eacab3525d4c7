using Newtonsoft.Json;

namespace Draritix.Data.Providers.Freshdesk.Errors;

/// <summary>
/// Number of agents of the Freshdesk tenant per type.
/// </summary>
[JsonObject("total_agents")]
public class TotalAgents
{
  /// <summary>
  /// Computed from the four counts and not read from JSON, since it has no setter. For example, 10
  /// + 2 + 3 + 5 gives 20.
  /// </summary>
  public long All => FullTime + Occasional + FieldService + Collaborators;
  /// <summary>
  /// Bound to the JSON key "full_time"; renaming the property does not change which key is read.
  /// </summary>
  [JsonProperty("full_time")]
    public long FullTime { get; set; }

  [JsonProperty("occasional")]
  public long Occasional { get; set; }

  [JsonProperty("field_service")]
  public long FieldService { get; set; }

  [JsonProperty("collaborators")]
  public long Collaborators { get; set; }
}
