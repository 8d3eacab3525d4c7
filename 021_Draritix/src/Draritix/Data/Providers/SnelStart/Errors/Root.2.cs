/*
 * Reads an error reply whose single "error" key fills ErrorText through Newtonsoft.Json.
 */
#pragma warning disable 1591

using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.SnelStart.Errors
{
  [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
  public class Root
  {
    [JsonProperty("error")]
    public string ErrorText { get; set; }
  }
}
