using System.Text.Json.Serialization;
using Draritix.Data.Providers.Freshdesk.Errors;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Freshdesk
{
  /// <summary>
  /// Information about a Freshdesk helpdesk.
  /// </summary>
  [JsonObject("Helpdesk")]
  public class Helpdesk
  {
    /// <summary>
    /// Primary language of the Helpdesk, used for admin and agents.
    /// </summary>
    [JsonPropertyName("primary_language")]
    [JsonProperty("primary_language")]
    public string PrimaryLanguage { get; set; }

    /// <summary>
    /// Languages supported to agents.
    /// </summary>
    [JsonPropertyName("supported_languages")]
    [JsonProperty("supported_languages")]
    public string[] SupportedLanguages { get; set; }

    /// <summary>
    /// Languages supported to customers.
    /// </summary>
    [JsonPropertyName("portal_languages")]
    [JsonProperty("portal_languages")]
    public string[] PortalLanguages { get; set; }
  }
}
