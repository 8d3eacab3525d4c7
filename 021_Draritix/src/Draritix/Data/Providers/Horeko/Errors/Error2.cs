/*
 * Holds an error body whose JSON "Message" field maps to Message, unlike Error's lowercase
 * "error".
 */
using System.Reflection;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Horeko.Errors
{
  [Obfuscation ( Feature = "renaming", Exclude = true, ApplyToMembers = true)]
  public class Error2
  {
        [JsonProperty(PropertyName = "Message")]
          public string Message { get; set; } 
  }  
}
