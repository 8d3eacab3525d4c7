using Draritix.Basics;
using Draritix.Data;

using Newtonsoft.Json;

using System;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
  /// <summary>
  /// The database and data container of the user organisation that satisfy a requirement of an installation.
  /// </summary>
  [JsonDocumentation ("The database and data container of the user organisation that satisfy a requirement of an installation.", Title = "Application installation binding", AvailableSince="27.1")]
  public class ApplicationInstallationBindingModel
  {
    /// <summary>
    /// Identifier of the binding.
    /// </summary>
    [JsonDocumentation ("Identifier of the binding.", AvailableSince="27.1")]
    [JsonProperty ("Id")]
    [JsonPropertyName ("Id")]
    [ObtaRelbaseColumnName("id")]
    public long? Id { get; set; }

    /// <summary>
    /// Unique identifier of the binding.
    /// </summary>
    [JsonDocumentation ("Unique identifier of the binding.", AvailableSince="27.1")]
    [JsonProperty ("Uid")]
    [JsonPropertyName ("Uid")]
    [ObtaRelbaseColumnName("uid")]
    public Guid Uid { get; set; }

    /// <summary>
    /// Unique identifier of the installation.
    /// </summary>
    [JsonDocumentation ("Unique identifier of the installation.", AvailableSince="27.1")]
    [JsonProperty ("InstallationUid")]
    [JsonPropertyName ("InstallationUid")]
    [ObtaRelbaseColumnName("ain_uid")]
    public Guid InstallationUid { get; set; }

    /// <summary>
    /// Unique identifier of the requirement it satisfies.
    /// </summary>
    [JsonDocumentation ("Unique identifier of the requirement it satisfies.", AvailableSince="27.1")]
    [JsonProperty ("RequirementUid")]
    [JsonPropertyName ("RequirementUid")]
    [ObtaRelbaseColumnName("amr_uid")]
    public Guid RequirementUid { get; set; }

    /// <summary>
    /// Unique identifier of the set of bindings within the installation; the user chooses a set when opening the application. Empty on saving puts the bindings in a new set.
    /// </summary>
    [JsonDocumentation ("Unique identifier of the set of bindings within the installation; the user chooses a set when opening the application. Empty on saving puts the bindings in a new set.", AvailableSince="27.1")]
    [JsonProperty ("BindingSetUid")]
    [JsonPropertyName ("BindingSetUid")]
    [ObtaRelbaseColumnName("abs_uid")]
    public Guid BindingSetUid { get; set; }

    /// <summary>
    /// Moment the binding was created, which orders the sets.
    /// </summary>
    [JsonDocumentation ("Moment the binding was created, which orders the sets.", AvailableSince="27.1")]
    [JsonProperty ("DateCreated")]
    [JsonPropertyName ("DateCreated")]
    [ObtaRelbaseColumnName("date_created")]
    public DateTime? DateCreated { get; set; }

    /// <summary>
    /// Identifier of the database of the user organisation.
    /// </summary>
    [JsonDocumentation ("Identifier of the database of the user organisation.", AvailableSince="27.1")]
    [JsonProperty ("DatabaseId")]
    [JsonPropertyName ("DatabaseId")]
    [ObtaRelbaseColumnName("pde_id")]
    public long DatabaseId { get; set; }

    /// <summary>
    /// Identifier of the data container in that database, opened under the alias of the requirement.
    /// </summary>
    [JsonDocumentation ("Identifier of the data container in that database, opened under the alias of the requirement.", AvailableSince="27.1")]
    [JsonProperty ("DataContainerId")]
    [JsonPropertyName ("DataContainerId")]
    [ObtaRelbaseColumnName("pcr_id")]
    public long DataContainerId { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationInstallationBindingModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.ApplicationInstallationBindingModel, which tells a reader what shape the JSON has.", AvailableSince="27.1")]
    [JsonProperty ("MetadataType")]
    [JsonPropertyName ("MetadataType")]
    public string MetadataType { get; } = typeof (ApplicationInstallationBindingModel).FullName;
  }
}
