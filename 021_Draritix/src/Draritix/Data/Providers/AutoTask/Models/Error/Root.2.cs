/*
 * Binds the JSON "errors" string array to Errors through Newtonsoft.Json deserialization.
 */
using DRABEDEX;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.AutoTask.Models.Error
{
  [Elementary]
  [NotSqlQueryable]
  public class Root
  {
    [JsonProperty("errors")]
    public string[] Errors { get; set; }
  }
}
