/*
 * Plain types that Newtonsoft.Json fills from a JSON error response: an error code, its
 * description and a nested object holding validation messages for per_page.
 */
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.LeadDesk.Errors;

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class ErrorValidation
{
  /// <summary>
  /// Stays null when the response has no per_page key.
  /// </summary>
  [JsonProperty("per_page")]
  public string[] PerPage { get; set; }
}

[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public class Error
{
  [JsonProperty("error")]
  public string ErrorCode { get; set; }

  [JsonProperty("error_description")]
  public string ErrorDescription { get; set; }

  [JsonProperty("error_validation")]
  public ErrorValidation ErrorValidation { get; set; }
}
