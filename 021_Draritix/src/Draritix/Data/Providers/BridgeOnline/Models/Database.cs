/*
 * Holds one database record as read from the service's JSON, with every member nullable so keys
 * absent from the payload stay null instead of taking a default.
 */
using System;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.BridgeOnline.Models
{
  /// <summary>
  /// Each property carries both a Newtonsoft.Json and a System.Text.Json name attribute with the
  /// same key, so either serializer binds identical JSON field names.
  /// </summary>
  public class Database
  {
    /// <summary>
    /// Id.
    /// </summary>
    [JsonProperty("Uid")]
    [JsonPropertyName("Uid")]
    public Guid? Uid
    {
      get;
      set;
    }

    /// <summary>
    /// Id.
    /// </summary>
    [JsonProperty("Id")]
    [JsonPropertyName("Id")]
    public long? Id
    {
      get;
      set;
    }

    /// <summary>
    /// Name.
    /// </summary>
    [JsonProperty("PartyName")]
    [JsonPropertyName("PartyName")]
    public string? PartyName
    {
      get;
      set;
    }

    /// <summary>
    /// Name.
    /// </summary>
    [JsonProperty("Name")]
    [JsonPropertyName("Name")]
    public string? Name
    {
      get;
      set;
    }

    /// <summary>
    /// Segment.
    /// </summary>
    [JsonProperty("Segment")]
    [JsonPropertyName("Segment")]
    public string? Segment
    {
      get;
      set;
    }

    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string? Description
    {
      get;
      set;
    }

    /// <summary>
    /// Both timestamps are nullable, so a record without them deserializes with null rather than
    /// DateTime.MinValue.
    /// </summary>
    [JsonProperty("CreatedUtc")]
    [JsonPropertyName("CreatedUtc")]
    public DateTime? CreatedUtc
    {
      get;
      set;
    }

    [JsonProperty("ModifiedUtc")]
    [JsonPropertyName("ModifiedUtc")]
    public DateTime? ModifiedUtc
    {
      get;
      set;
    }

  }
}
