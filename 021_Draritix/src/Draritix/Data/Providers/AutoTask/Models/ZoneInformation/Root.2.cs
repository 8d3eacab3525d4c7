/*
 * Reads a zone name, two URLs and Ci from JSON, each matched by its JsonProperty key.
 */
using System;
using DRABEDEX;
using Newtonsoft.Json;


namespace Draritix.Data.Providers.AutoTask.Models.ZoneInformation
{
  [Elementary]
  [NotSqlQueryable]
  public class Root
  {
    [JsonProperty("zoneName")]
    public String ZoneName { get; set; }
    [JsonProperty("url")]
    public String Url { get; set; }
    [JsonProperty("webUrl")]
    public String WebUrl { get; set; }
    /// <summary>
    /// Non-nullable Int32, so a missing key leaves 0.
    /// </summary>
    [JsonProperty("ci")]
    public Int32 Ci { get; set; }
  }
}
