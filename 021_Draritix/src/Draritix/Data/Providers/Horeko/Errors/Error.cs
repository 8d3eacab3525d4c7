/*
 * Holds an error body: Newtonsoft.Json reads its "error" field into Text.
 */
using System.Reflection;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Horeko.Errors
{
  [Obfuscation ( Feature = "renaming", Exclude = true, ApplyToMembers = true)]
  public class Error
  {
        [JsonProperty(PropertyName = "error")]
          public string Text { get; set; } 
  }  
}
