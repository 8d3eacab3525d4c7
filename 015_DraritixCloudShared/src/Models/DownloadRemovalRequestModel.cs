using System.Collections.Generic;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The confirmation of a removal: the selection, a description, the number of objects the administrator
/// typed and the warnings ticked.
/// </summary>
[JsonDocumentation("The confirmation of a removal: the selection, a description, the number of objects the administrator typed and the warnings ticked.", Title = "Download Removal Request", AvailableSince = "27.0")]
public class DownloadRemovalRequestModel
{
    /// <summary>
    /// Serialised as MetadataType with no setter, so a client cannot choose it.
    /// </summary>
    private readonly string _selfTypeIdentification = typeof(DownloadRemovalRequestModel).FullName;
    /// <summary>
    /// The 250 character limit is stated in the documentation only; nothing in this class enforces
    /// it.
    /// </summary>
    private          string _description;
    /// <summary>
    /// Sent back so the selection can be recomputed at removal time instead of trusting the
    /// preview's list of objects.
    /// </summary>
    private          DownloadSelectionModel _selection;
    /// <summary>
    /// Nullable, so a missing number differs from a typed zero; a refusal follows when the
    /// recomputed count is not equal to it, for example 508 typed against 507 found.
    /// </summary>
    private          int? _confirmedObjectCount;
    /// <summary>
    /// Empty by default; a code missing from it means that warning was not ticked. The setter can
    /// replace the list with null.
    /// </summary>
    private          List<string> _acknowledgedWarningCodes = new();
    
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalRequestModel,
    /// which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DownloadRemovalRequestModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.DownloadRemovalRequestModel", AvailableSince = "27.0")]
    [JsonProperty("MetadataType")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType => _selfTypeIdentification;

    /// <summary>
    /// What the administrator calls the removal; at most 250 characters.
    /// </summary>
    [JsonDocumentation("What the administrator calls the removal; at most 250 characters.", Example = "Beta releases of 26.1", AvailableSince = "27.0")]
    [JsonProperty("Description")]
    [JsonPropertyName("Description")]
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    /// The selection the preview was shown for.
    /// </summary>
    [JsonDocumentation("The selection the preview was shown for.", AvailableSince = "27.0")]
    [JsonProperty("Selection")]
    [JsonPropertyName("Selection")]
    public DownloadSelectionModel Selection
    {
      get { return _selection; }
      set { _selection = value; }
    }

    /// <summary>
    /// Number of objects the administrator typed; the removal is refused when the recomputed selection differs.
    /// </summary>
    [JsonDocumentation("Number of objects the administrator typed; the removal is refused when the recomputed selection differs.", Example = "508", AvailableSince = "27.0")]
    [JsonProperty("ConfirmedObjectCount")]
    [JsonPropertyName("ConfirmedObjectCount")]
    public int? ConfirmedObjectCount
    {
      get { return _confirmedObjectCount; }
      set { _confirmedObjectCount = value; }
    }

    /// <summary>
    /// Codes of the warnings the administrator ticked, such as W1.
    /// </summary>
    [JsonDocumentation("Codes of the warnings the administrator ticked, such as W1.", AvailableSince = "27.0")]
    [JsonProperty("AcknowledgedWarningCodes")]
    [JsonPropertyName("AcknowledgedWarningCodes")]
    public List<string> AcknowledgedWarningCodes
    {
      get { return _acknowledgedWarningCodes; }
      set { _acknowledgedWarningCodes = value; }
    }
}
