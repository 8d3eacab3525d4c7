using Newtonsoft.Json;

using System;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Brevo.Crm
{
  /// <summary>
  /// Model to create a CRM note.
  /// </summary>
  public class InsertNoteModel
  {
    /// <summary>
    /// Contents of the note.
    /// </summary>
    [JsonPropertyName("text")]
    [JsonProperty("text")]
    public string Text { get; set; }

    /// <summary>
    /// Ids of the linked contacts.
    /// </summary>
    [JsonPropertyName("contactIds")]
    [JsonProperty("contactIds")]
    public Int64[] ContactIds { get; set; }

    /// <summary>
    /// Ids of the linked deals.
    /// </summary>
    [JsonPropertyName("dealIds")]
    [JsonProperty("dealIds")]
    public string[] DealIds { get; set; }

    /// <summary>
    /// Ids of the linked companies.
    /// </summary>
    [JsonPropertyName("companyIds")]
    [JsonProperty("companyIds")]
    public string[] CompanyIds { get; set; }
  }
}
