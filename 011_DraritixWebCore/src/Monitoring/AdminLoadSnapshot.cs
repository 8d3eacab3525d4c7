using System.Text.Json.Serialization;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// JSON snapshot of the shared request-admission counters. The reservation block is omitted when no slot is reserved.
/// </summary>
public sealed class AdminLoadSnapshot
{
  /// <summary>
  /// Both counters are serialized under fixed camelCase names; renaming a property leaves the JSON
  /// key unchanged, so clients reading the snapshot keep working.
  /// </summary>
  [JsonPropertyName("inProgress")]
  public long InProgress { get; init; }

  [JsonPropertyName("maxInProgress")]
  public long MaxInProgress { get; init; }

  /// <summary>
  /// Requests waiting for a slot, kept separate from in-progress ones; together with maxQueued it
  /// shows how close admission is to refusing.
  /// </summary>
  [JsonPropertyName("queued")]
  public long Queued { get; init; }

  [JsonPropertyName("maxQueued")]
  public long MaxQueued { get; init; }

  /// <summary>Slots of the reservation currently held by running users. Omitted when no slot is reserved.</summary>
  [JsonPropertyName("reservedInUse")]
  [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
  public long? ReservedInUse { get; init; }

  /// <summary>The reserved share of slots. Omitted when no slot is reserved.</summary>
  [JsonPropertyName("reservedMax")]
  [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
  public long? ReservedMax { get; init; }

  /// <summary>Requests hard-refused by admission.</summary>
  [JsonPropertyName("refused")]
  public long Refused { get; init; }

  /// <summary>Requests refused because their country is not admitted.</summary>
  [JsonPropertyName("countryRefused")]
  public long CountryRefused { get; init; }
}
