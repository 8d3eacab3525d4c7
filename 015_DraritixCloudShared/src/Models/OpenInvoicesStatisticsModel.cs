using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Aggregated counts of a party's open and overdue invoices.
/// </summary>
[JsonDocumentation("Aggregated counts of a party's open and overdue invoices.", Title = "Open Invoices Statistics", AvailableSince = "20.0")]
public class OpenInvoicesStatisticsModel
{
  /// <summary>
  /// Number of invoices currently open for this party.
  /// </summary>
  [JsonProperty("OpenCount")]
  [JsonPropertyName("OpenCount")]
  [JsonDocumentation("Number of invoices currently open for this party.", Example = "12", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("open_count")]
  public int? OpenCount { get; set; }

  /// <summary>
  /// Number of this party's open invoices that are overdue.
  /// </summary>
  [JsonProperty("OverdueCount")]
  [JsonPropertyName("OverdueCount")]
  [JsonDocumentation("Number of this party's open invoices that are overdue.", Example = "3", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("overdue_count")]
  public int? OverdueCount { get; set; }

  /// <summary>
  /// Identifier of the party these statistics were computed for.
  /// </summary>
  [JsonProperty("PartyId")]
  [JsonPropertyName("PartyId")]
  [JsonDocumentation("Identifier of the party these statistics were computed for.", Example = "12345", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pty_id")]
  public long PartyId { get; set; }

  /// <summary>
  /// Name of the party these statistics were computed for.
  /// </summary>
  [JsonProperty("PartyName")]
  [JsonPropertyName("PartyName")]
  [JsonDocumentation("Name of the party these statistics were computed for.", Example = "Draritix B.V.", AvailableSince = "20.0")]
  [ObtaRelbaseColumnName("pty_name")]
  public string PartyName { get; set; }

  /// <summary>
  /// Not part of the JSON contract; kept for the application's own use.
  /// </summary>
  [Newtonsoft.Json.JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [JsonDocumentation("Not part of the JSON contract; kept for the application's own use.", AvailableSince = "22.0")]
  public string? Label
  {
    // The label is built on every read and never stored, so it always reflects the current
    // PartyName and OpenCount, and ignoring it for both serialisers keeps it out of the JSON
    // contract and out of any deserialised input.
    get
    {
      // Capacity 128 only sizes the initial buffer; a longer party name still appends correctly
      // because the builder grows as needed.
      var sb = new System.Text.StringBuilder(128);

      // A null PartyName appends nothing, so a party without a name yields a label that starts
      // with ": ", for example ": 12".
      sb.Append(PartyName);
      sb.Append(": ");
      // OpenCount is a nullable int; when it has no value nothing is appended, so "Acme: " can
      // mean "count unknown" rather than zero, which a reader must not confuse with "Acme: 0".
      sb.Append(OpenCount);

      // Example: PartyName "Draritix B.V." with OpenCount 12 gives "Draritix B.V.: 12";
      // OverdueCount is never part of the label.
      return sb.ToString();
    }
  }

  /// <summary>
  /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.OpenInvoicesStatisticsModel, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.OpenInvoicesStatisticsModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.OpenInvoicesStatisticsModel", AvailableSince = "24.0")]
  public string MetadataType { get; } = typeof(OpenInvoicesStatisticsModel).FullName!;
}
