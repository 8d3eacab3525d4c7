using Newtonsoft.Json;

using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Brevo.Tracker
{
  /// <summary>
  /// Identification of a contact, see:
  /// https://developers.brevo.com/reference/identifyusingpost
  /// </summary>
  public class IdentifyRequestModel
  {
      /// <summary>
      /// Email of the user. Either the email or the attributes (<see cref="Attributes"/>) needs to be passed in the request.
      /// </summary>
    [JsonPropertyName("email")]
    [JsonProperty("email")]
    public string Email { get; set; }

      /// <summary>
      /// List of all user attributes/properties.
      /// Either the email (<see cref="Email"/>) or the attributes needs to be passed in the request.
      /// </summary>
    [JsonPropertyName("attributes")]
    [JsonProperty("attributes")]
    public Dictionary<string, object> Attributes { get; set; }
  }
}
