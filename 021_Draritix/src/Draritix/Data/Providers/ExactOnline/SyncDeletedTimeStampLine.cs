/*
 * Data classes for a paged JSON response of deleted-record entries: an outer "d" wrapper, a page
 * holding a "__next" link and a results list, and one line per deletion. Both Newtonsoft and
 * System.Text.Json names are set, so either serializer can read the payload.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.ExactOnline;

internal class SyncDeletedTimeStamp
{
  [JsonProperty("d")]
  [JsonPropertyName("d")]
  public SyncDeletedTimeStampResult Data { get; set; }
}

internal class SyncDeletedTimeStampResult
{
  /// <summary>
  /// Holds the link to the following page when the response includes one; it stays null when the
  /// property is absent.
  /// </summary>
  [JsonProperty("__next")]
  [JsonPropertyName("__next")]
  public string Next { get; set; }

  /// <summary>
  /// Starts as an empty list, so a page with no "results" property gives no lines rather than null.
  /// </summary>
  [JsonProperty("results")]
  [JsonPropertyName("results")]
  public List<SyncDeletedTimeStampLine> Results { get; set; } = new();
}

internal class SyncDeletedTimeStampLine
{
  /// <summary>
  /// Not nullable, so an entry missing "Timestamp" reads as 0.
  /// </summary>
  [JsonProperty("Timestamp")]
  [JsonPropertyName("Timestamp")]
  public long Timestamp { get; set; }

  [JsonProperty("Division")]
  [JsonPropertyName("Division")]
  public int Division { get; set; }

  [JsonProperty("EntityKey")]
  [JsonPropertyName("EntityKey")]
  public Guid EntityKey { get; set; }

  [JsonProperty("EntityType")]
  [JsonPropertyName("EntityType")]
  public int EntityType { get; set; }

  [JsonProperty("ID")]
  [JsonPropertyName("ID")]
  public Guid ID { get; set; }

  [JsonProperty("DeletedBy")]
  [JsonPropertyName("DeletedBy")]
  public Guid? DeletedBy { get; set; }

  [JsonProperty("DeletedDate")]
  [JsonPropertyName("DeletedDate")]
  public DateTime? DeletedDate { get; set; }
}
