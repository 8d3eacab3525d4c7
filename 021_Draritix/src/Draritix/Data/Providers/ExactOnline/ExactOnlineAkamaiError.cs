using Newtonsoft.Json;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// The body of a 503 answer of the service's front (error and errorId), as ExactOnlineRestProvider.ErrorMessages.cs recognizes and
/// reads it. Declared by no file; written from its caller.
/// </summary>
internal sealed class ExactOnlineAkamaiError
{
  [JsonProperty("error")]
  public string Error { get; set; }

  [JsonProperty("errorId")]
  public string ErrorId { get; set; }
}
