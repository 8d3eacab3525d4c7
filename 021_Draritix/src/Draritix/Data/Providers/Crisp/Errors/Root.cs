/*
 * Maps an error reply; both Newtonsoft.Json and System.Text.Json attributes give the same JSON
 * names.
 */
using System;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Crisp.Errors;

public class Root
  {

  [JsonProperty("error")]
  [JsonPropertyName("error")]
  public Boolean? Error { get; set; }

  [JsonProperty("reason")]
  [JsonPropertyName("reason")]
  public string Reason { get; set; }

  [JsonProperty("data")]
  [JsonPropertyName("data")]
  public Data Data { get; set; }
  }
